namespace GARVOZA.MdsAPI.WMS
{
    /// <summary>上报叠盘出入库: planType "01" the stack left cellCode, "02" it was stored into cellCode.</summary>
    public class uploadStackIODet : Base
    {
        public bool Notify(string manageId, string planType, string cellCode, out string response)
        {
            return Post("uploadStackIODet", Request("MANAGE_ID", manageId, "PLAN_TYPE", planType, "CELL_CODE", cellCode), out response);
        }
    }
}
