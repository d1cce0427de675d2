/*
 * Polls PLC request rows and acts on each by kind, and also hands out a rolling manage-task index.
 * DealwithPLCAsk first reads the warehouse's project code and task mode. For each request row it
 * then loads the device, builds that device's DB2 byte address and an order writer. Kind 6 rows
 * run the RFID station state machine, which keeps the IO_RFID flags in step with the device's
 * split byte. Kind 2 rows run the stacker branch, which may ask WMS for a location, create a move
 * and write 0 back to the PLC. GetAutoManageIdx reads, advances and stores a counter in
 * T_Base_Manage_Task_Index_Auto_Task.
 */
using System;
using System.Data;
using Microsoft.VisualBasic;
using GARVOZA.DataService;
using GARVOZA.Common;
using GARVOZA.MdsAPI;
using GARVOZA.MdsAPI.WMS;


namespace GARVOZA.WCS
{
    public class CListenPLCAsk
    {
        #region 监听PLC请求
        /// <summary>
        /// Order writer, recreated for each request row in DealwithPLCAsk; only the kind 2 branch
        /// writes through it.
        /// </summary>
        private GARVOZA.OPCClient.ISendDeviceOrder sdo;
        /// <summary>
        /// Device info of the row being handled; its Dbw2Address picks the byte written back to the
        /// PLC.
        /// </summary>
        private GARVOZA.Model.MDevice devinfo = null;
        private string _listenPLCAskError = "";
        /// <summary>
        /// Holds the message of the last exception caught by DealwithPLCAsk; a successful pass does
        /// not clear it.
        /// </summary>
        public string ListenPLCAskError
        {
            get { return _listenPLCAskError; }
            set { _listenPLCAskError = value; }
        }
        CCommonFunction ccf = new CCommonFunction();
        CGetState cgs = new CGetState();
        public CListenPLCAsk()
        {
        }
        /// <summary>
        /// Handles the rows of one poll in descending device order; a continue skips only the
        /// current row.
        /// </summary>
        public void DealwithPLCAsk()
        {
            string sql = "";
            // value and DW form a one-item address/value pair for WriteDBData; value is set to "0"
            // before each write, so only 0 is written here.
            string[] value = new string[] { "2" };
            string[] DW = new string[1];

            System.Data.DataView dv_PLCAsk;
            System.Data.DataView dv_RCS;
            System.Data.DataView dv_Manage_Task;

            // The first T_WareHouse row supplies the project code and task mode; this query runs
            // before the try, so a failure here reaches the caller instead of ListenPLCAskError.
            System.Data.DataView dw = GARVOZA.DBUtility.DbHelperSQL.Query("select F_TASK_NO,F_TASK_TYPE,F_EQUIP_TYPE from T_WareHouse").Tables[0].DefaultView;
            string _cusProject = dw[0]["F_TASK_NO"].ToString();
            string _taskType = dw[0]["F_TASK_TYPE"].ToString();
            try
            {
                dv_PLCAsk = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT T_Base_PLC_Ask.F_DeviceIndex,T_Base_PLC_Ask.F_BindingDevice, F_Askkind,F_TaskIndex,F_BarCode,F_Remark,F_FirstProject,F_BoxBarcode,f_AskNo FROM T_Base_Device,T_Base_PLC_Ask where  T_Base_Device.F_DeviceIndex=T_Base_PLC_Ask.F_DeviceIndex  order by T_Base_Device.F_DeviceIndex desc").Tables[0].DefaultView;
                for (int i = 0; i < dv_PLCAsk.Count; i++)
                {
                    int iIndex = Convert.ToInt32(dv_PLCAsk[i]["F_DeviceIndex"]);
                    int iBindingDevice = Convert.ToInt32(dv_PLCAsk[i]["F_BindingDevice"]);
                    devinfo = BaseDeviceService.GetDeviceInfo(iIndex);
                    //设备读区的地址
                    DW[0] = "DB2,byte" + Convert.ToString(devinfo.Dbw2Address);

                    sdo = GARVOZA.OPCClient.CommModeCreate.CreateSendDeviceOrder(iIndex);
                    #region 状态机通讯
                    if (dv_PLCAsk[i]["F_Askkind"].ToString() == "6")
                    {
                        GARVOZA.Model.MDevice devInfo = BaseDeviceService.GetDeviceInfo(iIndex);
                        sql = "select READ_FLAG,HAVE_GOODS,BEGIN_TIME from IO_RFID where STATION_CODE='" + iIndex.ToString() + "'";
                        dv_RCS = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                        // A split byte of 1 means goods at the station; the first poll that sees
                        // it with HAVE_GOODS off records the arrival (READ_FLAG 1, BEGIN_TIME
                        // now), and later polls only age the read flag.
                        if (devInfo.SplitByte_6 == 1)
                        {
                            if (Convert.ToBoolean(dv_RCS[0]["HAVE_GOODS"]))
                            {
                                int wait2ndScannerSec = 3;
                                if (_taskType == "Inventory") wait2ndScannerSec = 5;   //盘点模式下延长二次扫码取消时间

                                double timeinterval = (DateTime.Now - DateTime.Parse(dv_RCS[0]["BEGIN_TIME"].ToString())).TotalSeconds;

                                // Example: goods arrive at 10:00:00; outside Inventory mode
                                // READ_FLAG returns to 0 on the first poll at or after 10:00:03,
                                // while HAVE_GOODS stays 1, so the arrival is not recorded again
                                // until the split byte drops.
                                if (dv_RCS[0]["READ_FLAG"].ToString() == "1"
                                    && (DateTime.Now - DateTime.Parse(dv_RCS[0]["BEGIN_TIME"].ToString())).TotalSeconds >= wait2ndScannerSec)
                                {
                                    sql = "update IO_RFID set READ_FLAG='0' where STATION_CODE='" + iIndex.ToString() + "'";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                }
                                continue;
                            }

                            sql = "update IO_RFID set READ_FLAG='1',HAVE_GOODS=1,BEGIN_TIME='" + DateTime.Now.ToString() + "' where STATION_CODE='" + iIndex.ToString() + "'";
                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);

                            CCarryConvert.WriteDarkCasket("PLCAsk", "射频触发", iIndex.ToString(), devInfo.SplitByte_6.ToString() + "**" + dv_RCS[0]["BEGIN_TIME"]?.ToString());
                        }
                        else
                        {
                            // When the split byte is no longer 1, both flags are reset so the next
                            // arrival opens a fresh read window.
                            if (Convert.ToBoolean(dv_RCS[0]["HAVE_GOODS"]))
                            {
                                sql = "update IO_RFID set HAVE_GOODS=0,read_flag='0' where STATION_CODE='" + iIndex.ToString() + "'";
                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                            }
                        }
                    }
                    #endregion

                    #region 叠盘机上拉请求启动
                    if (dv_PLCAsk[i]["F_Askkind"].ToString() == "2")
                    {
                        // The request is acted on only when the overlap status is positive, the
                        // binding device's send-out photo-eye reads 1, and the binding device's
                        // second state word is not 1, 2 or 30 and above.
                        int stateValue = CStaticClass.GetOverlapStatus(iIndex);
                        if (stateValue > 0)
                        {

                            int photoelectric = CStaticClass.GetDevicePhotoelectric(ccf.GetSendOutDetect(Convert.ToInt32(dv_PLCAsk[i]["F_BindingDevice"])));
                            if (photoelectric == 1)
                            {

                                int[] state = CStaticClass.GetDeviceState(Convert.ToInt32(dv_PLCAsk[i]["F_BindingDevice"]));
                                if (state == null)
                                    continue;
                                if (state[1] >= 30 || state[1] == 1 || state[1] == 2)
                                {
                                    state = null;
                                    continue;
                                }
                                #region 完盘时间记录
                                // F_FirstProject holds the time of the last completed request for
                                // this device; another within 5 seconds of it is logged and
                                // skipped, so one stack is not handled twice.
                                if (Information.IsDate(dv_PLCAsk[i]["F_FirstProject"]))
                                {
                                    if (System.Convert.ToDateTime(dv_PLCAsk[i]["F_FirstProject"]).AddSeconds(5) > System.DateTime.Now)
                                    {
                                        GARVOZA.Common.CCarryConvert.WriteDarkCasket("PLCAsk", "5秒内上报叠盘完成", Convert.ToInt32(dv_PLCAsk[i]["F_BindingDevice"]).ToString(), "");
                                        continue;
                                    }
                                }
                                #endregion
                                #region 判断出库口有没有移动命令
                                // A waiting task (FSTATUS 0) already starting at the binding
                                // device means a move is pending, so no second one is made.
                                dv_Manage_Task = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT FSTARTDEVICE, FENDDEVICE FROM T_Manage_Task WHERE (FSTARTDEVICE = " + Convert.ToInt32(dv_PLCAsk[i]["F_BindingDevice"]) + ") and FSTATUS=0").Tables[0].DefaultView;
                                if (dv_Manage_Task.Count > 0)
                                    continue;
                                #endregion
                                // The "u" format ends with 'Z'; dropping it leaves a plain
                                // yyyy-MM-dd HH:mm:ss string, stored below in F_FirstProject.
                                string timenow = System.DateTime.Now.ToString("u");
                                timenow = timenow.Substring(0, timenow.Length - 1);
                                // With a project code the stack goes through WMS; without one the
                                // next branch answers the PLC without creating a move. An empty
                                // barcode leaves the row untouched.
                                if (_cusProject != "" && dv_PLCAsk[i]["F_BarCode"].ToString() != "")
                                {
                                    // Barcodes arrive '|' separated with a trailing '|'; e.g.
                                    // "A1|B2|" becomes "A1,B2".
                                    string corPlate = dv_PLCAsk[i]["F_BarCode"].ToString().TrimEnd('|').Replace('|',',');

                                    #region 获取入库位，并申请移动
                                    string loc = "";
                                    FrmControlMonitor.FormInstance.AddDebugMessage("getInStackLocation sending stackcode = " + corPlate, 0);
                                    getInStackLocation reqInstackLoc = new getInStackLocation();
                                    bool state1 = reqInstackLoc.Notify(dw[0]["F_TASK_NO"].ToString(), corPlate, string.Empty, out loc);

                                    // The debug message gets level 0 when the reply contains
                                    // RESULT_FLAG 1 past its first character, otherwise 1.
                                    FrmControlMonitor.FormInstance.AddDebugMessage(reqInstackLoc.GetType().Name + " WCS->WMS\r\n" + reqInstackLoc.XML_IN + loc, loc.IndexOf("<RESULT_FLAG>1</RESULT_FLAG>") > 0 ? 0 : 1);
                                    getInStackLocation.DATA _dt = new Base().DeSerialize<getInStackLocation.DATA>(loc);
                                    // A granted location becomes the move's target. A reply
                                    // carrying RESULT_FLAG without success goes to 12001 through
                                    // the other CreateMove overload. Any other reply skips the
                                    // row, which is then retried on the next poll.
                                    if (state1)
                                    {
                                        state1 = new ManageTaskService().CreateMove(_cusProject, "1", iBindingDevice.ToString(), _dt.LOC_NO, corPlate, out loc);
                                    }
                                    else if (loc.Contains("RESULT_FLAG"))
                                    {
                                        //未获取到库位，要求人工处理
                                        state1 = new ManageTaskService().CreateMove(_cusProject, 2, "3", iBindingDevice.ToString(), "12001", corPlate, out loc);
                                    }
                                    else continue;

                                    #endregion
                                    // Writing 0 to the device's DB2 byte answers the PLC; clearing
                                    // the barcode and storing the time afterwards arms the
                                    // 5-second check above.
                                    value[0] = "0";
                                    sdo.WriteDBData(DW, value);
                                    CCarryConvert.WriteDarkCasket("PLCAsk", "叠盘完成申请离开", corPlate, "");

                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Base_PLC_Ask set F_BarCode='',F_FirstProject='" + timenow + "',F_BOX_LABLE='' where (F_DeviceIndex=" + iIndex.ToString() + ")");
                                }
                                else if (dv_PLCAsk[i]["F_BarCode"].ToString() != "")
                                {
                                    string corPlate = dv_PLCAsk[i]["F_BarCode"].ToString().TrimEnd('|').Replace('|', ',');
                                    value[0] = "0";
                                    sdo.WriteDBData(DW, value);
                                    CCarryConvert.WriteDarkCasket("PLCAsk", "叠盘完成申请离开", corPlate, "");
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Base_PLC_Ask set F_BarCode='',F_FirstProject='" + timenow + "',F_BOX_LABLE='' where (F_DeviceIndex=" + iIndex.ToString() + ")");

                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The pass stops at the first exception; the remaining rows wait for the next
                // call.
                _listenPLCAskError = "监听PLC请求时：" + ex.Message;
            }
            finally
            {
                sql = null;
                value = null;
                DW = null;
                dv_PLCAsk = null;
                dv_RCS = null;
                dv_Manage_Task = null;
            }
        }
        #endregion
        /// <summary>
        /// Returns the next auto manage-task index, in the range 1 to 9997, and stores it. Example:
        /// stored 41 gives 42; stored 9997 gives 1 because 9998 reaches the limit; an empty table
        /// gives 1 and inserts it.
        /// </summary>
        internal int GetAutoManageIdx()
        {
            DataSet wms_Index;
            try
            {
                int F_ManageTaskIndex = 1;
                System.Data.DataView dv;
                wms_Index = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT F_ManageTaskIndex FROM T_Base_Manage_Task_Index_Auto_Task");

                if (wms_Index.Tables[0].DefaultView.Count > 0)
                {
                    if ((int.Parse(wms_Index.Tables[0].DefaultView[0]["F_ManageTaskIndex"].ToString()) + 1) >= 9998)
                    {
                        F_ManageTaskIndex = 1;
                    }
                    else
                    {
                        F_ManageTaskIndex = int.Parse(wms_Index.Tables[0].DefaultView[0]["F_ManageTaskIndex"].ToString()) + 1;
                    }
                }
                else
                {
                    F_ManageTaskIndex = 1;
                }

                // The table is read again to choose between UPDATE and INSERT.
                dv = GARVOZA.DBUtility.DbHelperSQL.Query("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Auto_Task").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    // The stored value is updated when the new index differs from it, so the wrap
                    // to 1 is stored too.
                    if (F_ManageTaskIndex != int.Parse(dv[0]["F_ManageTaskIndex"].ToString()))
                    {
                        GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("UPDATE T_Base_Manage_Task_Index_Auto_Task SET F_ManageTaskIndex =" + F_ManageTaskIndex);
                    }
                }
                else
                {
                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("INSERT INTO T_Base_Manage_Task_Index_Auto_Task (F_ManageTaskIndex)VALUES (" + F_ManageTaskIndex + ")");
                }

                return F_ManageTaskIndex;
            }
            catch (Exception err)
            {
                // Any database or parse error passes to the caller.
                throw err;
            }
            finally
            {
                wms_Index = null;
            }
        }
    }
}
