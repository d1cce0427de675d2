using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARVOZA.Common;
using GARVOZA.DBUtility;
using Xunit;
using static GARVOZA.WCS.Tests.Plant;

namespace GARVOZA.WCS.Tests
{
    /// <summary>
    /// The operator windows through their own handlers, called the way a click calls them: the command queue,
    /// the manage tasks, manual and automatic tasks, the cell map and the dialogs of the menus.
    /// </summary>
    [Collection("db")]
    public class OperatorWindowTests : IDisposable
    {
        /// <summary>
        /// Each test starts from the seeded plant. Rows or PLC bytes left by an earlier test would
        /// change the grids and the byte checks below.
        /// </summary>
        public OperatorWindowTests()
        {
            Plant.Reset();
        }

        /// <summary>
        /// Reset again on the way out, so the next class in the "db" collection sees the seed. The
        /// collection also keeps these classes from running in parallel against the one database.
        /// </summary>
        public void Dispose()
        {
            Plant.Reset();
            // The forms made here registered themselves as the menus' shared instances
            FrmModifyMonitor.FormInstance = null;
            FrmModifyManage.FormInstance = null;
            FrmHandCommand.FormInstance = null;
            FrmAutoCommand.FormInstance = null;
            FrmDeviceErrorLog.FormInstance = null;
            FrmBrowseDarkCasket.FormInstance = null;
            FrmStackerCache.FormInstance = null;
            FrmDeviceInfoEdit.FormInstance = null;
            TEST1.FormInstance = null;
            FrmInterfaceRestart.FormInstance = null;
        }

        // ---- the command queue (FrmModifyMonitor) ----

        [Fact]
        public void CommandQueueFiltersAndSearches()
        {
            // Step(monitor, fid, device, status, barcode): 7011 is sent (1), 7012 is waiting (0),
            // and 7021 has status 30 under another task and barcode.
            Step(7011, 701, 12001, 1, "B701");
            Step(7012, 701, 12002, 0, "B701");
            Step(7021, 702, 9999, 30, "B702");
            using (FrmModifyMonitor form = new FrmModifyMonitor())
            {
                form.Show();
                DataGridView grid = Field<DataGridView>(form, "dgvMonitor");
                // The running queue (status >= 1) first; status 30 is painted red, the status column hidden
                Assert.Equal(new[] { "7011", "7021" }, Column(grid, "设备指令索引"));
                Assert.Equal(Color.Red, Row(grid, "设备指令索引", 7021).DefaultCellStyle.BackColor);
                Assert.False(grid.Columns["F_Status"].Visible);

                // This filter lists only the waiting steps (status 0), so only 7012 remains.
                Field<RadioButton>(form, "rbmonWait").Checked = true;
                Assert.Equal(new[] { "7012" }, Column(grid, "设备指令索引"));

                // The barcode search is not bound by the status filter above: the sent 7011 and
                // the waiting 7012 both come back.
                Search(form, "表箱条码", "B701");
                Assert.Equal(new[] { "7011", "7012" }, Column(grid, "设备指令索引"));
                // An index search with text that is no number clears the box and keeps the grid
                Search(form, "调度任务索引", "x702");
                Assert.Equal("", Field<ComboBox>(form, "textBox1").Text);
                Assert.Equal(new[] { "7011", "7012" }, Column(grid, "设备指令索引"));
                // The index search matches the manage task 702, so it finds step 7021.
                Search(form, "调度任务索引", "702");
                Assert.Equal(new[] { "7021" }, Column(grid, "设备指令索引"));
            }
        }

