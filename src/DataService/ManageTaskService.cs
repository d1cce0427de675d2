using System;
using System.Data;
using System.Data.SqlClient;
using GARVOZA.DBUtility;
using GARVOZA.WCS;

namespace GARVOZA.DataService
{
    public class ManageTaskService
    {
        /// <summary>The control task type (FCONTROLTASKTYPE: 1 inbound, 2 outbound, 3 move) of a manage task, -1 when it is gone.</summary>
        public int GetTypeIndex(int manageFid)
        {
            object type = DbHelperSQL.GetSingle("SELECT FCONTROLTASKTYPE FROM T_Manage_Task WHERE FID=@FID", new SqlParameter("@FID", manageFid));
            return type == null ? -1 : Convert.ToInt32(type);
        }

        public int GetExceptionNOFromManageTask(int fid, int manageTaskKindIndex)
        {
            object no = DbHelperSQL.GetSingle("SELECT FExceptionNO FROM T_Manage_Task WHERE FID=@FID AND F_ManageTaskKindIndex=@kind",
                new SqlParameter("@FID", fid), new SqlParameter("@kind", manageTaskKindIndex));
            return no == null ? 0 : Convert.ToInt32(no);
        }

        /// <summary>
        /// A WMS move (dispatch task, kind 1) of a stack of pallets from a device into the storage cell endLocation;
        /// the cell gives the lane (FENDDEVICE) and the stacker. result is the new FID, or why no task was made.
        /// </summary>
        public bool CreateMove(string taskNo, string taskType, string startDevice, string endLocation, string palletBarcodes, out string result)
        {
            DataView cell = DbHelperSQL.Query("SELECT FLaneWay FROM ST_CELL WHERE FCELLCODE=@FCELLCODE", new SqlParameter("@FCELLCODE", endLocation)).Tables[0].DefaultView;
            if (cell.Count == 0)
            {
                result = "库位" + endLocation + "不存在";
                return false;
            }
            return Insert(new CListenPLCAsk().GetAutoManageIdx(), 1, taskNo, taskType, startDevice, cell[0]["FLaneWay"].ToString(), endLocation, palletBarcodes, out result);
        }

        /// <summary>A move of kind manageTaskKindIndex from a device to the device endDevice (no cell), e.g. to 12001 for manual handling.</summary>
        public bool CreateMove(string taskNo, int manageTaskKindIndex, string taskType, string startDevice, string endDevice, string palletBarcodes, out string result)
        {
            int fid = manageTaskKindIndex == 1 ? new CListenPLCAsk().GetAutoManageIdx() : new CCommonFunction().GetTempManageIdx();
            return Insert(fid, manageTaskKindIndex, taskNo, taskType, startDevice, endDevice, "-", palletBarcodes, out result);
        }

        private bool Insert(int fid, int kind, string taskNo, string taskType, string startDevice, string endDevice, string endCell, string palletBarcodes, out string result)
        {
            object stack = DbHelperSQL.GetSingle("SELECT F_StackIndex FROM T_Base_LaneInfo WHERE F_LaneDeviceIndex=@lane", new SqlParameter("@lane", endDevice));
            DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,FMANAGEID,FCONTROLTASKTYPE,FPALLETBARCODE,FSTARTDEVICE,FSTARTCELL,FENDDEVICE,FENDCELL,FLANEWAY,FSTACK,FBEGTIME)"
                + " values(@FID,@kind,@FMANAGEID,@FCONTROLTASKTYPE,@FPALLETBARCODE,@FSTARTDEVICE,'-',@FENDDEVICE,@FENDCELL,@FLANEWAY,@FSTACK,@FBEGTIME)",
                new SqlParameter("@FID", fid),
                new SqlParameter("@kind", kind),
                new SqlParameter("@FMANAGEID", taskNo),
                new SqlParameter("@FCONTROLTASKTYPE", taskType),
                new SqlParameter("@FPALLETBARCODE", palletBarcodes),
                new SqlParameter("@FSTARTDEVICE", startDevice),
                new SqlParameter("@FENDDEVICE", endDevice),
                new SqlParameter("@FENDCELL", endCell),
                new SqlParameter("@FLANEWAY", stack == null ? "-1" : endDevice),
                new SqlParameter("@FSTACK", stack ?? -1),
                new SqlParameter("@FBEGTIME", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            result = fid.ToString();
            return true;
        }
    }
}
