using GARVOZA.DBUtility;

namespace GARVOZA.DataService
{
    public static class IOControlService
    {
        /// <summary>Gives every RFID station (ask kind 6 in T_Base_PLC_Ask) its IO_RFID status row, which CListenPLCAsk reads unguarded.</summary>
        public static void AddIOControlStatus()
        {
            DbHelperSQL.ExecuteSql("INSERT INTO IO_RFID (STATION_CODE,READ_FLAG,HAVE_GOODS,split_flag) SELECT F_DeviceIndex,'0',0,0 FROM T_Base_PLC_Ask"
                + " WHERE F_Askkind=6 AND F_DeviceIndex NOT IN (SELECT STATION_CODE FROM IO_RFID)");
        }
    }
}