        [Fact]
        public void CommandCompleteReportsUnderTheDeviceInParam4AndClosesTheTask()
        {
            // Task(fid, status, barcode, endCell) is inbound into 01-02-01, so completing its only
            // step should store B711 there.
            Task(711, 1, "B711", "01-02-01");
            // A conveyor step (command 6) whose goods went on to 12002 (F_NumParam4)
            Step(7111, 711, 12001, 1, "B711", 12002);
            using (FrmModifyMonitor form = new FrmModifyMonitor())
            {
                form.Show();
                // Only one message box appears, the confirmation, and it is answered OK.
                Answers answers = MenuAction(form, 7111, "TSMmonitorOK_Click", DialogResult.OK);
                Assert.Single(answers.Texts);
            }

            Assert.Equal("0", Single("select count(*) from T_Monitor_Task"));
            Assert.Equal("0", Single("select count(*) from T_Manage_Task"));
            // The last step closed the inbound task: its end cell holds the box
            Assert.Equal("1 B711", Single("select concat(FCELLSTATUS,' ',FPALLETBARCODE) from ST_CELL where FCELLCODE='01-02-01'"));
            // The clear (message 2) went to 12002's command area (DB1 36), not to 12001's (DB1 18)
            Assert.Equal(new[] { 2, 0, 0, 0, 12002 >> 8, 12002 & 0xFF }, Plant.ReadBytes("DB1", 36, 6));
            Assert.Equal(0, Plant.ReadBytes("DB1", 18, 1)[0]);
            // The dark casket file is one per day, named yyyyMMdd.txt. The entry separates its
            // parts with a tab.
            Assert.Contains("手工报告完成\t表箱条码：B711", DarkCasketToday());

            // The robot (AGV 11001) is not finished by hand: its prompt offers the WMS call only. A row without a
            // manage task offers no action.
            Task(712, 1, "B712", "01-02-02");
            Step(7121, 712, 11001, 1, "B712");
            // Manage task 0: no task stands behind this row.
            Step(7131, 0, 12001, 1, "B0");
            using (FrmModifyMonitor form = new FrmModifyMonitor())
            {
                form.Show();
                // Two boxes for the robot row: the prompt is answered OK, then the WMS question is
                // cancelled. So the step stays, as the count below shows.
                Assert.Equal(2, MenuAction(form, 7121, "TSMmonitorOK_Click", DialogResult.OK, DialogResult.Cancel).Texts.Length);
                // The item is on after the robot row was opened. The 7131 row must turn it off
                // again.
                Assert.True(Field<ToolStripMenuItem>(form, "TSMmonitorOK").Available);
                DataGridView grid = Field<DataGridView>(form, "dgvMonitor");
                grid.CurrentCell = Row(grid, "设备指令索引", 7131).Cells["设备指令索引"];
                // The menu items are decided on Opening. Setting CurrentCell alone would leave the
                // items of the last opened row.
                Open(Field<ContextMenuStrip>(form, "cmMonitor"));
                Assert.False(Field<ToolStripMenuItem>(form, "TSMmonitorOK").Available);
            }
            Assert.Equal("1", Single("select count(*) from T_Monitor_Task where F_MonitorIndex=7121"));
        }

        [Fact]
        public void CommandResetClearsTheDeviceAndSendsTheStepAgain()
        {
            Task(721, 1, "B721", "01-02-01");
            // The step is in status 3 with two sends, the device is locked by it, and its task
            // carries an error. The reset must undo all four.
            Step(7211, 721, 12001, 3, "B721");
            Sql("update T_Monitor_Task set F_SendCount=2 where F_MonitorIndex=7211");
            Sql("update T_Base_Device set F_LockedState=7211 where F_DeviceIndex=12001");
            Sql("update T_Manage_Task set FERRORCODE='E1' where FID=721");
            using (FrmModifyMonitor form = new FrmModifyMonitor())
            {
                form.Show();
                MenuAction(form, 7211, "TSMRestore_Click", DialogResult.OK);
            }

            Assert.Equal("0 0", Single("select concat(F_Status,' ',F_SendCount) from T_Monitor_Task where F_MonitorIndex=7211"));
            Assert.Equal("0", Single("select F_LockedState from T_Base_Device where F_DeviceIndex=12001"));
            Assert.Equal("", Single("select FERRORCODE from T_Manage_Task where FID=721"));
            // The clear goes to 12001's own area at 18: 12001 >> 8 = 46 and 12001 & 0xFF = 225.
            Assert.Equal(new[] { 2, 0, 0, 0, 12001 >> 8, 12001 & 0xFF }, Plant.ReadBytes("DB1", 18, 6));
            Assert.Contains("手工复位\t表箱条码:B721", DarkCasketToday());
        }

