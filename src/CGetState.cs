/*
 * Polls warehouse devices and turns each device's state array into database updates.
 * GetDeviceState loads the device list and calls GetKindDeviceState for each device. That method
 * stores the run state and, by device kind, routes run state 1 to ActionStartRun, run state 2 (10
 * for kind 34) to ActionComplete, and any state of 30 or more to ActionError. ActionComplete and
 * ActionError first call GetManage_Kind, which fills the shared _fid and _mti fields that the rest
 * of those methods read. When the last monitor task of a management task completes,
 * ReturnManageInfo updates ST_CELL and deletes the management task. GetDeviceState then checks the
 * t_warehouse row to release stacked pallets, reset the warehouse to FREE and start the next
 * waiting task.
 */
using System.Data;
using GARVOZA.Model;
using GARVOZA.DBUtility;
using GARVOZA.DataService;
using GARVOZA.OPCClient;
using System;
using System.Windows.Forms;
using GARVOZA.Common;

namespace GARVOZA.WCS
{
    /// <summary>
    /// 设备状态分析类。 主要工作有：
    /// 1、根据不同设备的状态分析的方法，把工作的任务状态分析
    /// 2、当任务完成时，把调度的任务删除掉
    /// 3、当任务出现异常时，反馈给管理
    /// </summary>  	
    public class CGetState
    {
        //错误记忆

        private MError errs;
        /// <summary>
        /// Device record reloaded by GetDeviceState, GetKindDeviceState, ActionComplete and
        /// ActionError before they read it, so it always holds whichever device was loaded last.
        /// </summary>
        private MDevice devinfo;
        /// <summary>
        /// Command sender, rebuilt through CommModeCreate for the target device just before each
        /// SendDeviceOrder call.
        /// </summary>
        private ISendDeviceOrder sdo;
        //分析后的结果
        public int[] _States;


        #region 私有变量
        /// <summary>
        /// Management task FID of the monitor task last resolved by GetManage_Kind. ActionComplete
        /// and ActionError copy it right after that call; a later call for another task replaces
        /// it.
        /// </summary>
        private int _fid = 0;
        /// <summary>
        /// Management task kind index from the same GetManage_Kind row as _fid. The two always
        /// change together and are used as a pair in every T_Manage_Task filter.
        /// </summary>
        private int _mti = 0;
        /// <summary>
        /// Start cell text copied from the joined T_Manage_Task row in GetManage_Kind.
        /// </summary>
        private string _start_cell = "";
        /// <summary>
        /// Management id text copied from the joined T_Manage_Task row in GetManage_Kind.
        /// </summary>
        private string _fmanageid = string.Empty;
        #endregion

        /// <summary>
        /// Lookup helper that maps a monitor task index to its management task, kind, device order,
        /// coordinates, barcode and new monitor indexes.
        /// </summary>
        CCommonFunction ccf = new CCommonFunction();
        /// <summary>
        /// Used for SendMonitorTask, both to dispatch the paired fork's task and to fire ahead
        /// triggers.
        /// </summary>
        CControl ccl = new CControl();

        #region 公共方法

        /// <summary>
        /// Text of the last error caught or detected by ActionStartRun or ActionComplete. This
        /// class only overwrites it and never clears it after a success.
        /// </summary>
        public string CGetStateError
        {
            get
            {
                return _CGetStateError;
            }
            set
            {
                _CGetStateError = value;
            }
        }
        string _CGetStateError = "";
        #endregion



        #region 构造函数
        /// <summary>
        /// 实例初始化
        /// </summary>
        public CGetState()
        {
        }
        #endregion

        /// <summary>
        /// 拼入SQL语句的文本值转义单引号
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubles every single quote so the value can sit between quotes in the concatenated
            // SQL: ab'c becomes ab''c. A null argument returns null, which string concatenation
            // renders as nothing.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        #region 设备状态读取分析处理细节

