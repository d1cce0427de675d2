namespace GARVOZA.MdsAPI.WMS
{
    /// <summary>出入库校验: planType "02" goods in (with goods codes), "01" out detail; codes comma-separated.</summary>
    public class getInOutCheckInfo : Base
    {
        public class DATA
        {
            /// <summary>"1" out ok, "2" back, "3" re-pick REPICK_ARRAY.</summary>
            public string OUT_MODE { get; set; }
            public string REPICK_ARRAY { get; set; }
            public string ERROR_INFO { get; set; }
        }

        public bool Notify(string taskNo, string planType, string extra, string boxCodes, string goodsCodes, out string response)
        {
            return Post("getInOutCheckInfo", Request("TASK_NO", taskNo, "PLAN_TYPE", planType, "EXTRA", extra,
                "BOX_CODES", boxCodes, "GOODS_CODES", goodsCodes), out response);
        }
    }
}