        [Fact]
        public void CommandDeleteIsRefusedOutOfOrderAndTheLastOneCancelsTheTask()
        {
            Task(731, 1, "B731", "01-03-01");
            // The end cell is marked running with the box, so cancelling the task has something to
            // free.
            Sql("update ST_CELL set FRUNSTATUS=1, FPALLETBARCODE='B731' where FCELLCODE='01-03-01'");
            Step(7311, 731, 12001, 0, "B731");
            Step(7312, 731, 12002, 0, "B731");
            using (FrmModifyMonitor form = new FrmModifyMonitor())
            {
                form.Show();
                // The default view hides status 0, and both steps here are waiting.
                Click(form, "button2_Click");   // 显示全部: the waiting steps too

                // Not the lowest step of its task: the operator cancels the warning
                Answers refused = MenuAction(form, 7312, "TSMmonitorDel_Click", DialogResult.Cancel);
                Assert.Contains("之前还有没执行完成的调度任务", refused.Texts.Single());
                // The cancelled warning deletes nothing.
                Assert.Equal("7311 7312", Single("select group_concat(F_MonitorIndex order by F_MonitorIndex separator ' ') from T_Monitor_Task"));

                // Deleting the lowest step alone keeps the manage task, because 7312 still belongs
                // to it.
                MenuAction(form, 7311, "TSMmonitorDel_Click", DialogResult.OK);
                Assert.Equal("7312", Single("select group_concat(F_MonitorIndex) from T_Monitor_Task"));
                Assert.Equal("1", Single("select count(*) from T_Manage_Task where FID=731"));

                // Deleting the last step of a task removes the task too, and the grid is refreshed
                // empty.
                MenuAction(form, 7312, "TSMmonitorDel_Click", DialogResult.OK);
                Assert.Empty(Column(Field<DataGridView>(form, "dgvMonitor"), "设备指令索引"));
            }

            Assert.Equal("0", Single("select count(*) from T_Monitor_Task"));
            Assert.Equal("0", Single("select count(*) from T_Manage_Task"));
            // The trailing space is the empty barcode after concat.
            Assert.Equal("0 ", Single("select concat(FRUNSTATUS,' ',FPALLETBARCODE) from ST_CELL where FCELLCODE='01-03-01'"));
            // No step was ever sent, so no clear reached 12001's area.
            Assert.Equal(0, Plant.ReadBytes("DB1", 18, 1)[0]);
        }

        // ---- the manage tasks (FrmModifyManage) ----

        [Fact]
        public void ManageTasksFilterAndSearch()
        {
            // The end cell '-' is used because these tasks are never completed into a cell.
            Task(741, 1, "B741", "-");
            Task(742, 0, "B742", "-");
            Task(743, 2, "C743", "-");
            using (FrmModifyManage form = new FrmModifyManage())
            {
                form.Show();
                DataGridView grid = Field<DataGridView>(form, "dgvManager");
                // Status 0 (742) is hidden by default, as in the command queue.
                Assert.Equal(new[] { "741", "743" }, Column(grid, "调度任务索引"));
                Assert.False(grid.Columns["F_Status"].Visible);

                // "B74" finds B741 and B742; C743 does not match.
                Search(form, "表箱条码", "B74");
                Assert.Equal(new[] { "741", "742" }, Column(grid, "调度任务索引"));
                Search(form, "调度任务索引", "742");
                Assert.Equal(new[] { "742" }, Column(grid, "调度任务索引"));
                // 显示全部 lists every status again.
                Click(form, "button2_Click");
                Assert.Equal(new[] { "741", "742", "743" }, Column(grid, "调度任务索引"));
            }
        }