        #region 获取设备状态并进行各种处理
        /// <summary>
        /// 处理过程和主要步骤如下：
        /// 1、调用DbHelperSQL.Query(strSql).Tables[0].DefaultView得到所有设备信息
        /// 2、循环设备数（i）从1开始直到所有设备都判断和处理完为止
        /// TaskIdx 任务索引
        ///  DeviceIdx 设备号
        ///  RouteIDSub 根据路由和子路由区分不同设备
        /// </summary>
        public void GetDeviceState()
        {
            // Any exception in the poll, including one from an empty t_warehouse result (dv[0]),
            // lands in the catch below. The rest of the cycle is then skipped until the next call.
            try
            {
                DataView tab = new DataView();
                DataView tab1 = new DataView();
                DataView tab2 = new DataView();
                int DeviceKindIdx, DeviceIdx;
                int TaskIdx = 0;
                string strSql = "";
                int RouteIDSub = 0;
                // Device kinds 1, 2, 5, 32, 33 and 34 are selected, but the loop below drops kind
                // 1 rows. Kind 5 rows reach GetKindDeviceState, which has no case for them, so
                // they only get the run state update and error handling.
                strSql = "SELECT F_DeviceIndex,F_DeviceKindIndex,F_MaxSendCount,F_SendInterval FROM T_Base_Device WHERE F_DeviceKindIndex in(1,2,5,32,33,34)";
                string[] DK = { "2" };
                string[] DD = new string[1];
                // Every device row is handled in result order, one after another, on this thread.
                DataView DTableDevice = DbHelperSQL.Query(strSql).Tables[0].DefaultView;
                //循环几台设备
                int i;
                object count;
                for (i = 0; i < DTableDevice.Count; i++)
                {
                    // The index is converted before the kind test, so a non-numeric F_DeviceIndex
                    // throws and ends the whole loop, not just this device.
                    DeviceIdx = Convert.ToInt32(DTableDevice[i]["F_DeviceIndex"]);

                    DeviceKindIdx = Convert.ToInt32(DTableDevice[i]["F_DeviceKindIndex"]);

                    if (DeviceKindIdx != 1)
                    {
                        // devinfo is set before GetKindDeviceState. TaskIdx and RouteIDSub are
                        // passed as 0; GetKindDeviceState replaces TaskIdx with the task index the
                        // device reports.
                        devinfo = BaseDeviceService.GetDeviceInfo(DeviceIdx);
                        GetKindDeviceState(TaskIdx, DeviceIdx, RouteIDSub);
                    }

                }
                tab = null;
                tab1 = null;
                tab2 = null;
                DTableDevice = null;

                // Only the first t_warehouse row is read. It carries the current warehouse task
                // number, type, status and last-box flag.
                DataView dv = DbHelperSQL.Query("select * from t_warehouse").Tables[0].DefaultView;
                count = DbHelperSQL.GetSingle("select count from T_InTask_QTY");//库存指令数量为0不用清任务
                // The block runs when the status is STOPPING, the last-box flag is true, the task
                // type is "Out", or the stock instruction count is "0". Example: status RUNNING,
                // flag NULL, type In and count 5 make the inner test true, the negation false and
                // the count test false, so nothing runs. The same values with status STOPPING make
                // the block run.
                if (!(dv[0]["F_TASK_STATUS"].ToString() != "STOPPING" && (dv[0]["F_LASTBOX_REACH_FLAG"] == DBNull.Value || !(bool)dv[0]["F_LASTBOX_REACH_FLAG"]) && !dv[0]["F_TASK_TYPE"].Equals("Out")) || count.ToString() == "0")
                {
                    // Release and reset go ahead only when no T_Manage_Task row still carries the
                    // warehouse task number.
                    DataView dvTask = DbHelperSQL.Query("select * from t_manage_task where fmanageid='" + SqlText(dv[0]["F_TASK_NO"]) + "'").Tables[0].DefaultView;
                    if (dvTask.Count == 0)
                    {
                        // RFID stations that still hold a source cell block the release.
                        // ActionComplete fills SOURCE_CELL_CODE when a task's coordinates point at
                        // CConfig.Device_Rfid.
                        DataView dvrfid = DbHelperSQL.Query("select SOURCE_CELL_CODE from IO_RFID where STATION_CODE in ('" + CConfig.Device_Rfid + "') and not SOURCE_CELL_CODE='' and SOURCE_CELL_CODE is not null").Tables[0].DefaultView;
                        if (dvrfid.Count == 0)
                        {
                            #region 叠盘处理
                            bool bOK = true;
                            // Ask rows of kind 2 that hold a real barcode (not empty, not NULL,
                            // not "-"). Each is a device still waiting for a stacking answer.
                            DataSet ds = DbHelperSQL.Query("select * from t_base_plc_ask where f_askkind=2 and not f_barcode='' and f_barcode is not null and not f_barcode='-'");
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in ds.Tables[0].Rows)
                                {
                                    sdo = CommModeCreate.CreateSendDeviceOrder(int.Parse(dr["f_bindingdevice"].ToString()));
                                    // Sends command 3 to the bound device, the order the next log
                                    // line records as the stacking release.
                                    sdo.SendDeviceOrder(3, 0, 0, int.Parse(dr["f_bindingdevice"].ToString()), 0);
                                    LogUtil.WriteLog("", "任务STOPPING处理;叠盘放行指令下达:" + int.Parse(dr["f_bindingdevice"].ToString()));
                                }
                                // When any release was sent this cycle, the warehouse reset waits
                                // for a later poll that finds no such ask rows.
                                bOK = false;
                            }
                            if (bOK && dv[0]["F_TASK_STATUS"].ToString() == "STOPPING")
                            {
                                // The update has no WHERE clause, so every t_warehouse row is set
                                // to FREE with its task number, type, equipment type, sort code
                                // and last-box flag cleared. This runs only when the status was
                                // STOPPING.
                                DbHelperSQL.ExecuteSql("update t_warehouse set f_task_no='',f_task_type='',f_task_status='FREE',f_equip_type='',F_IO_WH_SORT_CODE='',F_LASTBOX_REACH_FLAG=0");
                                // At most one task in Waiting status is taken per poll.
                                DataView dvTask_List = DbHelperSQL.Query("select top 1 * from t_task_list where task_status ='Waiting'").Tables[0].DefaultView;
                                if (dvTask_List.Count > 0)
                                {
                                    string sReturn = string.Empty;
                                    MdsAPI.HouseBase hb = new MdsAPI.HouseBase();
                                    // Replays the queued call by its stored method name and XML
                                    // input.
                                    hb.InvokeHouse(dvTask_List[0]["METHOD_NAME"].ToString(), dvTask_List[0]["XMLIN"].ToString(), out sReturn);
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The status panel is flashed only when the same message is not already in its
                // text, so a repeating error does not pile up.
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("获取设备状态时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "获取设备状态时：" + ex.Message, true);
                }
            }
            finally { }

        }
        /// <summary>
        /// Reads one device's state array, stores the run state, then acts by device kind. For kind
        /// 2 devices with a paired fork it calls itself for the linked device, which replaces
        /// _States and may replace devinfo before this call continues. Exceptions from the action
        /// methods are not caught here and reach the caller.
        /// </summary>
        public void GetKindDeviceState(int TaskIdx, int DeviceIdx, int RouteIDSub)
        {
            int[] _CurrentStates;//设备状态
            try
            {
                // Index 1 of the array is the run state and index 2 the monitor task index the
                // device reports.
                _CurrentStates = CStaticClass.GetDeviceState(DeviceIdx);
                // The array must hold the run state at index 1 and, at index 2, the monitor task
                // index read below. A missing or short reading skips this device for this poll
                // without touching the database.
                if (_CurrentStates == null || _CurrentStates.Length < 3)
                {
                    return;
                }
                // The run state is written as text into f_runstate on every successful read,
                // whatever its value.
                DbHelperSQL.ExecuteSql("update t_base_device set f_runstate='" + _CurrentStates[1].ToString() + "' where F_DeviceIndex='" + DeviceIdx.ToString() + "'");
            }
            catch (Exception ex2)
            {
                // A failed read stores the exception message in f_runstate in place of a run
                // state. That ends this device's poll, so no task is started, completed or
                // flagged.
                DbHelperSQL.ExecuteSql("update t_base_device set f_runstate='" + SqlText(ex2.Message) + "' where F_DeviceIndex='" + DeviceIdx.ToString() + "'");
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("获取状态时：" + ex2.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "获取状态时：" + ex2.Message, true);
                }
                return;
            }
            // Public copy of the last array read. The recursive call for a paired device
            // overwrites it.
            _States = _CurrentStates;

            if (_CurrentStates == null) { return; }
            //通过索引取得监控表中的设备任务号

            TaskIdx = _CurrentStates[2];


            //获取监控任务索引
            int ManageTaskIndex = ccf.GetManageTaskIndexfromMonitor(TaskIdx);

            //获取监控任务种类索引
            int ManageTaskKindIndex = ccf.GetManageTaskKindIndexFromMonitor(TaskIdx);

            // Run states of 30 and above are treated as error codes and passed on as ErrId. The
            // branches below only test 1, 2 and 10, so for these values nothing else happens.
            if (_CurrentStates[1] >= 30)
            {
                ActionError(DeviceIdx, TaskIdx, _CurrentStates[1]);
            }
            // The kind is read again from BaseDeviceService, not from the device list, so
            // recursive calls for linked devices are dispatched by their own kind.
            switch (BaseDeviceService.GetDeviceKindIdx(DeviceIdx))
            {

                //托盘堆垛机
                case 1:
                    // Run state 1 marks the reported monitor task as started on this device.
                    if (_CurrentStates[1] == 1)
                    {
                        ActionStartRun(DeviceIdx, TaskIdx);
                        if (ManageTaskKindIndex == 1)
                        {
                        }
                        #region 双工位堆垛机单号位运行，那么要通知另一个工位
                        // IfCorrelDoubleFork "1" marks a device whose two fork positions are
                        // coordinated. Only then is the partner task looked up.
                        devinfo = BaseDeviceService.GetDeviceInfo(DeviceIdx);
                        if (devinfo.IfCorrelDoubleFork == "1")
                        {
                            // Mode 1 is the stacker variant of the sync check. monitorDouble[2] is
                            // used as the partner's device and monitorDouble[0] as its monitor
                            // index.
                            if (CGeneralFunction.DoubleForkIfSync(TaskIdx, DeviceIdx, 1))//判断是否接到过另一个工位的监控任务
                            {
                                string[] monitorDouble = CGeneralFunction.GetDoubleForkMonitorInfo(TaskIdx, DeviceIdx);
                                if (monitorDouble != null)
                                {
                                    ActionStartRun(Convert.ToInt32(monitorDouble[2]), Convert.ToInt32(monitorDouble[0]));
                                    if (ManageTaskKindIndex == 1)
                                    {
                                        ManageTaskIndex = ccf.GetManageTaskIndexfromMonitor(Convert.ToInt32(monitorDouble[0]));
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    // Run state 2 is a completion. The partner info and the sync flag are read
                    // before ActionComplete, which deletes this task's T_Monitor_Task row.
                    if (_CurrentStates[1] == 2)
                    {
                        string[] monitorDouble = CGeneralFunction.GetDoubleForkMonitorInfo(TaskIdx, DeviceIdx);
                        bool bOK = CGeneralFunction.DoubleForkIfSync(TaskIdx, DeviceIdx, 1);
                        // ClearZero 1 makes ActionComplete send the clear command to the device
                        // after it has updated the tables.
                        ActionComplete(DeviceIdx, TaskIdx, 1);
                        #region 双工位堆垛机单号位运行，那么要通知另一个工位
                        devinfo = BaseDeviceService.GetDeviceInfo(DeviceIdx);
                        // The partner is handled only when the device is paired and a partner row
                        // was found.
                        if (devinfo.IfCorrelDoubleFork == "1" && monitorDouble != null)
                        {
                            if (bOK)//判断是否接到过另一个工位的监控任务
                            {
                                // When both positions were in sync, the partner's task is
                                // completed on the same device index. Otherwise the partner's
                                // monitor task is only sent onward.
                                ActionComplete(DeviceIdx, Convert.ToInt32(monitorDouble[0]), 1);
                            }
                            else
                            {
                                ccl.SendMonitorTask(Convert.ToInt32(monitorDouble[0]));
                            }
                        }
                        #endregion
                    }



                    break;

                //单工位叠盘机
                case 2:
                    if (_CurrentStates[1] == 1)
                    {
                        // Same start handling as kind 1, but the sync check uses mode 2.
                        ActionStartRun(DeviceIdx, TaskIdx);
                        #region 单工位叠盘机单号位运行，那么要通知另一个工位
                        devinfo = BaseDeviceService.GetDeviceInfo(DeviceIdx);
                        if (devinfo.IfCorrelDoubleFork == "1")
                        {
                            if (CGeneralFunction.DoubleForkIfSync(TaskIdx, DeviceIdx, 2))//判断是否接到过另一个工位的监控任务
                            {
                                string[] monitorDouble = CGeneralFunction.GetDoubleForkMonitorInfo(TaskIdx, DeviceIdx);
                                if (monitorDouble != null)
                                {
                                    ActionStartRun(Convert.ToInt32(monitorDouble[2]), Convert.ToInt32(monitorDouble[0]));
                                }
                            }
                        }
                        #endregion
                    }

                    if (_CurrentStates[1] == 2)
                    {
                        // Partner info is captured before ActionComplete removes this monitor row,
                        // as in the kind 1 branch.
                        string[] monitorDouble = CGeneralFunction.GetDoubleForkMonitorInfo(TaskIdx, DeviceIdx);
                        bool bOK = CGeneralFunction.DoubleForkIfSync(TaskIdx, DeviceIdx, 2);
                        #region 单工位叠盘机单号位运行，那么要通知另一个工位
                        devinfo = BaseDeviceService.GetDeviceInfo(DeviceIdx);
                        if (devinfo.IfCorrelDoubleFork == "1")
                        {
                            // GetUpAndDownDevices returns the linked device index, or -1 when
                            // there is none. The linked device is polled with TaskIdx 0 before
                            // this device's own completion is recorded.
                            int idx = new CommonService().GetUpAndDownDevices(DeviceIdx, devinfo.Dbw1Address);
                            if (idx == (-1)) { }
                            else
                                GetKindDeviceState(0, idx, 0);
                        }
                        #endregion
                        // ActionComplete reloads devinfo for DeviceIdx unless TaskIdx is 0, in
                        // which case it returns first and devinfo may still hold what the
                        // recursive call loaded.
                        ActionComplete(DeviceIdx, TaskIdx, 1);

                        #region 单工位叠盘机单号位运行，那么要通知另一个工位
                        if (devinfo.IfCorrelDoubleFork == "1" && monitorDouble != null)
                        {
                            if (bOK)//判断是否接到过另一个工位的监控任务
                            {
                                ActionComplete(DeviceIdx, Convert.ToInt32(monitorDouble[0]), 1);
                            }
                            else
                            {
                                ccl.SendMonitorTask(Convert.ToInt32(monitorDouble[0]));
                            }
                        }
                        #endregion
                    }

                    break;

                //缓存播种输送机告诉管理
                case 4:

                    //任务开始运行
                    //任务运行完成
                    if (_CurrentStates[1] == 1)
                    {
                        // Kind 4 uses the plain start and complete mapping with no partner
                        // handling. Kinds 32 and 33 below do the same.
                        ActionStartRun(DeviceIdx, TaskIdx);
                    }
                    if (_CurrentStates[1] == 2)
                    {
                        ActionComplete(DeviceIdx, TaskIdx, 1);
                    }


                    break;

                //上下片机
                case 32:
                    if (_CurrentStates[1] == 1)
                    {
                        ActionStartRun(DeviceIdx, TaskIdx);
                    }
                    if (_CurrentStates[1] == 2)
                    {
                        ActionComplete(DeviceIdx, TaskIdx, 1);
                    }

                    break;
                //下片
                case 33:
                    if (_CurrentStates[1] == 1)
                    {
                        ActionStartRun(DeviceIdx, TaskIdx);
                    }
                    if (_CurrentStates[1] == 2)
                    {
                        ActionComplete(DeviceIdx, TaskIdx, 1);
                    }
                    break;
                //载板机
                case 34:
                    if (_CurrentStates[1] == 1)
                    {
                        ActionStartRun(DeviceIdx, TaskIdx);
                    }
                    // Kind 34 reports completion as run state 10, not 2.
                    if (_CurrentStates[1] == 10)
                    {
                        string strSql = "select F_DeviceIndex from T_Monitor_Task where F_MonitorIndex=" + TaskIdx.ToString();
                        DataView tab = DbHelperSQL.Query(strSql).Tables[0].DefaultView;
                        // Completion is recorded only when the reported monitor task belongs to
                        // this same device. Example: TaskIdx 500 whose row has F_DeviceIndex
                        // 34001, reported by device 34002, is ignored.
                        if (tab.Count > 0 && tab[0]["F_DeviceIndex"].ToString() == DeviceIdx.ToString())
                        {
                            ActionComplete(DeviceIdx, TaskIdx, 1);
                        }
                    }


                    break;
                //升降机
                case 3:
                    // Kind 3 has no start or completion handling; only the error path and the run
                    // state update apply to it.
                    break;

            }
        }
        #endregion





        #region 动作

        #region 开始运行
        /// <summary>
        /// 任务开始运行时的处理事件
        /// DeviceIdx：设备ID；TaskIdx：任务ID
        /// 1、先读取任务ID表中的数据
        /// 
        /// 2、修改任务激活表中的数据：FDEVICECOMMANDINDEX和FNEXTFTASKNO
        /// 3、循环结束
        /// </summary>
        public void ActionStartRun(int DeviceIdx, int TaskIdx)
        {
            // A task index of 0 or less means the device reports no task, so there is nothing to
            // start.
            if (TaskIdx <= 0) return;


            // These lookups run outside the try, so their exceptions reach GetKindDeviceState's
            // caller instead of CGetStateError.
            int ManageTaskIndex = ccf.GetManageTaskIndexfromMonitor(TaskIdx);

            //获取监控任务种类索引
            int ManageTaskKindIndex = ccf.GetManageTaskKindIndexFromMonitor(TaskIdx);
            DataView tab, tab2;
            try
            {
                // The status moves from 1 to 2 only while it is still 1, so repeated start reports
                // leave a started or errored task unchanged.
                DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_Status=2 where F_Status=1 and F_MonitorIndex=" + TaskIdx.ToString());
                // The management task update matches both kind and FID, because FID alone is not
                // used as the key anywhere in this class.
                DbHelperSQL.ExecuteSql("update T_Manage_Task set FCurrentLocation=" + DeviceIdx.ToString() + " where F_ManageTaskKindIndex=" + ManageTaskKindIndex.ToString() + " and FID=" + ManageTaskIndex.ToString());
                DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_CurrentLocation=" + DeviceIdx.ToString() + " where F_MonitorIndex=" + TaskIdx.ToString());

                // A device listed as a lane gate, or failing that as an AGV gate, loses its
                // have-goods flag once the load starts moving off it.
                tab = DbHelperSQL.Query("SELECT F_LaneGateDeviceIndex  FROM T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + DeviceIdx.ToString()).Tables[0].DefaultView;
                if (tab.Count > 0)
                {
                    DbHelperSQL.ExecuteSql("update T_Base_Device set F_HaveGoods=0 where F_DeviceIndex=" + DeviceIdx.ToString());
                }
                else
                {
                    tab = DbHelperSQL.Query("SELECT F_AGVGateDeviceIndex  FROM T_Base_AGV_Gate where F_AGVGateDeviceIndex=" + DeviceIdx.ToString()).Tables[0].DefaultView;
                    if (tab.Count > 0)
                    {
                        DbHelperSQL.ExecuteSql("update T_Base_Device set F_HaveGoods=0 where F_DeviceIndex=" + DeviceIdx.ToString());
                    }
                }
                // F_LogicHave holds the monitor index that reserved a lane gate (see
                // ActionComplete). The start of that task frees the reservation.
                DbHelperSQL.ExecuteSql("update T_Base_Lane_Gate set F_LogicHave = 0 where F_LogicHave =" + TaskIdx.ToString());
                // Ahead triggers are processed only when this setting is "1".
                if (CStaticClass.MovedDeviceAheadTrigger == "1")
                {
                    // F_AheadTrigger has the form "device-next". The LIKE pattern requires this
                    // device followed by a dash, so the split below always has a second part.
                    // Example: "12001-345" for device 12001 splits into {"12001","345"}, and 345
                    // goes to SendMonitorTask.
                    tab2 = DbHelperSQL.Query("select F_AheadTrigger from T_Monitor_Task where F_MonitorIndex=" + TaskIdx.ToString() + " and F_AheadTrigger like '" + DeviceIdx.ToString() + "-%'").Tables[0].DefaultView;
                    if (tab2.Count > 0)
                    {
                        char[] cs = { '-' };
                        string[] strSgl = tab2[0]["F_AheadTrigger"].ToString().Split(cs);
                        if (strSgl.GetLength(0) > 0)
                        {
                            int nextDev = Convert.ToInt32(strSgl[1]);
                            bool bSendOK = ccl.SendMonitorTask(nextDev);
                            if (bSendOK)
                            {
                                // The trigger is cleared only after a successful send, so a failed
                                // send is tried again on the next start report.
                                DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_AheadTrigger ='' where F_MonitorIndex=" + TaskIdx.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are kept in CGetStateError, not thrown, so the caller carries on with the
                // switch.
                this._CGetStateError = "ControlSystem.CGetState发生错误：" + e.Message;
            }

            finally
            {
                tab = null;
                tab2 = null;
            }
        }
        #endregion
        #region 报告完成
        /// <param name="ClearZero">2：自动清0，暂时没有人工清0</param>
        public void ActionComplete(int DeviceIdx, int TaskIdx, int ClearZero)
        {
            // Index 0 means no task. Negative values are not filtered here.
            if (TaskIdx == 0) return;
            devinfo = BaseDeviceService.GetDeviceInfo(DeviceIdx);
            int DeviceKind = BaseDeviceService.GetDeviceKindIdx(DeviceIdx);
            // cd[3], cd[4] and cd[5] are each padded to two digits and joined by dashes. Example:
            // 1, 12 and 3 give "01-12-03", which is matched against T_Base_Lane_Gate.F_ZXY further
            // down.
            int[] cd = ccf.GetCoordinatesFromMonitorTask(TaskIdx);
            string coordinates = "";
            if (cd != null)
            {
                coordinates = (cd[3].ToString().Length == 1 ? "0" + cd[3].ToString() : cd[3].ToString()) + "-"
                        + (cd[4].ToString().Length == 1 ? "0" + cd[4].ToString() : cd[4].ToString()) + "-"
                        + (cd[5].ToString().Length == 1 ? "0" + cd[5].ToString() : cd[5].ToString());
            }

            // -1 means the monitor task index was not found. The error text is stored and nothing
            // else is done.
            int TaskType = ccf.GetDeviceOrderFromMonitor(TaskIdx);
            if (TaskType == -1)
            {
                _CGetStateError = "电器反馈的调度任务号没有记忆！"; return;
            }
            // Fills _fid and _mti. A monitor task with no joined management task is left
            // untouched.
            if (GetManage_Kind(TaskIdx) == false)
            {
                return;
            }
            LogUtil.WriteLog("", "电气任务报完成;DeviceIdx:" + DeviceIdx.ToString() + ";TaskIdx:" + TaskIdx.ToString());
            int MTEID = new ManageTaskService().GetExceptionNOFromManageTask(_fid, _mti);
            int ConTaskType = ccf.GetFCONTROLTASKTYPEFromManageTask(_mti, _fid);
            int NextID = 0;
            // For kind 6 with device order 2, NextID is the kind of the device in cd[4]. It is
            // used later to set that device's have-goods flag.
            if (DeviceKind == 6 && TaskType == 2)
            {
                NextID = BaseDeviceService.GetDeviceKindIdx(cd[4]);
            }

            int FpiError = 0;
            // F_ErrorCount is treated as 0 when NULL and is raised by ErrorCountAdd whenever
            // completion throws.
            DataView tabFpiError = DbHelperSQL.Query("select F_ErrorCount from t_base_device where F_DeviceIndex=" + DeviceIdx.ToString()).Tables[0].DefaultView;
            if (tabFpiError.Count > 0)
            {
                if (tabFpiError[0][0] == DBNull.Value)
                {
                    FpiError = 0;
                }
                else
                {
                    FpiError = (int)tabFpiError[0][0];
                }
            }
            // With more than one recorded error the whole completion is skipped and the monitor
            // row stays. Example: first failure makes the count 1 and the next poll retries; a
            // second failure makes it 2, and later completions for this device return here until
            // the count is reset.
            if (FpiError > 1)
            {
                return;
            }
            DataView tab, tab2;
            // When a stacker finishes a task whose management type is 2, it lifts at most one
            // waiting type-1 task on that stacker to level 10, and only if none is already at
            // level 10.
            if (DeviceKind == 1 && ccf.GetFCONTROLTASKTYPEFromManageTask(_mti, _fid) == 2)//出库时
            {
                string sql = "select * from T_Manage_Task where FTASKLEVEL=10 and FSTACK = " + DeviceIdx + " AND (FCONTROLTASKTYPE = 1) AND (FIntoStepOK = '1') ";
                DataView dvByte = DbHelperSQL.Query(sql).Tables[0].DefaultView;
                if (!(dvByte.Count > 0))
                {
                    // Candidates are ordered by level and kind descending, then FID ascending. The
                    // first candidate whose lowest monitor step is on a kind-1 device wins, and
                    // the break stops the search.
                    sql = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task WHERE (FSTACK = " + DeviceIdx
                        + ") AND (FCONTROLTASKTYPE = 1) AND (FIntoStepOK = '1') order by FTASKLEVEL desc, F_ManageTaskKindIndex desc,FID asc";
                    dvByte = DbHelperSQL.Query(sql).Tables[0].DefaultView;
                    for (int iManage = 0; iManage < dvByte.Count; iManage++)
                    {
                        sql = "select * from T_Monitor_Task where F_ManageTASKKINDINDEX=" + dvByte[iManage]["F_ManageTASKKINDINDEX"].ToString()
                              + " and F_ManageTaskIndex=" + dvByte[iManage]["FID"].ToString() + " order by F_MonitorIndex asc";
                        tab = DbHelperSQL.Query(sql).Tables[0].DefaultView;
                        if (tab.Count > 0)
                        {
                            int kind = BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(tab[0]["F_DeviceIndex"]));
                            if (kind == 1)//堆垛机
                            {
                                DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_MonitorTaskLevel=10 where F_ManageTASKKINDINDEX=" + dvByte[iManage]["F_ManageTASKKINDINDEX"].ToString() + " and F_ManageTaskIndex=" + dvByte[iManage]["FID"].ToString());
                                DbHelperSQL.ExecuteSql("update T_Manage_Task set FTASKLEVEL=10 where F_ManageTASKKINDINDEX=" + dvByte[iManage]["F_ManageTASKKINDINDEX"].ToString() + " and FID=" + dvByte[iManage]["FID"].ToString());
                                break;
                            }
                        }
                    }
                }
            }

            // From here on, any exception shows on the status panel, increases F_ErrorCount and
            // leaves the monitor row in place for a retry.
            try
            {
                int fid = _fid;
                int mti = _mti;
                string lable = string.Empty;
                bool bOK = false;
                if (DeviceKind == 1)//堆垛机
                {
                    object count = DbHelperSQL.GetSingle("select count(F_MonitorIndex) as counts from T_Monitor_Task  where F_ManageTaskIndex ="
                        + fid.ToString() + " and F_ManageTaskKindIndex= " + mti.ToString() + " and F_DeviceIndex=" + DeviceIdx.ToString());
                    // Runs when this is the last monitor step of the management task on this
                    // stacker. F_ManTaskReserve holds mti and fid joined as text.
                    if (Convert.ToInt32(count) == 1)
                    {
                        count = DbHelperSQL.GetSingle("SELECT T_Manage_Task.FID FROM T_Manage_Task ,T_Monitor_Task where  T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX "
                                + " AND T_Manage_Task.FID = T_Monitor_Task.F_ManageTaskIndex  and (T_Manage_Task.F_RELATIVECONTORLID = " + fid.ToString() + ") AND (T_Manage_Task.F_ManageTaskKindIndex = "
                            + mti.ToString() + ") and F_DeviceIndex=" + DeviceIdx.ToString());
                        if (count != null)//载板机作业
                        {
                            // The reservation passes to the related task. Example: mti 1, fid 25
                            // and related FID 30 change F_ManTaskReserve from 125 to 130; with no
                            // related task it is set to 0.
                            DbHelperSQL.ExecuteSql("update T_Base_Device set F_ManTaskReserve=" + mti.ToString() + count.ToString()
                            + " where F_ManTaskReserve=" + mti.ToString() + fid.ToString() + " and F_DeviceIndex=" + DeviceIdx.ToString());
                        }
                        else
                        {
                            DbHelperSQL.ExecuteSql("update T_Base_Device set F_ManTaskReserve=0 where F_ManTaskReserve=" + mti.ToString() + fid.ToString() + " and F_DeviceIndex=" + DeviceIdx.ToString());
                        }
                    }
                }
                // The count still includes this monitor row, deleted at the end, so a count of 1
                // means this is the management task's last step.
                tab2 = DbHelperSQL.Query("select count(F_MonitorIndex) as counts from T_Monitor_Task  where F_ManageTaskIndex ="
                        + fid.ToString() + " and F_ManageTaskKindIndex= " + mti.ToString()).Tables[0].DefaultView;
                if (tab2.Count > 0)
                {
                    if (Convert.ToInt32(tab2[0]["counts"]) == 1)
                    {
                        // Any ClearZero other than the delete and stop-output codes ends the
                        // management task as successful; those two codes end it as not successful.
                        if (ClearZero != CGeneralFunction.TASKDELETE && ClearZero != CGeneralFunction.TASKSTOPOUTPUT)
                        {
                            bool bBackInfo = true;
                            object ibool = DbHelperSQL.GetSingle("select F_DeviceCommandIndex from T_Monitor_Task");
                            if (ibool.ToString() == "9")
                            {
                                bBackInfo = false;
                            }
                            string sFManageID = "";
                            //回告管理相应的信息
                            if (mti == 1)
                            {
                                // bWCS starts true, so paths that never call the external
                                // interface count as successful.
                                bool bWCS = true;
                                string sReturn = string.Empty;
                                DataView dvE = DbHelperSQL.Query("SELECT * FROM T_Manage_Task where F_ManageTaskKindIndex=" +
                                    mti.ToString() + " and FID=" + fid.ToString()).Tables[0].DefaultView;
                                DataView dvwh = DbHelperSQL.Query("select * from t_WareHouse").Tables[0].DefaultView;
                                // The management row is read by position 0, so it has to exist at
                                // this point.
                                lable = dvE[0]["BOX_LABLE"].ToString();
                                sFManageID = dvE[0]["fmanageid"].ToString();
                                // Reporting is skipped when flaneway is "-1". A start cell of "-"
                                // selects plan type 02 with the end cell and no interface call.
                                // Any other start cell selects 01 with the start cell and calls
                                // uploadStackIODet.
                                if (dvE[0]["flaneway"].ToString() != "-1")
                                {
                                    string Fplan_type;
                                    string Fwork_posi_sort_code;

                                    if (dvE[0]["FSTARTCELL"].ToString() == "-")
                                    {
                                        Fplan_type = "02";
                                        Fwork_posi_sort_code = dvE[0]["FENDCELL"].ToString();
                                    }
                                    else
                                    {
                                        Fplan_type = "01";
                                        Fwork_posi_sort_code = dvE[0]["FSTARTCELL"].ToString();
                                        bWCS = new MdsAPI.WMS.uploadStackIODet().Notify(dvE[0]["fmanageid"].ToString(), Fplan_type, Fwork_posi_sort_code, out sReturn);
                                        if (!bWCS)
                                        {
                                            // Throwing sends control to the catch, which increases
                                            // F_ErrorCount and keeps the monitor row, so the
                                            // completion is retried on a later poll.
                                            throw new Exception("接口调用失败。" + System.DateTime.Now.ToString() + "\r\n接口：uploadStackIODet。任务编号：" + TaskIdx.ToString() + "\r\n错误信息：" + sReturn);
                                        }
                                    }
                                }
                                // For tasks that end at the configured stacker device, the box
                                // label is copied to the ask row bound to this device, with the
                                // "IS_RESTACK|" marker removed. Example: "IS_RESTACK|A1" is stored
                                // as "A1".
                                if (dvE[0]["FENDDEVICE"].ToString() == CConfig.Device_Stacker.ToString())
                                {
                                    if (dvE[0]["BOX_LABLE"].ToString().Contains("IS_RESTACK"))
                                    {
                                        DbHelperSQL.ExecuteSql("update T_Base_PLC_Ask set F_BOX_LABLE='" + SqlText(dvE[0]["BOX_LABLE"].ToString().Replace("IS_RESTACK|", ""))
                                            + "' where (F_BindingDevice=" + DeviceIdx.ToString() + ")");
                                    }
                                    else
                                    {
                                        DbHelperSQL.ExecuteSql("update T_Base_PLC_Ask set F_BOX_LABLE='" + SqlText(dvE[0]["BOX_LABLE"].ToString())
                                            + "' where (F_BindingDevice=" + DeviceIdx.ToString() + ")");
                                    }
                                }


                                if (cd != null)
                                {
                                    // When the task's first coordinate is the RFID station, the
                                    // station row records the start time, source cell and pallet
                                    // barcode. GetDeviceState later waits while SOURCE_CELL_CODE
                                    // is filled.
                                    if (cd[3] == CConfig.Device_Rfid)
                                    {
                                        DbHelperSQL.ExecuteSql("update IO_RFID set BEGIN_TIME='" + System.DateTime.Now.ToString() + "',SOURCE_CELL_CODE='" + SqlText(dvE[0]["FSTARTCELL"].ToString())
                                            + "',box_barcode='" + SqlText(dvE[0]["FPALLETBARCODE"].ToString()) + "' where (STATION_CODE='" + cd[3].ToString() + "')");
                                    }
                                }

                                if (!bWCS)
                                {
                                    bWCS = new MdsAPI.WMS.uploadWhExceptionInfo().Notify(DeviceIdx.ToString(), devinfo.DeviceName, sReturn, System.DateTime.Now.ToString(), out sReturn);
                                    if (!bWCS)
                                    {
                                        throw new Exception("接口调用失败。" + System.DateTime.Now.ToString() + "\r\n接口：uploadWhExceptionInfo。任务编号：" + TaskIdx.ToString() + "\r\n错误信息：" + sReturn);
                                    }
                                    ErrorCountAdd(DeviceIdx);
                                }
                                else
                                {
                                    // A completed report clears the device's error count, so
                                    // completions for it are processed again.
                                    DbHelperSQL.ExecuteSql("update t_base_device set F_ErrorCount=0 where F_DeviceIndex=" + DeviceIdx.ToString());
                                }
                            }
                            // Updates ST_CELL, stamps the management task and deletes it. The
                            // monitor row itself is only removed at the end of this method.
                            ReturnManageInfo(fid, mti, true);
                        }
                        else
                        {
                            ReturnManageInfo(fid, mti, false);
                        }
                    }

                }

                // Locks are held as the monitor task index in F_LockedState, so every device
                // locked by this task is released, wherever it is.
                DbHelperSQL.ExecuteSql("update T_Base_Device set F_LockedState=0 where F_LockedState=" + TaskIdx.ToString());
                DbHelperSQL.ExecuteSql("update T_Base_Device set F_CreateLock='0' where F_DeviceIndex=" + DeviceIdx.ToString());
                // Skipped for task deletion: gate have-goods flags and the lane gate reservation
                // held by this task are cleared.
                if (!(ClearZero == CGeneralFunction.TASKDELETE))
                {
                    tab = DbHelperSQL.Query("SELECT F_LaneGateDeviceIndex  FROM T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + DeviceIdx.ToString()).Tables[0].DefaultView;
                    if (tab.Count > 0)//有效设备是否有货状态
                    {
                        DbHelperSQL.ExecuteSql("update T_Base_Device set F_HaveGoods=0 where F_DeviceIndex=" + DeviceIdx.ToString() + " and F_HaveGoods=1");
                    }
                    else
                    {
                        tab = DbHelperSQL.Query("SELECT F_AGVGateDeviceIndex  FROM T_Base_AGV_Gate where F_AGVGateDeviceIndex=" + DeviceIdx.ToString()).Tables[0].DefaultView;
                        if (tab.Count > 0)//有效设备是否有货状态
                        {
                            DbHelperSQL.ExecuteSql("update T_Base_Device set F_HaveGoods=0 where F_DeviceIndex=" + DeviceIdx.ToString());
                        }
                    }
                    DataView dvLane = DbHelperSQL.Query("select F_LaneGateDeviceIndex from T_Base_Lane_Gate where F_LogicHave =" + TaskIdx.ToString()).Tables[0].DefaultView;
                    if (dvLane.Count > 0)
                    {
                        // The lane gate reserved by this task index has its have-goods flag
                        // cleared and its reservation released.
                        DbHelperSQL.ExecuteSql("update T_Base_Device set F_HaveGoods=0 where F_DeviceIndex='" + dvLane[0]["F_LaneGateDeviceIndex"].ToString() + "'");
                        DbHelperSQL.ExecuteSql("update T_Base_Lane_Gate set F_LogicHave = 0 where F_LogicHave =" + TaskIdx.ToString());
                    }
                }

                //对堆垛机处理入库的放行处理
                if (!(ClearZero == CGeneralFunction.TASKDELETE))
                {
                    // For stacker orders 4, 5 and 6 only order 5 acts. It finds the lane gate at
                    // this task's coordinates on a lane served by this stacker and reserves it for
                    // the next monitor task.
                    if (DeviceKind == 1 && (TaskType == 4 || TaskType == 5 || TaskType == 6))
                    {
                        bool isCellAway = false;
                        if (TaskType == 5) isCellAway = true;
                        if (isCellAway == true)
                        {
                            tab = DbHelperSQL.Query("SELECT T_Base_Lane_Gate.F_LaneGateDeviceIndex from T_Base_Lane_Gate,T_Base_LaneInfo " +
                                " where T_Base_Lane_Gate.F_LaneIndex = T_Base_LaneInfo.F_LaneDeviceIndex and T_Base_Lane_Gate.F_ZXY='" + coordinates +
                                "'   and T_Base_LaneInfo.F_StackIndex=" + DeviceIdx.ToString()).Tables[0].DefaultView;
                            if (tab.Count > 0)
                            {
                                // The next step is the smallest monitor index above TaskIdx for
                                // the same management task. That index becomes the gate's
                                // F_LogicHave value, which ActionStartRun clears when that step
                                // starts.
                                DataView dvMtask = DbHelperSQL.Query("select F_MonitorIndex from T_Monitor_Task where F_ManageTaskIndex =" +
                                     fid.ToString() + "and F_MonitorIndex>" + TaskIdx.ToString() + "order by F_MonitorIndex asc").Tables[0].DefaultView;
                                if (dvMtask.Count > 0)
                                {
                                    DbHelperSQL.ExecuteSql("update T_Base_Lane_Gate set F_LogicHave = '" + dvMtask[0]["F_MonitorIndex"].ToString()
                                        + "'  where F_LaneGateDeviceIndex =" + tab[0]["F_LaneGateDeviceIndex"].ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        if (DeviceKind == 6 && TaskType == 2 && NextID == 2)
                        //搬运车
                        {
                            // For kind 6 with device order 2, the device in cd[4] is marked as
                            // holding goods when its kind is 2.
                            DbHelperSQL.ExecuteSql("update T_Base_Device set F_HaveGoods=1 where F_DeviceIndex=" + cd[4].ToString());
                        }
                    }

                }



                #region 指令清零
                // Every call in this class passes ClearZero 1, so a completion is always followed
                // by command 2 (or 3) to the device.
                if (ClearZero == 1)//堆垛机
                {
                    sdo = CommModeCreate.CreateSendDeviceOrder(DeviceIdx);
                    if (DeviceKind == 34 || DeviceKind == 2 || DeviceKind == 32 || DeviceKind == 33)
                    {
                        // At the configured stacker device, the label of a task ending there is
                        // compared with the label on the device's ask row. They differ: command 3
                        // releases the stack. Equal, or no such task: command 2 is sent.
                        if (cd != null && DeviceIdx == CConfig.Device_Stacker)
                        {
                            DataView dv = DbHelperSQL.Query("select * from t_base_plc_ask where f_bindingdevice=" + DeviceIdx.ToString()).Tables[0].DefaultView;
                            DataView dvTask = DbHelperSQL.Query("select * from t_manage_task where FENDDEVICE=" + DeviceIdx.ToString()).Tables[0].DefaultView;
                            // The ask row is read by position 0, so the bound ask row has to exist
                            // here.
                            LogUtil.WriteLog("", "TaskIdx:" + TaskIdx.ToString() + ";GetState_叠盘机缓存:" + dv[0]["F_BarCode"].ToString() + ";叠盘机尾箱标签:" + dv[0]["F_BOX_LABLE"].ToString());
                            if (dvTask.Count > 0 && dvTask[0]["BOX_LABLE"].ToString() != dv[0]["F_BOX_LABLE"].ToString())
                            {
                                sdo.SendDeviceOrder(3, 0, 0, DeviceIdx, 0);//返回叠盘放行指令
                                LogUtil.WriteLog("","TaskIdx:"+ TaskIdx.ToString() + ";任务完成叠盘放行;箱号:" + ccf.GetBarCodeFromMonitor(TaskIdx)+ ";当前任务标签: " + dvTask[0]["BOX_LABLE"]);
                            }
                            else
                            {
                                sdo.SendDeviceOrder(2, 0, 0, DeviceIdx, 0);
                                LogUtil.WriteLog("","TaskIdx:"+ TaskIdx.ToString() + ";任务完成叠盘应答;箱号:" + ccf.GetBarCodeFromMonitor(TaskIdx));
                            }
                        }
                        else
                        {
                            sdo.SendDeviceOrder(2, 0, 0, DeviceIdx, 0);
                        }
                    }
                    else if (DeviceKind == 1)
                    {
                        // Stackers (kind 1) take the longer SendDeviceOrder overload with the same
                        // leading command 2.
                        sdo.SendDeviceOrder(2, 0, 0, DeviceIdx, 0, 0, 0, 0, 0, 0);
                    }
                }
                #endregion

                #region 更新箱码
                if (cd != null)
                {
                    // At station 12003 the task's box barcode and a trailing '|' are appended to
                    // F_BarCode. Example: "A|" becomes "A|B|" after box B.
                    if (cd[3] == 12003)
                    {
                        DbHelperSQL.ExecuteSql("update T_Base_PLC_Ask set F_BarCode=F_BarCode +'" + SqlText(ccf.GetBarCodeFromMonitor(TaskIdx)) + "|'"
                            + " where (F_BindingDevice=" + DeviceIdx.ToString() + ")");
                    }
                }
                #endregion

                // The monitor row is deleted last. Any exception above leaves it in place, and the
                // next state-2 report retries the completion.
                DbHelperSQL.ExecuteSql("delete from T_Monitor_Task  where F_MonitorIndex=" + TaskIdx.ToString());

            }
            catch (Exception e)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("报告完成时：" + e.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "报告完成时：" + e.Message, true);
                }
                // Each failed completion raises the count checked at the top of ActionComplete.
                ErrorCountAdd(DeviceIdx);
                LogUtil.WriteLog("", "Error:" + e.Message + "-" + e.Source);
            }
            finally
            {
                tab = null;
                tab2 = null;
            }
        }

        /// <summary>
        /// 向设备累计异常报警
        /// </summary>
        /// <param name="DeviceIndex">设备号</param>
        private void ErrorCountAdd(int DeviceIndex)
        {
            // A NULL count becomes 1; otherwise the stored count plus 1 is written. With no device
            // row the update writes 0 and matches nothing.
            int FpiError = 0;
            DataView tabFpiError = DbHelperSQL.Query("select F_ErrorCount from t_base_device where F_DeviceIndex=" + DeviceIndex.ToString()).Tables[0].DefaultView;
            if (tabFpiError.Count > 0)
            {
                if (tabFpiError[0][0] == DBNull.Value)
                {
                    FpiError = 1;
                }
                else
                {
                    FpiError = (int)tabFpiError[0][0] + 1;
                }
            }
            DbHelperSQL.ExecuteSql("update t_base_device set F_ErrorCount=" + FpiError.ToString() + " where F_DeviceIndex=" + DeviceIndex.ToString());
        }

        #endregion

        #region 反馈设备错误
        /// <summary>
        /// 解决7.X程序中漏掉设备错误的问题
        /// </summary>
        /// <param name="DeviceIdx">设备号</param>
        /// <param name="TaskIdx">任务号</param>
        /// <param name="ErrId">错误号</param>
        public void ActionError(int DeviceIdx, int TaskIdx, int ErrId)
        {
            DataView tab;
            DataTable tabMtask;
            DataView tab2;
            try
            {
                // When the device reports no task, the first monitor task on it with F_Status 1 is
                // used.
                string strSql = "SELECT F_MonitorIndex FROM T_Monitor_Task where  F_Status =1 and F_DeviceIndex =" + DeviceIdx.ToString();
                tab = DbHelperSQL.Query(strSql).Tables[0].DefaultView;
                if (tab.Count > 0)
                {
                    if (TaskIdx == 0) TaskIdx = Convert.ToInt32(tab[0]["F_MonitorIndex"]);
                }
                strSql = "SELECT F_DeviceIndex FROM T_Base_Device where F_DeviceIndex=" + DeviceIdx.ToString() + " and F_ErrorTaskNo=" + TaskIdx.ToString();//对设备相同任务号的错误只记录一次
                tabMtask = DbHelperSQL.Query(strSql).Tables[0];
                // F_ErrorTaskNo remembers the task already reported for this device. For a repeat,
                // only the monitor status is updated, and only when it is neither ErrId nor 3, so
                // the alert, log and management updates run once per task.
                if (tabMtask.Rows.Count >= 1)
                {
                    DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_Status= " + ErrId.ToString() + "  where (F_MonitorIndex= " + TaskIdx.ToString() +
                        ") and ((F_Status<> " + ErrId.ToString() + ") and (F_Status<> 3))");
                    return;
                }

                devinfo = BaseDeviceService.GetDeviceInfo(DeviceIdx);
                int DeviceKindIdx = BaseDeviceService.GetDeviceKindIdx(DeviceIdx);
                // Fills _fid and _mti. Without a matching management task the error is not
                // recorded at all.
                if (GetManage_Kind(TaskIdx) == false) return;

                int fid = _fid;
                int mti = _mti;

                // The error key is the kind and the error number joined as text. Example: kind 2
                // with ErrId 31 looks up 231.
                this.errs = BaseDeviceService.GetErrorInfo(Convert.ToInt32(DeviceKindIdx.ToString() + ErrId.ToString()));
                // A positive ErrorIndex means the code exists in the error table. Only then are
                // the tray alert, the interface notice and the error log written.
                if (this.errs.ErrorIndex > 0)
                {
                    FrmMain.FormInstance.notifyIcon1.BalloonTipText = "警告:" + devinfo.DeviceName + "," + DeviceIdx.ToString() + "发生故障：" + errs.ErrorName;
                    FrmMain.FormInstance.notifyIcon1.ShowBalloonTip(10000, "警告", devinfo.DeviceName + "," + DeviceIdx.ToString() + "发生故障：" + errs.ErrorName, ToolTipIcon.Warning);

                    #region 同步设备异常报警信息
                    // The exception is reported to the external interface only for management kind
                    // 1.
                    if (mti == 1)
                    {
                        string sReturn;
                        MdsAPI.WMS.uploadWhExceptionInfo uwh = new MdsAPI.WMS.uploadWhExceptionInfo();
                        uwh.Notify(DeviceIdx.ToString(), devinfo.DeviceName, errs.ErrorName, System.DateTime.Now.ToString(), out sReturn);
                    }
                    #endregion

                    // One log row per management task, device and error. A repeat updates its time
                    // instead of inserting a new row.
                    tab2 = DbHelperSQL.Query("SELECT F_DeviceIndex, F_ErrorIndex FROM T_Base_Device_Error_Log Where F_ManageTaskNo=" + fid.ToString() + " and F_DeviceIndex=" + DeviceIdx.ToString() + " and F_ErrorIndex=" + errs.ErrorIndex.ToString()).Tables[0].DefaultView;
                    string ss = System.DateTime.Now.ToString("u");
                    // The "u" format ends in 'Z'; removing it leaves plain date-time text for
                    // F_DateTime.
                    ss = ss.Substring(0, ss.Length - 1);
                    if (tab2.Count > 0)
                    {
                        DbHelperSQL.ExecuteSql("UPDATE T_Base_Device_Error_Log SET F_DateTime ='" + ss + "'  Where F_DeviceIndex=" + DeviceIdx.ToString() + " and F_ErrorIndex=" + errs.ErrorIndex.ToString() + " and F_ManageTaskNo=" + fid.ToString());
                    }
                    else
                    {
                        DbHelperSQL.ExecuteSql("INSERT INTO T_Base_Device_Error_Log (F_ManageTaskNo,F_DeviceIndex, F_ErrorIndex, F_DateTime) VALUES (" + fid.ToString() + "," + DeviceIdx.ToString() + "," + errs.ErrorIndex.ToString() + ",'" + ss + "')");
                    }
                }
                // F_Status takes the error number unless it is already 3, and the device remembers
                // TaskIdx for the repeat check above.
                DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_Status= " + ErrId.ToString() + "  where F_MonitorIndex= " + TaskIdx.ToString() + " and (F_Status<> 3)");
                DbHelperSQL.ExecuteSql("update T_Base_Device set F_ErrorTaskNo= " + TaskIdx.ToString() + "  where F_DeviceIndex= " + DeviceIdx.ToString());

                // FERRORCODE gets the device name, then a comma, then the device index followed
                // directly by the error name.
                DbHelperSQL.ExecuteSql("update T_Manage_Task set FERRORCODE='" + SqlText(devinfo.DeviceName + "," + DeviceIdx.ToString() + errs.ErrorName) + "' where F_ManageTaskKindIndex=" + mti.ToString() + " and FID=" + fid.ToString());
                if (devinfo.UseCommonDB == "1")
                {
                    return;
                }
            }
            catch (Exception e)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("向管理反馈设备错误时：" + e.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "向管理反馈设备错误时：" + e.Message, true);
                }
            }
            finally
            {
                tab = null;
                tabMtask = null;
                tab2 = null;
            }
        }


        #endregion
        /// <summary>
        /// 根据调度任务索引获得其它相关索引
        /// </summary>
        /// <param name="taskidx">调度任务索引</param>
        public bool GetManage_Kind(int taskidx)
        {


            DataSet ds;
            try
            {
                // The monitor row is joined on F_ManageTaskIndex = FID and only the first row is
                // used. With no row the method returns false and the fields keep their earlier
                // values.
                ds = DbHelperSQL.Query("SELECT F_ManageTaskIndex, T_Monitor_Task.F_ManageTaskKindIndex, F_MonitorIndex,FSTARTCELL,FMANAGEID FROM T_Monitor_Task,T_Manage_Task Where F_ManageTaskIndex=FID and F_MonitorIndex=" + taskidx.ToString());
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    _fid = Convert.ToInt32(ds.Tables[0].DefaultView[0]["F_ManageTaskIndex"]);
                    _mti = Convert.ToInt32(ds.Tables[0].DefaultView[0]["F_ManageTaskKindIndex"]);
                    _start_cell = ds.Tables[0].DefaultView[0]["FSTARTCELL"].ToString();
                    _fmanageid = ds.Tables[0].DefaultView[0]["FMANAGEID"].ToString();
                    return true;
                }
                else
                    return false;

            }
            catch (Exception ex)
            {
                // Rethrown, so callers see database errors from this lookup.
                throw ex;
            }
            finally { ds = null; }
        }

        public  void RefreshControlMonitor(int devidx)
        {
            try
            {
                // The grids are reloaded only when real-time refresh is on.
                if (CStaticClass.RealRefresh)
                {
                    // CStaticClass.Monstatus and Manstatus are inserted as raw WHERE conditions
                    // for the two views.
                    DataSet ds1 = DbHelperSQL.Query("select * from V_Monitor_Task where " + CStaticClass.Monstatus);                    
                    FrmControlMonitor.FormInstance.MonitorRefresh(ds1.Tables[0].DefaultView);
                    DataSet ds2 = DbHelperSQL.Query("select * from V_Manage_Task where " + CStaticClass.Manstatus);
                    FrmControlMonitor.FormInstance.ManagerRefresh(ds2.Tables[0].DefaultView);
                }               
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 切换任务，将任务函数修改
        /// </summary>
        private void AppendMoveCellOperate(int mti, int fid, int device, int monitorindex)
        {
            // FENDCELL is expected in "Z-X-Y" form with three parts. Example: "02-15-03" becomes
            // {"02","15","03"}.
            string tstrSql = "SELECT FENDCELL FROM T_Manage_Task WHERE (FID = " + fid.ToString() + ") AND (F_ManageTaskKindIndex = " + mti.ToString() + ")";
            string endcell = DbHelperSQL.GetSingle(tstrSql).ToString();
            char[] ccarr = { '-' };
            string[] strcell = endcell.Split(ccarr);
            DataView dvs = DbHelperSQL.Query("select F_NumParam4, F_NumParam5,F_NumParam6, F_RouteID,F_MonitorTaskLevel, F_UseAwayFork, F_TxtParam from T_Monitor_Task where F_MonitorIndex=" + monitorindex.ToString()).Tables[0].DefaultView;
            string AwayFork = "0";
            // The away-fork flag is flipped: a stored "1" gives "0", anything else gives "1". It
            // is written to both the management task and the new monitor rows.
            if (dvs[0]["F_UseAwayFork"].ToString() == "1") AwayFork = "0";
            else
                AwayFork = "1";
            // FExceptionNO is cleared on the management task together with the new fork setting.
            DbHelperSQL.ExecuteSql("update T_Manage_Task set FExceptionNO=NULL,FUseAwayFork='" + AwayFork + "' where F_ManageTaskKindIndex=" + mti.ToString() + " and FID=" + fid.ToString());
            int taskleve = int.Parse(dvs[0]["F_MonitorTaskLevel"].ToString());
            int routeid = int.Parse(dvs[0]["F_RouteID"].ToString());
            int NumPara4 = int.Parse(dvs[0]["F_NumParam4"].ToString());
            int NumPara5 = int.Parse(dvs[0]["F_NumParam5"].ToString());
            int NumPara6 = int.Parse(dvs[0]["F_NumParam6"].ToString());
            string TxtParam = dvs[0]["F_TxtParam"].ToString();
            // A new monitor index is fetched before each insert, so the two rows get separate
            // indexes.
            int iR0 = ccf.GetMonitorIndex(fid, mti);
            // The first new row has command 4 and status 0. NumParam4 to NumParam6 of the source
            // row become NumParam1 to NumParam3, and the end cell parts become NumParam4 to
            // NumParam6.
            DbHelperSQL.ExecuteSql("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex, F_MonitorTaskLevel, "
                    + "F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status,F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4, "
                    + "F_NumParam5, F_NumParam6, F_TxtParam, F_AheadDetect, F_UseAwayFork)VALUES "
                    + "(" + fid.ToString() + "," + mti.ToString() + "," + iR0.ToString() + "," + taskleve.ToString() + "," + device.ToString()
                    + ",4," + routeid.ToString() + ",0," + NumPara4.ToString() + "," + NumPara5.ToString() + "," + NumPara6.ToString() + ",'" + SqlText(strcell[0]) + "','" + SqlText(strcell[1]) + "','" + SqlText(strcell[2]) + "','" + SqlText(TxtParam) + "',NULL,'" + AwayFork + "')");
            iR0 = ccf.GetMonitorIndex(fid, mti);
            // The second row repeats the first with command 5.
            DbHelperSQL.ExecuteSql("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex, F_MonitorTaskLevel, "
                   + "F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status,F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4, "
                   + "F_NumParam5, F_NumParam6, F_TxtParam, F_AheadDetect, F_UseAwayFork)VALUES "
                   + "(" + fid.ToString() + "," + mti.ToString() + "," + iR0.ToString() + "," + taskleve.ToString() + "," + device.ToString()
                   + ",5," + routeid.ToString() + ",0," + NumPara4.ToString() + "," + NumPara5.ToString() + "," + NumPara6.ToString() + ",'" + SqlText(strcell[0]) + "','" + SqlText(strcell[1]) + "','" + SqlText(strcell[2]) + "','" + SqlText(TxtParam) + "',NULL,'" + AwayFork + "')");

        }

        public void ReturnManageInfo(int fid, int mti, bool IFOK)
        {
            // End time in "u" form with the trailing 'Z' removed, the same text form ActionError
            // uses.
            string endtime = System.DateTime.Now.ToString("u");
            endtime = endtime.Substring(0, endtime.Length - 1);
            char[] ch = { '-' };
            string[] chx;
            DataView dv;
            try
            {
                dv = DbHelperSQL.Query("SELECT * FROM T_Manage_Task where F_ManageTaskKindIndex=" + mti.ToString() + " and FID=" + fid.ToString()).Tables[0].DefaultView;
                // The cell and status updates run only when the management row exists. The delete
                // at the end runs in either case.
                if (dv.Count > 0)
                {
                    if (IFOK)
                    {
                        // Successful ending, chosen by FCONTROLTASKTYPE: type 1 fills the end
                        // cell, type 2 empties the start cell, type 3 does both. Then FSTATUS is
                        // set to 999.
                        switch (dv[0]["FCONTROLTASKTYPE"].ToString())
                        {
                            case "1":
                                // A cell is touched only when it has a dash after its first
                                // character. Example: "-" gives IndexOf 0 and is skipped, while
                                // "01-02-03" gives 2 and is split.
                                if (dv[0]["FENDCELL"].ToString().IndexOf("-") > 0)
                                {
                                    chx = dv[0]["FENDCELL"].ToString().Split(ch);
                                    // FCELLSTATUS 1 and the pallet barcode are written to the end
                                    // cell in the lane named by FENDDEVICE.
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FRUNSTATUS=0,FCELLSTATUS = 1,FPALLETBARCODE='" + SqlText(dv[0]["FPALLETBARCODE"] != null ? dv[0]["FPALLETBARCODE"].ToString() : null) + "' WHERE (FLaneWay=" + dv[0]["FENDDEVICE"].ToString() + " and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                }
                                break;
                            case "2":
                                if (dv[0]["FSTARTCELL"].ToString().IndexOf("-") > 0)
                                {
                                    chx = dv[0]["FSTARTCELL"].ToString().Split(ch);
                                    // The start cell gets FCELLSTATUS 0 and barcode "-", in the
                                    // lane named by FSTARTDEVICE.
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FRUNSTATUS=0,FCELLSTATUS =0,FPALLETBARCODE='-' WHERE (FLaneWay=" + (dv[0]["FSTARTDEVICE"] != null ? dv[0]["FSTARTDEVICE"].ToString() : null) + "  and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                }
                                break;
                            case "3":
                                if (dv[0]["FENDCELL"].ToString().IndexOf("-") > 0)
                                {
                                    chx = dv[0]["FENDCELL"].ToString().Split(ch);
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FCELLSTATUS = 1,FPALLETBARCODE='" + SqlText(dv[0]["FPALLETBARCODE"] != null ? dv[0]["FPALLETBARCODE"].ToString() : null) + "'  WHERE (FLaneWay=" + dv[0]["FENDDEVICE"].ToString() + "  and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                    // Type 3 also sets FBIAOZHI to 1 on the end cell; FRUNSTATUS
                                    // is not reset in this branch.
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FBIAOZHI =1 WHERE (FLaneWay=" + dv[0]["FENDDEVICE"].ToString() + "  and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                }
                                if (dv[0]["FSTARTCELL"].ToString().IndexOf("-") > 0)
                                {
                                    chx = dv[0]["FSTARTCELL"].ToString().Split(ch);
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FCELLSTATUS =0,FPALLETBARCODE='-'  WHERE (FLaneWay=" + (dv[0]["FSTARTDEVICE"] != null ? dv[0]["FSTARTDEVICE"].ToString() : null) + "  and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                }
                                break;
                        }
                        DbHelperSQL.ExecuteSql("update T_Manage_Task set FSTATUS=999,FENDTIME='" + endtime + "'  where  FID=" + fid.ToString() + " and F_ManageTaskKindIndex= " + mti.ToString());
                    }
                    else
                    {
                        // Unsuccessful ending: only run status and barcodes are reset and
                        // FCELLSTATUS is left as it was. Then FSTATUS is set to 900.
                        switch (dv[0]["FCONTROLTASKTYPE"].ToString())
                        {
                            case "1":
                                if (dv[0]["FENDCELL"].ToString().IndexOf("-") > 0)
                                {
                                    chx = dv[0]["FENDCELL"].ToString().Split(ch);
                                    // The end cell's barcode is cleared to an empty string, not to
                                    // "-".
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FRUNSTATUS=0,FPALLETBARCODE='' WHERE (FLaneWay=" + (dv[0]["FENDDEVICE"] != null ? dv[0]["FENDDEVICE"].ToString() : null) + " and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                }
                                break;
                            case "2":
                                if (dv[0]["FSTARTCELL"].ToString().IndexOf("-") > 0)
                                {
                                    chx = dv[0]["FSTARTCELL"].ToString().Split(ch);
                                    // The start cell gets the task's pallet barcode back.
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FRUNSTATUS=0,FPALLETBARCODE='" + SqlText(dv[0]["FPALLETBARCODE"] != null ? dv[0]["FPALLETBARCODE"].ToString() : null) + "' WHERE (FLaneWay=" + (dv[0]["FSTARTDEVICE"] != null ? dv[0]["FSTARTDEVICE"].ToString() : null) + "  and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                }
                                break;
                            case "3":
                                if (dv[0]["FENDCELL"].ToString().IndexOf("-") > 0)
                                {
                                    chx = dv[0]["FENDCELL"].ToString().Split(ch);
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FRUNSTATUS=0,FPALLETBARCODE=''  WHERE (FLaneWay=" + (dv[0]["FENDDEVICE"] != null ? dv[0]["FENDDEVICE"].ToString() : null) + " and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                }
                                if (dv[0]["FSTARTCELL"].ToString().IndexOf("-") > 0)
                                {
                                    chx = dv[0]["FSTARTCELL"].ToString().Split(ch);
                                    DbHelperSQL.ExecuteSql("UPDATE ST_CELL SET FRUNSTATUS=0,FPALLETBARCODE='" + SqlText(dv[0]["FPALLETBARCODE"].ToString()) + "'  WHERE (FLaneWay=" + dv[0]["FSTARTDEVICE"].ToString() + "  and F_Z='" + SqlText(chx[0]) + "' and F_X='" + SqlText(chx[1]) + "' and F_Y='" + SqlText(chx[2]) + "')");
                                }
                                break;
                        }
                        DbHelperSQL.ExecuteSql("update T_Manage_Task set FSTATUS=900,FENDTIME='" + endtime + "'  where  FID=" + fid.ToString() + " and F_ManageTaskKindIndex= " + mti.ToString());
                    }
                }
                // The management task is deleted whether or not it was found above, right after
                // its FSTATUS and end time were written.
                DbHelperSQL.ExecuteSql("delete from T_Manage_Task where  FID=" + fid.ToString() + " and F_ManageTaskKindIndex= " + mti.ToString());
            }
            catch (Exception ex)
            {
                // Rethrown to ActionComplete, whose catch shows it on the status panel and
                // increases the device's error count.
                throw ex;
            }
            finally
            {
                dv = null;
            }
        }


        #endregion
        #endregion
    }
}
