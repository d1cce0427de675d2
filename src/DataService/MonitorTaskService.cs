using System;
using System.Data.SqlClient;
using GARVOZA.DBUtility;

namespace GARVOZA.DataService
{
    public class MonitorTaskService
    {
        /// <summary>The monitor task that F_Associate of this one names, 0 when it names none or that task is gone.</summary>
        public int GetAssociateMonitor(int monitorIndex)
        {
            object associate = DbHelperSQL.GetSingle("SELECT a.F_MonitorIndex FROM T_Monitor_Task m, T_Monitor_Task a WHERE a.F_MonitorIndex=m.F_Associate AND m.F_MonitorIndex=@F_MonitorIndex", new SqlParameter("@F_MonitorIndex", monitorIndex));
            return associate == null ? 0 : Convert.ToInt32(associate);
        }
    }
}