        [Fact]
        public void ManageTaskCompleteAndDeleteFromTheContextMenu()
        {
            // 751: one step sent, one waiting; 752 and the dispatch task 753: no steps yet
            Task(751, 1, "B751", "01-02-01");
            Step(7511, 751, 12001, 1, "B751");
            Step(7512, 751, 12002, 0, "B751");
            Task(752, 1, "B752", "01-03-01");
            // 752's end cell is reserved as running, so its cancel has a cell to free.
            Sql("update ST_CELL set FRUNSTATUS=1 where FCELLCODE='01-03-01'");
            Task(753, 1, "B753", "01-01-02", 1);
            // The start cell is '-' and FMANAGEID is the number the WMS call is expected to carry.
            Sql("update T_Manage_Task set FSTARTCELL='-', FMANAGEID='M753' where FID=753");
            using (FrmModifyManage form = new FrmModifyManage())
            {
                form.Show();
                DataGridView grid = Field<DataGridView>(form, "dgvManager");

                // The mouse-down handler selects the row and writes the task kind and index into
                // the menu header.
                RightClick(form, grid, 751);
                Assert.Equal("任务类型：自动任务；调度任务索引：751", Field<ToolStripMenuItem>(form, "TSManager").Text);
                using (Answers answers = new Answers(DialogResult.OK))
                {
                    Click(form, "TSMmanagerOK_Click");
                    Assert.Contains("已经被搬运到终点设备", answers.Texts.Single());
                }
                // Both steps of 751 are gone, the sent one and the waiting one.
                Assert.Equal("0", Single("select count(*) from T_Monitor_Task"));
                Assert.Equal("752 753", Single("select group_concat(FID order by FID separator ' ') from T_Manage_Task"));
                Assert.Equal("1 B751", Single("select concat(FCELLSTATUS,' ',FPALLETBARCODE) from ST_CELL where FCELLCODE='01-02-01'"));
                // Only the step that was sent gets the PLC clear
                Assert.Equal(2, Plant.ReadBytes("DB1", 18, 1)[0]);
                // 12002's area stays untouched, because 7512 was still waiting.
                Assert.Equal(0, Plant.ReadBytes("DB1", 36, 1)[0]);

                // A dispatch task without steps is reported to the WMS under its FMANAGEID: stored (02) into its end cell
                RightClick(form, grid, 753);
                using (new Answers(DialogResult.OK))
                {
                    Assert.Contains("uploadStackIODet MANAGE_ID=M753 PLAN_TYPE=02 CELL_CODE=01-01-02", ConsoleOf(() => Click(form, "TSMmanagerOK_Click")));
                }
                Assert.Equal("752", Single("select group_concat(FID) from T_Manage_Task"));

                RightClick(form, grid, 752);
                using (Answers answers = new Answers(DialogResult.OK))
                {
                    // toolStripMenuItem1 is the cancel item, and its confirmation is answered OK.
                    Click(form, "toolStripMenuItem1_Click");
                    Assert.Contains("已经被取消操作", answers.Texts.Single());
                }
                Assert.Empty(Column(grid, "调度任务索引"));
            }

            Assert.Equal("0", Single("select count(*) from T_Manage_Task"));
            // The cell is freed: it is neither running nor holding a box.
            Assert.Equal("0 0", Single("select concat(FRUNSTATUS,' ',FCELLSTATUS) from ST_CELL where FCELLCODE='01-03-01'"));
        }

        // ---- 下达手工任务 (FrmHandCommand) ----

