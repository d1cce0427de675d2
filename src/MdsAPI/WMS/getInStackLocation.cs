namespace GARVOZA.MdsAPI.WMS
{
    /// <summary>申请叠盘入库库位: asks the WMS for a location for a stack (pallet codes comma-separated).</summary>
    public class getInStackLocation : Base
    {
        public class DATA
        {
            public string LOC_NO { get; set; }
            public string ERROR_INFO { get; set; }
        }

        /// <summary>The request last sent.</summary>
        public string XML_IN { get; private set; } = "";

        /// <summary>true when the WMS handed out a location (DATA.LOC_NO); response is the raw reply.</summary>
        public bool Notify(string taskNo, string stackCodes, string extra, out string response)
        {
            XML_IN = Request("TASK_NO", taskNo, "STACK_CODES", stackCodes, "EXTRA", extra);
            return Post("getInStackLocation", XML_IN, out response);
        }
    }
}
