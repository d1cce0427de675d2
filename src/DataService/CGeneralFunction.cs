using System.Data;
using System.Data.SqlClient;
using GARVOZA.DBUtility;

namespace GARVOZA.DataService
{
    /// <summary>Completion tags of CGetState.ActionComplete and the double-fork pairing of monitor tasks.</summary>
    public static class CGeneralFunction
    {
        /// <summary>A command finished by hand before it was sent.</summary>
        public const int TASKFINISH = 2;
        /// <summary>A command or manage task deleted by hand.</summary>
        public const int TASKDELETE = 3;
        /// <summary>An output stopped; the manage task is closed without a report.</summary>
        public const int TASKSTOPOUTPUT = 4;

        /// <summary>
        /// The monitor task of the paired double-fork manage task (F_RELATIVECONTORLID) on the same device:
        /// [0] its monitor index, [1] its manage task index, [2] the device; null when there is none.
        /// </summary>
        public static string[] GetDoubleForkMonitorInfo(int monitorIndex, int deviceIndex)
        {
            DataView dv = DbHelperSQL.Query("SELECT p.F_MonitorIndex, p.F_ManageTaskIndex, p.F_DeviceIndex FROM T_Monitor_Task m, T_Manage_Task t, T_Monitor_Task p"
                + " WHERE m.F_MonitorIndex=@F_MonitorIndex AND t.FID=m.F_ManageTaskIndex AND t.F_ManageTaskKindIndex=m.F_ManageTaskKindIndex"
                + " AND t.F_RELATIVECONTORLID<>-1 AND p.F_ManageTaskIndex=t.F_RELATIVECONTORLID AND p.F_ManageTaskKindIndex=m.F_ManageTaskKindIndex"
                + " AND p.F_DeviceIndex=@F_DeviceIndex AND p.F_DeviceCommandIndex=m.F_DeviceCommandIndex",
                new SqlParameter("@F_MonitorIndex", monitorIndex), new SqlParameter("@F_DeviceIndex", deviceIndex)).Tables[0].DefaultView;
            if (dv.Count == 0) return null;
            return new string[] { dv[0]["F_MonitorIndex"].ToString(), dv[0]["F_ManageTaskIndex"].ToString(), dv[0]["F_DeviceIndex"].ToString() };
        }

        /// <summary>True when the paired double-fork monitor task was sent to the device with this one.</summary>
        public static bool DoubleForkIfSync(int monitorIndex, int deviceIndex, int deviceKind)
        {
            string[] pair = GetDoubleForkMonitorInfo(monitorIndex, deviceIndex);
            return pair != null && DbHelperSQL.Exists("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE F_Status>0 AND F_MonitorIndex=@F_MonitorIndex",
                new SqlParameter("@F_MonitorIndex", pair[0]));
        }
    }
}