        [Fact]
        public void HandCommandForTheRobotWritesTheStepAndTheTaskOnlyForACellCode()
        {
            // Save the hand task counter. The form advances it, and the finally puts it back so
            // later tests get the same numbers.
            string handIndex = Single("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Hand_Task");
            try
            {
                using (FrmHandCommand form = new FrmHandCommand())
                {
                    form.Show();
                    Field<ComboBox>(form, "cbDeviceName").SelectedValue = 11001;
                    // The device is the robot 11001.
                    Field<ComboBox>(form, "cbDeviceCommand").SelectedValue = 4;   // 取货
                    TextBox cellCode = Field<TextBox>(form, "txtCellCode");

                    // Both an empty code and an unknown cell are refused, and nothing is written.
                    foreach (string refused in new[] { "", "09-09-09" })
                    {
                        cellCode.Text = refused;
                        using (Answers answers = new Answers(DialogResult.OK))
                        {
                            Click(form, "button1_Click");
                            Assert.Equal("请输入或选择合适的货位编码！", answers.Texts.Last());
                        }
                        Assert.Equal("0 0", Single("select concat((select count(*) from T_Monitor_Task),' ',(select count(*) from T_Manage_Task))"));
                    }

                    cellCode.Text = "01-01-01";
                    // A known cell code selects the store as the end position.
                    Assert.Equal("立库货位", Field<ComboBox>(form, "cbEndPosition").Text);
                    using (Answers answers = new Answers(DialogResult.OK))
                    {
                        Click(form, "button1_Click");
                        Assert.Single(answers.Texts);
                    }
                }

                DataRow task = DbHelperSQL.Query("select * from T_Manage_Task").Tables[0].Rows.Cast<DataRow>().Single();
                int fid = Convert.ToInt32(task["FID"]);
                // Hand task numbers come from the range 20001 to 29997.
                Assert.InRange(fid, 20001, 29997);
                // Kind 4 is a hand task. FREMARK holds the command, and 01-01-01 is written
                // without its leading zeros as 1-1-1.
                Assert.Equal("4 1 11001 4 1-1-1", string.Join(" ", task["F_ManageTaskKindIndex"], task["FIntoStepOK"], task["FSTARTDEVICE"], task["FREMARK"], task["FSTARTCELL"]));
                // The step's first three parameters are the cell's 1,1,1. The rest and
                // F_UseAwayFork are 0.
                Assert.Equal(fid + "/4/11001/4/1,1,1,0,0,0/0", Single("select concat(F_ManageTaskIndex,'/',F_ManageTaskKindIndex,'/',F_DeviceIndex,'/',F_DeviceCommandIndex,'/',"
                    + "concat_ws(',',F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6),'/',F_UseAwayFork) from T_Monitor_Task"));
                // The counter now holds the number just given out.
                Assert.Equal(fid.ToString(), Single("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Hand_Task"));
            }
            finally
            {
                // int.Parse keeps the saved value a plain number inside the SQL.
                Sql("update T_Base_Manage_Task_Index_Hand_Task set F_ManageTaskIndex=" + int.Parse(handIndex));
            }
        }

        // ---- 下达自动任务 (FrmAutoCommand) and the cell map (UCellPanel) ----

