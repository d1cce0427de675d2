/*
 * Turns rows of T_Manage_Task into device-level command rows in T_Monitor_Task. MyTaskIntoSteps
 * runs one pass of SelectTask_OutSubjoinIn. That pass gathers undecomposed tasks group by group,
 * picks a sub-route for each with MinRouteID, and hands the task to CreateMonitor (or
 * CreateStockTakeMonitor for stock-taking). It marks the task FIntoStepOK='1' when that call
 * returns a positive value. CreateMonitor walks the sub-route's devices in serial order, jumps
 * between key devices and writes rows shaped by each key device's kind, using the lookup helpers
 * further down. Most methods catch their own exceptions, store a message in the shared
 * DisassembleTaskError and return a neutral value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using GARVOZA.DataService;
using GARVOZA.Model;
namespace GARVOZA.WCS
{
    /// <summary>
    /// Every member is static, so the error text, the ccf instance and the devinfo scratch field
    /// are shared by all callers in the process. A normal pass goes through MyTaskIntoSteps only.
    /// CreateMonitor, CreateStockTakeMonitor, MinRouteID, GetPriorDevice, GetNextDevice and
    /// GetOutDoubleForkTask are also public and can be called on their own, with the same side
    /// effects on the database and on DisassembleTaskError.
    /// </summary>
    public static class CDisassembleTask
    {

        #region private
        /// <summary>
        /// Holds only the most recent message. Each catch block overwrites it and nothing in this
        /// class resets it, so a message from an earlier failure is still there after a later pass
        /// that succeeds. It starts as an empty string.
        /// </summary>
        private static string _DisassembleTaskError = "";
        /// <summary>
        /// Shared instance on which GetMonitorIndex, UpdateMonitorIndex and GetCorrel_DeviceInfo
        /// are called. Every monitor row inserted by this class takes its F_MonitorIndex from a
        /// GetMonitorIndex call on this object, made just before that row's insert.
        /// </summary>
        private static CCommonFunction ccf = new CCommonFunction();

        /// <summary>
        /// Scratch slot for the four device-info helpers. Each helper assigns it from
        /// BaseDeviceService.GetDeviceInfo, reads one property and sets it back to null in its
        /// finally block, so the field holds nothing between helper calls.
        /// </summary>
        private static MDevice devinfo;
        #endregion

        #region public
        /// <summary>
        /// 任务分解模块：存放生产任务分解为监控任务时发生的错误
        /// </summary>
        public static string DisassembleTaskError
        {
            // Callers can read this after MyTaskIntoSteps to learn why a pass did less than
            // expected. The text is a method path followed by a reason or the exception message,
            // so the path shows which helper failed last.
            get { return _DisassembleTaskError; }
            set { _DisassembleTaskError = value; }
        }
        /// <summary>
        /// 功能：任务分解:  生产任务--->监控任务
        /// 说明:
        /// </summary>
        public static  int MyTaskIntoSteps()
        {
            // Number of tasks decomposed in this pass, as counted by SelectTask_OutSubjoinIn. It
            // stays 0 if that call throws.
            int Steps = 0;
            try
            {
                // One call is one decomposition pass. Repeated calls make progress step by step,
                // because each pass skips tasks already marked FIntoStepOK='1' and only picks up
                // what the previous pass left open or what arrived since.
                Steps = SelectTask_OutSubjoinIn();
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.MyTaskIntoSteps" + "时发生错误:" + ex.Message; }
            return Steps;
        }
        #endregion

        #region private

        #region 收集需分解任务
        /// <summary>
        /// 转义SQL文本值中的单引号
        /// </summary>
        private static string SqlText(object value)
        {
            // A null argument gives null, which string concatenation treats as empty, so a null
            // column ends up as '' in the SQL text. Each single quote is doubled, for example a'b
            // becomes a''b, so the value stays within one quoted SQL literal when the callers wrap
            // it in quotes.
            if (value == null) return null;
            return value.ToString().Replace("'", "''");
        }
        /// <summary>
        /// 收集需分解任务
        /// </summary>
        /// <returns></returns>
        private static int SelectTask_OutSubjoinIn()
        {
            // Counts only tasks decomposed in the per-stacker outbound, stock-take and stackerless
            // phases. The warehouse-level inbound phase and the Inventory phase mark tasks done
            // without incrementing it, so the returned number can be 0 even when monitor rows were
            // written.
            int Steps = 0;
            try
            {
                // Device record of a task's stacker. It is read only to decide whether an outbound
                // task must first be paired with a partner for a double fork.
                MDevice dev;
                //定义
                string strSql = "SELECT F_StackIndex FROM T_Base_StackInfo";
                // One row per stacker. It drives the per-stacker loop below, and the same variable
                // is then reused for the list of tasks that need no stacker.
                DataView GoodsDv = GARVOZA.DBUtility.DbHelperSQL.Query(strSql).Tables[0].DefaultView;
                // Sub-route chosen by MinRouteID for the task at hand. -1 means no usable route;
                // most branches skip the task in that case.
                int route = -1;
                #region 出入库任务分解
                strSql = "select * from t_warehouse";
                // Only the first row of t_warehouse is read. An empty table makes dt[0] throw, and
                // the catch turns that into an error message and a return of 0 before any task is
                // touched.
                DataView dt = DBUtility.DbHelperSQL.Query(strSql).Tables[0].DefaultView;
                // Any F_TASK_TYPE other than Inventory decomposes every undecomposed type-2 task
                // in one go. Inventory switches to the throttled branch below, which limits how
                // many tasks are released per pass.
                if (dt[0]["F_TASK_TYPE"].ToString() != "Inventory")
                {
                    // Selects every type-2 task not yet decomposed, regardless of stacker or
                    // FSTATUS. These tasks are therefore handled here before the per-stacker
                    // checks further down ever see them, and those checks only find type-2 tasks
                    // that failed here.
                    DataView ManDv_into = DBUtility.DbHelperSQL.Query("select * from T_Manage_Task where FCONTROLTASKTYPE='2' and FIntoStepOK='0'").Tables[0].DefaultView;
                    //处理入库任务，直接产生监控任务
                    for (int hh = 0; hh < ManDv_into.Count; hh++)
                    {
                        // The route is not checked for -1 here. CreateMonitor then looks up the
                        // devices of sub-route -1; with no such rows it returns 0, the task stays
                        // undecomposed, and it is retried on the next pass.
                        route = MinRouteID(System.Convert.ToInt32(ManDv_into[hh]["FSTARTDEVICE"]), System.Convert.ToInt32(ManDv_into[hh]["FENDDEVICE"]), ManDv_into[hh]["FUseAwayFork"]);
                        // The last argument, 0, is written as F_Status of every inserted monitor
                        // row. The mark-as-done update runs only on a positive return, so a failed
                        // decomposition is retried on the next pass.
                        if (CreateMonitor(System.Convert.ToInt32(ManDv_into[hh]["F_ManageTaskKindIndex"]),
                                         System.Convert.ToInt32(ManDv_into[hh]["FID"]),
                                         route,
                                         ManDv_into[hh], 0) > 0)
                        {
                            //更改状态
                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1' where FID=" + ManDv_into[hh]["FID"].ToString() + " and F_ManageTaskKindIndex=" + ManDv_into[hh]["F_ManageTaskKindIndex"].ToString());
                            // A bit column converts to the string True or False, so this matches a
                            // set IS_PICKUP flag. The task's monitor rows created with command 6
                            // are then switched to command 9. This has to come after CreateMonitor
                            // so that those rows already exist.
                            if (ManDv_into[hh]["IS_PICKUP"].ToString() == "True")
                            {
                                ///拣货
                                DBUtility.DbHelperSQL.ExecuteSql("update T_Monitor_task set F_DeviceCommandIndex='9' where F_ManageTaskIndex='" + ManDv_into[hh]["FID"].ToString() + "' and F_DeviceCommandIndex='6'");
                            }
                        }
                    }
                }
                else
                {

                    #region 盘点任务
                    // Inventory mode: counts the type-2 tasks of the warehouse's current task
                    // number that are already decomposed. The number is compared just below to
                    // decide whether this pass may go on.
                    DataView Dv_finish = GARVOZA.DBUtility.DbHelperSQL.Query("select * from T_Manage_Task where FCONTROLTASKTYPE='2' and FIntoStepOK='1' and FMANAGEID='" + SqlText(dt[0]["F_TASK_NO"]) + "'").Tables[0].DefaultView;
                    // The early return fires only at exactly 5. It skips every later phase,
                    // including the per-stacker loop and the stackerless tasks, so nothing else is
                    // decomposed in that pass. A count of 4 or 6 lets the pass continue.
                    if (Dv_finish.Count == 5)
                    {
                        return 0;
                    }
                    // At most one undecomposed type-1 task of the current task number is
                    // considered per pass, and TOP 1 has no ORDER BY, so the database decides
                    // which one.
                    DataView ManDv_finish = GARVOZA.DBUtility.DbHelperSQL.Query("select top 1 * from T_Manage_Task where FCONTROLTASKTYPE='1' and FIntoStepOK='0' and FMANAGEID='" + SqlText(dt[0]["F_TASK_NO"]) + "'").Tables[0].DefaultView;

                    // Scalar gate from io_rfid. Convert.ToInt32 maps a null result to 0, which
                    // keeps the type-1 task waiting; only a value of 1 lets it through.
                    object count = GARVOZA.DBUtility.DbHelperSQL.GetSingle("select split_flag from io_rfid");
                    if (ManDv_finish.Count != 0 && System.Convert.ToInt32(count) == 1)
                    {
                        // Strict FID ordering: the task is decomposed only when no row with the
                        // preceding FID remains in T_Manage_Task. For example, FID 120 waits while
                        // any row with FID 119 exists, whatever that row's type or task number.
                        DataView Dv1 = GARVOZA.DBUtility.DbHelperSQL.Query(string.Format("select * from T_Manage_Task where FID={0}", System.Convert.ToInt32(ManDv_finish[0]["FID"]) - 1)).Tables[0].DefaultView;
                        if (Dv1.Count == 0)
                        {
                            // Route -1 is passed on unchecked, as in the non-Inventory branch, so
                            // a missing route simply makes CreateMonitor return 0.
                            route = MinRouteID(System.Convert.ToInt32(ManDv_finish[0]["FSTARTDEVICE"]), System.Convert.ToInt32(ManDv_finish[0]["FENDDEVICE"]), ManDv_finish[0]["FUseAwayFork"]);
                            //处理盘点任务，直接产生监控任务
                            if (CreateMonitor(System.Convert.ToInt32(ManDv_finish[0]["F_ManageTaskKindIndex"]),
                                             System.Convert.ToInt32(ManDv_finish[0]["FID"]),
                                             route,
                                             ManDv_finish[0], 0) > 0)
                            {
                                //更改状态
                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1' where FID=" + ManDv_finish[0]["FID"].ToString() + " and F_ManageTaskKindIndex=" + ManDv_finish[0]["F_ManageTaskKindIndex"].ToString());
                            }
                        }
                    }

                    // Any task with FSTATUS '1' ends the pass here with 0. Type-2 tasks decomposed
                    // just below are set to FStatus 1, so each batch blocks the next until their
                    // status is changed elsewhere.
                    DataView Dv_state = GARVOZA.DBUtility.DbHelperSQL.Query("select * from T_Manage_Task where  FSTATUS='1'").Tables[0].DefaultView;
                    if (Dv_state.Count != 0)
                    {
                        return 0;
                    }

                    // Takes up to five undecomposed type-2 tasks across all task numbers. Together
                    // with the exactly-5 check above and the FSTATUS gate, this releases them in
                    // small batches.
                    DataView ManDv_out = GARVOZA.DBUtility.DbHelperSQL.Query("select top 5 * from T_Manage_Task where FCONTROLTASKTYPE='2' and FIntoStepOK='0'").Tables[0].DefaultView;
                    //处理入库任务，直接产生监控任务
                    for (int ss = 0; ss < ManDv_out.Count; ss++)
                    {
                        route = MinRouteID(System.Convert.ToInt32(ManDv_out[ss]["FSTARTDEVICE"]),
                                           System.Convert.ToInt32(ManDv_out[ss]["FENDDEVICE"]), ManDv_out[ss]["FUseAwayFork"]);
                        // On success the task is marked decomposed and gets FStatus 1. Its monitor
                        // rows with command 4 are then set to F_Status 2, while all its other rows
                        // keep the 0 passed in here.
                        if (CreateMonitor(System.Convert.ToInt32(ManDv_out[ss]["F_ManageTaskKindIndex"]),
                                         System.Convert.ToInt32(ManDv_out[ss]["FID"]),
                                         route,
                                         ManDv_out[ss], 0) > 0)
                        {
                            //更改状态
                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1',FStatus = '1' where FID=" + ManDv_out[ss]["FID"].ToString() + " and F_ManageTaskKindIndex=" + ManDv_out[ss]["F_ManageTaskKindIndex"].ToString());

                            //指令数据
                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update t_monitor_task set F_Status=2 where F_DeviceCommandIndex=4 and F_ManageTaskIndex=" + ManDv_out[ss]["FID"].ToString());
                        }
                    }

                    object count2 = GARVOZA.DBUtility.DbHelperSQL.GetSingle("select count(*) as count from T_Manage_Task where FMANAGEID='" + SqlText(dt[0]["F_TASK_NO"]) + "'");

                    // Compares the split flag read into count earlier, not count2. When the
                    // warehouse row says STOPPING and that flag converts to 0, the warehouse state
                    // is reset.
                    if (dt[0]["F_TASK_STATUS"].ToString() == "STOPPING" && System.Convert.ToInt32(count) == 0)
                    {
                        // The update has no WHERE clause, so every row of T_Warehouse is cleared
                        // to FREE with an empty task number, type and sort code, and
                        // F_LASTBOX_REACH_FLAG 0.
                        GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Warehouse set F_TASK_NO='',f_TASK_TYPE='',f_task_status='FREE',F_IO_WH_SORT_CODE='',F_LASTBOX_REACH_FLAG=0");
                    }


                    #endregion
                }
                //循环检查堆垛机任务
                for (int m = 0; m < GoodsDv.Count; m++)
                {
                    //考虑出库任务优先，分解同堆垛机出库任务
                    //循环产生出库监控任务  增加TaskLevel 优先级别 降序 堆垛机优先级>100 入出库优先级>之前>时间降序
                    string sql = "SELECT *  FROM T_Manage_Task WHERE (FSTATUS = 0) AND (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 1) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                    // For this stacker: undecomposed type-1 tasks with FSTATUS 0, highest
                    // FTASKLEVEL first and oldest FBEGTIME first within a level.
                    DataView ManDv_out = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                    for (int hh = 0; hh < ManDv_out.Count; hh++)
                    {
                        route = MinRouteID(System.Convert.ToInt32(ManDv_out[hh]["FSTARTDEVICE"]), System.Convert.ToInt32(ManDv_out[hh]["FENDDEVICE"]), ManDv_out[hh]["FUseAwayFork"]);
                        // Skips tasks with no route. In Inventory mode it skips every type-1 task
                        // here, because that mode releases type-1 tasks only through the
                        // one-at-a-time path above.
                        if (route == -1||dt[0]["F_TASK_TYPE"].ToString() == "Inventory") continue;
                        // The done-mark in this loop filters on FID alone, while the other updates
                        // also match F_ManageTaskKindIndex, and Steps is not incremented for these
                        // tasks.
                        if (CreateMonitor(System.Convert.ToInt32(ManDv_out[hh]["F_ManageTaskKindIndex"]),
                                         System.Convert.ToInt32(ManDv_out[hh]["FID"]),
                                         route,
                                         ManDv_out[hh], 0) > 0)
                        {
                            //更改状态
                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1' where FID=" + ManDv_out[hh]["FID"].ToString());
                        }
                    }
                    //判断堆垛机的正在执行任务中的监控任务是否已走完
                    string Monitor_Sql = "SELECT T_Monitor_Task.F_MonitorIndex " +
                                         "FROM T_Monitor_Task ,T_Manage_Task " +
                                         "WHERE  (T_Monitor_Task.F_ManageTaskIndex = T_Manage_Task.FID) " +
                                         "AND  (T_Monitor_Task.F_Status = 1 OR T_Monitor_Task.F_Status = 2) " +
                                         "AND F_DeviceCommandIndex=5 and " +
                                         "(T_Monitor_Task.F_DeviceIndex = " + GoodsDv[m]["F_StackIndex"].ToString() + ") " +
                                         "AND (T_Manage_Task.FCONTROLTASKTYPE = 1)";
                    // Finds command-5 monitor rows on this stacker with F_Status 1 or 2 that
                    // belong to a type-1 task. The result decides which of the two type-2
                    // strategies below is used for this stacker.
                    DataView MonDv = GARVOZA.DBUtility.DbHelperSQL.Query(Monitor_Sql).Tables[0].DefaultView;
                    // Busy case: the stacker has such an active row, so the type-2 decomposition
                    // follows the branches keyed on tasks already waiting. The else branch further
                    // down handles an idle stacker with per-task gates.
                    if (MonDv.Count > 0)
                    {
                        //只收集入库任务 正序
                        sql = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE " +
                              "FROM T_Manage_Task " +
                              "WHERE (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") " +
                              "AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc,FBEGTIME asc";
                        // Type-2 tasks on this stacker that are decomposed but not started
                        // (FIntoStepOK '1', FStatus 0).
                        MonDv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                        // With none waiting, only the first pending type-2 task by level and age
                        // is decomposed. That means at most one per stacker per pass on this path.
                        if (!(MonDv.Count > 0))
                        {
                            //出库任务无动作或不属于此堆垛机下的出库任务
                            sql = "SELECT *  FROM T_Manage_Task WHERE (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                            //路点数据
                            DataView ManDv_EntTask = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                            if (ManDv_EntTask.Count > 0)
                            {
                                route = MinRouteID(System.Convert.ToInt32(ManDv_EntTask[0]["FSTARTDEVICE"]),
                                                   System.Convert.ToInt32(ManDv_EntTask[0]["FENDDEVICE"]), ManDv_EntTask[0]["FUseAwayFork"]);
                                // This continue belongs to the stacker loop. A missing route
                                // therefore also skips the rest of this stacker's work in this
                                // pass, including its stock-take tasks.
                                if (route == -1) continue;
                                // A null device record skips pairing but still decomposes the
                                // task.
                                dev = GARVOZA.DataService.BaseDeviceService.GetDeviceInfo(System.Convert.ToInt32(ManDv_EntTask[0]["FSTACK"]));
                                if (dev != null)
                                {
                                    // When IfCorrelDoubleFork is "1", the task is linked to a
                                    // nearby partner before its monitor rows are written. The
                                    // partner keeps FIntoStepOK '0' and is decomposed on its own
                                    // turn.
                                    if (dev.IfCorrelDoubleFork == "1")
                                    {
                                        GetOutDoubleForkTask(ManDv_EntTask[0]);
                                    }
                                }
                                if (CreateMonitor(System.Convert.ToInt32(ManDv_EntTask[0]["F_ManageTaskKindIndex"]),
                                                   System.Convert.ToInt32(ManDv_EntTask[0]["FID"]),
                                                   route,
                                                   ManDv_EntTask[0], 0) > 0)
                                {
                                    //更改状态
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1' where FID=" + ManDv_EntTask[0]["FID"].ToString() + " and F_ManageTaskKindIndex=" + ManDv_EntTask[0]["F_ManageTaskKindIndex"].ToString());
                                    // Monitor rows of this task get level 9 unless they already
                                    // carry 100. Level 100 is preserved and every other level
                                    // becomes 9.
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update dbo.T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + ManDv_EntTask[0]["F_ManageTaskKindIndex"].ToString() + " and F_ManageTaskIndex=" + ManDv_EntTask[0]["FID"].ToString());
                                    Steps++;
                                }
                            }
                        }
                        else
                        {
                            //有出库任务,分解同堆垛机出库任务--------按目标货位坐标hang就近顺序分解
                            sql = "SELECT *  FROM T_Manage_Task WHERE (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                            // Other type-2 tasks are already waiting on this stacker. Each pending
                            // one is still considered in level and age order, but only if its end
                            // device is free, as checked below.
                            DataView ManDv_EntTask = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                            if (ManDv_EntTask.Count > 0)
                            {
                                for (int j = 0; j < ManDv_EntTask.Count; j++)
                                {
                                    sql = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE " +
                                               "FROM T_Manage_Task " +
                                               "WHERE (FENDDEVICE=" + ManDv_EntTask[j]["FENDDEVICE"].ToString() + ") and (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc,FBEGTIME asc";
                                    // Looks for a decomposed, not-started type-2 task on this
                                    // stacker with the same FENDDEVICE. The query is re-run for
                                    // every task, so a task decomposed earlier in this loop blocks
                                    // later ones with the same end device. With pending tasks A
                                    // and B both ending at 1301 and nothing waiting there, A is
                                    // decomposed and B waits for a later pass.
                                    DataView Dv2 = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                                    if (!(Dv2.Count > 0))
                                    {
                                        //没有出现同任务的工作条件时，才分解新出库任务
                                        //路点数据
                                        route = MinRouteID(System.Convert.ToInt32(ManDv_EntTask[j]["FSTARTDEVICE"]),
                                                           System.Convert.ToInt32(ManDv_EntTask[j]["FENDDEVICE"]), ManDv_EntTask[j]["FUseAwayFork"]);
                                        // Here continue stays inside the task loop and skips only
                                        // this task.
                                        if (route == -1) continue;
                                        if (CreateMonitor(System.Convert.ToInt32(ManDv_EntTask[j]["F_ManageTaskKindIndex"]),
                                                         System.Convert.ToInt32(ManDv_EntTask[j]["FID"]),
                                                         route,
                                                         ManDv_EntTask[j], 0) > 0)
                                        {//更改状态
                                            // Level 100 is kept and any other level becomes 9; for
                                            // example 5 becomes 9 and 100 stays 100. The manage
                                            // task and its monitor rows end up with matching
                                            // levels.
                                            int lv = System.Convert.ToInt32(ManDv_EntTask[j]["FTASKLEVEL"]) == 100 ? 100 : 9; ;
                                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1',FTASKLEVEL=" + lv.ToString() + " where  FID=" + ManDv_EntTask[j]["FID"].ToString() + " and F_ManageTaskKindIndex=" + ManDv_EntTask[j]["F_ManageTaskKindIndex"].ToString());
                                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + ManDv_EntTask[j]["F_ManageTaskKindIndex"].ToString() + " and F_ManageTaskIndex=" + ManDv_EntTask[j]["FID"].ToString());
                                            Steps++;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No pending type-2 task remains for this stacker. The already
                                // decomposed idle ones are levelled to 9 in both tables, again
                                // leaving any level 100 unchanged.
                                DataView Dv2 = GARVOZA.DBUtility.DbHelperSQL.Query("select * from T_Manage_Task  WHERE (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0)").Tables[0].DefaultView;
                                //非本堆垛机出库任务下，刷新出库优先任务优先级
                                for (int k = 0; k < Dv2.Count; k++)
                                {

                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FTASKLEVEL=9 WHERE (FTASKLEVEL<>100) and  F_ManageTASKKINDINDEX=" + Dv2[k]["F_ManageTaskKindIndex"].ToString() + " and FID=" + Dv2[k]["FID"].ToString());
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + Dv2[k]["F_ManageTaskKindIndex"].ToString() + " and F_ManageTaskIndex=" + Dv2[k]["FID"].ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        //保证当出库太多时能正常分解出库任务
                        sql = "SELECT * FROM T_Manage_Task WHERE (FSTATUS = 0) AND (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                        // Idle-stacker case: pending type-2 tasks with FSTATUS 0 are tried one by
                        // one. Each must pass three gates before CreateMonitor is called, and a
                        // task that fails a gate is only skipped, not marked.
                        DataView Dv3 = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                        for (int ggg = 0; ggg < Dv3.Count; ggg++)
                        {
                            sql = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE " +
                                  "FROM T_Manage_Task " +
                                  "WHERE (FENDDEVICE=" + Dv3[ggg]["FENDDEVICE"].ToString() + ") and (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc";
                            // Gate 1: another decomposed, not-started type-2 task already heads
                            // for the same end device on this stacker.
                            DataView Dv4 = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                            if (Dv4.Count > 0)
                            {
                                continue;
                            }
                            else
                            {
                                sql = "SELECT F_ManageTASKKINDINDEX, F_DeviceIndex, F_Status " +
                                      "FROM T_Monitor_Task " +
                                      "where F_DeviceIndex=" + GoodsDv[m]["F_StackIndex"].ToString() + " and F_Status>0 ";
                                // Gate 2: any monitor row on this stacker with F_Status above 0.
                                // Rows written by CreateMonitor during this pass carry status 0,
                                // so they do not close this gate for the tasks that follow in the
                                // same loop.
                                Dv4 = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                                if (Dv4.Count > 0)
                                {
                                    continue;
                                }
                                sql = "SELECT F_DeviceIndex, F_LockedState " +
                                      "FROM T_Base_Device " +
                                      "where F_DeviceIndex=" + GoodsDv[m]["F_StackIndex"].ToString() + " and (F_LockedState>0 or F_ManTaskReserve>0)";
                                // Gate 3: the stacker's own device row has a positive
                                // F_LockedState or a positive F_ManTaskReserve.
                                DataView Dv4_1 = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                                if (Dv4_1.Count > 0)
                                {
                                    continue;
                                }
                                route = MinRouteID(System.Convert.ToInt32(Dv3[ggg]["FSTARTDEVICE"]), System.Convert.ToInt32(Dv3[ggg]["FENDDEVICE"]), Dv3[ggg]["FUseAwayFork"]);
                                // A missing route skips only this task, since this continue is
                                // inside the task loop.
                                if (route == -1) continue;
                                if (CreateMonitor(System.Convert.ToInt32(Dv3[ggg]["F_ManageTaskKindIndex"]),
                                                  System.Convert.ToInt32(Dv3[ggg]["FID"]),
                                                  route,
                                                  Dv3[ggg], 0) > 0)
                                {
                                    //更改状态
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1' where FID=" + Dv3[ggg]["FID"].ToString() + " and F_ManageTaskKindIndex=" + Dv3[ggg]["F_ManageTaskKindIndex"].ToString());
                                    Steps++;
                                }
                            }
                        }
                    }
                    //盘点任务
                    sql = "SELECT *  FROM T_Manage_Task WHERE (FSTATUS = 0) AND (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 5) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                    // Stock-take tasks (type 5) that are not yet decomposed on this stacker, by
                    // level and age.
                    DataView stdv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                    for (int ii = 0; ii < stdv.Count; ii++)
                    {
                        sql = "SELECT * " +
                             "FROM T_Manage_Task " +
                             "WHERE  (FSTACK = " + GoodsDv[m]["F_StackIndex"].ToString() + ") AND (FCONTROLTASKTYPE = 5) AND (FIntoStepOK = '1')";
                        // If any type-5 task of this stacker is already decomposed, the loop
                        // stops. So only one stock-take task per stacker is in progress: the first
                        // one decomposed here makes the next iteration stop as well.
                        DataView Dv2 = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                        if (Dv2.Count > 0)    //当前有任务运行
                        {
                            break;
                        }
                        // Stock-take tasks need no route. CreateStockTakeMonitor writes a single
                        // stacker row from FSTARTCELL.
                        if (CreateStockTakeMonitor(System.Convert.ToInt32(stdv[ii]["F_ManageTaskKindIndex"]),
                                         System.Convert.ToInt32(stdv[ii]["FID"]),
                                         stdv[ii], 0) > 0)
                        {
                            //更改状态
                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1' where FID=" + stdv[ii]["FID"].ToString() + " and F_ManageTaskKindIndex=" + stdv[ii]["F_ManageTaskKindIndex"].ToString());
                            Steps++;
                        }
                    }
                }
                //收集无需关联堆垛机任务
                strSql = "SELECT * FROM T_Manage_Task WHERE ((FSTACK <= 0)or(FCONTROLTASKTYPE = 3)) AND (FIntoStepOK = '0')  order by FTASKLEVEL desc, FCONTROLTASKTYPE asc,FBEGTIME asc";
                // Tasks with FSTACK 0 or below, plus every undecomposed type-3 task even if it has
                // a stacker, ordered by level, then type, then age. Type-3 tasks are decomposed
                // only here, since the per-stacker loop handles types 1, 2 and 5. Tasks marked
                // earlier in this pass do not reappear.
                GoodsDv = GARVOZA.DBUtility.DbHelperSQL.Query(strSql).Tables[0].DefaultView;
                for (int j = 0; j < GoodsDv.Count; j++)
                {
                    //路点数据
                    route = MinRouteID(System.Convert.ToInt32(GoodsDv[j]["FSTARTDEVICE"]),
                                       System.Convert.ToInt32(GoodsDv[j]["FENDDEVICE"]), GoodsDv[j]["FUseAwayFork"]);
                    // A task with no route stays undecomposed and is tried again on a later pass.
                    if (route == -1) continue;
                    if (CreateMonitor(System.Convert.ToInt32(GoodsDv[j]["F_ManageTaskKindIndex"]),
                                       System.Convert.ToInt32(GoodsDv[j]["FID"]),
                                       route,
                                       GoodsDv[j], 0) > 0)
                    {
                        //更改状态
                        GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='1' where FID=" + GoodsDv[j]["FID"].ToString() + " and F_ManageTaskKindIndex=" + GoodsDv[j]["F_ManageTaskKindIndex"].ToString());
                        Steps++;
                    }
                }
                #endregion
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.SelectTask_OutSubjoinIn" + "时发生错误:" + ex.Message; }
            // The exception message, if any, is in DisassembleTaskError. Steps then holds whatever
            // was counted before the failure.
            return Steps;
        }
        #endregion
        /// <summary>
        /// 功能 : 计算生产任务的最小路线
        /// 说明:通过这个路线把生产任务分解为监控任务
        /// </summary>
        public static int MinRouteID(int startdevice, int enddevice, object useAwayfork)
        {
            // Fork filter: "-" accepts any route whose F_UseAwayFork is not 'n'. Any other value
            // accepts routes marked with that value or with '-'. A DBNull argument becomes an
            // empty string and takes the second form. These lines run before the try, so a null
            // argument throws to the caller.
            string strWhere = string.Empty;
            if (useAwayfork.ToString() == "-")
            {
                strWhere = "F_UseAwayFork<>'n'";
            }
            else
            {
                strWhere = "(F_UseAwayFork='" + SqlText(useAwayfork) + "' or F_UseAwayFork='-' )";
            }
            try
            {
                // Distinct sub-routes of routes that start at startdevice, end at enddevice, pass
                // the fork filter and have F_Status 1.
                string sql = "SELECT distinct(T_Base_Route_Device.F_RouteIDSub) " +
                    "FROM T_Base_Device,T_Base_Route_Device,T_Base_Route " +
                    "where T_Base_Route_Device.F_RouteID = T_Base_Route.F_RouteID and " +
                    " T_Base_Route_Device.F_DeviceIndex = T_Base_Device.F_DeviceIndex and " +
                    " F_StartDevice=" + startdevice.ToString() +
                    " and F_EndDevice=" + enddevice.ToString() +
                    "  and " + strWhere +
                    " and F_Status=1 ";
                DataView routeDv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                List<double> minroute = new List<double>();

                // No candidate at all gives -1.
                if (routeDv.Count == 0)
                {
                    return -1;
                }
                // Each candidate sub-route is scored; candidates that fail a check are dropped
                // without affecting the others.
                for (int i = 0; i < routeDv.Count; i++)
                {
                    // 判断此路线上是否有禁用设备
                    sql = "SELECT F_RouteIDSub, F_LockedState FROM T_Base_Device,T_Base_Route_Device" +
                        " WHERE " +
                        " T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex " +
                        " and (T_Base_Route_Device.F_RouteIDSub = " + routeDv[i]["F_RouteIDSub"].ToString() + ") " +
                        "AND  (T_Base_Device.F_LockedState = - 1)";
                    // A sub-route that contains any device with F_LockedState -1 is dropped
                    // entirely.
                    DataView Dv3 = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                    if (Dv3.Count > 0) continue;
                    List<double> tmp = new List<double>();
                    // tmp holds, in order: sub-route id, step term, count of manage tasks on it,
                    // count of monitor rows on its devices.
                    tmp.Add(System.Convert.ToDouble(routeDv[i]["F_RouteIDSub"]));
                    //路线步数
                    sql = "select count(F_DeviceIndex) as steps from T_Base_Route_Device where F_RouteIDSub=" + routeDv[i]["F_RouteIDSub"].ToString();
                    DataView Dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                    // The step query's value is not read. Whenever it returns a row the step term
                    // is 0, so route length does not enter the weight.
                    if (Dv.Count > 0)
                    {
                        tmp.Add(0);
                    }
                    else continue;
                    //此路线上存在的出入库任务数量
                    //此路线上存在的出入库任务总数没考虑交叉锁定任务
                    string SQL = "SELECT COUNT(DISTINCT F_ManageTaskIndex) AS ManCount " +
                         "FROM T_Monitor_Task " +
                         "GROUP BY F_RouteID " +
                         "HAVING (F_RouteID = " + routeDv[i]["F_RouteIDSub"].ToString() + ")";
                    // Monitor rows store the sub-route in F_RouteID, since CreateMonitor writes
                    // routeIDSub there. This therefore counts distinct manage tasks already routed
                    // over this sub-route.
                    DataView MonDv = GARVOZA.DBUtility.DbHelperSQL.Query(SQL).Tables[0].DefaultView;
                    if (MonDv.Count > 0)
                    {
                        // A non-numeric count is taken as 0, and so is an empty result.
                        if (Microsoft.VisualBasic.Information.IsNumeric(MonDv[0]["ManCount"]))
                            tmp.Add(System.Convert.ToDouble(MonDv[0]["ManCount"]));
                        else
                            tmp.Add(0);
                    }
                    else
                        tmp.Add(0);
                    //此路线上存在的监控任务的数量
                    SQL = "SELECT COUNT(T_Monitor_Task.F_MonitorIndex) AS mtask " +
                         "FROM T_Monitor_Task ,T_Base_Route_Device " +
                         "where  (T_Monitor_Task.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex) and  " +
                         "(T_Base_Route_Device.F_RouteIDSub = " + routeDv[i]["F_RouteIDSub"].ToString() + ")";
                    // Counts every monitor row, of any task or status, whose device lies on this
                    // sub-route. A busy device therefore raises the weight of every sub-route that
                    // passes through it.
                    MonDv = GARVOZA.DBUtility.DbHelperSQL.Query(SQL).Tables[0].DefaultView;
                    if (MonDv.Count > 0)
                    {
                        if (Microsoft.VisualBasic.Information.IsNumeric(MonDv[0]["mtask"]))
                            tmp.Add(System.Convert.ToDouble(MonDv[0]["mtask"]));
                        else
                            tmp.Add(0);
                    }
                    else
                        tmp.Add(0);
                    //设置权值
                    if (minroute.Count == 0)
                    {
                        // The first surviving candidate seeds minroute as [id, weight], where
                        // weight is 0.3 × (step term + manage count + monitor count). For example,
                        // sub-route 11 with 2 tasks and 5 monitor rows weighs 2.1, and sub-route
                        // 12 with 1 and 3 weighs 1.2.
                        minroute.Add(tmp[0]);
                        minroute.Add((tmp[1] * 0.3) + (tmp[2] * 0.3) + (tmp[3] * 0.3));
                    }
                    else
                    {
                        // Only a strictly smaller weight replaces the current best. In the
                        // example, 12 replaces 11. On a tie the earlier candidate stays, and the
                        // candidate order is whatever the DISTINCT query returned.
                        if (minroute[1] > (tmp[1] * 0.3) + (tmp[2] * 0.3) + (tmp[3] * 0.3))
                        {
                            minroute[0] = tmp[0];
                            minroute[1] = (tmp[1] * 0.3) + (tmp[2] * 0.3) + (tmp[3] * 0.3);
                        }
                    }
                }
                // If every candidate was dropped as locked, minroute is empty and -1 is returned.
                if (minroute.Count > 0) return System.Convert.ToInt32(minroute[0]);
                return -1;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.MinRouteID" + "时发生错误:" + ex.Message; return -1; }
        }
        /// <summary>
        /// 功能：创建监控任务
        /// 参数：Mankind　生产任务类型号
        ///       ManFID  生产任务的标识
        ///       routeIDSub  线路索引
        ///       drv　 生产任务数据集
        /// 说明:根据线路的不同生成相应的监控任务
        /// </summary>
		public static int CreateMonitor(int Mankind, int ManFID, int routeIDSub, DataRowView drv, int status)
        {
            // dv holds the route's devices. Dv3 is reused for the lane-gate and lane-info lookups
            // in the stacker case.
            DataView dv, Dv3;
            try
            {
                //Monitor_idx更新
                if (ccf.GetMonitorIndex(ManFID, Mankind) >= 30000)
                {
                    // Runs before any insert when GetMonitorIndex reports 30000 or more for this
                    // task. Each insert below asks GetMonitorIndex again for its own index.
                    ccf.UpdateMonitorIndex(1);
                }
                // Every device on the sub-route with its kind, route order and F_UnControl flag,
                // in ascending F_SerialNumber. The loop relies on this order to move forward along
                // the route.
                string sql = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, " +
                    "T_Base_Route_Device.F_SerialNumber, T_Base_Device.F_DeviceKindIndex,F_UnControl " +
                    "FROM T_Base_Device,T_Base_Route_Device " +
                    "where T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and F_RouteIDSub=" + routeIDSub.ToString() +
                    " order by F_SerialNumber asc ";
                dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;


                // No devices for the sub-route, which also covers routeIDSub -1: nothing is
                // written, and 0 tells the caller not to mark the task.
                if (dv.Count == 0) return 0;
                // Serial number of the last key device handled. For example, with serials 1, 2, 3
                // (key), 4, 5 (key): row 1 resolves to key 3 and sets this to 3, rows 2 and 3 are
                // skipped, and row 4 resolves to key 5.
                int curserial = 0;
                // prior and prior_key carry the previous iteration's prevDev and key device into
                // NewCurDevice. That call may substitute prior for curDev when the previous key
                // device's kind has F_GoodsMoveKindIndex 2.
                List<int> prior = new List<int>();
                List<int> prior_key = new List<int>();
                string dev_li = string.Empty;
                string dev_lo = string.Empty;
                string owner_device = string.Empty;

                string uncontrol = string.Empty;
                for (int k = 0; k < dv.Count; k++)
                {
                    // The strings are reset for each route row, so detect text from one key device
                    // does not carry into the next. Inside a case they are reset again before each
                    // new row is built.
                    dev_li = string.Empty;
                    dev_lo = string.Empty;
                    owner_device = string.Empty;
                    // DBNull converts to an empty string, so only a stored '1' marks the row's
                    // device as uncontrolled. In most cases that flag suppresses the row for the
                    // device before the key device.
                    uncontrol = (dv[k]["F_UnControl"] == null ? "" : dv[k]["F_UnControl"]).ToString();
                    // prevDev and nextDev become the route's immediate neighbours of the key
                    // device, of any kind. Each is empty at its end of the route; several cases
                    // still index them without a Count check.
                    List<int> prevDev = new List<int>();
                    List<int> nextDev = new List<int>();
                    // Layout shared by curDev and every device list in this method: [device index,
                    // kind, serial number, route order].
                    List<int> curDev = new List<int>();
                    List<int> NewCurDev = new List<int>();

                    // Rows up to the last handled key device were covered by that key device and
                    // are skipped.
                    if (System.Convert.ToInt32(dv[k]["F_SerialNumber"]) <= curserial) continue;
                    //线路器件索引
                    curDev.Add(System.Convert.ToInt32(dv[k]["F_DeviceIndex"]));
                    //线路器件类型
                    curDev.Add(System.Convert.ToInt32(dv[k]["F_DeviceKindIndex"]));
                    //线路器件行号
                    curDev.Add(System.Convert.ToInt32(dv[k]["F_SerialNumber"]));
                    //线路器件指令
                    curDev.Add(System.Convert.ToInt32(dv[k]["F_DeviceOrder"]));
                    //下一个关键设备
                    NewCurDev = GetNextKeyDevice(routeIDSub, System.Convert.ToInt32(dv[k]["F_SerialNumber"]));
                    // NewCurDev is the key device at this serial or the first one after it. An
                    // empty list means none remains: the row adds nothing and curserial stays
                    // unchanged.
                    if (NewCurDev.Count > 0)
                    {
                        // All later rows up to this key device's serial will be skipped.
                        curserial = NewCurDev[2];
                        //后一个路段设备
                        nextDev = GetNextDevice(routeIDSub, NewCurDev[2]);
                        //前一个路段设备
                        prevDev = GetPriorDevice(routeIDSub, NewCurDev[2]);
                        // step becomes F_NumParam4 of the predecessor row: 0 when that row is on
                        // the predecessor itself, otherwise the index of the device it refers to.
                        int step = 0;
                        // Six stacker coordinates: [0..2] is the pick position from the preceding
                        // device and [3..5] the drop position toward the following device. The
                        // shuttle case reuses [0] as a target device with the rest zero.
                        int[] stackCrood = new int[6];
                        string ret = string.Empty;
                        // nextMiId keeps the monitor index of the predecessor row, so the shuttle
                        // case can write F_AheadTrigger onto it. associaMiId_out keeps an index
                        // whose row later receives F_Associate. Both are 0 until a row is inserted
                        // in this iteration.
                        int nextMiId = 0;
                        int associaMiId_out = 0;
                        int RGVorder = 0;
                        // ============================================================================
                        switch (NewCurDev[1])
                        {//0
                            // Stacker key device: up to two rows for the device before it, then
                            // command 4 and command 5 on the stacker with coordinates, and finally
                            // the task's FSTACK and FLANEWAY.
                            case 1:////器件类型:1:堆垛机
                                // The predecessor row is written only when the stacker has a
                                // preceding device and the current route row is not uncontrolled.
                                if (prevDev.Count > 0)
                                {
                                    if (uncontrol != "1")
                                    {
                                        // Preceding device of kind 2: a row is written for curDev,
                                        // which may first be replaced by the prior device.
                                        if (prevDev[1] == 2) //前设备为巷道
                                        {
                                            // Non-null only when the previous key device's kind
                                            // has F_GoodsMoveKindIndex 2. The previous iteration's
                                            // predecessor then becomes curDev.
                                            List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                            if (newCurDevice != null)
                                            {
                                                curDev = newCurDevice;
                                            }
                                            // Same device as the predecessor: step is 0, and
                                            // dev_li lists that device's inbound binding with its
                                            // detected devices, then its outbound binding.
                                            // Otherwise curDev is a different device: its command
                                            // is forced to 6 and step names the predecessor.
                                            if (curDev[0] == prevDev[0])
                                            {
                                                step = 0;
                                                ret = GetBindingDeviceIndex(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                                }
                                                else
                                                    dev_li = null;

                                                // A null dev_li concatenates as empty, so this can
                                                // produce a string that starts with ";D".
                                                ret = GetBindingDeviceIndexOut(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                            }
                                            else
                                            {
                                                //出、入库关键点数据
                                                step = prevDev[0];
                                                curDev[3] = 6;
                                                ret = GetSendOutDetect(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                                }
                                                else
                                                    dev_li = null;
                                                //出库 - 出堆垛机传感器小车位置 
                                                //获取出堆垛机到卸货站点的设备
                                                List<int> Deng = GetCurConveyorNextDevice(routeIDSub, curDev[2]);
                                                // Deng is the first kind-2 device after curDev on
                                                // the route. If none exists the list is empty,
                                                // Deng[0] throws, and CreateMonitor returns 0
                                                // through its catch.
                                                ret = GetBindingDeviceIndex(Deng[0]);//出堆垛机
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString(); ;
                                                }
                                                ret = GetBeDetectedDevices(Deng[0]);//到卸货站点之间的设备
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";" + ret.ToString();
                                                }
                                                ret = GetBindingDeviceIndexOut(Deng[0]);//卸货站点输送机出口 
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                            }
                                            dev_lo = prevDev[0].ToString();//堆垛机数据
                                            // Duplicate guard: the insert is skipped when the task
                                            // already has a row for this device and command.
                                            // Running CreateMonitor again for the same task
                                            // therefore does not double these rows.
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                            {
                                                int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                                nextMiId = index;
                                                // Predecessor row: F_NumParam1 repeats the device
                                                // index, F_NumParam4 is step, F_AheadDetect is
                                                // dev_li, F_TxtParam is the pallet barcode, and the
                                                // creation time is stamped to the millisecond.
                                                sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_UseAwayFork,F_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                     "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                     "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                     "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + SqlText(drv["FUseAwayFork"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                            }
                                        }
                                    }
                                    // Kinds 7 and 12 before a stacker reuse the saved predecessor
                                    // (prior) as prevDev for the coordinate lookup below.
                                    if (prevDev[1] == 7 || prevDev[1] == 12) //前设备为拆垛机或堆垛机支线点
                                    {
                                        // Unlike the kind-2 branch, nothing is written when
                                        // NewCurDevice returns null. With a non-null result
                                        // prevDev itself is replaced, which also changes the
                                        // kind-10 check and the kind-2 lock branch further down.
                                        List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                        if (newCurDevice != null)
                                        {
                                            curDev = newCurDevice;
                                            prevDev = prior;
                                            step = 0;
                                            ret = GetBindingDeviceIndex(curDev[0]);
                                            if (ret != "")
                                            {
                                                dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                            }
                                            else
                                                dev_li = null;

                                            dev_lo = prevDev[0].ToString();//拆垛机数据
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                            {
                                                int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                                nextMiId = index;
                                                sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                     "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                     "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                     "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                            }
                                        }
                                    }
                                    //取得堆垛机对标位置坐标
                                    int[] st1 = new int[6];
                                    // Kind-10 predecessor: pick coordinates come from the task's
                                    // own cells; otherwise they come from the lane-gate row of the
                                    // predecessor in this stacker's lane. Either helper can return
                                    // null, and st1[0] then throws into the method's catch.
                                    if (prevDev[1] == 10)//从调度任务中获得
                                    {
                                        st1 = GetStackCoordinateFromManage(Mankind, ManFID, drv);
                                    }
                                    else
                                        st1 = GetStackCoordinateFromLaneGate(NewCurDev[0], prevDev[0], true);
                                    // Only the pick half [0..2] is copied, because each helper
                                    // fills just one half for this call.
                                    stackCrood[0] = st1[0];
                                    stackCrood[1] = st1[1];
                                    stackCrood[2] = st1[2];
                                }
                                if (nextDev.Count > 0)
                                {
                                    //取得z，x，y第二个坐标值
                                    int[] st2 = new int[6];
                                    // Drop coordinates [3..5] come the same way from the following
                                    // device, with ifGet false.
                                    if (nextDev[1] == 10)//从调度任务中获得
                                    {
                                        st2 = GetStackCoordinateFromManage(Mankind, ManFID, drv);
                                    }
                                    else
                                        st2 = GetStackCoordinateFromLaneGate(NewCurDev[0], nextDev[0], false);
                                    stackCrood[3] = st2[3];
                                    stackCrood[4] = st2[4];
                                    stackCrood[5] = st2[5];
                                }
                                // prevDev is read outside the Count check above. A stacker that is
                                // the first device of its route makes this throw, and
                                // CreateMonitor returns 0.
                                if (prevDev[1] == 10)//为相对坐标时
                                {
                                    // With task-cell coordinates the detect text is dropped; the
                                    // following-device branch below can still append to it.
                                    dev_li = null;
                                }
                                owner_device = "";
                                if (prevDev[1] == 2)//前面设备为巷道送机
                                {
                                    // F_RunningLock lists the preceding kind-2 device and, if the
                                    // device before it is also kind 2, that one too. For example,
                                    // predecessors 1201 and 1200 give "1201;1200".
                                    owner_device = prevDev[0].ToString();//关联机索引

                                    List<int> pre_prevDev = GetPriorDevice(routeIDSub, prevDev[2]);
                                    if (pre_prevDev.Count > 0)
                                    {
                                        if (pre_prevDev[1] == 2)
                                        {
                                            owner_device = owner_device + ";" + pre_prevDev[0].ToString();
                                        }
                                    }
                                    //前设备为巷道送机// 
                                    dev_li = "";
                                    // Correlated info for the predecessor. When present, its
                                    // entries [1] and [0] are added, both with the D- prefix. When
                                    // absent, the predecessor's outbound binding is used instead.
                                    string[] li = ccf.GetCorrel_DeviceInfo(prevDev[0], true);
                                    if (li != null)
                                    {
                                        if (li[1] != "")
                                        {
                                            dev_li = dev_li + ";D-" + li[1];
                                        }

                                        if (li[0] != "")
                                        {
                                            dev_li = dev_li + ";D-" + li[0];
                                        }
                                    }
                                    else
                                    {
                                        //如此巷道无关联巷道
                                        ret = GetBindingDeviceIndexOut(prevDev[0]);
                                        if (ret != "")
                                        {
                                            dev_li = "D-" + ret.ToString();
                                        }
                                        else
                                            dev_li = null;
                                    }
                                    // Example: with no correlation and outbound binding 12 on
                                    // predecessor 1201, dev_li reads "D-12;I1201" at this point.
                                    dev_li = dev_li + ";I" + prevDev[0].ToString();
                                }

                                // nextDev[1] is read without a Count check, so a stacker at the
                                // end of its route throws here.
                                if (nextDev[1] == 2)//后面设备为巷道送机
                                {
                                    string[] li = ccf.GetCorrel_DeviceInfo(nextDev[0], true);
                                    if (li != null)
                                    {
                                        if (li[1] != "")
                                        {
                                            dev_li = dev_li + ";D-" + li[1];
                                        }
                                        // Here the [0] entry of the following device's correlation
                                        // is added with D, while the [1] entry keeps D-.
                                        if (li[0] != "")
                                        {
                                            dev_li = dev_li + ";D" + li[0];
                                        }
                                    }
                                    else
                                    {
                                        //如果此巷道无关系巷道
                                        ret = GetBindingDeviceIndex(nextDev[0]);
                                        if (ret != "")
                                        {
                                            dev_li = dev_li + ";D" + ret.ToString();
                                        }
                                    }
                                    dev_li = dev_li + ";I" + nextDev[0].ToString() + ";N" + nextDev[0].ToString();
                                }
                                // The stacker's own binding and detected devices close the string
                                // for the command-4 row.
                                ret = GetBindingDeviceIndex(NewCurDev[0]);
                                if (ret != "")
                                {
                                    dev_li = dev_li + ";D" + ret.ToString();
                                }
                                dev_li = dev_li + ";" + GetBeDetectedDevices(NewCurDev[0]);
                                // Command-4 row on the stacker with all six coordinates and
                                // owner_device in F_RunningLock. The duplicate guard uses command
                                // 4 only, so a second pass for the same task and stacker adds no
                                // row.
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], 4, 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6," +
                                "F_AheadDetect,F_RunningLock,F_TxtParam,F_UseAwayFork,F_CreateTime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + NewCurDev[0].ToString() + ","
                               + "4," + routeIDSub.ToString() + "," + status.ToString() +
                                  "," + stackCrood[0].ToString() + "," + stackCrood[1].ToString() + "," + stackCrood[2].ToString() + "," + stackCrood[3].ToString() + "," + stackCrood[4].ToString()
                                  + "," + stackCrood[5].ToString() + ",'" + dev_li + "','" + owner_device + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + SqlText(drv["FUseAwayFork"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                }
                                // Both strings start afresh for the command-5 row, which carries
                                // the same coordinates.
                                owner_device = "";
                                dev_li = "";
                                if (nextDev[1] == 2 || nextDev[1] == 9)//出口处为非绑定机,即为轨道堆垛机
                                {
                                    owner_device = "";//绑定机编号
                                    // The following device becomes the running lock only if it is
                                    // a lane gate with F_RunLock '1'.
                                    Dv3 = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT F_LaneGateDeviceIndex " +
                                   "FROM T_Base_Lane_Gate " +
                                   "WHERE (F_LaneGateDeviceIndex =" + nextDev[0].ToString() + ") AND (F_RunLock = '1')").Tables[0].DefaultView;
                                    if (Dv3.Count > 0)
                                    {
                                        owner_device = nextDev[0].ToString();
                                    }
                                    else
                                        owner_device = "";
                                    dev_li = "";
                                    string[] li = ccf.GetCorrel_DeviceInfo(nextDev[0], true);
                                    if (li != null)
                                    {
                                        if (li[1] != "")
                                        {
                                            dev_li = dev_li + ";D-" + li[1];
                                        }
                                        if (li[0] != "")
                                        {
                                            dev_li = dev_li + ";D" + li[0];
                                        }
                                    }
                                    else
                                    {
                                        //如果此巷道无关系巷道
                                        ret = GetBindingDeviceIndex(nextDev[0]);
                                        if (ret != "")
                                        {
                                            dev_li = "D" + ret.ToString() + ";" + GetBeDetectedDevices(nextDev[0]);
                                        }
                                        else
                                            dev_li = null;
                                    }
                                    dev_li = dev_li + ";I" + nextDev[0].ToString();
                                    dev_li = dev_li + ";N" + nextDev[0].ToString();
                                }
                                // Here the stacker's detected devices come before its binding, and
                                // the binding uses D- instead of the D used in the command-4 row.
                                dev_li = dev_li + ";" + GetBeDetectedDevices(NewCurDev[0]);
                                ret = GetBindingDeviceIndex(NewCurDev[0]);
                                if (ret != "")
                                {
                                    dev_li = dev_li + ";D-" + ret.ToString();
                                }
                                // Command-5 row. Like command 4, it is written once per task and
                                // stacker.
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], 5, 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6," +
                                "F_AheadDetect,F_RunningLock,F_TxtParam,F_UseAwayFork,F_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + NewCurDev[0].ToString() + ","
                              + "5," + routeIDSub.ToString() + "," + status.ToString() +
                                 "," + stackCrood[0].ToString() + "," + stackCrood[1].ToString() + "," + stackCrood[2].ToString() + "," + stackCrood[3].ToString() + "," + stackCrood[4].ToString() +
                                 "," + stackCrood[5].ToString() + ",'" + dev_li + "','" + owner_device + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + SqlText(drv["FUseAwayFork"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                }
                                //更新此器械任务的堆垛机索引
                                Dv3 = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT F_LaneDeviceIndex,F_StackIndex  FROM T_Base_LaneInfo where F_StackIndex=" + NewCurDev[0].ToString()).Tables[0].DefaultView;
                                int LaneIndex = 0;
                                if (Dv3.Count > 0)
                                {
                                    LaneIndex = System.Convert.ToInt32(Dv3[0]["F_LaneDeviceIndex"]);
                                }
                                // FLANEWAY and FSTACK are filled only while both are still -1, so
                                // a stacker already set on the task is not overwritten.
                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FLANEWAY=" + LaneIndex.ToString() + ",FSTACK=" + NewCurDev[0].ToString() +
                                    " where (FLANEWAY=-1) and (FSTACK=-1) and (F_ManageTaskKindIndex=" +
                                    Mankind.ToString() + ") and FID=" + ManFID.ToString());
                                break;
                            case 2://器件类型:2:巷道
                                   //' 只能是一个出库的堆垛机到巷道出口的情况
                                if (nextDev.Count == 0)
                                {
                                    // Kind-2 key device: rows are written only when it is the last
                                    // device of the route (nextDev empty) and the current row is
                                    // controlled. Otherwise this case adds nothing.
                                    if (uncontrol != "1")
                                    {
                                        //入库取对象
                                        List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                        if (newCurDevice != null)
                                        {
                                            curDev = newCurDevice;
                                        }
                                        // Compared with the key device itself, not a predecessor.
                                        // If they are equal, step is 0 and a detect string is
                                        // built only for route orders 1 and 2; any other order
                                        // leaves dev_li empty.
                                        if (curDev[0] == NewCurDev[0])
                                        {
                                            step = 0;
                                            if (curDev[3] == 1 || curDev[3] == 2)
                                            {
                                                ret = GetBindingDeviceIndex(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                                }
                                                else
                                                    dev_li = null;

                                                ret = GetBindingDeviceIndexOut(curDev[0]);//D10删除
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //出、入库关键站点数据
                                            step = NewCurDev[0];
                                            // A different device gets command 6, with step naming
                                            // this kind-2 key device. Its detect string then
                                            // follows the first kind-2 device after it on the
                                            // route.
                                            curDev[3] = 6;
                                            ret = GetSendOutDetect(curDev[0]);
                                            if (ret != "")
                                            {
                                                dev_li = "D-" + ret.ToString();
                                            }
                                            else
                                                dev_li = null;
                                            dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                            //入库 - 巷道送机传感器小车位置 
                                            //巷道送机设备，调用巷道送机出口到卸货站点的设备;
                                            List<int> Dla = GetCurConveyorNextDevice(routeIDSub, curDev[2]);
                                            ret = GetBindingDeviceIndex(Dla[0]);//入堆垛机
                                            if (ret != "")
                                            {
                                                dev_li = dev_li + ";D" + ret.ToString(); ;
                                            }
                                            ret = GetBeDetectedDevices(Dla[0]);//到卸货站点之间的设备
                                            if (ret != "")
                                            {
                                                dev_li = dev_li + ";" + ret.ToString();
                                            }
                                            ret = GetBindingDeviceIndexOut(Dla[0]);//卸货站点输送机出口 
                                            if (ret != "")
                                            {
                                                dev_li = dev_li + ";D" + ret.ToString();
                                            }
                                        }
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                        {
                                            int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                            // Unlike the stacker's predecessor row, this row also
                                            // writes F_NumParam5 as 0 and no F_UseAwayFork.
                                            sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_NumParam5,F_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                 "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                 "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                 "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "',0,'" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                        }
                                    }
                                }
                                break;
                            case 4://器件类型:4:穿梭车
                                // Shuttle key device: with a predecessor, up to four rows for the
                                // pick side; after that, up to four rows for the drop side. Both
                                // sides index nextDev, so a shuttle at the end of a route throws.
                                if (prevDev.Count > 0)
                                {
                                    // The predecessor-device row follows the same pattern as in
                                    // the stacker case.
                                    if (prevDev[1] == 2)
                                    {
                                        if (uncontrol != "1")
                                        {
                                            //入库取对象
                                            List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                            if (newCurDevice != null)
                                            {
                                                curDev = newCurDevice;
                                            }
                                            if (curDev[0] == prevDev[0])
                                            {
                                                step = 0;
                                                ret = GetBindingDeviceIndex(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                                }
                                                else
                                                    dev_li = null;

                                                ret = GetBindingDeviceIndexOut(curDev[0]);//D10删除
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                            }
                                            else
                                            {
                                                //出、入库关键站点数据
                                                step = prevDev[0];
                                                curDev[3] = 6;

                                                ret = GetSendOutDetect(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                                }
                                                else
                                                    dev_li = null;
                                                //出库 - 出穿梭车传感器小车位置 
                                                //获取出穿梭车到卸货站点的设备
                                                List<int> Dla = GetCurConveyorNextDevice(routeIDSub, curDev[2]);
                                                ret = GetBindingDeviceIndex(Dla[0]);//出穿梭车
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString() + ";" + GetBeDetectedDevices(Dla[0]);
                                                }
                                                ret = GetBindingDeviceIndexOut(Dla[0]);//卸货站点输送机出口 
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                            }
                                            dev_lo = prevDev[0].ToString();
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                            {
                                                int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                                nextMiId = index;
                                                sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                     "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                     "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                     "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                            }
                                        }
                                    }


                                    //取得穿梭车对标位置坐标
                                    stackCrood[0] = prevDev[0];
                                    // The shuttle's target is a device index in stackCrood[0] with
                                    // the other five values zero: the predecessor here, the
                                    // follower later.
                                    stackCrood[1] = 0;
                                    stackCrood[2] = 0;
                                    stackCrood[3] = 0;
                                    stackCrood[4] = 0;
                                    stackCrood[5] = 0;
                                    dev_li = "";
                                    //取得穿梭车后面设备的位置
                                    ret = GetBindingDeviceIndex(nextDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = "D" + ret.ToString() + ";" + GetBeDetectedDevices(nextDev[0]);
                                    }
                                    else
                                        dev_li = null;
                                    ret = GetBindingDeviceIndexOut(nextDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = dev_li + ";D" + ret.ToString();
                                    }
                                    dev_li = dev_li + ";I" + nextDev[0].ToString();
                                    dev_li = dev_li + ";" + GetBeDetectedDevices(NewCurDev[0]);
                                    ret = GetBindingDeviceIndex(NewCurDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = dev_li + ";D" + ret.ToString();
                                    }
                                    // Command 7 toward the predecessor. The duplicate guard passes
                                    // stackCrood[0] as ArrowAddress, and for kind-4 devices it
                                    // also matches F_NumParam1. The command-7 rows toward the
                                    // predecessor and toward the follower can therefore both
                                    // exist.
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], 7, stackCrood[0]))
                                    {
                                        int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                        sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6," +
                                    "F_TxtParam,F_AheadDetect,f_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + NewCurDev[0].ToString() +
                                    ",7," + routeIDSub.ToString() + "," + status.ToString() +
                                    "," + stackCrood[0].ToString() + "," + stackCrood[1].ToString() + "," + stackCrood[2].ToString() + "," + stackCrood[3].ToString() + "," + stackCrood[4].ToString()
                                    + "," + stackCrood[5].ToString() + ",'" + SqlText(drv["FPALLETBARCODE"]) + "','" + dev_li + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                        GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                        // dev_lo is an empty string or a device index here, never
                                        // null, so this update runs whenever the command-7 row is
                                        // inserted. The predecessor row numbered nextMiId gets
                                        // F_AheadTrigger "predecessor-newIndex", for example
                                        // "1201-57". If no predecessor row was inserted in this
                                        // iteration, nextMiId is 0.
                                        if (dev_lo != null)
                                        {
                                            dev_lo = prevDev[0].ToString() + "-" + index.ToString();
                                            //更新监控信息  F_AheadTrigger
                                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_AheadTrigger='" + dev_lo + "' where F_MonitorIndex=" + nextMiId.ToString());
                                        }
                                    }
                                    dev_li = "";
                                    //取得前面设备出口的位置
                                    ret = GetBindingDeviceIndexOut(prevDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(prevDev[0]);
                                    }
                                    else
                                        dev_li = null;
                                    ret = GetBindingDeviceIndex(NewCurDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = dev_li + ";D" + ret.ToString();
                                    }
                                    // Command 3 on the predecessor device itself. Its index is
                                    // kept so the shuttle's pick row can be linked to it.
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, prevDev[0], 3, 0))
                                    {
                                        int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                        sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6," +
                                    "F_AheadDetect,F_TxtParam,f_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + prevDev[0].ToString()
                                    + "," + 3 + "," + routeIDSub.ToString() + "," + status.ToString() +
                                    "," + prevDev[0].ToString() + ",0,0" + ",0,0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                        GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                        associaMiId_out = index;
                                    }
                                    dev_li = "";
                                    ret = GetBindingDeviceIndexOut(prevDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(prevDev[0]);
                                    }
                                    else
                                        dev_li = null;

                                    ret = GetBindingDeviceIndex(NewCurDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = dev_li + ";D" + ret.ToString() + ";" + GetBeDetectedDevices(NewCurDev[0]);
                                    }
                                    // The pick command comes from the predecessor's RGV gate side:
                                    // 2 if F_IFChannelLeft is 1, otherwise 4, and 0 if the gate
                                    // has no row.
                                    RGVorder = GetRGVOrder(prevDev[0], true);
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], RGVorder, 0))
                                    {
                                        int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                        sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6," +
                                    "F_AheadDetect,F_TxtParam,f_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + NewCurDev[0].ToString()
                                    + "," + RGVorder + "," + routeIDSub.ToString() + "," + status.ToString() +
                                    "," + prevDev[0].ToString() + ",0,0" + ",0,0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                        // After this insert, the command-3 row's F_Associate
                                        // points at the pick row. If the command-3 row already
                                        // existed, associaMiId_out is still 0 and the update
                                        // targets F_MonitorIndex 0.
                                        GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                        //关联堆垛机 F_Associate
                                        GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_Associate=" + index.ToString() + " where F_MonitorIndex=" + associaMiId_out.ToString() + "");
                                    }
                                }
                                // Follower side: the shuttle's second command-7 row targets the
                                // follower.
                                if (nextDev.Count > 0)
                                {
                                    //取得穿梭车对标位置坐标
                                    stackCrood[0] = nextDev[0];
                                    stackCrood[1] = 0;
                                    stackCrood[2] = 0;
                                    stackCrood[3] = 0;
                                    stackCrood[4] = 0;
                                    stackCrood[5] = 0;
                                }
                                // This row's detect text holds only the shuttle's detected
                                // devices.
                                dev_li = GetBeDetectedDevices(NewCurDev[0]);
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], 7, stackCrood[0]))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_TxtParam,F_AheadDetect,f_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + NewCurDev[0].ToString() +
                                ",7," + routeIDSub.ToString() + "," + status.ToString() +
                                 "," + stackCrood[0].ToString() + "," + stackCrood[1].ToString() + "," + stackCrood[2].ToString() + "," + stackCrood[3].ToString() + "," + stackCrood[4].ToString() + "," + stackCrood[5].ToString()
                                 + ",'" + SqlText(drv["FPALLETBARCODE"]) + "','" + dev_li + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                }
                                dev_li = "";
                                // For follower 2246 the follower's bindings are left out, and
                                // dev_li stays empty at this point.
                                if (nextDev[0] == 2246)//满货位堆垛机情况
                                {

                                }
                                else
                                {
                                    //nextDev[0]为穿梭板时
                                    ret = GetBindingDeviceIndex(nextDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = "D" + ret.ToString();
                                    }
                                    else
                                        dev_li = null;
                                    ret = GetBindingDeviceIndexOut(nextDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = dev_li + ";D" + ret.ToString();
                                    }
                                }
                                ret = GetBindingDeviceIndex(NewCurDev[0]);
                                if (ret != "")
                                {
                                    dev_li = dev_li + ";D-" + ret.ToString() + ";" + GetBeDetectedDevices(NewCurDev[0]);
                                }
                                // The put command comes from the follower's gate side: 3 if
                                // F_IFChannelLeft is 1, otherwise 5. Its row index is kept for the
                                // F_Associate link below.
                                RGVorder = GetRGVOrder(nextDev[0], false);
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], RGVorder, 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6," +
                                "F_AheadDetect,F_TxtParam,f_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + NewCurDev[0].ToString()
                                + "," + RGVorder + "," + routeIDSub.ToString() + "," + status.ToString() +
                                     "," + nextDev[0].ToString() + ",0,0" + ",0,0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                    associaMiId_out = index;
                                }

                                dev_li = "";
                                ret = GetBindingDeviceIndexOut(nextDev[0]);
                                if (ret != "")
                                {
                                    dev_li = dev_li + ";D" + ret.ToString();
                                }
                                // For follower 2246, dev_li keeps only the follower's outbound
                                // binding. For any other follower it is rebuilt from the
                                // follower's inbound binding and detected devices.
                                if (nextDev[0] == 2246)//满货位堆垛机情况
                                {
                                }
                                else
                                {
                                    ret = GetBindingDeviceIndex(nextDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = "D" + ret.ToString() + ";" + GetBeDetectedDevices(nextDev[0]);
                                    }
                                    else
                                        dev_li = null;
                                }
                                ret = GetBindingDeviceIndex(NewCurDev[0]);
                                if (ret != "")
                                {
                                    dev_li = dev_li + ";D-" + ret.ToString() + ";" + GetBeDetectedDevices(NewCurDev[0]);
                                }
                                // Command 4 on the follower itself. Afterwards the shuttle's put
                                // row gets F_Associate pointing at this row.
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, nextDev[0], 4, 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_TxtParam,f_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + nextDev[0].ToString()
                                + ",4," + routeIDSub.ToString() + "," + status.ToString() +
                                     "," + nextDev[0].ToString() + ",0,0" + ",0,0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                    //关联堆垛机 F_Associate
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_Associate=" + index.ToString() + " where F_MonitorIndex=" + associaMiId_out.ToString() + "");
                                }
                                break;
                            case 5://器件类型:5:确认输送机
                                //' 堆垛机确认
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], NewCurDev[3], 0))
                                {
                                    // Kind 5 writes one row on the key device with its route
                                    // order. dev_li is still the empty string set at the top of
                                    // the iteration, and both numeric parameters are 0.
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,f_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                 "," + NewCurDev[0].ToString() + "," + NewCurDev[3].ToString() +
                                 "," + routeIDSub.ToString() + "," + status.ToString() + ",0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                }
                                break;
                            // Kind-7 key device: an optional predecessor row, then one row on the
                            // key device with its route order.
                            case 7://器件类型:7:拆垛机
                                   //' 只能是一个出库的堆垛机到拆垛机的情况
                                if (prevDev.Count > 0)
                                {
                                    // The predecessor row is written only when the predecessor is
                                    // kind 2 and the row is controlled. For equal devices the
                                    // detect string is built only for route orders 1 and 2.
                                    if (prevDev[1] == 2)
                                    {
                                        if (uncontrol != "1")
                                        {
                                            //入库取对象
                                            List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                            if (newCurDevice != null)
                                            {
                                                curDev = newCurDevice;
                                            }
                                            if (curDev[0] == prevDev[0])
                                            {
                                                step = 0;
                                                if (curDev[3] == 1 || curDev[3] == 2)
                                                {
                                                    ret = GetBindingDeviceIndex(curDev[0]);
                                                    if (ret != "")
                                                    {
                                                        dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                                    }
                                                    else
                                                        dev_li = null;

                                                    ret = GetBindingDeviceIndexOut(curDev[0]);//D10删除
                                                    if (ret != "")
                                                    {
                                                        dev_li = dev_li + ";D" + ret.ToString();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                //出、入库关键站点数据
                                                step = prevDev[0];
                                                curDev[3] = 6;
                                                ret = GetSendOutDetect(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString() ;
                                                }
                                                else
                                                    dev_li = null;
                                                dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                                //出库 - 出堆垛机传感器小车位置 
                                                //获取出堆垛机到卸货站点的设备
                                                List<int> Dla = GetCurConveyorNextDevice(routeIDSub, curDev[2]);
                                                ret = GetBindingDeviceIndex(Dla[0]);//入堆垛机
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString(); ;
                                                }
                                                ret = GetBindingDeviceIndexOut(Dla[0]);//卸货站点输送机出口 
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                                ret = GetBeDetectedDevices(Dla[0]);//到卸货站点之间的设备
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";" + ret.ToString();
                                                }
                                            }
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                            {
                                                int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                                nextMiId = index;
                                                sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                     "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                     "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                     "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                            }
                                        }
                                    }


                                }

                                // prevDev[0] is read outside the Count check, so a kind-7 device
                                // at the start of a route throws here.
                                ret = GetBindingDeviceIndexOut(prevDev[0]);
                                if (ret != "")
                                {
                                    dev_li = "D-" + ret.ToString();
                                }
                                else
                                    dev_li = null;
                                // Key-device row with its route order, and the predecessor's
                                // outbound binding as detect text.
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], NewCurDev[3], 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                 "," + NewCurDev[0].ToString() + "," + NewCurDev[3].ToString() +
                                 "," + routeIDSub.ToString() + "," + status.ToString() + ",0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                }
                                break;
                            // Kind-12 key device: only the preceding or current route device gets
                            // a row; the key device itself is never written in this case.
                            case 12://器件类型:12:堆垛机支线点
                                    //' 只能是一个出库的堆垛机到堆垛机站点的情况
                                if (prevDev.Count > 0)
                                {
                                    // When the current route row is of kind 34, a row is written
                                    // on that device with F_NumParam4 set to the predecessor's
                                    // index, and the kind-2/3 branch is not entered.
                                    if (curDev[1] == 34)//上料位放货
                                    {
                                        int endcoordinate = prevDev[0];
                                        ret = GetSendOutDetect(curDev[0]);
                                        if (ret != "")
                                        {
                                            dev_li = "D" + ret.ToString();
                                        }
                                        else
                                            dev_li = null;
                                        dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                        {
                                            int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                            nextMiId = index;
                                            sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_NumParam5,F_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                 "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                 "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                 "," + endcoordinate + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "',0,'" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";

                                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                        }
                                    }
                                    else if (prevDev[1] == 2 || prevDev[1] == 3)
                                    {
                                        //堆垛机站点
                                        if (uncontrol != "1")
                                        {
                                            //入库取对象
                                            List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                            if (newCurDevice != null)
                                            {
                                                curDev = newCurDevice;
                                            }
                                            if (curDev[0] == prevDev[0])
                                            {
                                                step = 0;
                                                if (curDev[3] == 1 || curDev[3] == 2) //入库动作
                                                {
                                                    ret = GetBindingDeviceIndex(curDev[0]);
                                                    if (ret != "")
                                                    {
                                                        dev_li = "D-" + ret.ToString();
                                                    }
                                                    else
                                                        dev_li = null;

                                                    ret = GetBindingDeviceIndexOut(curDev[0]);//D10删除
                                                    if (ret != "")
                                                    {
                                                        dev_li = dev_li + ";D" + ret.ToString();
                                                    }
                                                }
                                                dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                            }
                                            else
                                            {
                                                //出、入库关键站点数据
                                                step = prevDev[0];
                                                // If the predecessor is CConfig.Device_DStacker, the
                                                // command comes from ManageTaskService.GetTypeIndex:
                                                // 1 gives 7, 2 gives 8, and anything else keeps the
                                                // route order. Every other predecessor gets 6.
                                                if (step == CConfig.Device_DStacker)
                                                {
                                                    int typeIndex = new ManageTaskService().GetTypeIndex(ManFID);
                                                    if (typeIndex == 1) curDev[3] = 7;
                                                    else if (typeIndex == 2) curDev[3] = 8;
                                                }
                                                else
                                                    curDev[3] = 6;
                                                ret = GetSendOutDetect(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString() ;
                                                }
                                                else
                                                    dev_li = null;
                                                dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                                //出库动作 - 出堆垛机传感器小车位置 
                                                //获取出堆垛机到卸货站点的设备
                                                List<int> Dla = GetCurConveyorNextDevice(routeIDSub, curDev[2]);
                                                ret = GetBindingDeviceIndex(Dla[0]);//出堆垛机
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString(); ;
                                                }
                                                ret = GetBeDetectedDevices(Dla[0]);//到卸货站点之间的设备
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";" + ret.ToString();
                                                }
                                                ret = GetBindingDeviceIndexOut(Dla[0]);//卸货站点输送机出口 
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                            }
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                            {
                                                int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                                nextMiId = index;
                                                sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_NumParam5,F_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                     "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                     "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                     "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "',0,'" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                            }
                                        }
                                    }
                                }
                                break;
                            // Kind-30 key device: an optional predecessor row, then one row on the
                            // key device with its route order.
                            case 30://器件类型:30:分捡站
                                    //' 只能是一个出库的堆垛机到穿梭车的情况
                                if (prevDev.Count > 0)
                                {
                                    // Same predecessor pattern as in the stacker case.
                                    if (prevDev[1] == 2)
                                    {
                                        if (uncontrol != "1")
                                        {
                                            //入库取对象
                                            List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                            if (newCurDevice != null)
                                            {
                                                curDev = newCurDevice;
                                            }
                                            if (curDev[0] == prevDev[0])
                                            {
                                                step = 0;
                                                if (curDev[3] == 1 || curDev[3] == 2)
                                                {
                                                    ret = GetBindingDeviceIndex(curDev[0]);
                                                    if (ret != "")
                                                    {
                                                        dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                                    }
                                                    else
                                                        dev_li = null;

                                                    ret = GetBindingDeviceIndexOut(curDev[0]);//D10删除
                                                    if (ret != "")
                                                    {
                                                        dev_li = dev_li + ";D" + ret.ToString();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                //出、入库关键站点数据
                                                step = prevDev[0];
                                                curDev[3] = 6;
                                                ret = GetSendOutDetect(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString();
                                                }
                                                else
                                                    dev_li = null;
                                                //出库 - 出穿梭车传感器小车位置 
                                                //获取出穿梭车到卸货站点的设备
                                                List<int> Dla = GetCurConveyorNextDevice(routeIDSub, curDev[2]);
                                                ret = GetBindingDeviceIndex(Dla[0]);//出穿梭车
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString() + ";" + GetBeDetectedDevices(Dla[0]); ;
                                                }
                                                ret = GetBindingDeviceIndexOut(Dla[0]);//卸货站点输送机出口 
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                                //添加N队列
                                                if (curDev[0] == 1223)
                                                {
                                                    dev_li = dev_li + ";N" + Dla[0];
                                                }
                                            }
                                            dev_lo = prevDev[0].ToString();//堆垛机数据
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                            {
                                                int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                                nextMiId = index;
                                                sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                    "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                    "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_createtime)" +
                                    "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                     "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                     "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                     "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                            }
                                        }
                                    }
                                }
                                // Key-device row with its route order. dev_li is whatever the
                                // predecessor branch left, or empty.
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], NewCurDev[3], 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                 "," + NewCurDev[0].ToString() + "," + NewCurDev[3].ToString() +
                                 "," + routeIDSub.ToString() + "," + status.ToString() + ",0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.Query(sql);
                                }

                                break;
                            case 32://器件类型:32:液压升降机
                                // prevDev is indexed without a Count check here, and kind-3
                                // predecessors are accepted as well as kind 2.
                                if (prevDev[1] == 2 || prevDev[1] == 3)
                                {
                                    if (uncontrol != "1")
                                    {
                                        //入库取对象
                                        List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                        if (newCurDevice != null)
                                        {
                                            curDev = newCurDevice;
                                        }
                                        if (curDev[0] == prevDev[0])
                                        {
                                            step = 0;
                                            if (curDev[3] == 1 || curDev[3] == 2)
                                            {
                                                ret = GetBindingDeviceIndex(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString();
                                                }
                                                else
                                                    dev_li = null;

                                                ret = GetBindingDeviceIndexOut(curDev[0]);//D10删除
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                            }
                                            dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                        }
                                        else
                                        {
                                            //出、入库关键站点数据
                                            step = prevDev[0];
                                            curDev[3] = 6;
                                            ret = GetSendOutDetect(curDev[0]);
                                            if (ret != "")
                                            {
                                                dev_li = "D-" + ret.ToString();
                                            }
                                            else
                                                dev_li = null;
                                            dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                        }
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                        {
                                            int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                            nextMiId = index;
                                            sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_NumParam5,F_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                 "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                 "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                 "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "',0,'" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                        }
                                    }
                                }
                                ret = GetBindingDeviceIndexOut(curDev[0]);//出堆垛机
                                if (ret != "")
                                {
                                    dev_li = "D-" + ret.ToString();
                                }
                                else
                                    dev_li = null;
                                dev_li = dev_li + ";I" + curDev[0].ToString() + ";I" + NewCurDev[0].ToString();
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], NewCurDev[3], 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    // The command index and F_PickUpLocation come from the task's
                                    // PICKUP_TYPE and PICKUP_LOCATION columns and are inserted
                                    // unquoted, so both must hold numeric text. F_NumParam1 and
                                    // F_NumParam4 are 0.
                                    string sqlStr = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_MonitorTaskLevel,F_DeviceIndex,F_DeviceCommandIndex,F_Status,F_NumParam1,F_NumParam4,F_AheadDetect,F_TxtParam,F_PickUpLocation,f_createtime) values(" + routeIDSub.ToString() + "," + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + NewCurDev[0].ToString() + "," + drv["PICKUP_TYPE"].ToString() + "," + status.ToString() + ",0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "'," + drv["PICKUP_LOCATION"].ToString() + ",'" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";

                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sqlStr);
                                }
                                break;
                            case 33://器件类型:33:灌装机
                                // Same steps as the kind-32 case, including the PICKUP_TYPE
                                // command and the PICKUP_LOCATION parameter.
                                if (prevDev[1] == 2 || prevDev[1] == 3)
                                {
                                    if (uncontrol != "1")
                                    {
                                        //入库取对象
                                        List<int> newCurDevice = NewCurDevice(prior, prior_key);
                                        if (newCurDevice != null)
                                        {
                                            curDev = newCurDevice;
                                        }
                                        if (curDev[0] == prevDev[0])
                                        {
                                            step = 0;
                                            if (curDev[3] == 1 || curDev[3] == 2)
                                            {
                                                ret = GetBindingDeviceIndex(curDev[0]);
                                                if (ret != "")
                                                {
                                                    dev_li = "D-" + ret.ToString();
                                                }
                                                else
                                                    dev_li = null;

                                                ret = GetBindingDeviceIndexOut(curDev[0]);//D10删除
                                                if (ret != "")
                                                {
                                                    dev_li = dev_li + ";D" + ret.ToString();
                                                }
                                            }
                                            dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                        }
                                        else
                                        {
                                            //出、入库关键站点数据
                                            step = prevDev[0];
                                            curDev[3] = 6;
                                            ret = GetSendOutDetect(curDev[0]);
                                            if (ret != "")
                                            {
                                                dev_li = "D-" + ret.ToString();
                                            }
                                            else
                                                dev_li = null;
                                            dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                        }
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                        {
                                            int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                            nextMiId = index;
                                            sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_NumParam5,F_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                 "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                 "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                 "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "',0,'" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                            GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                        }
                                    }
                                }
                                ret = GetBindingDeviceIndexOut(curDev[0]);//出堆垛机
                                if (ret != "")
                                {
                                    dev_li = "D-" + ret.ToString();
                                }
                                else
                                    dev_li = null;
                                dev_li = dev_li + ";I" + curDev[0].ToString() + ";I" + NewCurDev[0].ToString();
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NewCurDev[0], NewCurDev[3], 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    string sqlStr = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_MonitorTaskLevel,F_DeviceIndex,F_DeviceCommandIndex,F_Status,F_NumParam1,F_NumParam4,F_AheadDetect,F_TxtParam,F_PickUpLocation,f_createtime) values(" + routeIDSub.ToString() + "," + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() + "," + NewCurDev[0].ToString() + "," + drv["PICKUP_TYPE"].ToString() + "," + status.ToString() + ",0,0,'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "'," + drv["PICKUP_LOCATION"].ToString() + ",'" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";

                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sqlStr);
                                }
                                break;
                            // Kind 34 runs without the predecessor and uncontrolled checks, and
                            // compares curDev with the key device itself. A different curDev gets
                            // command 6, with step naming the key device.
                            case 34://器件类型:34:上料位
                                    //入库取对象
                                List<int> newCurDeviceFeed = NewCurDevice(prior, prior_key);
                                if (newCurDeviceFeed != null)
                                {
                                    curDev = newCurDeviceFeed;
                                }
                                if (curDev[0] == NewCurDev[0])
                                {
                                    step = 0;
                                    if (curDev[3] == 1 || curDev[3] == 2)
                                    {
                                        ret = GetBindingDeviceIndex(curDev[0]);
                                        if (ret != "")
                                        {
                                            dev_li = "D-" + ret.ToString() + ";" + GetBeDetectedDevices(curDev[0]);
                                        }
                                        else
                                            dev_li = null;

                                        ret = GetBindingDeviceIndexOut(curDev[0]);//D10删除
                                        if (ret != "")
                                        {
                                            dev_li = dev_li + ";D" + ret.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    //出、入库关键站点数据
                                    step = NewCurDev[0];
                                    curDev[3] = 6;
                                    ret = GetSendOutDetect(curDev[0]);
                                    if (ret != "")
                                    {
                                        dev_li = "D-" + ret.ToString();
                                    }
                                    else
                                        dev_li = null;
                                    dev_li = dev_li + ";" + GetBeDetectedDevices(curDev[0]);
                                    //出库 - 出堆垛机传感器小车位置 
                                    //获取出堆垛机到卸货站点的设备
                                    List<int> Dla = GetCurConveyorNextDevice(routeIDSub, curDev[2]);
                                    ret = GetBindingDeviceIndex(Dla[0]);//出堆垛机
                                    if (ret != "")
                                    {
                                        dev_li = dev_li + ";D" + ret.ToString();
                                    }
                                    ret = GetBeDetectedDevices(Dla[0]);//到卸货站点之间的设备
                                    if (ret != "")
                                    {
                                        dev_li = dev_li + ";" + ret.ToString();
                                    }
                                    ret = GetBindingDeviceIndexOut(Dla[0]);//卸货站点输送机出口
                                    if (ret != "")
                                    {
                                        dev_li = dev_li + ";D" + ret.ToString();
                                    }
                                }
                                // Only one row is written in this case, on curDev, whether or not
                                // curDev was replaced.
                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, curDev[0], curDev[3], 0))
                                {
                                    int index = ccf.GetMonitorIndex(ManFID, Mankind);
                                    sql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex," +
                                "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_NumParam5,F_createtime)" +
                                "VALUES (" + ManFID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + drv["FTASKLEVEL"].ToString() +
                                 "," + curDev[0].ToString() + "," + curDev[3].ToString() +
                                 "," + routeIDSub.ToString() + "," + status.ToString() + "," + curDev[0].ToString() +
                                 "," + step + ",'" + dev_li + "','" + SqlText(drv["FPALLETBARCODE"]) + "',0,'" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);
                                }
                                break;
                            // Kinds 3, 6 and 31, and any kind not listed, write nothing. The task
                            // still counts as decomposed, because the method returns 1.
                            case 3://器件类型:3:台车
                                break;
                            case 6://器件类型:6:回转台
                                break;
                            case 31://器件类型:31:升降台     升降台的确认物流动作为 Down
					            break;
					        }
						}

                        // This iteration's neighbours become prior and prior_key for the next one.
                        // A row without a key device leaves prior as an empty list, so
                        // NewCurDevice returns null for the row that follows.
                        prior = prevDev;
                        prior_key = NewCurDev;
                        prevDev = null;
                        NewCurDev = null;
                        curDev = null;
                    }
                prior = null;
                prior_key = null;
                // Returns 1 even when every row was skipped or every row already existed, so the
                // caller marks the task decomposed.
                return 1;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.CreateMonitor" + "时发生错误:" + ex.Message; return 0; }
            finally
            {
                dv = null;
                Dv3 = null;
            }
        }

        /// <summary>
        /// First sub-route whose device list contains this device, or -1 when the device is on no
        /// route. With several matches and no ORDER BY, which row is returned is not fixed. There
        /// is no try block, so a database error reaches the caller.
        /// </summary>
        private static int GetRouteIDsub(int device)
        {
            DataView dv = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT F_RouteIDSub, F_DeviceIndex, F_RouteID " +
                     "FROM T_Base_Route_Device " +
                     "where F_DeviceIndex=" + device.ToString()).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return System.Convert.ToInt32(dv[0]["F_RouteIDSub"]);
            }
            else 
                return -1;
        }

        /// <summary>
        /// 功能：创建盘点监控任务
        /// 参数：Mankind　生产任务类型号
        ///       ManFID  生产任务的标识
        ///       drv　 生产任务数据集
        /// 说明:根据堆垛机和起始货位生成盘点监控任务
        /// </summary>
        public static int CreateStockTakeMonitor(int Mankind, int ManFID, DataRowView drv, int status)
        {
            //****监控数据生成
            //F_DeviceCommandIndex,F_DeviceIndex 器械指令、索引
            //F_ManageTASKKINDINDEX、F_ManageTaskIndex    生产任务类型索引、索引
            //F_NumParam1、F_NumParam2、F_NumParam3、F_NumParam4、F_NumParam5、F_NumParam6 命令执行所需要的参数
            //F_RouteID 此堆垛机所在路线索引
            //F_MonitorIndex  此监控任务器械任务索引 GetMonitorIndex（）
            try
            {
                // Sub-route of the task's stacker. -1 is written as F_RouteID if the stacker is on
                // no route.
                int RouteIDsub = GetRouteIDsub(System.Convert.ToInt32(drv["fstack"].ToString()));
                char[] delimiterChars = { '-' };
                // FSTARTCELL is read as three '-'-separated integers; for example "2-15-3" gives
                // 2, 15 and 3. Fewer parts or non-numeric text throw, and the method returns 0.
                string[] stackCrood = (drv["FSTARTCELL"].ToString()).Split(delimiterChars);
                int NumParam1 = System.Convert.ToInt32(stackCrood[0]);
                int NumParam2 = System.Convert.ToInt32(stackCrood[1]);
                int NumParam3 = System.Convert.ToInt32(stackCrood[2]);
                // Written into F_UseAwayFork as the text '0'.
                string owner_device = "0";
                // The monitor index that follows is requested with this FID and the fixed kind 4.
                int FID = System.Convert.ToInt32(drv["FID"].ToString());
                //新建监控设备命令索引值 stacker command
                int index = ccf.GetMonitorIndex(FID, 4);
                // One row on the stacker with command 2 and the cell coordinates in F_NumParam1 to
                // F_NumParam3, the other three parameters 0. There is no duplicate check, so
                // calling this twice for one task adds two rows.
                string sql = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6,F_UseAwayFork,F_createtime)" +
                    "values(" + RouteIDsub.ToString() + "," + FID.ToString() + "," + Mankind.ToString() + "," + index.ToString() + "," + System.Convert.ToInt32(drv["fstack"].ToString()).ToString() + ",2," + NumParam1.ToString() + "," + NumParam2.ToString() + "," + NumParam3.ToString() + ",0,0,0,'" + owner_device + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql(sql);

                return 1;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.CreateMonitor" + "时发生错误:" + ex.Message; return 0; }
        }

        /// <summary>
        /// 取得此器件的前一个器件信息
        /// </summary>
        /// <param name="CurRouteIDSub">当前器件的路线索引</param>
        /// <param name="CurSerialNumber">当前器件号</param>
        /// <returns></returns>
        public static List<int> GetPriorDevice(int CurRouteIDSub, int CurSerialNumber)
        {
            List<int> ret = new List<int>();
            string sql;
            DataView Dv;
            try
            {
                //此器件的前一个器件信息
                sql = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, " +
                      "T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex,T_Base_Device.F_DeviceKindIndex " +
                      "FROM T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device " +
                      "where T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                      "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and " +
                      "F_RouteIDSub=" + CurRouteIDSub.ToString() + " and F_SerialNumber < " + CurSerialNumber.ToString() + "  order by F_SerialNumber desc ";
                // Nearest row below the given serial on the same sub-route. The join with
                // T_Base_Device_Command repeats a device once per command of its kind, but only
                // the first row is read; a device whose kind has no command rows is not found.
                Dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                // Empty list when no earlier device exists; null is returned only after an
                // exception.
                if (Dv.Count > 0)
                {
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceKindIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_SerialNumber"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceOrder"]));
                }
                return ret;
            }
            catch (Exception ex) { _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetPriorDevice:" + ex.Message; return null; }
            finally
            {
                // Clearing the locals in finally does not affect the list already chosen as the
                // return value.
                ret = null;
                Dv = null;
                sql = null;
            }

        }


        /// <summary>
        /// 取得当前巷道送机的下一个器件信息 
        /// </summary>
        /// <param name="CurRouteIDSub">当前器件的路线索引</param>
        /// <param name="CurSerialNumber">当前器件号</param>
        /// <returns></returns>
        private static List<int> GetCurConveyorNextDevice(int CurRouteIDSub, int CurSerialNumber)
        {
            List<int> ret = new List<int>();
            DataView Dv;
            string sql;
            try
            {
                //此巷道送机的下一个器件信息
                sql = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, " +
                      "T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex,T_Base_Device.F_DeviceKindIndex " +
                      "FROM T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device " +
                      "where T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                      "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and " +
                      "F_RouteIDSub=" + CurRouteIDSub.ToString() + " and F_SerialNumber > " + CurSerialNumber.ToString() + " and T_Base_Device.F_DeviceKindIndex=2 order by F_SerialNumber asc ";

                // First kind-2 device after the given serial on the same sub-route. Callers index
                // [0] directly, so an empty result throws inside CreateMonitor.
                Dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                if (Dv.Count > 0)
                {
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceKindIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_SerialNumber"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceOrder"]));
                }
                return ret;
            }
            catch (Exception ex) { _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetCurConveyorNextDevice:" + ex.Message; return null; }
            finally
            {
                ret = null; Dv = null; sql = null;
            }
        }
        /// <summary>
        /// 取此器件的下一个关键器件信息
        /// </summary>
        /// <param name="CurRouteIDSub">当前器件的路线索引</param>
        /// <param name="CurSerialNumber">当前器件号</param>
        /// <returns></returns>
        private static List<int> GetNextKeyDevice(int CurRouteIDSub, int CurSerialNumber)
        {
			List<int> ret = new List<int>();//[0]:关键设备控制索引号;[1]:设备类型索引;[2]:行号;[3]:指令
			DataView Dv2, Dv;
            string sql;
            try
            {
                //此器件本身为关键器件时的信息
                Dv2 = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT F_SerialNumber, T_Base_Device.F_DeviceIndex,F_DeviceOrder,F_DeviceKindIndex " +
                        "FROM T_Base_Device,T_Base_Route_Device " +
                        " where T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex " +
                        " and F_RouteIDSub=" + CurRouteIDSub.ToString() +
                               " and F_SerialNumber=" + CurSerialNumber.ToString() + " and F_KeyDevice = '1'").Tables[0].DefaultView;
                // The device at exactly this serial is returned if it is itself marked F_KeyDevice
                // '1'. This query has no command join, unlike the search for a later key device
                // below.
                if (Dv2.Count > 0)
                {
                    ret.Add(System.Convert.ToInt32(Dv2[0]["F_DeviceIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv2[0]["F_DeviceKindIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv2[0]["F_SerialNumber"]));
                    ret.Add(System.Convert.ToInt32(Dv2[0]["F_DeviceOrder"]));
                    return ret;
                }
                //此器件的下一个关键器件信息
                sql = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, " +
                     "T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex,T_Base_Device.F_DeviceKindIndex " +
                     "FROM T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device " +
                     "where T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                     "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and " +
                     "F_RouteIDSub=" + CurRouteIDSub.ToString() +
                                 " and F_SerialNumber > " + CurSerialNumber.ToString() + " and T_Base_Device.F_KeyDevice = '1' order by F_SerialNumber asc ";

                // Nearest key device after the serial. An empty list means none, and CreateMonitor
                // then adds nothing for the row.
                Dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                if (Dv.Count > 0)
                {
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceKindIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_SerialNumber"]));
                    ret.Add(System.Convert.ToInt32(Dv[0]["F_DeviceOrder"]));
                }
                return ret;
            }
            catch (Exception ex) { _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetNextKeyDevice:" + ex.Message; return null; }
            finally
            {
                ret = null; Dv = null; Dv2 = null; sql = null;
            }
        }
        /// <summary>
        /// 取此器件后面路段设备的信息
        /// </summary>
        /// <param name="CurRouteIDSub">当前器件的路线索引</param>
        /// <param name="CurSerialNumber">当前器件号</param>
        /// <returns></returns>
        public static List<int> GetNextDevice(int CurRouteIDSub, int CurSerialNumber)
        {
            List<int> ret = new List<int>();
            DataView Dv2;
            string sql;
            try
            {
                //此器件的下一个器件信息
                sql = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, " +
                     "T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex,T_Base_Device.F_DeviceKindIndex " +
                     "FROM T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device " +
                     "where T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                     "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and " +
                     "F_RouteIDSub=" + CurRouteIDSub.ToString() +
                                 " and F_SerialNumber > " + CurSerialNumber.ToString() + "  order by F_SerialNumber asc ";
                // Nearest device after the serial, of any kind, through the same command join as
                // GetPriorDevice. The list is empty at the end of the route.
                Dv2 = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                if (Dv2.Count > 0)
                {
                    ret.Add(System.Convert.ToInt32(Dv2[0]["F_DeviceIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv2[0]["F_DeviceKindIndex"]));
                    ret.Add(System.Convert.ToInt32(Dv2[0]["F_SerialNumber"]));
                    ret.Add(System.Convert.ToInt32(Dv2[0]["F_DeviceOrder"]));
                }
                return ret;
            }
            catch (Exception ex) { _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetNextDevice:" + ex.Message; return null; }
            finally
            {
                ret = null; Dv2 = null; sql = null;
            }
        }
        /// <summary>
        /// 从调度任务上获得坐标
        /// </summary>
        /// <param name="Mankind"></param>
        /// <param name="ManFID"></param>
        /// <param name="drv"></param>
        /// <returns></returns>
        private static int[] GetStackCoordinateFromManage(int Mankind, int ManFID, DataRowView drv)
        {
            int[] ret = new int[6];
            string sql = string.Empty;
            char[] delimiterChars = { '-' };
            string[] stackCrood = new string[3];
            DataView dv;
            try
            {
                // Halves are filled by task type: type 1 puts FENDCELL in [3..5], type 2 puts
                // FSTARTCELL in [0..2], and type 3 fills each half whose cell is not "-". Any
                // other type returns six zeros. Cells must be integer triples such as "1-20-4".
                switch (System.Convert.ToInt32(drv["FCONTROLTASKTYPE"]))
                {
                    case 1://入库
                        sql = "SELECT FENDCELL "
                        + " FROM T_Manage_Task "
                        + " WHERE (FID = " + ManFID.ToString() + ") AND (F_ManageTaskKindIndex = " + Mankind.ToString() + ")";
                        dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                        if (dv.Count > 0)
                        {
                            stackCrood = dv[0]["FENDCELL"].ToString().Split(delimiterChars);
                            ret[3] = System.Convert.ToInt32(stackCrood[0]);
                            ret[4] = System.Convert.ToInt32(stackCrood[1]);
                            ret[5] = System.Convert.ToInt32(stackCrood[2]); ;
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage" + "时没能从调度任务获得堆垛机坐标！";
                            // A missing task row returns null after setting the error text.
                            // CreateMonitor then fails when it reads the array.
                            return null;
                        }
                        break;
                    case 2://出库
                        sql = "SELECT FSTARTCELL "
                        + " FROM T_Manage_Task "
                        + " WHERE (FID = " + ManFID.ToString() + ") AND (F_ManageTaskKindIndex = " + Mankind.ToString() + ")";
                        dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                        if (dv.Count > 0)
                        {
                            stackCrood = dv[0]["FSTARTCELL"].ToString().Split(delimiterChars);
                            ret[0] = System.Convert.ToInt32(stackCrood[0]);
                            ret[1] = System.Convert.ToInt32(stackCrood[1]);
                            ret[2] = System.Convert.ToInt32(stackCrood[2]);
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage" + "时没能从调度任务获得堆垛机坐标！";
                            return null;
                        }
                        break;
                    case 3:   //库内转移
                        sql = "SELECT FSTARTCELL,FENDCELL "
                        + " FROM T_Manage_Task "
                        + " WHERE (FID = " + ManFID.ToString() + ") AND (F_ManageTaskKindIndex = " + Mankind.ToString() + ")";
                        dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                        if (dv.Count > 0)
                        {
                            // A "-" cell leaves that half at zero, so a type-3 task with one side
                            // unset still yields six values.
                            if (dv[0]["FSTARTCELL"].ToString() != "-")
                            {
                                stackCrood = dv[0]["FSTARTCELL"].ToString().Split(delimiterChars);
                                ret[0] = System.Convert.ToInt32(stackCrood[0]);
                                ret[1] = System.Convert.ToInt32(stackCrood[1]);
                                ret[2] = System.Convert.ToInt32(stackCrood[2]);
                            }
                            if (dv[0]["FENDCELL"].ToString() != "-")
                            {
                                stackCrood = dv[0]["FENDCELL"].ToString().Split(delimiterChars);
                                ret[3] = System.Convert.ToInt32(stackCrood[0]);
                                ret[4] = System.Convert.ToInt32(stackCrood[1]);
                                ret[5] = System.Convert.ToInt32(stackCrood[2]);
                            }
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage" + "时没能从调度任务获得堆垛机坐标！";
                            return null;
                        }
                        break;
                }
                return ret;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage" + "调度任务的坐标有误！" + ex.Message; return null; }
            finally
            {
                // Setting ret to null after the return expression was evaluated does not change
                // the array returned to the caller.
                ret = null;
                sql = null;
                delimiterChars = null;
                stackCrood = null;
                dv = null;
            }
        }

        /// <summary>
        /// 从巷道出入口配置上获得坐标
        /// </summary>
        /// <param name="stackIndex">堆垛机索引</param>
        /// <param name="devIndex">巷道出入口设备索引</param>
        /// <param name="ifGet">是否为取货坐标</param>
        /// <returns></returns>
        private static int[] GetStackCoordinateFromLaneGate(int stackIndex, int devIndex, bool ifGet)
        {
            char[] delimiterChars = { '-' };
            string[] stackCrood;
            int[] retInt = new int[6];
            DataView dv;

            // The lane lookup runs before the try, so an exception from it reaches CreateMonitor's
            // catch, not this method's.
            int laneIdx = new CommonService().GetLaneWay(stackIndex);
            try
            {
                // Gate row for this device in the stacker's lane. Without one, the array stays all
                // zeros.
                dv = GARVOZA.DBUtility.DbHelperSQL.Query("select * from T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + devIndex + " and F_LaneIndex=" + laneIdx).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    // F_ZXY fills [0..2] for the pick side and [3..5] for the drop side, so
                    // CreateMonitor can merge two calls into one six-value set.
                    if (ifGet)
                    {
                        stackCrood = dv[0]["F_ZXY"].ToString().Split(delimiterChars);
                        retInt[0] = System.Convert.ToInt32(stackCrood[0]);
                        retInt[1] = System.Convert.ToInt32(stackCrood[1]);
                        retInt[2] = System.Convert.ToInt32(stackCrood[2]);
                    }
                    else
                    {
                        stackCrood = dv[0]["F_ZXY"].ToString().Split(delimiterChars);
                        retInt[3] = System.Convert.ToInt32(stackCrood[0]);
                        retInt[4] = System.Convert.ToInt32(stackCrood[1]);
                        retInt[5] = System.Convert.ToInt32(stackCrood[2]);
                    }
                }
                return retInt;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromLaneGate" + ":" + ex.Message; return null; }
            finally
            {
                delimiterChars = null;
                stackCrood = null;
                retInt = null;
                dv = null;
            }
        }

        /// <summary>
        /// 取得绑定设备
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        private static string GetBindingDeviceIndex(int devinx)
        {
            try
            {
                // A null device record throws on the property read. The catch records it and
                // returns an empty string, which callers treat as no binding.
                devinfo = GARVOZA.DataService.BaseDeviceService.GetDeviceInfo(devinx);
                if (devinfo.BindingDevice == null) return "";
                return devinfo.BindingDevice;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.GetBindingDeviceIndex" + ":" + ex.Message; return ""; }
            finally
            {
                devinfo = null;
            }
        }
        /// <summary>
        /// 取出口绑定设备
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        private static string GetBindingDeviceIndexOut(int devinx)
        {
            try
            {
                // Same as GetBindingDeviceIndex but reads BindingDeviceOut, the binding used in
                // the detect strings where a device hands a load on.
                devinfo = GARVOZA.DataService.BaseDeviceService.GetDeviceInfo(devinx);
                if (devinfo.BindingDeviceOut == null) return "";
                return devinfo.BindingDeviceOut;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.GetBindingDeviceIndexOut" + ":" + ex.Message; return ""; }
            finally
            {
                devinfo = null;
            }
        }
        /// <summary>
        /// Returns BeDetected with no null check. A null value concatenates as empty, which is why
        /// callers can append it directly after a ";".
        /// </summary>
        private static string GetBeDetectedDevices(int devinx)
        {
            try
            {
                devinfo = GARVOZA.DataService.BaseDeviceService.GetDeviceInfo(devinx);
                return devinfo.BeDetected;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.GetBeDetectedDevices" + ":" + ex.Message; return ""; }
            finally
            {
                devinfo = null;
            }
        }
        /// <summary>
        /// Both null and "0" count as no detect device and give an empty string, so callers fall
        /// back to a null dev_li.
        /// </summary>
        private static string GetSendOutDetect(int devinx)
        {
            try
            {
                devinfo = GARVOZA.DataService.BaseDeviceService.GetDeviceInfo(devinx);
                if (devinfo.SendOutDetect == null || devinfo.SendOutDetect == "0") return "";
                return devinfo.SendOutDetect;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.GetSendOutDetect" + ":" + ex.Message; return ""; }
            finally
            {
                devinfo = null;
            }
        }
        /// <summary>
        /// Looks up the RGV gate row for a device. F_IFChannelLeft "1" gives 2 to pick and 3 to
        /// put; any other value gives 4 and 5. A device with no gate row, or an exception, gives 0.
        /// </summary>
        private static int GetRGVOrder(int devidx, bool IfGet)
        {
            int retInt = 0;
            DataView dv;
            try
            {
                dv = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT F_IFChannelLeft, F_RGVGateDeviceIndex FROM T_Base_RGV_Gate WHERE (F_RGVGateDeviceIndex = " + devidx.ToString() + ")").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    if (dv[0]["F_IFChannelLeft"].ToString() == "1")//轨道左侧
                    {
                        if (IfGet)
                            retInt = 2;
                        else
                            retInt = 3;
                    }
                    else
                    {
                        if (IfGet)
                            retInt = 4;
                        else
                            retInt = 5;
                    }
                }
                return retInt;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.GetRGVOrder" + ":" + ex.Message; return 0; }
            finally { dv = null; }
        }
        /// <summary>
        ///功能：判断某监控任务是否已经存在
        ///参数：Mankind -- 器械类型索引
        ///      ManFID -- 生产任务索引
        ///      DeviceIndex --  器件控制器索引
        ///      Order --器件指令
        ///说明：如果存在返回true,否则就返回false
        ///      
        /// </summary>
        private static bool DeviceAndOrderExitInMonitor(int Mankind, int ManFID, int DeviceIndex, int Order, int ArrowAddress)
        {
            DataView dv;
            string sql = string.Empty;
            try
            {
                // Order -1 is reported as existing, so callers write no row for it.
                if (Order == -1) return true;
                #region 判断此设备、控制是否存在
                // The device kind chooses the query. Only kind 4 also matches F_NumParam1 against
                // ArrowAddress, which lets one shuttle hold the same command toward different
                // targets. Every other kind matches task, kind, device and command alone.
                switch (GARVOZA.DataService.BaseDeviceService.GetDeviceKindIdx(DeviceIndex))
                {
                    case 1:
                        sql = "SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = " + ManFID.ToString() + ") AND (F_ManageTASKKINDINDEX = " + Mankind.ToString() + ") AND (F_DeviceIndex = " + DeviceIndex.ToString() + ") AND (F_DeviceCommandIndex = " + Order.ToString() + ")";
                        break;
                    case 2:
                        sql = "SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = " + ManFID.ToString() + ") AND (F_ManageTASKKINDINDEX = " + Mankind.ToString() + ") AND (F_DeviceIndex = " + DeviceIndex.ToString() + ") AND (F_DeviceCommandIndex = " + Order.ToString() + ")";
                        break;
                    case 4:
                        sql = "SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = " + ManFID.ToString() + ") AND (F_ManageTASKKINDINDEX = " + Mankind.ToString() + ") AND (F_DeviceIndex = " + DeviceIndex.ToString() + ") AND (F_DeviceCommandIndex = " + Order.ToString() + ") and F_NumParam1=" + ArrowAddress.ToString();
                        break;
                    case 6:
                        sql = "SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = " + ManFID.ToString() + ") AND (F_ManageTASKKINDINDEX = " + Mankind.ToString() + ") AND (F_DeviceIndex = " + DeviceIndex.ToString() + ") AND (F_DeviceCommandIndex = " + Order.ToString() + ")";
                        break;
                    default:
                        sql = "SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = " + ManFID.ToString() + ") AND (F_ManageTASKKINDINDEX = " + Mankind.ToString()
                              + ") AND (F_DeviceIndex = " + DeviceIndex.ToString() + ") AND (F_DeviceCommandIndex = " + Order.ToString() + ")";
                        break;
                }
                // Route and status are not part of the match, so rows from an earlier route of the
                // same task also count as existing.
                dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return true;
                }
                // Reached when no match exists. An exception also yields false through the catch,
                // which lets the caller insert the row.
                return false;
                #endregion
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.DeviceAndOrderExitInMonitor" + ":" + ex.Message; return false; }
            finally
            {
                dv = null;
                sql = null;
            }
        }
        /// <summary>
        /// 上一个关键设备为入库设备时，返回上一个器件信息
        /// </summary>
        /// <param name="priorDevice">上一个器件信息</param>
        /// <param name="priorKeydevice">上一个关键机信息</param>
        /// <returns></returns>
        private static List<int> NewCurDevice(List<int> priorDevice, List<int> priorKeydevice)
        {
            try
            {
                DataView Dv;
                // Both lists must be non-empty. On the first route row they are empty and null is
                // returned, leaving curDev unchanged.
                if (priorKeydevice.Count > 0 && priorDevice.Count > 0)
                {
                    // Checks whether the previous key device's kind has F_GoodsMoveKindIndex 2;
                    // only then is the previous predecessor returned.
                    Dv = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT F_GoodsMoveKindIndex, F_DeviceKindIndex " +
                                              "FROM T_Base_Device_Kind " +
                                              "WHERE (F_DeviceKindIndex = " + priorKeydevice[1].ToString() + ") and (F_GoodsMoveKindIndex=2)").Tables[0].DefaultView;
                    if (Dv.Count > 0)//此器件为入库设备，返回前一个器件信息
                    {
                        return priorDevice;
                    }
                    return null;
                }
                return null;
            }
            catch (Exception ex) { DisassembleTaskError = "ControlSystem.CDisassembleTask.NewCurDevice" + ":" + ex.Message; return null; }
            finally
            {
                // Clearing the parameters drops only local references; the caller's lists and the
                // returned list are unaffected.
                priorDevice = null;
                priorKeydevice = null;
            }

        }
        /// <summary>
        /// Pairs an undecomposed task with a nearby partner for a double fork by writing each
        /// task's FID into the other's F_RELATIVECONTORLID. It has no try block, so a database
        /// error propagates to SelectTask_OutSubjoinIn's catch.
        /// </summary>
        public static void GetOutDoubleForkTask(DataRowView dr)
        {
            // Only tasks whose F_RELATIVECONTORLID is still -1 are paired; a task that is already
            // linked returns at once.
            if (dr["F_RELATIVECONTORLID"].ToString() != "-1")
                return;

            int DeforkCrood = 0;
            int RetrenchmentCrood = 0;
            // Forward and back X limits of the task's lane. With no lane row there is no pairing.
            DataView dv = GARVOZA.DBUtility.DbHelperSQL.Query("SELECT F_ForwardLimitX, F_BackLimitX FROM T_Base_LaneInfo WHERE (F_LaneDeviceIndex = " + dr["FLANEWAY"].ToString() + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                DeforkCrood = System.Convert.ToInt32(dv[0]["F_ForwardLimitX"]);
                RetrenchmentCrood = System.Convert.ToInt32(dv[0]["F_BackLimitX"]);
            }
            else
                return;


            string Filter = string.Empty;
            // When the task starts in a limit column, the partner must start in a different
            // column. In any other column no column filter is added.
            if (DeforkCrood.ToString() == dr["FStartCol"].ToString())
            {
                Filter = " and FStartCol <>" + DeforkCrood.ToString() + " ";
            }
            else if (RetrenchmentCrood.ToString() == dr["FStartCol"].ToString())
            {
                Filter = " and FStartCol <>" + RetrenchmentCrood.ToString() + " ";
            }
            else
            {
                Filter = " ";
            }

            //按层就近原则寻找
            string sql = "SELECT TOP 1 F_ManageTaskKindIndex, FID, MIN(POWER(FStartCol  - "
                          + dr["FStartCol"].ToString() + ", 2) + POWER((FStartLayer - " + dr["FStartLayer"].ToString() + ") * 3, 2)) AS Expr1"
                          + " FROM T_Manage_Task WHERE (FIntoStepOK = '0') AND (FSTATUS = 0) AND (FCONTROLTASKTYPE = "
                          + dr["FCONTROLTASKTYPE"].ToString() + ") AND (FLOGIC_AREA = '" + SqlText(dr["FLOGIC_AREA"]) + "') AND (FCONTORL_BATCH = '"
                          + SqlText(dr["FCONTORL_BATCH"]) + "') AND (FLANEWAY = " + dr["FLANEWAY"].ToString() + ") AND (F_RELATIVECONTORLID = - 1) and F_ManageTaskKindIndex="
                          + dr["F_ManageTaskKindIndex"].ToString() + " and FID<>" + dr["fid"].ToString() + Filter + "  GROUP BY F_ManageTaskKindIndex, FID order by Expr1 asc";
            // Picks the closest unpaired, undecomposed, not-started task of the same type, logic
            // area, batch, lane and kind. Distance is (column difference)² + (3 × layer
            // difference)², so one layer weighs as three columns. From column 10, layer 2, a task
            // at column 12, layer 2 scores 4 and one at column 10, layer 3 scores 9, so the first
            // is chosen.
            dv = GARVOZA.DBUtility.DbHelperSQL.Query(sql).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                // Both rows now point at each other. The partner keeps FIntoStepOK '0' and is
                // decomposed when its own turn comes.
                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + dv[0]["FID"].ToString()
                                                     + " where FID=" + dr["fid"].ToString() + " and F_ManageTaskKindIndex=" + dr["F_ManageTaskKindIndex"].ToString());
                GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + dr["fid"].ToString()
                                                     + " where FID=" + dv[0]["FID"].ToString() + " and F_ManageTaskKindIndex=" + dv[0]["F_ManageTaskKindIndex"].ToString());
            }
            else
            {
                return;
            }
        }

        #endregion
    }
}
