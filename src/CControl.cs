/*
 * Polls the warehouse database and turns pending work into robot orders and device commands.
 * StartOrder reads the task type from t_warehouse. In normal mode it groups outbound manage tasks
 * and type-1 robot steps into orders of up to five boxes through SendDataToAgv, then hands each
 * manage task's lowest monitor step to SendMonitorTask. In inventory mode it sends one closed
 * order per new batch. SendMonitorTask loads a step into the instance fields with GetSendInfo,
 * checks it with GetFirstDeviceIFLocked and AheadDetectOK, and sends it through an
 * ISendDeviceOrder. The batch counter and current order id are static FrmMain fields that persist
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GARVOZA.DataService;
using GARVOZA.DBUtility;
using GARVOZA.Model;
using GARVOZA.OPCClient;
using GARVOZA.ZhiQianAPI;
using GARVOZA.ZhiQianAPI.ZhiQianModel;

namespace GARVOZA.WCS
{
    /// <summary>
    /// Holds the parameters of one monitor step at a time in private fields. Every send path first
    /// calls GetSendInfo to refill them, so one instance should not be used for two steps at once
    /// outside SendMonitorTask's lock.
    /// </summary>
    public class CControl
    {
        /// <summary>
        /// Fault record looked up by AheadDetectOK from the device kind and the live fault state;
        /// only its ErrorName is used, in status and balloon messages.
        /// </summary>
        private MError errs;
        /// <summary>
        /// Device record reloaded by AheadDetectOK and SendMonitorTask for the device of the
        /// current step; each call overwrites it.
        /// </summary>
        private MDevice devinfo;
        /// <summary>
        /// Sender created by CommModeCreate for the step's device just before each send. After a
        /// failed send, SendMonitorTask reads its CommLayerError for the status bar.
        /// </summary>
        private ISendDeviceOrder sdo;
        /// <summary>
        /// Last error text. StartOrder stores exceptions caught for one manage task here and keeps
        /// going, so only the latest survives. It is flashed on the status bar when no monitor
        /// tasks are found.
        /// </summary>
        public string CControlError
        {
            get
            {
                return _CControlError;
            }
            set
            {
                _CControlError = value;
            }
        }

        #region 变量定义
        public CControl()
        {
        }
        /// <summary>
        /// Taken by SendMonitorTask for its whole body, so two calls on one instance cannot
        /// interleave their loads of the shared step fields.
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Collects the reasons the pre-send checks refused a step. AheadDetectOK empties it on
        /// entry, and UpdateAheadDetectUnallow copies it into the step's F_ErrorCode.
        /// </summary>
        private System.Text.StringBuilder AheadDetectUnallow = new System.Text.StringBuilder();
        private GARVOZA.WCS.CCommonFunction ccf = new GARVOZA.WCS.CCommonFunction();

        /// <summary>
        /// The fields from here down describe the monitor step last loaded by GetSendInfo from
        /// V_Monitor_Route_Device. Their initial values match the defaults GetSendInfo uses when a
        /// nullable column is DBNull.
        /// </summary>
        private int _DeviceIdx = 0;
        private int _routeID = 0;
        private int _serialNumber = 0;
        private int _ManageTaskIdx = 0;
        private int _ManageKindIdx = 0;
        private int _DeviceOrder = 0;
        private int _LockedState = 0;
        /// <summary>
        /// Nonzero means another monitor index that GetFirstDeviceIFLocked checks and sends before
        /// this step.
        /// </summary>
        private int _Associate = 0;
        /// <summary>
        /// Compared as a string with the manage kind index written directly in front of the manage
        /// task index. Kind 1 and task 25 give "125", so a value of 125 passes and 130 blocks the
        /// step.
        /// </summary>
        private int _ManTaskReserve = 0;
        private string _AheadDetect = "";
        private int _NumParam1 = 0;
        private int _NumParam2 = 0;
        private int _NumParam3 = 0;
        private int _NumParam4 = 0;
        private int _NumParam5 = 0;
        private int _NumParam6 = 0;
        /// <summary>
        /// "-" is also what GetSendInfo stores when F_TxtParam is DBNull.
        /// </summary>
        private string _TxtParam = "-";
        private int _DeviceKind = 0;
        private int _OutsideAltDevice = 0;
        private int _InsideAltDevice = 0;
        private int _StartDevice = 0;
        private int _EndDevice = 0;
        private int _RouteKind = 0;
        /// <summary>
        /// -1 when F_CorrelDoubleFork is DBNull.
        /// </summary>
        private int _CorrelDoubleFork = -1;
        /// <summary>
        /// 65535 when F_AgvNo is DBNull. GetFirstDeviceIFLocked restores it only after it has sent
        /// an associated step.
        /// </summary>
        private int _AgvNo = 65535;
        private string _CControlError = "";
        /// <summary>
        /// Passed as the last send argument for device kinds 32 and 33. It is "0" when the column
        /// is DBNull.
        /// </summary>
        private string _PickUpLocation = "0";
        #endregion

        #region 操作方法
        /// <summary>
        /// 控制指令的开始方法入口
        /// </summary>
        public void StartOrder()
        {
            // Only the first row of t_warehouse is read. If the table is empty, the DataView
            // indexer throws here, before any work and outside the try blocks.
            var monitorTask = DbHelperSQL.Query("select * from t_warehouse").Tables[0].DefaultView;
            // Exactly "Inventory" selects the inventory branch. Any other value, including an
            // empty one, runs the normal branch.
            string task_type = monitorTask[0]["F_TASK_TYPE"].ToString();
            // Only manage task kinds 1, 2 and 4 are dispatched by either branch.
            string sqlConditions = " (F_ManageTaskKindIndex = 1 or F_ManageTaskKindIndex = 2 or F_ManageTaskKindIndex = 4) ";
            // Kind descending puts kind 4 tasks first, then higher F_MonitorTaskLevel, then older
            // manage task indexes. DISTINCT yields one row per manage task, level and kind.
            string query = "SELECT DISTINCT F_ManageTaskIndex AS MIndex,F_MonitorTaskLevel,F_ManageTaskKindIndex FROM T_Monitor_Task where " + sqlConditions + " order by F_ManageTaskKindIndex desc, F_MonitorTaskLevel desc, F_ManageTaskIndex asc";
            DataView dv1 = new DataView();
            string query1 = string.Empty;
            if (task_type != "Inventory")
            {
                try
                {
                    char[] div = { '-' };
                    string Itemps = string.Empty;

                    string roadCode = DateTime.Now.Second.ToString() + "-" + DateTime.Now.Millisecond.ToString();
                    //分出库
                    var sql = $"select * from t_manage_task where FCONTROLTASKTYPE=2 and FIntoStepOK='1' and fstatus=0";
                    // Outbound manage tasks (FCONTROLTASKTYPE 2) with FIntoStepOK '1' that have
                    // not been sent yet (fstatus 0).
                    var stationOutIntask = DbHelperSQL.Query(sql).Tables[0].DefaultView;
                    if (stationOutIntask.Count != 0)
                    {
                        // Rows are batched in fives by position. Take 7 rows: i=0 creates an
                        // order, 1 to 3 append, 4 appends and completes, 5 creates a new order, 6
                        // appends and completes because it is last.
                        for (int i = 0; i < stationOutIntask.Count; i++)
                        {
                            var boxList = new List<BoxList>();
                            if (i % 5 == 0 || i == 0)
                            {
                                CreateOrder createOrder = new CreateOrder();
                                createOrder.zoneid = 0;
                                createOrder.poolid = 1;                               
                                // Order number is the current time down to milliseconds.
                                createOrder.orderno = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                                // When the row opening a batch is also the last row, the order is
                                // created with appendflag false. No append or complete call
                                // follows it.
                                if (i == stationOutIntask.Count - 1)
                                {
                                    createOrder.appendflag = false;
                                }
                                else
                                {
                                    createOrder.appendflag = true;
                                }

                                BoxList box = new BoxList();
                                box.src = stationOutIntask[i]["FSTARTCELL"].ToString();
                                // Outbound boxes always go to the fixed destination 12004.
                                box.dst = "12004";
                                box.box = stationOutIntask[i]["FPALLETBARCODE"].ToString();
                                // int.Parse throws on a non-numeric FID. This loop has no per-row
                                // catch, so the exception leaves StartOrder through the outer
                                // rethrow.
                                box.rgsTaskId = int.Parse(stationOutIntask[i]["FID"].ToString());
                                boxList.Add(box);
                                createOrder.boxlist = boxList;
                                if (boxList.Count != 0)
                                {
                                    // On code "0", the manage task moves to status 1 and its
                                    // unsent command-4 monitor step to status 2. The returned
                                    // taskid is kept for the appends of this batch.
                                    CreateOrderResponse createOrderResponse = SendDataToAgv.SendOutOrInvTasksToAgv(createOrder);
                                    if (createOrderResponse.code == "0")
                                    {
                                        DbHelperSQL.ExecuteSql("update t_manage_task set FStatus = '1'  where fid=" + stationOutIntask[i]["FID"]?.ToString());
                                        DbHelperSQL.ExecuteSql("update t_monitor_task set F_Status = '2'  where f_status=0 and F_DeviceCommandIndex='4' and F_ManageTaskIndex=" + stationOutIntask[i]["FID"]?.ToString());
                                        FrmMain.taskId = createOrderResponse.result.taskid;
                                    }
                                }
                            }
                            else
                            {
                                AppendOrder appendOrder = new AppendOrder();
                                // Appends target whatever order id FrmMain.taskId holds, which is
                                // set by the last successful create in either the outbound or the
                                // inbound path.
                                appendOrder.taskid = FrmMain.taskId;
                                var boxList1 = new List<BoxList>();
                                BoxList box = new BoxList();
                                box.src = stationOutIntask[i]["FSTARTCELL"].ToString();
                                box.dst = "12004";
                                box.box = stationOutIntask[i]["FPALLETBARCODE"].ToString();
                                box.rgsTaskId = int.Parse(stationOutIntask[i]["FID"].ToString());
                                boxList1.Add(box);
                                appendOrder.boxlist = boxList1;
                                // Only an accepted append sets the manage task to status 2 and its
                                // monitor step to 2. A refused one stays at 0 for the next pass.
                                AppendCompleteCancelResponse appendOrderResponse = SendDataToAgv.SendSuperaddTaskToAgv(appendOrder);
                                if (appendOrderResponse.code == "0")
                                {
                                    DbHelperSQL.ExecuteSql("update t_manage_task set FStatus = '2'  where fid=" + stationOutIntask[i]["FID"]?.ToString());
                                    DbHelperSQL.ExecuteSql("update t_monitor_task set F_Status=2 where F_DeviceCommandIndex=4 and F_ManageTaskIndex=" + Convert.ToInt32(stationOutIntask[i]["FID"]).ToString());
                                }
                                // The order is closed on the last pending row or on the fifth row
                                // of its batch (i % 5 == 4).
                                if (i == stationOutIntask.Count - 1 || i % 5 == 4)
                                {
                                    CompleteOrder completeOrder = new CompleteOrder();
                                    completeOrder.taskid = FrmMain.taskId;
                                    // The response to the complete call is not inspected.
                                    AppendCompleteCancelResponse appendCompleteOrderResponse = SendDataToAgv.SendStopAppendTaskToAgv(completeOrder);
                                }
                            }
                        }
                    }

                    // Manage tasks that still have monitor steps of kinds 1, 2 or 4, in dispatch
                    // order.
                    DataView dv = DbHelperSQL.Query(query).Tables[0].DefaultView;
                    if (dv.Count > 0)
                    {
                        // Each manage task is handled inside its own try block, so an error stops
                        // only that task's turn.
                        for (int i = 0; i < dv.Count; i++)
                        {
                            try
                            {
                                // The grouping includes F_MonitorIndex, so each group holds one
                                // row. The ORDER BY makes "top 1" the lowest index.
                                query1 = "select top 1  min(F_MonitorIndex) as minMidx,f_status from T_Monitor_Task where " + sqlConditions + " and F_ManageTaskIndex = " + dv[i]["MIndex"]?.ToString() + " GROUP BY F_MonitorIndex, F_Status order by F_MonitorIndex";
                                // At most one row is returned: the lowest monitor step of this
                                // manage task, with its status.
                                dv1 = DbHelperSQL.Query(query1).Tables[0].DefaultView;
                                if (dv1.Count > 0)
                                {
                                    if (dv1[0]["minMidx"] != DBNull.Value)
                                    {
                                        // Full manage task row, so its type, destination, barcode
                                        // and FID are available for the robot order.
                                        var manageTaskDetail = DbHelperSQL.Query("select * from t_manage_task where fid='" + dv[i]["MIndex"]?.ToString() + "'").Tables[0].DefaultView;
                                        // Non-empty only when the lowest step is a command-4 step
                                        // still at status 0, that is, a robot step not yet sent.
                                        var manageTask = DbHelperSQL.Query("select * from t_monitor_task,t_manage_task where t_manage_task.fid=t_monitor_task.F_ManageTaskIndex and t_monitor_task.f_monitorindex='" + dv1[0]["minMidx"]?.ToString() + "' and F_Status = '0' and F_DeviceCommandIndex='4'").Tables[0].DefaultView;
                                        //等于1是下架任务
                                        if (manageTask.Count != 0)
                                        {
                                            // Type "1" tasks carry a box from 12004 to the task's
                                            // FENDCELL.
                                            if (manageTaskDetail[0]["FCONTROLTASKTYPE"].ToString() == "1")
                                            {
                                                DataView dataView = DbHelperSQL.Query("select * from t_monitor_task where F_DeviceCommandIndex=5 and F_Status=0").Tables[0].DefaultView;
                                                // Counts all unsent command-4 steps; zero also
                                                // forces a new order.
                                                DataView dataView1 = DbHelperSQL.Query("select * from t_monitor_task where F_DeviceCommandIndex=4 and F_Status=0").Tables[0].DefaultView;
                                                DataView dataView2 = DbHelperSQL.Query("select * from t_monitor_task").Tables[0].DefaultView;
                                                // taskCount values 0, 5, 10 and so on open a new
                                                // order; other values append to the open one. From
                                                // 0: box 1 creates, boxes 2 to 5 append, and the
                                                // count then reaches 5 and the order is closed
                                                // below.
                                                if (FrmMain.taskCount % 5 == 0 || dataView1.Count == 0)
                                                {
                                                    CreateOrder createOrder = new CreateOrder();
                                                    createOrder.zoneid = 0;
                                                    createOrder.poolid = 1;
                                                    createOrder.orderno = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                                                    createOrder.appendflag = true;
                                                    // A "count" of 0 in T_InTask_QTY creates this order
                                                    // already closed (appendflag false). taskCount
                                                    // becomes -1, so the increment below brings it to 0
                                                    // and the next box opens a new order.
                                                    var inTask_Notify = DbHelperSQL.Query("select * from T_InTask_QTY").Tables[0].DefaultView;
                                                    if (inTask_Notify.Count > 0)
                                                    {
                                                        // int.Parse throws on a non-numeric count. The
                                                        // per-task catch records the message and moves on.
                                                        int num = int.Parse(inTask_Notify[0]["count"].ToString());
                                                        if (num == 0)
                                                        {
                                                            createOrder.appendflag = false;
                                                            FrmMain.taskCount = -1;
                                                        }
                                                    }
                                                    var boxList = new List<BoxList>();
                                                    BoxList box = new BoxList();
                                                    box.src = "12004";
                                                    box.dst = manageTaskDetail[0]["FENDCELL"].ToString();
                                                    box.box = manageTaskDetail[0]["FPALLETBARCODE"].ToString();
                                                    box.rgsTaskId = int.Parse(manageTaskDetail[0]["FID"].ToString());
                                                    boxList.Add(box);
                                                    createOrder.boxlist = boxList;
                                                    // Only a create answered with code "0" stores the task
                                                    // id and marks the robot step sent. On failure the
                                                    // box stays unsent and opens a new order next time.
                                                    CreateOrderResponse createOrderResponse = SendDataToAgv.SendFirstInTaskToAgv(createOrder);
                                                    if (createOrderResponse.code == "0")
                                                    {
                                                        FrmMain.taskId = createOrderResponse.result.taskid;
                                                        DbHelperSQL.ExecuteSql("update t_monitor_task set F_Status=2 where F_DeviceCommandIndex=4 and F_ManageTaskIndex=" + Convert.ToInt32(manageTaskDetail[0]["FID"]).ToString());
                                                    }
                                                    else
                                                    {
                                                        // -1 becomes 0 after the increment below, so the
                                                        // next box tries a new create instead of appending
                                                        // to an order that was never opened.
                                                        FrmMain.taskCount = -1;
                                                    }
                                                }
                                                else
                                                {
                                                    // Appends this box to the open order held in
                                                    // FrmMain.taskId.
                                                    AppendOrder appendOrder = new AppendOrder();
                                                    appendOrder.taskid = FrmMain.taskId;
                                                    var boxList = new List<BoxList>();
                                                    BoxList box = new BoxList();
                                                    box.src = "12004";
                                                    box.dst = manageTaskDetail[0]["FENDCELL"].ToString();
                                                    box.box = manageTaskDetail[0]["FPALLETBARCODE"].ToString();
                                                    box.rgsTaskId = int.Parse(manageTaskDetail[0]["FID"].ToString());
                                                    boxList.Add(box);
                                                    appendOrder.boxlist = boxList;
                                                    AppendCompleteCancelResponse appendOrderResponse = SendDataToAgv.SendSuperaddTaskToAgv(appendOrder);
                                                    // A refused append leaves the box unsent; it opens a
                                                    // new order next time.
                                                    if (appendOrderResponse.code == "0")
                                                    {
                                                        DbHelperSQL.ExecuteSql("update t_monitor_task set F_Status=2 where F_DeviceCommandIndex=4 and F_ManageTaskIndex=" + Convert.ToInt32(manageTaskDetail[0]["FID"]).ToString());
                                                    }
                                                    else
                                                    {
                                                        // Reset so the next box creates a new order.
                                                        FrmMain.taskCount = -1;
                                                    }

                                                    // After an append, a zero "count" in T_InTask_QTY
                                                    // closes the order. Only when that table has no rows
                                                    // does the task's LAST_BOX_REMARK of "1" close it
                                                    // instead.
                                                    var inTask_Notify = DbHelperSQL.Query("select * from T_InTask_QTY").Tables[0].DefaultView;
                                                    if (inTask_Notify.Count > 0)
                                                    {
                                                        int num = int.Parse(inTask_Notify[0]["count"].ToString());
                                                        if (num == 0)
                                                        {
                                                            CompleteOrder completeOrder = new CompleteOrder();
                                                            completeOrder.taskid = FrmMain.taskId;
                                                            AppendCompleteCancelResponse appendCompleteOrderResponse = SendDataToAgv.SendStopAppendTaskToAgv(completeOrder);
                                                            // Back to 0 after the increment, so the close at the
                                                            // fifth box is skipped and the next box creates.
                                                            FrmMain.taskCount = -1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (manageTaskDetail[0]["LAST_BOX_REMARK"].ToString() == "1")
                                                        {
                                                            CompleteOrder completeOrder = new CompleteOrder();
                                                            completeOrder.taskid = FrmMain.taskId;
                                                            AppendCompleteCancelResponse appendCompleteOrderResponse = SendDataToAgv.SendStopAppendTaskToAgv(completeOrder);
                                                            FrmMain.taskCount = -1;
                                                        }
                                                    }
                                                }
                                                FrmMain.taskCount++;
                                                // After every fifth inbound box the open order is
                                                // closed. The next box then finds taskCount % 5 == 0
                                                // and opens a new one. An order closed above (last
                                                // box) or a refused call set the count to -1, so it is
                                                // 0 here: no close, and the next box opens a new order.
                                                if (FrmMain.taskCount > 0 && FrmMain.taskCount % 5 == 0)
                                                {
                                                    CompleteOrder completeOrder = new CompleteOrder();
                                                    completeOrder.taskid = FrmMain.taskId;
                                                    AppendCompleteCancelResponse appendCompleteOrderResponse = SendDataToAgv.SendStopAppendTaskToAgv(completeOrder);
                                                }

                                            }
                                        }

                                        // dv1 was read before the updates above, so a robot step
                                        // just marked 2 still reads "0" here and is also passed to
                                        // SendMonitorTask. Steps at any other status are left
                                        // alone.
                                        if (dv1[0]["F_Status"].ToString() == "0")
                                        {
                                            SendMonitorTask(Convert.ToInt32(dv1[0]["minMidx"]));
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The message is kept for the status bar and the loop moves to the
                                // next manage task.
                                _CControlError = "发送命令时：" + ex.Message;
                                continue;
                            }
                        }
                        dv = null;
                        dv1 = null;
                        // Once manage tasks were found, this branch returns without the taskCount
                        // reset below.
                        return;
                    }
                    else
                    {
                        dv = null;
                        dv1 = null;
                        // With no monitor work, the last error is flashed unless the status text
                        // already contains it.
                        if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(_CControlError) < 0)
                        {
                            FrmControlMonitor.FormInstance.FlashPanit("tsStatus", _CControlError, true);
                        }
                        // taskCount is reset only when the task type is empty or missing and there
                        // was no monitor work.
                        if (string.IsNullOrEmpty(task_type))
                        {
                            FrmMain.taskCount = 0;

                        }
                        return;
                    }

                }
                catch (System.Exception ex)
                {
                    // Exceptions from the outbound batching, or from the query before the per-task
                    // loop, propagate to the caller.
                    throw ex;
                }
            }
            else
            {
                //判断是否为盘点
                var manageTask = DbHelperSQL.Query("select top 10 * from t_manage_task where FMANAGEID='" + monitorTask[0]["F_TASK_NO"].ToString() + "'").Tables[0].DefaultView;
              
                //生成任务单后，判断任务与最近生成的任务单是否冲突，未冲突则继续执行
                bool flag = true;
                // If any FID here was in the last order sent, the whole set is skipped. This keeps
                // the same rows from being ordered again on every poll.
                foreach (DataRowView dr in  manageTask)
                {
                    if (CControl_Model.lastBatchFids.Contains(dr["FID"].ToString()))
                    {
                        flag = false;
                        break;
                    }
                }
                // An empty result sends nothing and keeps the recorded FIDs.
                if (flag && manageTask.Count > 0)
                {
                    CControl_Model.lastBatchFids.Clear();
                    CreateOrder createOrder = new CreateOrder();
                    var boxList = new List<BoxList>();
                    createOrder.zoneid = 0;
                    createOrder.poolid = 1;
                    createOrder.orderno = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    // The inventory order holds every box in one call and is not left open for
                    // appends.
                    createOrder.appendflag = false;
                    for (int i = 0; i < manageTask.Count; i++)
                    {
                        //记录任务的FID,防止再次盘点时，生成的任务与原来的重复
                        CControl_Model.lastBatchFids.Add(manageTask[i]["FID"].ToString());
                        BoxList box = new BoxList();
                        //根据任务类型FCONTROLTASKTYPE(1入库，2出库)，确定src和dst
                        if (manageTask[i]["FCONTROLTASKTYPE"].ToString() == "1")
                        {
                            box.src = "12004";
                            box.dst = manageTask[i]["FENDCELL"].ToString();
                        }
                        else
                        {
                            box.src = manageTask[i]["FSTARTCELL"].ToString();
                            box.dst = "12004";
                        }
                        box.box = manageTask[i]["FPALLETBARCODE"].ToString();
                        // Convert.ToInt32 throws on a non-numeric FID. This branch has no catch
                        // around it, so the exception reaches the caller.
                        box.rgsTaskId = Convert.ToInt32(manageTask[i]["FID"].ToString());
                        boxList.Add(box);
                    }
                    createOrder.boxlist = boxList;
                    // A failed send forgets the recorded FIDs, so the next pass sends the order again.
                    CreateOrderResponse createOrderResponse = SendDataToAgv.SendOutOrInvTasksToAgv(createOrder);
                    if (createOrderResponse.code != "0")
                    {
                        CControl_Model.lastBatchFids.Clear();
                    }
                }

                // Same dispatch loop as the normal branch, without the robot-order handling.
                DataView dv = DbHelperSQL.Query(query).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    for (int i = 0; i < dv.Count; i++)
                    {
                        try
                        {
                            query1 = "select top 1  min(F_MonitorIndex) as minMidx,f_status from T_Monitor_Task where " + sqlConditions + " and F_ManageTaskIndex = " + dv[i]["MIndex"]?.ToString() + " GROUP BY F_MonitorIndex, F_Status order by F_MonitorIndex";
                            dv1 = DbHelperSQL.Query(query1).Tables[0].DefaultView;


                            if (dv1.Count > 0)
                            {
                                if (dv1[0]["minMidx"] != DBNull.Value)
                                {
                                    if (dv1[0]["F_Status"].ToString() == "0")
                                    {
                                        SendMonitorTask(Convert.ToInt32(dv1[0]["minMidx"]));
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            _CControlError = "发送命令时：" + ex.Message;
                            continue;
                        }
                    }
                }
                else
                {
                    // No monitor work: the last error is flashed unless it is already shown.
                    if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(_CControlError) < 0)
                    {
                        FrmControlMonitor.FormInstance.FlashPanit("tsStatus", _CControlError, true);
                    }
                }
                query1 = null;
                dv1 = null;
                // As in the normal branch, taskCount is reset only for an empty task type. This
                // reset runs even when monitor work was dispatched.
                if (string.IsNullOrEmpty(task_type))
                {
                    FrmMain.taskCount = 0;
                 
                }
            }
        }

        /// <summary>
        ///  获取一个组设备的是否全部空闲 
        /// </summary>
        /// <param name="minMidx">配置任务索引</param>
        /// <param name="checkLockedstate">是否检查锁定位</param>
        /// <returns></returns>
        public bool GetFirstDeviceIFLocked(int minMidx, bool checkLockedstate)
        {
            char[] div = { '-' };
            int messageIndex = 0;
            int associate = 0;
            try
            {
                //保存在临时变量中
                if (!GetSendInfo(minMidx))
                {
                    return true;
                }
                // Snapshot of every step field. The recursive call for an associated step reloads
                // them through GetSendInfo, and they must be put back before the caller sends this
                // step.
                int _tDeviceIdx = _DeviceIdx;
                int _trouteID = _routeID;
                int _tserialNumber = _serialNumber;
                int _tManageTaskIdx = _ManageTaskIdx;
                int _tManageKindIdx = _ManageKindIdx;
                int _tDeviceOrder = _DeviceOrder;
                int _tLockedState = _LockedState;
                int _tAssociate = _Associate;
                int _tManTaskReserve = _ManTaskReserve;
                string _tAheadDetect = _AheadDetect;
                int _tnumparam1 = _NumParam1;
                int _tnumparam2 = _NumParam2;
                int _tnumparam3 = _NumParam3;
                int _tnumparam4 = _NumParam4;
                int _tnumparam5 = _NumParam5;
                int _tnumparam6 = _NumParam6;
                string _tTxtParam = _TxtParam;
                int _tDeviceKind = _DeviceKind;
                int _tOutsideAltDevice = _OutsideAltDevice;
                int _tInsideAltDevice = _InsideAltDevice;
                int _tStartDevice = _StartDevice;
                int _tEndDevice = _EndDevice;
                int _tRouteKind = _RouteKind;
                int _tAgvNo = _AgvNo;
                // The locked-state test applies only when checkLockedstate is true. The recursive
                // associate call passes false and skips it.
                if ((_LockedState == 0 && checkLockedstate) || (!checkLockedstate))
                {
                    //包含小车调用任务（多条指令对应同一路线）的判断

                    if (_ManTaskReserve > 0 && _ManTaskReserve.ToString() != _ManageKindIdx.ToString() + _ManageTaskIdx.ToString())
                    {
                        //有包含小车调用任务（多条指令对应同一路线）
                        return true;
                    }

                    //提前检测
                    if (AheadDetectOK(minMidx, _AheadDetect))
                    {
                        //包含关联设备
                        if (_Associate != 0)
                        {
                            associate = _Associate;
                            if (associate != 0)
                            {
                                // An associate that GetMonitorTaskService cannot resolve (0)
                                // blocks the step, with a status message that is shown once.
                                if (new MonitorTaskService().GetAssociateMonitor(minMidx) == 0)
                                {
                                    if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("设备指令：" + minMidx.ToString() + "无法获得关联任务" + associate.ToString() + "，不能发送此类命令！") < 0)
                                    {
                                        FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "设备指令：" + minMidx.ToString() + "无法获得关联任务" + associate.ToString() + "，不能发送此类命令！", true);
                                    }
                                    return true;
                                }
                                // The recursive call loads the associated step's own row and
                                // checks it. False means it may go, and from here the fields hold
                                // the associate's values, so the device, order and parameters sent
                                // below are the associate's.
                                if (!GetFirstDeviceIFLocked(associate, false))
                                {
                                    // The message index is always set to 1 before sending.
                                    CStaticClass.MessageIndex = 1;
                                    messageIndex = CStaticClass.MessageIndex;
                                    sdo = CommModeCreate.CreateSendDeviceOrder(_DeviceIdx);
                                    bool ifsend;
                                    // Parameters are reordered to 2, 3, 1, 5, 6, 4, so NumParam[5]
                                    // carries _NumParam4.
                                    int[] NumParam = new int[6] { _NumParam2, _NumParam3, _NumParam1, _NumParam5, _NumParam6, _NumParam4 };
                                    // For device kinds 1 and 6 that NeedOptimize accepts, child
                                    // tasks are inserted instead of sending, and that counts as
                                    // sent.
                                    if (_DeviceKind == 1 || _DeviceKind == 6)
                                    {
                                        //堆垛机
                                        if (ccf.NeedOptimize(_DeviceIdx))
                                        {
                                            //优化及添加子运动
                                            ccf.InsertMonitorOptimizeChildTask(associate);

                                            ifsend = true;
                                        }
                                        else
                                        {
                                            ifsend = sdo.SendDeviceOrder(messageIndex, associate, _DeviceOrder, _DeviceIdx, NumParam[0], NumParam[1], NumParam[2], NumParam[3], NumParam[4], NumParam[5]);
                                        }
                                    }
                                    else
                                    {
                                        // Other device kinds get only NumParam[5], which is
                                        // _NumParam4.
                                        ifsend = sdo.SendDeviceOrder(messageIndex, associate, _DeviceOrder, _DeviceIdx, NumParam[5]);
                                    }
                                    if (!ifsend)
                                    {
                                        // A failed associate send blocks this step. The fields
                                        // keep the associate's values, and SendMonitorTask then
                                        // returns false without using them.
                                        return true;
                                    }
                                    // Marks the associate as running (status 1). The "u" format
                                    // writes the universal sortable form, e.g. 2000-01-31
                                    // 08:30:00Z.
                                    DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_StartTime='" + DateTime.Now.ToString("u") + "',F_Status='1' where F_MonitorIndex=" + associate.ToString());
                                    // Restores this step's fields, including _AgvNo, so the caller
                                    // sends the original step and not the associate.
                                    _DeviceIdx = _tDeviceIdx;
                                    _routeID = _trouteID;
                                    _serialNumber = _tserialNumber;
                                    _ManageTaskIdx = _tManageTaskIdx;
                                    _ManageKindIdx = _tManageKindIdx;
                                    _DeviceOrder = _tDeviceOrder;
                                    _LockedState = _tLockedState;
                                    _Associate = _tAssociate;
                                    _ManTaskReserve = _tManTaskReserve;
                                    _AheadDetect = _tAheadDetect;
                                    _NumParam1 = _tnumparam1;
                                    _NumParam2 = _tnumparam2;
                                    _NumParam3 = _tnumparam3;
                                    _NumParam4 = _tnumparam4;
                                    _NumParam5 = _tnumparam5;
                                    _NumParam6 = _tnumparam6;
                                    _TxtParam = _tTxtParam;
                                    _DeviceKind = _tDeviceKind;
                                    _OutsideAltDevice = _tOutsideAltDevice;
                                    _InsideAltDevice = _tInsideAltDevice;
                                    _StartDevice = _tStartDevice;
                                    _EndDevice = _tEndDevice;
                                    _RouteKind = _tRouteKind;
                                    _AgvNo = _tAgvNo;
                                    return false;
                                }
                                else
                                {
                                    // The associate itself is blocked, so this step waits as well.
                                    return true;
                                }
                            }
                            else
                            {
                                _DeviceIdx = _tDeviceIdx;
                                _routeID = _trouteID;
                                _serialNumber = _tserialNumber;
                                _ManageTaskIdx = _tManageTaskIdx;
                                _ManageKindIdx = _tManageKindIdx;
                                _DeviceOrder = _tDeviceOrder;
                                _LockedState = _tLockedState;
                                _Associate = _tAssociate;
                                _ManTaskReserve = _tManTaskReserve;
                                _AheadDetect = _tAheadDetect;
                                _NumParam1 = _tnumparam1;
                                _NumParam2 = _tnumparam2;
                                _NumParam3 = _tnumparam3;
                                _NumParam4 = _tnumparam4;
                                _NumParam5 = _tnumparam5;
                                _NumParam6 = _tnumparam6;
                                _TxtParam = _tTxtParam;
                                _DeviceKind = _tDeviceKind;
                                _OutsideAltDevice = _tOutsideAltDevice;
                                _InsideAltDevice = _tInsideAltDevice;
                                _StartDevice = _tStartDevice;
                                _EndDevice = _tEndDevice;
                                _RouteKind = _tRouteKind;
                                _CControlError = "拆分调度任务得到的设备指令与详细路径的检索到的关联设备指令不匹配，系统作为没有关联设备指令处理！";
                                return false;
                            }
                        }
                        else
                        {
                            // No associate: the checks passed and the snapshot is restored, so the
                            // caller sends this step (false).
                            _DeviceIdx = _tDeviceIdx;
                            _routeID = _trouteID;
                            _serialNumber = _tserialNumber;
                            _ManageTaskIdx = _tManageTaskIdx;
                            _ManageKindIdx = _tManageKindIdx;
                            _DeviceOrder = _tDeviceOrder;
                            _LockedState = _tLockedState;
                            _Associate = _tAssociate;
                            _ManTaskReserve = _tManTaskReserve;
                            _AheadDetect = _tAheadDetect;
                            _NumParam1 = _tnumparam1;
                            _NumParam2 = _tnumparam2;
                            _NumParam3 = _tnumparam3;
                            _NumParam4 = _tnumparam4;
                            _NumParam5 = _tnumparam5;
                            _NumParam6 = _tnumparam6;
                            _TxtParam = _tTxtParam;
                            _DeviceKind = _tDeviceKind;
                            _OutsideAltDevice = _tOutsideAltDevice;
                            _InsideAltDevice = _tInsideAltDevice;
                            _StartDevice = _tStartDevice;
                            _EndDevice = _tEndDevice;
                            _RouteKind = _tRouteKind;
                            return false;
                        }
                    }
                    else
                    {
                        //提前检测不及格
                        return true;
                    }
                }
                else
                {
                    //设备已锁定
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        public bool AheadDetectOK(int minMidx, string _AheadDetect)
        {
            DataView dv;
            DataTable Dtt;
            try
            {
                // Starts each check with an empty reason list, so reasons from a previous step do
                // not leak into this one.
                AheadDetectUnallow.Remove(0, AheadDetectUnallow.Length);
                int[] phstate;
                int _tDeviceIdx = _DeviceIdx;
                int _tMonidx = minMidx;
                int _tManageTaskIndex = ccf.GetManageTaskIndexfromMonitor(_tMonidx);
                int _tManageKindIndex = ccf.GetManageTaskKindIndexFromMonitor(_tMonidx);
                int _tDeviceKindIndex = BaseDeviceService.GetDeviceKindIdx(_tDeviceIdx);

                //检测设备状态
                devinfo = BaseDeviceService.GetDeviceInfo(_tDeviceIdx);
                // Live PLC state is read only for devices whose CommType is "OPCClient". Other
                // devices go straight to the database-driven checks.
                if (devinfo.CommType == "OPCClient")
                {
                    try
                    {
                        // A failure reading the state is shown on the status bar and refuses the
                        // send.
                        phstate = CStaticClass.GetDeviceState(_tDeviceIdx);
                    }
                    catch (Exception ex)
                    {
                        if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("获取状态时：" + ex.Message) < 0)
                        {
                            FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "获取状态时：" + ex.Message, true);
                        }
                        return false;
                    }

                    // No state data from the PLC refuses the send.
                    if (phstate == null)
                    {
                        if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("发送命令时，提前检测没收到PLC数据！") < 0)
                        {
                            FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "发送命令时，提前检测没收到PLC数据！", true);
                        }
                        return false;
                    }
                    // A state value of 1 refuses the send without fault handling. Values of 30 or
                    // more go through the fault path first.
                    if (phstate[1] == 1 || phstate[1] >= 30)
                    {
                        //30以上为故障
                        if (phstate[1] >= 30)
                        {
                            devinfo = BaseDeviceService.GetDeviceInfo(_tDeviceIdx);

                            int reason = phstate[1];

                            // If the device already records this step as its error task, the
                            // method returns before the alerts, so each fault and step pair is
                            // reported once.
                            string Stext = "SELECT F_DeviceIndex FROM T_Base_Device where F_DeviceIndex=" + _tDeviceIdx.ToString() + " and F_ErrorTaskNo=" + _tMonidx.ToString();
                            Dtt = DbHelperSQL.Query(Stext).Tables[0];
                            if (Dtt.Rows.Count >= 1)
                            {
                                //存在
                                return false;
                            }
                            // Records this step as the device's error task, which stops repeated
                            // alerts for it.
                            DbHelperSQL.ExecuteSql("update T_Base_Device set F_ErrorTaskNo= " + _tMonidx.ToString() + "  where F_DeviceIndex= " + _tDeviceIdx.ToString());
                            if (CStaticClass.IsEquals(devinfo.ReturnMessage, phstate, 2)) return false;
                            // Fault key is the device kind digits followed by the state digits:
                            // kind 1 with state 31 gives 131. This uses _DeviceKind from the
                            // loaded step.
                            errs = BaseDeviceService.GetErrorInfo(Convert.ToInt32(_DeviceKind.ToString() + phstate[1].ToString()));

                            if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("设备索引" + _tDeviceIdx.ToString() + "有故障：" + errs.ErrorName) < 0)
                            {
                                FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "设备索引" + _tDeviceIdx.ToString() + "有故障：" + errs.ErrorName, true);
                            }

                            // Shows a tray balloon for 10000 ms in addition to the status bar
                            // message.
                            FrmMain.FormInstance.notifyIcon1.BalloonTipText = "警告:" + devinfo.DeviceName + "," + _tDeviceIdx.ToString() + "发生故障：" + errs.ErrorName;
                            FrmMain.FormInstance.notifyIcon1.ShowBalloonTip(10000, "警告", devinfo.DeviceName + "," + _tDeviceIdx.ToString() + "发生故障：" + errs.ErrorName, ToolTipIcon.Warning);

                            if (_tManageKindIndex == 1)
                            {
                                string M = string.Empty;
                            }
                            // The fault text is saved on the manage task with single quotes
                            // doubled for the SQL literal.
                            DbHelperSQL.ExecuteSql("update T_Manage_Task set FERRORCODE='" + ("准备执行管理任务时：" + devinfo.DeviceName + "," + _tDeviceIdx.ToString() + errs.ErrorName).Replace("'", "''") + "' where F_ManageTaskKindIndex=" + _tManageKindIndex.ToString() + " and FID=" + _tManageTaskIndex.ToString());
                        }
                        return false;
                    }
                    // A kind 1 device whose fourth state value (phstate[3]) is 0 is refused.
                    if (devinfo.DeviceKind == 1 && phstate[3] == 0)
                    {
                        //光通讯没有启动
                        return false;
                    }

                }

                //提前检测
                if (_AheadDetect != "" && _AheadDetect != null)
                {
                    // Example "H101;N102;D-205.1" runs three checks. Empty entries, such as after
                    // a trailing ";", are skipped.
                    string[] aheadDetects = _AheadDetect.Split(';');
                    char[] div0 = { '.' };
                    string[] aheadDetectArr;
                    int haveGoodsSum = 0;
                    int havenoGoodsSum = 1;
                    for (int j = aheadDetects.GetLowerBound(0); j <= aheadDetects.GetUpperBound(0); j++)
                    {
                        if (aheadDetects[j].Trim().Length <= 0)
                            continue;
                        // The text after the letter is converted with Convert.ToInt32. A
                        // non-numeric device throws and leaves through the rethrow.
                        if (aheadDetects[j].Trim().Substring(0, 1).ToUpper() == "H")
                        {
                            //有物检测
                            dv = DbHelperSQL.Query("SELECT F_DeviceIndex, F_HaveGoods FROM T_Base_Device where F_DeviceIndex=" + Convert.ToInt32(aheadDetects[j].Trim().Substring(1)).ToString()).Tables[0].DefaultView;
                            if (dv.Count > 0)
                            {
                                //有物检测，与逻辑不符！
                                if (Convert.ToInt32(dv[0]["F_HaveGoods"]) != 1)
                                {
                                    AheadDetectUnallow.Append(aheadDetects[j].Trim().Substring(1) + "设备逻辑无物！");
                                }
                                // Any value other than 1 zeroes havenoGoodsSum through the AND; an
                                // F_HaveGoods of 2 also gives 2 & 1 = 0.
                                havenoGoodsSum &= Convert.ToInt32(dv[0]["F_HaveGoods"]);
                            }
                        }
                        else if (aheadDetects[j].Trim().Substring(0, 1).ToUpper() == "N")
                        {
                            //无物检测
                            dv = DbHelperSQL.Query("SELECT F_DeviceIndex, F_HaveGoods FROM T_Base_Device where  F_DeviceIndex=" + Convert.ToInt32(aheadDetects[j].Trim().Substring(1)).ToString()).Tables[0].DefaultView;
                            if (dv.Count > 0)
                            {
                                //无物检测，与逻辑不符！
                                if (Convert.ToInt32(dv[0]["F_HaveGoods"]) != 0)
                                {
                                    AheadDetectUnallow.Append(aheadDetects[j].Trim().Substring(1) + "设备逻辑有物！");
                                }
                                haveGoodsSum += Convert.ToInt32(dv[0]["F_HaveGoods"]);
                            }
                        }
                        else if (aheadDetects[j].Trim().Substring(0, 1).ToUpper() == "I")
                        {
                            phstate = CStaticClass.GetDeviceState(Convert.ToInt32(aheadDetects[j].Trim().Substring(1)));
                            if (phstate != null)
                            {
                                //空闲检测
                                if (phstate[1] != 0)
                                {
                                    AheadDetectUnallow.Append(aheadDetects[j].Trim().Substring(1) + "设备不空闲！");

                                }
                                haveGoodsSum += phstate[1];
                            }
                        }
                        else
                        {
                            if (aheadDetects[j].Trim().Substring(0, 1).ToUpper() == "D")
                            {
                                // D entries are "D<device>.<type>" split at '.'. An entry with no
                                // '.' makes aheadDetectArr[1] throw, and a part that does not
                                // parse stays 0.
                                aheadDetectArr = aheadDetects[j].Trim().Substring(1).Split(div0);
                                int _tdeviceIndex = 0;
                                int _truntype = 0;
                                int.TryParse(aheadDetectArr[0], out _tdeviceIndex);
                                int.TryParse(aheadDetectArr[1], out _truntype);
                                // A negative device requires the photoelectric reading to be 1.
                                // "D-205.1" checks device 205, type 1.
                                if (_tdeviceIndex < 0)
                                {
                                    //无物检测
                                    int _phstate = CStaticClass.GetDevicePhotoelectric(-_tdeviceIndex, _truntype);
                                    if (_phstate != 1)
                                    {
                                        System.Text.StringBuilder aheadDetectState = new System.Text.StringBuilder();
                                        // Only types 0 and 1 get a label in this message. Other
                                        // types add just the device and the fixed text.
                                        switch (_truntype)
                                        {
                                            case 0: aheadDetectState.Append("有物"); break;
                                            case 1: aheadDetectState.Append("高位"); break;
                                        }
                                        AheadDetectUnallow.Append((-_tdeviceIndex).ToString() + aheadDetectState.ToString() + "光电开关不遮挡！");
                                    }
                                    // A reading of -1 refuses at once, without writing reasons to
                                    // the step.
                                    if (_phstate == -1)
                                    {
                                        return false;
                                    }
                                    havenoGoodsSum &= _phstate;
                                }
                                else
                                {
                                    //有物检测
                                    int _phstate = CStaticClass.GetDevicePhotoelectric(_tdeviceIndex, _truntype);
                                    if (_phstate != 0)
                                    {
                                        System.Text.StringBuilder aheadDetectState = new System.Text.StringBuilder();
                                        switch (_truntype)
                                        {
                                            case 0: aheadDetectState.Append("有物"); break;
                                            case 1: aheadDetectState.Append("高位"); break;
                                            case 2: aheadDetectState.Append("低位"); break;
                                        }
                                        AheadDetectUnallow.Append(_tdeviceIndex.ToString() + aheadDetectState.ToString() + "光电开关遮挡！");
                                    }
                                    if (_phstate == -1)
                                    {
                                        return false;
                                    }
                                    //此处的逻辑光电 "或"关系
                                    haveGoodsSum += _phstate;
                                }
                            }
                        }
                    }
                    // On failure the collected reasons are written to the step's F_ErrorCode. When
                    // all checks pass, F_ErrorCode is not touched here.
                    if (haveGoodsSum != 0 || havenoGoodsSum != 1)
                    {
                        UpdateAheadDetectUnallow(AheadDetectUnallow, minMidx);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Dtt = null;
                dv = null;
            }
        }

        public bool GetSendInfo(int minMidx)
        {
            DataView dv;
            try
            {
                string strSql = "";

                // Loads one row for the monitor index and fills every step field. Nullable columns
                // fall back to the defaults given at the field declarations.
                strSql = "SELECT F_DeviceKindIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6,F_TxtParam,F_AheadDetect,F_ManTaskReserve,F_LockedState,F_Associate,F_SerialNumber,F_RouteID,F_DeviceIndex,F_DeviceCommandIndex,F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_OutsideAltDevice,F_InsideAltDevice,F_StartDevice,F_EndDevice,F_RouteKind,F_CorrelDoubleFork,F_UseAwayFork,F_AgvNo,F_PickUpLocation  FROM  V_Monitor_Route_Device where F_MonitorIndex=" + minMidx.ToString();
                dv = DbHelperSQL.Query(strSql).Tables[0].DefaultView;
                if (dv.Count > 0)
                {

                    if (dv[0]["F_AheadDetect"] != DBNull.Value)
                    {
                        _AheadDetect = dv[0]["F_AheadDetect"].ToString();
                    }
                    else
                    {
                        _AheadDetect = "";
                    }
                    if (dv[0]["F_ManTaskReserve"] != DBNull.Value)
                    {
                        _ManTaskReserve = Convert.ToInt32(dv[0]["F_ManTaskReserve"]);
                    }
                    else
                    {
                        _ManTaskReserve = 0;
                    }
                    if (dv[0]["F_Associate"] != DBNull.Value)
                    {
                        _Associate = Convert.ToInt32(dv[0]["F_Associate"]);
                    }
                    else
                    {
                        _Associate = 0;
                    }
                    if (dv[0]["F_LockedState"] != DBNull.Value)
                    {
                        _LockedState = Convert.ToInt32(dv[0]["F_LockedState"]);
                    }
                    else
                    {
                        _LockedState = 0;
                    }
                    if (dv[0]["F_NumParam1"] != DBNull.Value)
                    {
                        _NumParam1 = Convert.ToInt32(dv[0]["F_NumParam1"]);
                    }
                    else
                    {
                        _NumParam1 = 0;
                    }
                    if (dv[0]["F_NumParam2"] != DBNull.Value)
                    {
                        _NumParam2 = Convert.ToInt32(dv[0]["F_NumParam2"]);
                    }
                    else
                    {
                        _NumParam2 = 0;
                    }
                    if (dv[0]["F_NumParam3"] != DBNull.Value)
                    {
                        _NumParam3 = Convert.ToInt32(dv[0]["F_NumParam3"]);
                    }
                    else
                    {
                        _NumParam3 = 0;
                    }
                    if (dv[0]["F_NumParam4"] != DBNull.Value)
                    {
                        _NumParam4 = Convert.ToInt32(dv[0]["F_NumParam4"]);
                    }
                    else
                    {
                        _NumParam4 = 0;
                    }
                    if (dv[0]["F_NumParam5"] != DBNull.Value)
                    {
                        _NumParam5 = Convert.ToInt32(dv[0]["F_NumParam5"]);
                    }
                    else
                    {
                        _NumParam5 = 0;
                    }
                    if (dv[0]["F_NumParam6"] != DBNull.Value)
                    {
                        _NumParam6 = Convert.ToInt32(dv[0]["F_NumParam6"]);
                    }
                    else
                    {
                        _NumParam6 = 0;
                    }
                    if (dv[0]["F_TxtParam"] != DBNull.Value)
                    {
                        _TxtParam = dv[0]["F_TxtParam"].ToString();
                    }
                    else
                    {
                        _TxtParam = "-";
                    }
                    // These columns are converted without a DBNull check. A null value makes
                    // Convert.ToInt32 throw, and the fields filled so far are kept.
                    _serialNumber = Convert.ToInt32(dv[0]["F_SerialNumber"]);
                    _routeID = Convert.ToInt32(dv[0]["F_RouteID"]);
                    _DeviceIdx = Convert.ToInt32(dv[0]["F_DeviceIndex"]);
                    _DeviceOrder = Convert.ToInt32(dv[0]["F_DeviceCommandIndex"]);
                    _ManageKindIdx = Convert.ToInt32(dv[0]["F_ManageTaskKindIndex"]);
                    _ManageTaskIdx = Convert.ToInt32(dv[0]["F_ManageTaskIndex"]);
                    _DeviceKind = Convert.ToInt32(dv[0]["F_DeviceKindIndex"]);
                    if (dv[0]["F_OutsideAltDevice"] != DBNull.Value)
                    {
                        _OutsideAltDevice = Convert.ToInt32(dv[0]["F_OutsideAltDevice"]);
                    }
                    else
                    {
                        _OutsideAltDevice = 0;
                    }
                    if (dv[0]["F_InsideAltDevice"] != DBNull.Value)
                    {
                        _InsideAltDevice = Convert.ToInt32(dv[0]["F_InsideAltDevice"]);
                    }
                    else
                    {
                        _InsideAltDevice = 0;
                    }
                    _StartDevice = Convert.ToInt32(dv[0]["F_StartDevice"]);
                    _EndDevice = Convert.ToInt32(dv[0]["F_EndDevice"]);
                    _RouteKind = Convert.ToInt32(dv[0]["F_RouteKind"]);
                    if (dv[0]["F_CorrelDoubleFork"] != DBNull.Value)
                    {
                        _CorrelDoubleFork = Convert.ToInt32(dv[0]["F_CorrelDoubleFork"]);
                    }
                    else
                    {
                        _CorrelDoubleFork = -1;
                    }
                    if (dv[0]["F_AgvNo"] != DBNull.Value)
                    {
                        _AgvNo = Convert.ToInt32(dv[0]["F_AgvNo"]);
                    }
                    else
                    {
                        _AgvNo = 65535;
                    }
                    if (dv[0]["F_PickUpLocation"] != DBNull.Value)
                    {
                        _PickUpLocation = dv[0]["F_PickUpLocation"].ToString();
                    }
                    else
                    {
                        _PickUpLocation = "0";
                    }
                    return true;
                }
                // No row: false is returned and every field keeps its previous step's value.
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dv = null;
            }
        }

        public bool SendMonitorTask(int MonitorIndex)
        {
            lock (thisLock)
            {
                char[] div = { '-' };
                int messageIndex = 0;
                // GetDoubleForkMinRouteTask returns its argument unchanged, so the given index is
                // sent.
                MonitorIndex = GetDoubleForkMinRouteTask(MonitorIndex);
                // Fills the shared fields used by every branch below. No row means nothing is
                // sent.
                if (!GetSendInfo(MonitorIndex))
                {
                    return false;
                }
                devinfo = BaseDeviceService.GetDeviceInfo(_DeviceIdx);
                // A kind 1 device whose XCoor is 0 is refused, and the reason is written to the
                // step's F_ErrorCode.
                if (_DeviceKind == 1 && devinfo.XCoor == 0)
                {
                    AheadDetectUnallow.Clear();
                    AheadDetectUnallow.Append(_DeviceIdx.ToString() + "的光通讯被遮挡，或者没上电！");
                    UpdateAheadDetectUnallow(AheadDetectUnallow, MonitorIndex);
                    return false;
                }

                //根据运送指令号得到管理任务类型，
                if (ccf.GetManageTaskKindIndexFromMonitor(MonitorIndex) == 4)
                {
                    CStaticClass.MessageIndex = 1;
                    messageIndex = CStaticClass.MessageIndex;
                    sdo = CommModeCreate.CreateSendDeviceOrder(_DeviceIdx);
                    int[] NumParam = new int[6] { _NumParam2, _NumParam3, _NumParam1, _NumParam5, _NumParam6, _NumParam4 };

                    bool ifsend;
                    // Kind 1 gets all six reordered parameters, kinds 32 and 33 get the pickup
                    // location, and every other kind gets only _NumParam4.
                    if (_DeviceKind == 1)
                    {
                        ifsend = sdo.SendDeviceOrder(messageIndex, MonitorIndex, _DeviceOrder, _DeviceIdx, NumParam[0], NumParam[1], NumParam[2], NumParam[3], NumParam[4], NumParam[5]);
                    }
                    else if (_DeviceKind == 32 || _DeviceKind == 33)
                    {
                        //AGV搬运
                        ifsend = sdo.SendDeviceOrder(messageIndex, MonitorIndex, _DeviceOrder, _DeviceIdx, _PickUpLocation);
                    }
                    else
                    {
                        ifsend = sdo.SendDeviceOrder(messageIndex, MonitorIndex, _DeviceOrder, _DeviceIdx, NumParam[5]);
                    }

                    // On failure the communication layer's error, when non-empty, is shown once on
                    // the status bar.
                    if (!ifsend)
                    {
                        if (!String.IsNullOrEmpty(sdo.CommLayerError))
                        {
                            if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(sdo.CommLayerError) < 0)
                            {
                                FrmControlMonitor.FormInstance.FlashPanit("tsStatus", sdo.CommLayerError, true);
                            }
                        }
                        return false;
                    }

                    // Only this general path, not the kind 4 one, sets F_SendFlag on the step
                    // before SendOrderSuccess.
                    ccf.SendOrderSuccess(_ManageKindIdx, _ManageTaskIdx, MonitorIndex, _DeviceIdx, _routeID);

                    devinfo = BaseDeviceService.GetDeviceInfo(_DeviceIdx);

                    if (devinfo.IfCorrelDoubleFork == "1")
                    {
                    }
                    return true;
                }

                //发送前再判断是否执行，包含小车调用任务（多条指令对应同一路线）及提前条件
                if (GetFirstDeviceIFLocked(MonitorIndex, true))
                {
                    return false;
                }
                CStaticClass.MessageIndex = 1;
                messageIndex = CStaticClass.MessageIndex;
                sdo = CommModeCreate.CreateSendDeviceOrder(_DeviceIdx);
                int[] NumParams = new int[6] { _NumParam2, _NumParam3, _NumParam1, _NumParam5, _NumParam6, _NumParam4 };
                if (NumParams == null)
                {
                    _CControlError += "发送命令时不能取得设备坐标！";
                    return false;
                }
                bool ifSend;
                if (_DeviceKind == 1)
                {
                    // For kind 1 devices that NeedOptimize accepts, child tasks are inserted
                    // instead of a device send, and that counts as sent.
                    if (ccf.NeedOptimize(_DeviceIdx))
                    {
                        //优化及添加子运动
                        ccf.InsertMonitorOptimizeChildTask(MonitorIndex);

                        ifSend = true;
                    }
                    else
                    {
                        ifSend = sdo.SendDeviceOrder(messageIndex, MonitorIndex, _DeviceOrder, _DeviceIdx, NumParams[0], NumParams[1], NumParams[2], NumParams[3], NumParams[4], NumParams[5]);
                    }
                }
                else if (_DeviceKind == 32)
                {
                    //AGV搬运(栈板搬运)
                    ifSend = sdo.SendDeviceOrder(messageIndex, MonitorIndex, _DeviceOrder, _DeviceIdx, _PickUpLocation);
                }
                else if (_DeviceKind == 33)
                {
                    //AGV整盘搬运
                    ifSend = sdo.SendDeviceOrder(messageIndex, MonitorIndex, _DeviceOrder, _DeviceIdx, _PickUpLocation);
                }
                else
                {
                    // Remaining kinds get only NumParams[5], which is _NumParam4.
                    ifSend = sdo.SendDeviceOrder(messageIndex, MonitorIndex, _DeviceOrder, _DeviceIdx, NumParams[5]);
                }
                if (!ifSend)
                {
                    if (!String.IsNullOrEmpty(sdo.CommLayerError))
                    {
                        if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(sdo.CommLayerError) < 0)
                        {
                            FrmControlMonitor.FormInstance.FlashPanit("tsStatus", sdo.CommLayerError, true);
                        }
                    }
                    return false;
                }

                // Marks the step as sent before SendOrderSuccess is called with the manage and
                // route indexes still loaded.
                DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_SendFlag='1' where F_MonitorIndex=" + MonitorIndex.ToString());

                ccf.SendOrderSuccess(_ManageKindIdx, _ManageTaskIdx, MonitorIndex, _DeviceIdx, _routeID);

                devinfo = BaseDeviceService.GetDeviceInfo(_DeviceIdx);

                if (devinfo.IfCorrelDoubleFork == "1")
                {
                    
                }
                return true;
            }
        }

        /// <summary>
        /// 根据设备任务表索引取设备编号
        /// </summary>
        /// <param name="monitorIndex">在T_Monitor_Task中的主键</param>
        private int GetDeviceFromMonitor(int monitorIndex)
        {
            DataView dv;
            dv = DbHelperSQL.Query("SELECT F_MonitorIndex, F_DeviceIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIndex.ToString() + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0]["F_DeviceIndex"]);
            }
            // -1 when the monitor index has no row.
            return -1;
        }

        private int GetDoubleForkMinRouteTask(int taskno)
        {
            // Returns the index it is given, so callers keep their original task number.
            return taskno;
        }

        /// <summary>
        /// 检查这个指令是否为第一条
        /// </summary>
        /// <param name="TaskIndex">任务表索引</param>
        /// <returns></returns>
        private bool IfExcuteFirst(int TaskIndex)
        {
            int[] arrCoor = ccf.GetCoordinatesFromMonitorTask(TaskIndex);
            // Coordinates 3, 4 and 5 become two-digit parts joined by '-'. For example 3, 12, 5
            // gives "03-12-05".
            string monitorMoveCel = (arrCoor[3].ToString().Length == 1 ? "0" + arrCoor[3].ToString() : (arrCoor[3].ToString())) + "-" + (arrCoor[4].ToString().Length == 1 ? "0" + (arrCoor[4]).ToString() : (arrCoor[4]).ToString()) + "-" + (arrCoor[5].ToString().Length == 1 ? "0" + arrCoor[5].ToString() : (arrCoor[5].ToString()));
            DataView dv = DbHelperSQL.Query("SELECT F_MoveCellCode FROM T_Base_LaneInfo WHERE (F_MoveCellCode = '" + monitorMoveCel + "')").Tables[0].DefaultView;
            // A match in T_Base_LaneInfo.F_MoveCellCode returns false; no match returns true.
            if (dv.Count > 0)
            {
                return false;
            }
            return true;

        }

        private void UpdateAheadDetectUnallow(System.Text.StringBuilder aheadUnallow, int taskindex)
        {
            int vintState = 0;
            // Non-empty reasons replace F_ErrorCode, with single quotes doubled for the SQL
            // literal.
            if (aheadUnallow.Length > 0)
            {
                vintState = DbHelperSQL.ExecuteSql(string.Format(
                    "UPDATE T_Monitor_Task SET  F_ErrorCode ='{0}' WHERE F_MonitorIndex ={1} ",
                    aheadUnallow.ToString().Replace("'", "''"),
                    taskindex));
            }
            else
            {
                // With no reasons, F_ErrorCode is cleared only when it is not already empty. The
                // {0} argument is not used by this format string.
                vintState = DbHelperSQL.ExecuteSql(string.Format(
                    "UPDATE T_Monitor_Task SET  F_ErrorCode ='' WHERE F_MonitorIndex ={1} and F_ErrorCode <>''",
                    aheadUnallow.ToString(),
                    taskindex));
            }
        }

        #endregion
    }
}