        [Fact]
        public void AutoCommandWritesTheInboundTaskAndStopAppendClosesTheRobotOrder()
        {
            // The temp task counter is saved the same way. Its numbers lie in 10001 to 19997.
            string tempIndex = Single("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Temp_Task");
            try
            {
                using (FrmAutoCommand form = InboundToLane())
                {
                    Field<TextBox>(form, "tbFPALLETBARCODE").Text = "WF0001";
                    ComboBox endSite = Field<ComboBox>(form, "tbendsite");

                    // An end cell unknown to the database is refused before any task is written.
                    endSite.Text = "09-09-09";
                    using (Answers answers = new Answers(DialogResult.OK))
                    {
                        Click(form, "button1_Click");
                        Assert.Equal("终点位置和终点货位编码在数据库中没有记录！", answers.Texts.Last());
                    }
                    Assert.Equal("0", Single("select count(*) from T_Manage_Task"));

                    // 01-02-02 is a cell of lane 18001, so this time the task is written.
                    endSite.Text = "01-02-02";
                    using (new Answers(DialogResult.OK))
                    {
                        Click(form, "button1_Click");
                    }

                    // 停止追加: the robot system is told to close order 4711
                    Field<TextBox>(form, "textBox1").Text = "4711";
                    Assert.Contains("robot: complete task 4711", ConsoleOf(() => Click(form, "button3_Click")));
                }

                DataRow task = DbHelperSQL.Query("select * from T_Manage_Task").Tables[0].Rows.Cast<DataRow>().Single();
                Assert.InRange(Convert.ToInt32(task["FID"]), 10001, 19997);
                // The values are: kind 2, inbound (1), from 9999 with no start cell, to 18001 cell
                // 01-02-02, lane 18001, stack 11001, and one box.
                Assert.Equal("2 1 9999 - 18001 01-02-02 18001 11001 WF0001 1 1", string.Join(" ", new[] { "F_ManageTaskKindIndex", "FCONTROLTASKTYPE",
                    "FSTARTDEVICE", "FSTARTCELL", "FENDDEVICE", "FENDCELL", "FLANEWAY", "FSTACK", "FPALLETBARCODE", "BOX_QUANTITY", "UNPACK_QUANTITY" }.Select(c => task[c])));
            }
            finally
            {
                Sql("update T_Base_Manage_Task_Index_Temp_Task set F_ManageTaskIndex=" + int.Parse(tempIndex));
            }
        }

        [Fact]
        public void CellMapDoubleClickWritesTheCellAndItsBoxIntoTheHostsBoxes()
        {
            // A stored box, so the double-click has a barcode to copy.
            Sql("update ST_CELL set FCELLSTATUS=1, FPALLETBARCODE='P0102' where FCELLCODE='01-02-02'");
            // The cell belongs to lane 18002, so the panel aimed at 18001 must leave it out.
            Sql("insert into ST_CELL (FID, FCELLCODE, FLaneWay, FStack, F_Z, F_X, F_Y) values (99, 'L2-01-01', 18002, 11002, 1, 1, 1)");   // another lane's cell
            using (FrmAutoCommand form = InboundToLane())
            {
                // Load built the panel with the 4-argument constructor; the lane end aimed it at the end site box
                UCellPanel cellPanel = Field<Panel>(form, "plCell").Controls.OfType<UCellPanel>().Single();
                Panel panel = Field<Panel>(cellPanel, "panelCell");
                using (Bitmap bitmap = new Bitmap(800, 400))
                {
                    // The paint lays out the cells on an 800x400 surface. The lists read below are
                    // taken after it.
                    Call(cellPanel, "panelCell_Paint", panel, new PaintEventArgs(Graphics.FromImage(bitmap), new Rectangle(0, 0, 800, 400)));
                }
                Assert.DoesNotContain("L2-01-01", Field<List<string>>(cellPanel, "listCellCode"));
                // listRecCell and listCellCode run in parallel: the same index is the same cell.
                Rectangle cell = Field<List<Rectangle>>(cellPanel, "listRecCell")[Field<List<string>>(cellPanel, "listCellCode").IndexOf("01-02-02")];

                // The point is 2 px inside the cell's corner, so it hits the cell and not its
                // border.
                Call(cellPanel, "panelCell_MouseDoubleClick", panel, new MouseEventArgs(MouseButtons.Left, 2, cell.X + 2, cell.Y + 2, 0));

                Assert.Equal("01-02-02", Field<ComboBox>(form, "tbendsite").Text);
                Assert.Equal("P0102", Field<TextBox>(form, "tbFPALLETBARCODE").Text);
            }
        }

        // ---- the dialogs of the menus ----

