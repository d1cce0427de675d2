using System.Data;
using System.Data.SqlClient;
using GARVOZA.DBUtility;
using GARVOZA.Model;

namespace GARVOZA.DataService
{
    public class CommonService
    {
        /// <summary>The lane (T_Base_LaneInfo) of a stacker, -1 when it has none.</summary>
        public int GetLaneWay(int stackIndex)
        {
            object lane = DbHelperSQL.GetSingle("SELECT F_LaneDeviceIndex FROM T_Base_LaneInfo WHERE F_StackIndex=@F_StackIndex", new SqlParameter("@F_StackIndex", stackIndex));
            return lane == null ? -1 : System.Convert.ToInt32(lane);
        }

        /// <summary>The other device driven through the same DB1 address (the up/down pair), -1 when there is none.</summary>
        public int GetUpAndDownDevices(int deviceIndex, int dbw1Address)
        {
            object dev = DbHelperSQL.GetSingle("SELECT F_DeviceIndex FROM T_Base_Device WHERE F_DBW1Address=@F_DBW1Address AND F_DeviceIndex<>@F_DeviceIndex",
                new SqlParameter("@F_DBW1Address", dbw1Address), new SqlParameter("@F_DeviceIndex", deviceIndex));
            return dev == null ? -1 : System.Convert.ToInt32(dev);
        }

        /// <summary>The route kind of a task type (T_ITEMTASKTYPE.F_IOType: 1 inbound, 2 outbound).</summary>
        public string GetIOType(string taskTypeCode)
        {
            DataView dv = DbHelperSQL.Query("SELECT F_IOType FROM T_ITEMTASKTYPE WHERE FCODE=@FCODE", new SqlParameter("@FCODE", taskTypeCode)).Tables[0].DefaultView;
            return dv.Count == 0 ? "0" : dv[0]["F_IOType"].ToString();
        }

        public string GetIfCorrelDoubleFork(int deviceIndex)
        {
            MDevice dev = BaseDeviceService.GetDeviceInfo(deviceIndex);
            return dev == null ? "0" : dev.IfCorrelDoubleFork;
        }
    }
}
