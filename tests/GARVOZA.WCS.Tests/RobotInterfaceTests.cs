/*
 * Runs CControl.StartOrder the way the control timer does, against the plant that Plant.Reset
 * restores, and checks three results: the DB1 bytes the PLC host received, the task and device
 * rows in the database, and the create, append and complete calls the robot host logged. The
 * helpers build the input. They insert manage tasks and split them into steps, mark the robot
 * online through DB2 and the signal parse, capture the robot host's console log, and point
 * ZhiQianUrl at a closed port. The static counters FrmMain.taskId and taskCount carry over between
 * tests, so each test resets them. Tests in the "db" collection share one database and do not run
 * in parallel.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GARVOZA.DBUtility;
using Xunit;

namespace GARVOZA.WCS.Tests
{
    /// <summary>
    /// Sending (CControl.StartOrder, as the control timer calls it, to the PLC and to the robot system) and the robot's reports
    /// (HttpServer). StartAll/StopAll are in StartupTests.CommandSwitchStartsAndStopsTheEngine.
    /// </summary>
    [Collection("db")]
    public class RobotInterfaceTests : IDisposable
    {
        public RobotInterfaceTests()
        {
            // Reset comes first, so any test leftovers in the tables and the PLC bytes are gone
            // before the counters are cleared.
            Plant.Reset();
            // The asserts work out order numbers relative to taskId, so a value left by an earlier
            // test would shift every expected robot call.
            FrmMain.taskId = 0;
            FrmMain.taskCount = 0;
        }

        public void Dispose()
        {
            // Some tests start the report listener. Closing it here means the next test begins
            // with it closed, even after a failed assert.
            HttpServer.close();
            Plant.Reset();
        }

        private static string Single(string sql)
        {
            // Convert.ToString turns a null result into an empty string, so every assert compares
            // plain strings such as "0".
            return Convert.ToString(DbHelperSQL.GetSingle(sql));
        }

        // Manage tasks "FID:cell" (inbound: the end cell, else the start cell), box B<FID>, split as the disassembly timer does
        private static void Tasks(int kind, int type, int startDevice, int endDevice, params string[] fidAndCell)
        {
            foreach (string t in fidAndCell)
            {
                string[] f = t.Split(':');
                // Type 1 is inbound: the cell goes in FENDCELL and FSTARTCELL gets '-'. Any other
                // type stores the cell as FSTARTCELL and puts '-' in FENDCELL.
                bool inbound = type == 1;
                // The values are pasted into the SQL text, so FID must be a number and the cell
                // plain text. For example, "911:02-01-01" with kind 1 and type 3 gives FID 911,
                // start cell 02-01-01, stack 11001, laneway 18001 and barcode B911.
                DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,FCONTROLTASKTYPE,FSTARTDEVICE,FSTARTCELL,FENDDEVICE,FENDCELL,FSTACK,FLANEWAY,FPALLETBARCODE,FBEGTIME) values("
                    + f[0] + "," + kind + "," + type + "," + startDevice + ",'" + (inbound ? "-" : f[1]) + "'," + endDevice + ",'" + (inbound ? f[1] : "-") + "',11001,18001,'B" + f[0] + "',now())");
            }
            // Splits every waiting manage task into T_Monitor_Task steps. Step() then finds those
            // steps by their command index.
            CDisassembleTask.MyTaskIntoSteps();
        }

        private static int Step(int fid, int command)
        {
            // Gives the F_MonitorIndex of the step of manage task fid that has the given command,
            // such as 4 for pick or 5 for put.
            return Convert.ToInt32(DbHelperSQL.GetSingle("select F_MonitorIndex from T_Monitor_Task where F_ManageTaskIndex=" + fid + " and F_DeviceCommandIndex=" + command));
        }

        // The robot reports a position (X 1; at X 0 nothing is sent to it), then timer 1 reads the signal block and the parse thread parses it
        private static void RobotOnline(params int[] state12004)
        {
            Plant.SetBytes("DB2", 0, 0, 0, 0, 0, 0, 0, 0, 1);
            // Writes from DB2 byte 28 on. The theory below passes four bytes and sets only the
            // second one, to its state12004 value.
            if (state12004.Length > 0) Plant.SetBytes("DB2", 28, state12004);
            // The read must come before the parse. Reset left AllReturns null, so without this
            // read SetDeviceState would have nothing to parse.
            CStaticClass.GetAllReturns();
            CParsePLCData.SetDeviceState();
        }

        // The calls the robot stand-in receives while action runs, as it logs them, without its order numbers
        private static string[] RobotCalls(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // The robot host logs from its own threads, so the log writer is synchronized.
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                action();
            }
            finally
            {
                // Restored in finally, so a failing action does not leave the console pointing at
                // this writer.
                Console.SetOut(console);
            }
            // Keeps only the create, append and complete lines. It rewrites "create order N ->" as
            // "create ->", so the expected arrays do not depend on the robot system's order
            // numbers.
            return log.ToString().Split('\n').Select(l => l.Trim())
                .Where(l => l.StartsWith("robot: create") || l.StartsWith("robot: append") || l.StartsWith("robot: complete"))
                .Select(l => Regex.Replace(l, @"create order \d+ ->", "create ->")).ToArray();
        }

        // Runs action while ZhiQianUrl points at a closed port: every call to the robot system fails. Under mono the
        // settings are read from the configuration that the configuration system keeps.
        private static void RobotDown(Action action)
        {
            // Reads the private configSystem field of ConfigurationManager and its non-public
            // Configuration. Changing the setting in place changes what AppSettings returns in
            // this process.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Configuration config = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
            KeyValueConfigurationElement setting = config.AppSettings.Settings["ZhiQianUrl"];
            string url = setting.Value;
            // Port 1 on the loopback address has no listener, so the connection is refused.
            setting.Value = "http://127.0.0.1:1/zhiqian/";
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so that later calls reach the robot host again.
                setting.Value = url;
            }
        }

        // Waits (up to 15 s) until the query gives 0
        private static bool Eventually(string countSql)
        {
            // WaitUntil runs the query every 50 ms and gives false once 15000 ms have passed.
            return Plant.WaitUntil(() => Single(countSql) == "0", 15000);
        }

        private static string Post(string json)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // Sends the JSON body to the report path under HttpServerPrefix and returns the
                // reply body.
                return client.UploadString(AppSettings.GetValue("HttpServerPrefix") + "report", json);
            }
        }

        [Fact]
        public void StartOrderSendsTheLowestWaitingCommandToThePlcAndMarksItSent()
        {
            // Kind 1, type 3 with only a start cell makes a move.
            Tasks(1, 3, 18001, 9999, "911:02-01-01");   // a move out of cell 02-01-01: robot pick (4), then put (5)
            int pick = Step(911, 4), put = Step(911, 5);
            // Called without arguments, it leaves the DB2 bytes from 28 on at zero.
            RobotOnline();

            new CControl().StartOrder();

            // DB1 of 11001: message 1, step, command 4, device 11001, the words p2,p3,p1,p5,p6,p4 = 1,1,2,0,1,1
            Assert.Equal(new[] { 1, pick >> 8, pick & 255, 4, 42, 249, 0, 1, 0, 1, 0, 2, 0, 0, 0, 1, 0, 1 }, Plant.ReadBytes("DB1", 0, 18));
            // Status 1, send flag 1, send count 1. The put step stays at 0 because only the lowest
            // waiting step is sent.
            Assert.Equal("1 1 1", Single("select concat(F_Status,' ',F_SendFlag,' ',F_SendCount) from T_Monitor_Task where F_MonitorIndex=" + pick));
            Assert.Equal("0", Single("select F_Status from T_Monitor_Task where F_MonitorIndex=" + put));
            // The robot device 11001 is now locked by the pick step.
            Assert.Equal(pick + " 1911", Single("select concat(F_LockedState,' ',F_ManTaskReserve) from T_Base_Device where F_DeviceIndex=11001"));
            Assert.Equal("1", Single("select FSTATUS from T_Manage_Task where FID=911"));
            Assert.Equal(0, FrmMain.taskId);   // a move is no robot order
        }

        /// <summary>
        /// In each case nothing reaches DB1, the pick stays at status 0 with the reason in
        /// F_ErrorCode, and the lock on 11001 is left as it was.
        /// </summary>
        [Theory]
        [InlineData("H12004", 0, 0, 0, "12004设备逻辑无物！")]   // a lone must-have term on an empty device
        [InlineData(null, 1, 0, 0, "12004设备逻辑有物！")]       // as split: ;I12004;N12004;
        [InlineData(null, 0, 1, 0, "12004设备不空闲！")]
        [InlineData(null, 0, 0, 77, "")]                        // the robot is locked by another command
        public void ACommandWhoseAdvanceCheckFailsIsHeldWithItsReason(string aheadDetect, int haveGoods12004, int state12004, int lockedBy, string reason)
        {
            Tasks(1, 3, 18001, 9999, "912:02-01-01");
            int pick = Step(912, 4);
            // Only the first case replaces the split's check terms. The other cases keep the terms
            // the split wrote.
            if (aheadDetect != null) DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_AheadDetect='" + aheadDetect + "' where F_MonitorIndex=" + pick);
            DbHelperSQL.ExecuteSql("update T_Base_Device set F_HaveGoods=" + haveGoods12004 + " where F_DeviceIndex=12004");
            // lockedBy 0 leaves the robot free, so in those cases only the goods flag or the state
            // byte blocks the send.
            DbHelperSQL.ExecuteSql("update T_Base_Device set F_LockedState=" + lockedBy + " where F_DeviceIndex=11001");
            RobotOnline(0, state12004, 0, 0);

            new CControl().StartOrder();

            // An all-zero DB1 shows that no command was written.
            Assert.Equal(new int[18], Plant.ReadBytes("DB1", 0, 18));
            Assert.Equal("0 " + reason, Single("select concat(F_Status,' ',F_ErrorCode) from T_Monitor_Task where F_MonitorIndex=" + pick));
            Assert.Equal(lockedBy.ToString(), Single("select F_LockedState from T_Base_Device where F_DeviceIndex=11001"));
        }

        [Fact]
        public void OutboundTasksBecomeRobotOrdersOfFiveAndTheReportsCompleteThem()
        {
            // Kind 2 (auto tasks, FrmAutoCommand): their completion reports nothing to the WMS
            Tasks(2, 2, 18001, 9999, "931:01-01-01", "932:01-01-02", "933:01-02-01", "934:01-02-02", "935:01-03-01", "936:01-03-02");

            // Six kind-2 outbound tasks give an order of five that is then completed, and a sixth
            // box that opens a new order with appendflag False. taskId has moved on to that second
            // order, so the first order is t - 1.
            string[] calls = RobotCalls(() => new CControl().StartOrder());

            int t = FrmMain.taskId;
            Assert.NotEqual(0, t);
            Assert.Equal(new[] {
                "robot: create -> task " + (t - 1) + ", appendflag True, boxes: B931 (FID 931) 01-01-01->12004",
                "robot: append to task " + (t - 1) + ", boxes: B932 (FID 932) 01-01-02->12004",
                "robot: append to task " + (t - 1) + ", boxes: B933 (FID 933) 01-02-01->12004",
                "robot: append to task " + (t - 1) + ", boxes: B934 (FID 934) 01-02-02->12004",
                "robot: append to task " + (t - 1) + ", boxes: B935 (FID 935) 01-03-01->12004",
                "robot: complete task " + (t - 1),
                "robot: create -> task " + t + ", appendflag False, boxes: B936 (FID 936) 01-03-02->12004" }, calls);
            Assert.Equal("1 2 2 2 2 1", Single("select group_concat(FSTATUS order by FID separator ' ') from T_Manage_Task"));
            // All six pick steps reach status 2.
            Assert.Equal("2 2 2 2 2 2", Single("select group_concat(F_Status order by F_ManageTaskIndex separator ' ') from T_Monitor_Task where F_DeviceCommandIndex=4"));
            // No put step has been touched.
            Assert.Equal("0", Single("select count(*) from T_Monitor_Task where F_DeviceCommandIndex=5 and F_Status<>0"));

            // Starting the listener lets the robot host's reports reach the program. Those reports
            // complete the steps and then the manage tasks.
            HttpServer.start();

            Assert.True(Eventually("select count(*) from T_Monitor_Task"), "the robot's reports did not complete the commands");
            Assert.True(Eventually("select count(*) from T_Manage_Task"));
        }

        [Fact]
        public void OrdersTheRobotSystemDidNotTakeAreSentAgain()
        {
            // A count of 10 means more inbound boxes are announced.
            DbHelperSQL.ExecuteSql("update T_InTask_QTY set `count`=10");
            Tasks(2, 2, 18001, 9999, "971:01-01-01", "972:01-01-02");
            Tasks(1, 1, 9999, 18001, "973:02-01-01");
            // The steps of the stacking machine 9999 are removed, so each inbound box now waits at
            // 12004.
            DbHelperSQL.ExecuteSql("delete from T_Monitor_Task where F_DeviceIndex=9999");
            string robotUp = "select group_concat(concat(FSTATUS,'/',F_Status) order by FID separator ' ') from T_Manage_Task, T_Monitor_Task where FID=F_ManageTaskIndex and F_DeviceCommandIndex=4";

            // Every call fails while the robot is down. Afterwards each manage task and each pick
            // step are still at 0/0, so the next call sends them all again.
            RobotDown(() => new CControl().StartOrder());
            Assert.Equal("0/0 0/0 0/0", Single(robotUp));
            string[] calls = RobotCalls(() => new CControl().StartOrder());

            int t = FrmMain.taskId;
            // The two outbound boxes form one completed order. The inbound box then opens a new
            // order with appendflag True.
            Assert.Equal(new[] {
                "robot: create -> task " + (t - 1) + ", appendflag True, boxes: B971 (FID 971) 01-01-01->12004",
                "robot: append to task " + (t - 1) + ", boxes: B972 (FID 972) 01-01-02->12004",
                "robot: complete task " + (t - 1),
                "robot: create -> task " + t + ", appendflag True, boxes: B973 (FID 973) 12004->02-01-01" }, calls);

            // A count order that was not taken is not remembered as sent
            Plant.Reset();
            DbHelperSQL.ExecuteSql("update T_Warehouse set F_TASK_NO='INV1', F_TASK_TYPE='Inventory'");
            Tasks(1, 2, 18001, 9999, "974:01-01-01");
            DbHelperSQL.ExecuteSql("update T_Manage_Task set FMANAGEID='INV1'");
            // lastBatchFids is static, so a batch remembered from an earlier test would stop this
            // one from being sent.
            CControl_Model.lastBatchFids.Clear();
            RobotDown(() => new CControl().StartOrder());
            // The order that failed while the robot was down is sent exactly once when the robot
            // is back.
            Assert.Single(RobotCalls(() => new CControl().StartOrder()));
        }

        [Fact]
        public void AnInboundBoxAfterTheLastOneOpensANewOrder()
        {
            DbHelperSQL.ExecuteSql("update T_InTask_QTY set `count`=10");
            Tasks(1, 1, 9999, 18001, "981:01-01-01", "982:01-01-02");
            DbHelperSQL.ExecuteSql("delete from T_Monitor_Task where F_DeviceIndex=9999");
            new CControl().StartOrder();
            int t = FrmMain.taskId;
            // With the count at 0, box 983 fills order t, which is then completed. Box 984 opens
            // order t + 1 with appendflag False, where the test below, with a count of 10, gets
            // True.
            DbHelperSQL.ExecuteSql("update T_InTask_QTY set `count`=0");   // the WMS announces no more boxes
            Tasks(1, 1, 9999, 18001, "983:01-02-01", "984:01-02-02");
            DbHelperSQL.ExecuteSql("delete from T_Monitor_Task where F_DeviceIndex=9999");

            string[] calls = RobotCalls(() => new CControl().StartOrder());

            Assert.Equal(new[] {
                "robot: append to task " + t + ", boxes: B983 (FID 983) 12004->01-02-01",
                "robot: complete task " + t,
                "robot: create -> task " + (t + 1) + ", appendflag False, boxes: B984 (FID 984) 12004->01-02-02" }, calls);
        }

        [Fact]
        public void AnInventoryBatchBecomesOneCountOrderSentOnce()
        {
            DbHelperSQL.ExecuteSql("update T_Warehouse set F_TASK_NO='INV1', F_TASK_TYPE='Inventory'");
            Tasks(1, 2, 18001, 9999, "961:01-01-01", "962:01-01-02");
            DbHelperSQL.ExecuteSql("update T_Manage_Task set FMANAGEID='INV1'");
            CControl_Model.lastBatchFids.Clear();

            // Two StartOrder calls give one create holding both boxes. The second call sends
            // nothing.
            string[] calls = RobotCalls(() => { new CControl().StartOrder(); new CControl().StartOrder(); });

            Assert.Single(calls);
            Assert.Matches(@"^robot: create -> task \d+, appendflag False, boxes: B961 \(FID 961\) 01-01-01->12004, B962 \(FID 962\) 01-01-02->12004$", calls[0]);
        }

        [Fact]
        public void InboundTasksGoToTheRobotFiveBoxesAnOrderAndTheReportsCompleteThem()
        {
            DbHelperSQL.ExecuteSql("update T_InTask_QTY set `count`=10");   // more boxes announced
            Tasks(1, 1, 9999, 18001, "941:01-01-01", "942:01-01-02", "943:01-02-01", "944:01-02-02", "945:01-03-01", "946:01-03-02");
            // The stacking machine has passed each box to 12004: its finished step is gone
            DbHelperSQL.ExecuteSql("delete from T_Monitor_Task where F_DeviceIndex=9999");

            string[] calls = RobotCalls(() => new CControl().StartOrder());

            // The second order was the last one created, so t is the first order.
            int t = FrmMain.taskId - 1;
            Assert.Equal(new[] {
                "robot: create -> task " + t + ", appendflag True, boxes: B941 (FID 941) 12004->01-01-01",
                "robot: append to task " + t + ", boxes: B942 (FID 942) 12004->01-01-02",
                "robot: append to task " + t + ", boxes: B943 (FID 943) 12004->01-02-01",
                "robot: append to task " + t + ", boxes: B944 (FID 944) 12004->01-02-02",
                "robot: append to task " + t + ", boxes: B945 (FID 945) 12004->01-03-01",
                "robot: complete task " + t,
                "robot: create -> task " + (t + 1) + ", appendflag True, boxes: B946 (FID 946) 12004->01-03-02" }, calls);
            // taskCount counts the six boxes that were sent, not the two orders.
            Assert.Equal(6, FrmMain.taskCount);
            Assert.Equal("2 2 2 2 2 2", Single("select group_concat(F_Status order by F_ManageTaskIndex separator ' ') from T_Monitor_Task where F_DeviceCommandIndex=4"));

            HttpServer.start();

            Assert.True(Eventually("select count(*) from T_Monitor_Task"), "the robot's reports did not complete the commands");
            Assert.True(Eventually("select count(*) from T_Manage_Task"));
            // After the reports, each of the six boxes B941 to B946 is stored in an ST_CELL row.
            Assert.Equal("6", Single("select count(*) from ST_CELL where FPALLETBARCODE like 'B94%'"));
        }

        [Fact]
        public void HttpServerStartsOnceAndRefusesAReportItCannotPlace()
        {
            HttpServer.start();
            // A second start does not throw, and the listener stays up.
            HttpServer.start();
            Assert.True(HttpServer.IsListening);

            // A report for a task id with no manage task gets a reply starting with code "1".
            Assert.StartsWith("{\"code\":\"1\"", Post("{\"rgsTaskId\":4242,\"box\":\"B4242\",\"status\":\"done\"}"));
            Tasks(1, 3, 18001, 9999, "951:02-01-01");
            // A "failed" report for an existing task also gets code "1", and both steps of task
            // 951 are kept.
            Assert.StartsWith("{\"code\":\"1\"", Post("{\"rgsTaskId\":951,\"box\":\"B951\",\"status\":\"failed\"}"));
            Assert.Equal("2", Single("select count(*) from T_Monitor_Task where F_ManageTaskIndex=951"));

            HttpServer.close();
            // After close, IsListening is false.
            Assert.False(HttpServer.IsListening);
        }
    }
}