        [Fact]
        public void DialogsShowTheirData()
        {
            // Error 2 of device 11001 shows as 货叉故障. Task 761 need not exist.
            Sql("insert into T_Base_Device_Error_Log(F_ManageTaskNo,F_DeviceIndex,F_ErrorIndex,F_DateTime) values(761,11001,2,now())");
            // The cache is shown as stored, including the trailing separator.
            Sql("update T_Base_PLC_Ask set F_BarCode='S1|S2|' where F_DeviceIndex=12003");
            // A unique key, so the file check cannot pass on an older entry.
            string key = "浏览" + Guid.NewGuid().ToString("N");
            CCarryConvert.WriteDarkCasket("测试", "黑匣子", key, "");

            using (FrmDeviceErrorLog form = new FrmDeviceErrorLog())
            {
                form.Show();
                DataGridViewRow row = Field<DataGridView>(form, "dgvErrorLog").Rows[0];
                Assert.Equal("761 机器人 货叉故障", string.Join(" ", row.Cells["调度任务索引"].Value, row.Cells["设备名称"].Value, row.Cells["故障名称"].Value));
            }
            using (FrmBrowseDarkCasket form = new FrmBrowseDarkCasket())
            {
                form.Show();
                ListBox files = Field<ListBox>(form, "lbFiles");
                // Selecting today's file loads its text into tbText.
                files.SelectedItem = DateTime.Now.ToString("yyyyMMdd") + ".txt";
                Assert.Contains(key, Field<TextBox>(form, "tbText").Text);
            }
            using (FrmStackerCache form = new FrmStackerCache())
            {
                form.Show();
                DataGridViewRow row = Field<DataGridView>(form, "dgvCache").Rows[0];
                Assert.Equal("9999 叠盘机 S1|S2|", string.Join(" ", row.Cells["叠盘机"].Value, row.Cells["设备名称"].Value, row.Cells["缓存箱码"].Value));
            }
            using (FrmDeviceInfoEdit form = new FrmDeviceInfoEdit())
            {
                form.Show();
                DataGridView grid = Field<DataGridView>(form, "dgvDevice");
                Assert.Equal("机器人", Row(grid, "F_DeviceIndex", 11001).Cells["F_DeviceName"].Value);
            }
            using (FrmAboutBox form = new FrmAboutBox())
            {
                form.Show();
                Assert.Equal("版本 " + typeof(FrmAboutBox).Assembly.GetName().Version, Field<Label>(form, "lblVersion").Text);
            }
            using (TEST1 form = new TEST1())
            {
                form.Show();
                Field<TextBox>(form, "tbTaskId").Text = "4712";
                Click(form, "btnComplete_Click");
                Assert.Contains("\"code\": \"0\"", Field<TextBox>(form, "tbReply").Text);
            }
            using (FrmInterfaceRestart form = new FrmInterfaceRestart())
            {
                form.Show();
                try
                {
                    // The finally closes the listener, so the prefix is free for other tests.
                    Click(form, "btnRestart_Click");
                    Assert.Equal("接口正在监听：" + AppSettings.GetValue("HttpServerPrefix"), Field<Label>(form, "lblState").Text);
                }
                finally
                {
                    HttpServer.close();
                }
            }
        }

        // ---- helpers ----

        private static void Sql(string sql)
        {
            DbHelperSQL.ExecuteSql(sql);
        }

        private static string Single(string sql)
        {
            return Convert.ToString(DbHelperSQL.GetSingle(sql));
        }

        // An inbound task (FCONTROLTASKTYPE 1), automatic unless kind says otherwise, from the stacking machine into a cell of lane 18001
        private static void Task(int fid, int status, string barcode, string endCell, int kind = 2)
        {
            Sql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,FCONTROLTASKTYPE,FSTATUS,FSTARTDEVICE,FENDDEVICE,FENDCELL,FPALLETBARCODE,FLANEWAY,FSTACK,FBEGTIME) values("
                + fid + "," + kind + ",1," + status + ",9999,18001,'" + endCell + "','" + barcode + "',18001,11001,now())");
        }

