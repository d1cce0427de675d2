/*
 * These tests start the program's own main window once per run and share it through lazy values,
 * so every test uses the same FrmMain and its login result. The main window's constructor blocks
 * in a modal login on the test thread, so a background driver thread types the passwords into that
 * login. Message boxes are answered through Answers, and WithBoxes returns the texts they showed.
 * The handheld tests send one XML message at a time over TCP to the service that FrmMain_Load
 * starts. Plant.Reset runs both when each test is constructed and when it is disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GARVOZA.DBUtility;
using GARVOZA.MdsAPI.WMS;
using Xunit;
using static GARVOZA.WCS.Tests.Plant;

namespace GARVOZA.WCS.Tests
{
    /// <summary>Start-up and login, the command switch, 清除任务 and the handheld service on FrmMain.</summary>
    [Collection("db")]
    public class StartupTests : IDisposable
    {
        /// <summary>
        /// Reset runs both here and in Dispose, so each test starts and ends from the same reset
        /// state, whatever the test order.
        /// </summary>
        public StartupTests()
        {
            Plant.Reset();
        }

        public void Dispose()
        {
            Plant.Reset();
        }

        private class Started
        {
            public FrmMain Main;
            public string WrongPasswordBox;
            public bool LoginOpenAfterWrong;
        }

        // The main window, made once per run as the program makes it; its constructor shows the login, which a
        // driver thread answers with a wrong password first, then with admin/123.
        private static readonly Lazy<Started> started = new Lazy<Started>(() =>
        {
            Plant.Load();
            CStaticClass.UserID = "";
            // Made before the driver starts, so the driver thread can poll this same instance's
            // Visible flag.
            FrmLogin login = new FrmLogin();    // the FrmLogin.FormInstance the constructor shows
            Started s = new Started();
            Thread driver = new Thread(() =>
            {
                // Waits up to 20 s, because the FrmMain constructor on the calling thread must
                // reach the point where it shows the login.
                WaitUntil(() => login.Visible, 20000);
                using (Answers box = new Answers(DialogResult.OK))
                {
                    Enter(login, "wrong");
                    WaitUntil(() => box.Texts.Length == 1 && !box.Open, 15000);
                    s.WrongPasswordBox = box.Texts.FirstOrDefault();
                }
                // Read after the refusal box has closed and before the right password is typed, so
                // it shows whether the login stayed open after the refusal.
                s.LoginOpenAfterWrong = login.Visible;
                Enter(login, "123");
            }) { IsBackground = true };
            driver.Start();
            // Returns only after the login closes, which happens when the driver's second Enter
            // succeeds.
            s.Main = new FrmMain();
            driver.Join();
            return s;
        });

        // FrmMain_Load starts the handheld service; its socket binds once per process.
        private static readonly Lazy<bool> handheld = new Lazy<bool>(() =>
        {
            // Calls the private handler with the main window as sender; the Lazy makes sure both
            // handheld tests share a single start of the service.
            Call(started.Value.Main, "FrmMain_Load", started.Value.Main, EventArgs.Empty);
            return true;
        });

        [Fact]
        public void LoginRefusesAWrongPasswordThenOpensTheMainWindow()
        {
            Started s = started.Value;

            Assert.Equal("用户名或密码错误！", s.WrongPasswordBox);
            Assert.True(s.LoginOpenAfterWrong);
            Assert.Equal("admin", CStaticClass.UserID);
            Assert.Equal(DialogResult.OK, FrmLogin.FormInstance.DialogResult);
            Assert.Same(s.Main, FrmMain.FormInstance);
            // The caches and the docked windows are there
            Assert.NotNull(CStaticClass.devinfo28);
            object[] docked = s.Main.dockPanel1.Contents.Cast<object>().ToArray();
            Assert.Contains(FrmControlMonitor.FormInstance, docked);
            // The names are sorted, so the order in which the windows were docked does not affect
            // the comparison.
            Assert.Equal(new[] { "FrmControlMonitor", "FrmErrorMessage", "FrmHelp", "FrmTaskList" }, docked.Select(c => c.GetType().Name).OrderBy(n => n));
            Assert.False(CStaticClass.Order);
        }

        [Fact]
        public void MainEndsWhenTheLoginIsNotOk()
        {
            FrmMain main = started.Value.Main;
            FrmLogin login = FrmLogin.FormInstance;
            // Program.Main is shown a login that has already been cancelled; the finally block
            // restores the real instance for the other tests.
            FrmLogin.FormInstance = new FrmLogin { DialogResult = DialogResult.Cancel };
            try
            {
                // Application.Run would not come back: a thread, so a fault fails instead of hanging the run
                Exception error = null;
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        // A null target makes Call invoke the static Main, found by its full type
                        // name in FrmMain's assembly.
                        Call(null, typeof(FrmMain).Assembly.GetType("GARVOZA.WCS.Program"), "Main");
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                }) { IsBackground = true };
                thread.Start();
                // Join returns false after 10 s, and that turns a Main that entered the message
                // loop into a failure.
                Assert.True(thread.Join(10000), "Program.Main ran the main window although the login was cancelled");
                Assert.Null(error);
                // The main window is still the one made at start-up, so Main created no other
                // FrmMain.
                Assert.Same(main, FrmMain.FormInstance);
            }
            finally
            {
                FrmLogin.FormInstance = login;
            }
        }

        [Fact]
        public void CommandSwitchStartsAndStopsTheEngine()
        {
            FrmMain main = started.Value.Main;
            string[] boxes;
            try
            {
                // Switching on is expected to show no box at all.
                Assert.Empty(WithBoxes(DialogResult.OK, () => Call(main, "MITurnOn_Click", main, EventArgs.Empty)));
                Assert.True(CStaticClass.Order);
                Assert.True(HttpServer.IsListening);
                // Timer 4 splits a waiting manage task
                DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,FCONTROLTASKTYPE,FSTARTDEVICE,FSTARTCELL,FENDDEVICE,FENDCELL,FSTACK,FLANEWAY,FPALLETBARCODE,FBEGTIME)"
                    + " values(971,1,1,9999,'-',18001,'01-02-01',11001,18001,'B971',now())");
                // Polls for up to 10 s, since the split happens on a timer rather than inside the
                // click handler.
                Assert.True(WaitUntil(() => Count("select count(*) from T_Monitor_Task where F_ManageTaskIndex=971") > 0, 10000), "the waiting manage task was not split");

                // Cancel leaves it running
                Assert.Single(WithBoxes(DialogResult.Cancel, () => Call(main, "MITurnOff_Click", main, EventArgs.Empty)));
                // When the confirmation is answered with Cancel, both the command flag and the
                // HTTP listener stay on.
                Assert.True(CStaticClass.Order);
                Assert.True(HttpServer.IsListening);
            }
            finally
            {
                // Kept in finally so the engine is switched off even when an assertion above
                // fails; the box texts are checked afterwards.
                boxes = WithBoxes(DialogResult.OK, () => Call(main, "MITurnOff_Click", main, EventArgs.Empty));
            }
            Assert.Equal("您确认要“关闭命令开关”吗？如果“关闭命令开关”将导致调度计算机与所有设备通讯中断！", Assert.Single(boxes));
            Assert.False(CStaticClass.Order);
            Assert.False(HttpServer.IsListening);
            // Timer 1 reads the PLC whatever Order is; stopped, it reads no more
            Thread.Sleep(400);
            // Both values are cleared after a 400 ms pause; if AllReturns is still null a second
            // later, no PLC read filled it in that time.
            CStaticClass.GetAllReturnFlag = false;
            CStaticClass.AllReturns = null;
            Thread.Sleep(1000);
            Assert.Null(CStaticClass.AllReturns);
        }

        [Fact]
        public void ClearTaskEmptiesTheTaskTablesOnlyOnYes()
        {
            FrmMain main = started.Value.Main;
            DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,FCONTROLTASKTYPE,FSTARTDEVICE,FENDDEVICE,FENDCELL,FPALLETBARCODE,FBEGTIME)"
                + " values(972,1,1,9999,18001,'01-02-01','B972',now())");
            DbHelperSQL.ExecuteSql("insert into T_Monitor_Task(F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_Status) values(972,1,97201,9999,6,0)");
            // Marks the warehouse row busy, so the test can see whether clearing resets it.
            DbHelperSQL.ExecuteSql("update T_WareHouse set F_TASK_NO='W972',F_TASK_TYPE='1',F_TASK_STATUS='BUSY',F_LASTBOX_REACH_FLAG=1");
            // Joins both row counts and the warehouse fields into one string; before clearing it
            // reads "1 1 W9721BUSY1".
            string state = "select concat((select count(*) from T_Manage_Task),' ',(select count(*) from T_Monitor_Task),' ',"
                + "(select concat(F_TASK_NO,F_TASK_TYPE,F_TASK_STATUS,F_LASTBOX_REACH_FLAG) from T_WareHouse))";

            // A No answer shows one box and leaves the counts and the warehouse fields unchanged.
            Assert.Single(WithBoxes(DialogResult.No, () => Call(main, "MIClearTask_Click", main, EventArgs.Empty)));
            Assert.Equal("1 1 W9721BUSY1", Single(state));

            Assert.Equal("是否清除调度系统收到的任务信息？", Assert.Single(WithBoxes(DialogResult.Yes, () => Call(main, "MIClearTask_Click", main, EventArgs.Empty))));
            // After Yes, both tables are empty and the warehouse reads FREE with flag 0; the task
            // number and type add no characters.
            Assert.Equal("0 0 FREE0", Single(state));
        }

        [Fact]
        public void HandheldGetsTheTaskAndChecksPasswords()
        {
            // Forces FrmMain_Load to run once before any socket traffic.
            Assert.True(handheld.Value);
            DbHelperSQL.ExecuteSql("update T_WareHouse set F_TASK_NO='W973'");

            Assert.Equal("W973", Handheld("gettask"));
            Assert.Equal("true", Handheld("login", "123"));
            // A password containing a quote must be answered "false".
            Assert.Equal("false", Handheld("login", "12'3"));
        }

        [Fact]
        public void HandheldBoxesInAndChecksThemWithTheWms()
        {
            Assert.True(handheld.Value);
            DbHelperSQL.ExecuteSql("update T_WareHouse set F_TASK_NO='W974'");
            // 12-character box codes, new in every run (the WMS stand-in may outlive the run)
            string stamp = (DateTime.Now.Ticks / 10000 % 10000000000).ToString("0000000000");
            string held1 = "H1" + stamp, held2 = "H2" + stamp, unknown = "U1" + stamp;
            // The two codes are sent with no separator, and the task row is expected to store them
            // as held1,held2.
            string cell = Handheld("boxsin", held1 + held2);
            try
            {
                // The reply is expected to be a cell code of three two-digit groups.
                Assert.Matches(@"^\d\d-\d\d-\d\d$", cell);
                Assert.Equal("1 W974 12001 18001 " + cell + " " + held1 + "," + held2,
                    Single("select concat(F_ManageTaskKindIndex,' ',FMANAGEID,' ',FSTARTDEVICE,' ',FENDDEVICE,' ',FENDCELL,' ',FPALLETBARCODE) from T_Manage_Task"));
                // A box the WMS holds already: its error, no task
                Assert.Equal("箱 " + held1 + " 已在库位 " + cell, Handheld("boxsin", held1));
                Assert.Equal(1, Count("select count(*) from T_Manage_Task"));

                // The goods code is "G" followed by 21 ones, 22 characters in all.
                Assert.Equal("true", Handheld("goodsin", held1 + held2, "G".PadRight(22, '1')));
                Assert.Equal("未知箱码 " + unknown, Handheld("goodsin", held1 + unknown, "G".PadRight(22, '1')));
                Assert.Equal("true", Handheld("outdetail", held1 + held2));
                Assert.Equal("back", Handheld("outdetail", unknown));
                Assert.Equal(unknown, Handheld("outdetail", held1 + unknown));
                Assert.Equal("false", Handheld("outdetail", ""));
            }
            finally
            {
                // Runs in finally so the cell reserved by boxsin is freed even when an assertion
                // fails; the reply is discarded.
                new uploadStackIODet().Notify("W974", "01", cell, out _);   // the WMS frees the location again
            }
        }

        // One <DataFromZD> message to the handheld service, its reply
        private static string Handheld(string method, string boxes = null, string goods = null)
        {
            // Box codes are escaped for XML; goods codes are inserted as they are.
            string xml = "<DataFromZD><Method>" + method + "</Method>"
                + (boxes == null ? "" : "<BoxsCodes>" + System.Security.SecurityElement.Escape(boxes) + "</BoxsCodes>")
                + (goods == null ? "" : "<GoodsCodes>" + goods + "</GoodsCodes>") + "</DataFromZD>";
            // Host and port come from AppSettings; ReadToEnd returns only when the service closes
            // the connection, or throws once the 15 s receive timeout passes.
            using (TcpClient client = new TcpClient(AppSettings.GetValue("AndroidIP"), int.Parse(AppSettings.GetValue("Port"))))
            {
                client.ReceiveTimeout = 15000;
                byte[] bytes = Encoding.UTF8.GetBytes(xml);
                client.GetStream().Write(bytes, 0, bytes.Length);
                return new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd();
            }
        }

        private static int Count(string sql)
        {
            return Convert.ToInt32(DbHelperSQL.GetSingle(sql));
        }

        private static string Single(string sql)
        {
            // GetSingle returning null makes ToString throw, which fails the test.
            return DbHelperSQL.GetSingle(sql).ToString();
        }

        // Types the password into the login and clicks 登录, on the login's thread
        private static void Enter(FrmLogin login, string password)
        {
            // BeginInvoke queues the typing and the click on the login's UI thread and does not
            // wait for them, so the driver goes straight back to waiting.
            login.BeginInvoke(() =>
            {
                login.Controls["tbPassword"].Text = password;
                ((Button)login.Controls["btnOK"]).PerformClick();
            });
        }

        // Runs action on this thread, answering its boxes with result, then OK; the boxes' texts
        private static string[] WithBoxes(DialogResult result, Action action)
        {
            Answers boxes;
            // The variable is declared outside the using block so its Texts can still be read
            // after disposal, which is when the answering ends.
            using (boxes = new Answers(result))
            {
                action();
            }
            return boxes.Texts;
        }
    }
}