        // A conveyor step (command 6) of the automatic task fid
        private static void Step(int monitor, int fid, int device, int status, string barcode, int param4 = 0)
        {
            Sql("insert into T_Monitor_Task(F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_DeviceIndex,F_DeviceCommandIndex,F_RouteID,F_Status,F_NumParam4,F_TxtParam) values("
                + monitor + "," + fid + ",2," + device + ",6,3," + status + "," + param4 + ",'" + barcode + "')");
        }

        // FrmAutoCommand shown, 入库 from the stacking machine 9999 to lane 18001
        private static FrmAutoCommand InboundToLane()
        {
            FrmAutoCommand form = new FrmAutoCommand();
            form.Show();
            Field<ComboBox>(form, "cbtasktype").SelectedValue = "1";
            Field<ComboBox>(form, "cbstartposition").SelectedValue = 9999;
            Field<ComboBox>(form, "cbendposition").SelectedValue = 18001;
            Assert.True(Field<ComboBox>(form, "tbendsite").Enabled);
            return form;
        }

        // The operator selects the step's row, opens the context menu and clicks the item
        private static Answers MenuAction(FrmModifyMonitor form, int monitor, string handler, params DialogResult[] answers)
        {
            DataGridView grid = Field<DataGridView>(form, "dgvMonitor");
            grid.CurrentCell = Row(grid, "设备指令索引", monitor).Cells["设备指令索引"];
            Open(Field<ContextMenuStrip>(form, "cmMonitor"));
            using (Answers boxes = new Answers(answers))
            {
                Click(form, handler);
                return boxes;
            }
        }

        private static void RightClick(FrmModifyManage form, DataGridView grid, int fid)
        {
            DataGridViewRow row = Row(grid, "调度任务索引", fid);
            Call(form, "dgvManager_CellMouseDown", grid, new DataGridViewCellMouseEventArgs(0, row.Index, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
            Open(Field<ContextMenuStrip>(form, "cmManager"));
        }

        // The menu raises Opening, as a right-click does before it shows
        private static void Open(ContextMenuStrip menu)
        {
            // OnOpening is protected, so it is raised through reflection.
            Call(menu, "OnOpening", new CancelEventArgs());
        }

        private static void Search(Form form, string by, string text)
        {
            Field<ComboBox>(form, "comboBox1").Text = by;
            Field<Control>(form, "textBox1").Text = text;
            Click(form, "button1_Click");
        }

        private static DataGridViewRow Row(DataGridView grid, string column, int value)
        {
            // Single: the value must name exactly one row. The new-row placeholder is skipped.
            return grid.Rows.Cast<DataGridViewRow>().Single(r => !r.IsNewRow && Convert.ToString(r.Cells[column].Value) == value.ToString());
        }

        private static string[] Column(DataGridView grid, string column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        // What the stand-ins running in this process print while action runs
        private static string ConsoleOf(Action action)
        {
            StringWriter console = new StringWriter();
            TextWriter before = Console.Out;
            // Synchronized, because code under test may write from other threads.
            Console.SetOut(TextWriter.Synchronized(console));
            try
            {
                action();
            }
            finally
            {
                // Restored even when the action throws; otherwise later output would land in this
                // writer.
                Console.SetOut(before);
            }
            return console.ToString();
        }

        private static string DarkCasketToday()
        {
            return File.ReadAllText(Path.Combine(CCarryConvert.DarkCasketPath, DateTime.Now.ToString("yyyyMMdd") + ".txt"));
        }

        private static T Field<T>(object owner, string name)
        {
            // Only private instance fields are looked up. A wrong name throws
            // NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(object form, string handler)
        {
            // The handler gets the form as sender, as a wired click passes it.
            Call(form, handler, form, EventArgs.Empty);
        }
    }
}
