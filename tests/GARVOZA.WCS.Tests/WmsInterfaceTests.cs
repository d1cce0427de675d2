using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GARVOZA.DataService;
using GARVOZA.DBUtility;
using GARVOZA.MdsAPI;
using GARVOZA.MdsAPI.WMS;
using Xunit;

namespace GARVOZA.WCS.Tests
{
    /// <summary>
    /// Device states into task progress and the reports to the WMS (CGetState.GetDeviceState), and the PLC asks
    /// answered with the WMS (CListenPLCAsk.DealwithPLCAsk), as the timers call them, on the test plant.
    /// </summary>
    [Collection("db")]
    public class WmsInterfaceTests : IDisposable
    {
        // WMS locations a test reserved; given back at the end, since the WMS stand-in lives for the whole run
        private readonly List<string> reserved = new List<string>();

        public WmsInterfaceTests()
        {
            Plant.Reset();
        }

        public void Dispose()
        {
            string reply;
            foreach (string cell in reserved)
            {
                new uploadStackIODet().Notify("T4", "01", cell, out reply);
            }
            Plant.Reset();
        }

        private static string Code()
        {
            return "T4" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static string Single(string sql, params SqlParameter[] parameters)
        {
            return Convert.ToString(DbHelperSQL.GetSingle(sql, parameters));
        }

        private static string Wms()
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(AppSettings.GetValue("WMSUrl"));
            }
        }

        private static int WmsExceptions()
        {
            return int.Parse(Regex.Match(Wms(), @"exceptions: (\d+)").Groups[1].Value);
        }

        // A location the WMS reserves for boxes (comma-separated)
        private string Reserve(string boxes)
        {
            string reply;
            Assert.True(new getInStackLocation().Notify("T4", boxes, "", out reply), reply);
            string cell = new Base().DeSerialize<getInStackLocation.DATA>(reply).LOC_NO;
            reserved.Add(cell);
            return cell;
        }

        // A manage task of kind 1 (WMS task) with one step on a device, F_NumParam4 = the step's next device
        private static void AddTask(int fid, int type, string startCell, string manageId, string boxes, int step, int device, int status, int next)
        {
            DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,FCONTROLTASKTYPE,FSTARTDEVICE,FSTARTCELL,FENDDEVICE,FENDCELL,FSTACK,FLANEWAY,FMANAGEID,FPALLETBARCODE,FIntoStepOK,FSTATUS,FBEGTIME)"
                + " values(" + fid + ",1," + type + ",18001,@start,9999,'-',11001,18001,@id,@boxes,'1',1,now())",
                new SqlParameter("@start", startCell), new SqlParameter("@id", manageId), new SqlParameter("@boxes", boxes));
            DbHelperSQL.ExecuteSql("insert into T_Monitor_Task(F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_DeviceIndex,F_DeviceCommandIndex,F_RouteID,F_Status,F_NumParam1,F_NumParam4,F_TxtParam)"
                + " values(" + step + "," + fid + ",1," + device + ",6,2," + status + "," + device + "," + next + ",@boxes)", new SqlParameter("@boxes", boxes));
        }

        // What a conveyor reports in its DB2 status bytes: state, then the task number big-endian
        private static void Report(int device, int state, int task)
        {
            Plant.SetBytes("DB2", BaseDeviceService.GetDeviceInfo(device).Dbw2Address, 0, state, task >> 8, task & 255);
        }

        // One tick of the signal-block timer and one of the state timer
        private static void Poll()
        {
            CStaticClass.GetAllReturns();
            new CGetState().GetDeviceState();
        }

        [Fact]
        public void AStartMovesTheCommandToRunning()
        {
            AddTask(901, 1, "-", Code(), Code(), 3001, 12004, 1, 11001);
            DbHelperSQL.ExecuteSql("update T_Base_Device set F_HaveGoods=1 where F_DeviceIndex=12004");
            Report(12004, 1, 3001);

            Poll();

            Assert.Equal("2 12004", Single("select concat(F_Status,' ',F_CurrentLocation) from T_Monitor_Task where F_MonitorIndex=3001"));
            Assert.Equal("12004", Single("select FCurrentLocation from T_Manage_Task where FID=901"));
            // 12004 is a lane gate: the goods have left it
            Assert.Equal("0 1", Single("select concat(F_HaveGoods,' ',F_RunState) from T_Base_Device where F_DeviceIndex=12004"));
        }

        [Fact]
        public void AFinishedLastStepReportsTheStackOutOfItsCellAndClosesTheTask()
        {
            string boxes = Code() + "," + Code(), manageId = Code();
            string cell = Reserve(boxes);
            DbHelperSQL.ExecuteSql("update ST_CELL set FCELLSTATUS=1,FPALLETBARCODE=@boxes where FCELLCODE=@cell",
                new SqlParameter("@boxes", boxes), new SqlParameter("@cell", cell));
            // Outbound from the cell; its last step carries the stack from 12004 to the RFID station
            AddTask(902, 2, cell, manageId, boxes, 3002, 12004, 2, 12002);
            Report(12004, 2, 3002);

            Poll();

            Assert.Contains(manageId + " 01 出 " + cell + ": " + boxes, Wms());
            Assert.Equal("0 -", Single("select concat(FCELLSTATUS,' ',FPALLETBARCODE) from ST_CELL where FCELLCODE=@cell", new SqlParameter("@cell", cell)));
            Assert.Equal("0 0", Single("select concat((select count(*) from T_Manage_Task),' ',(select count(*) from T_Monitor_Task))"));
            Assert.Equal(cell + " " + boxes, Single("select concat(SOURCE_CELL_CODE,' ',box_barcode) from IO_RFID where STATION_CODE='12002'"));
            Assert.Equal(2, Plant.ReadBytes("DB1", BaseDeviceService.GetDeviceInfo(12004).Dbw1Address, 1)[0]);   // acknowledged
        }

        [Fact]
        public void ARefusedReportKeepsTheStepAndStopsAfterTwoFailures()
        {
            // A cell the WMS does not know: it refuses the report
            AddTask(903, 2, "09-09-09", Code(), Code(), 3003, 12004, 2, 12002);
            Report(12004, 2, 3003);

            Poll();

            Assert.Equal("1 1", Single("select concat((select count(*) from T_Manage_Task),' ',(select count(*) from T_Monitor_Task))"));
            Assert.Equal("1", Single("select F_ErrorCount from T_Base_Device where F_DeviceIndex=12004"));
            Assert.Contains("接口：uploadStackIODet", FrmControlMonitor.FormInstance.GetObjectText("tsStatus"));

            Poll();
            Poll();

            // The second failure counts; from then on the device's completions are skipped
            Assert.Equal("2", Single("select F_ErrorCount from T_Base_Device where F_DeviceIndex=12004"));
            Assert.Equal("1", Single("select count(*) from T_Monitor_Task"));
        }

        [Fact]
        public void AFaultIsLoggedAndReportedOncePerTask()
        {
            MainFormWithoutLogin();
            AddTask(904, 1, "-", Code(), Code(), 3004, 12004, 1, 11001);
            Report(12004, 31, 3004);
            int exceptions = WmsExceptions();

            Poll();
            Poll();

            Assert.Equal("31", Single("select F_Status from T_Monitor_Task where F_MonitorIndex=3004"));
            // Conveyor fault 31 is error 10, 电机过载
            Assert.Equal("904 12004 10", Single("select group_concat(concat(F_ManageTaskNo,' ',F_DeviceIndex,' ',F_ErrorIndex)) from T_Base_Device_Error_Log"));
            Assert.Equal("3004", Single("select F_ErrorTaskNo from T_Base_Device where F_DeviceIndex=12004"));
            Assert.Equal("机器人取放点,12004电机过载", Single("select FERRORCODE from T_Manage_Task where FID=904"));
            Assert.Equal(exceptions + 1, WmsExceptions());
        }

        [Theory]
        [InlineData(false, "1/1/18001")]   // the WMS gives a location: a move into it
        [InlineData(true, "2/3/12001")]    // the WMS refuses (it holds box A already): a move to manual handling
        public void AFinishedStackIsMovedWhereTheWmsSaysAndReleased(bool held, string move)
        {
            string a = Code(), b = Code(), batch = Code();
            if (held) Reserve(a);
            DbHelperSQL.ExecuteSql("update T_WareHouse set F_TASK_NO=@batch,F_TASK_TYPE='In'", new SqlParameter("@batch", batch));
            DbHelperSQL.ExecuteSql("update T_Base_PLC_Ask set F_BarCode=@codes where F_DeviceIndex=12003", new SqlParameter("@codes", a + "|" + b + "|"));
            Plant.SetBytes("DB2", 24, 1, 3);   // 12003: stack finished (register set, stacker arm state 3)
            Plant.SetBytes("DB2", 44, 1);      // 9999's outlet photo-eye (9999.0)
            CStaticClass.GetAllReturns();

            new CListenPLCAsk().DealwithPLCAsk();

            Assert.Equal(move + " " + batch + " " + a + "," + b, Single("select group_concat(concat(F_ManageTaskKindIndex,'/',FCONTROLTASKTYPE,'/',FENDDEVICE,' ',FMANAGEID,' ',FPALLETBARCODE)) from T_Manage_Task where FSTARTDEVICE=9999"));
            Assert.Equal(0, Plant.ReadBytes("DB2", 24, 1)[0]);   // released
            Assert.Equal("", Single("select F_BarCode from T_Base_PLC_Ask where F_DeviceIndex=12003"));
            if (!held)
            {
                string cell = Single("select FENDCELL from T_Manage_Task");
                reserved.Add(cell);
                Assert.Contains(cell + " reserved task " + batch + ": " + a + "," + b, Wms());
            }
        }

        [Fact]
        public void TheRfidStationOpensAReadWindowUntilTheGoodsLeave()
        {
            string flags = "select concat(READ_FLAG,' ',HAVE_GOODS) from IO_RFID where STATION_CODE='12002'";
            Plant.SetBytes("DB2", 41, 64);   // 12002's photo-eye byte, bit 6: goods at the reader
            Parse();

            new CListenPLCAsk().DealwithPLCAsk();

            Assert.Equal("1 1", Single(flags));
            DateTime begin = DateTime.Parse(Single("select BEGIN_TIME from IO_RFID where STATION_CODE='12002'"));
            Assert.InRange((DateTime.Now - begin).TotalSeconds, 0, 10);

            // 4 s later the 3 s read window is over; the goods are still there
            DbHelperSQL.ExecuteSql("update IO_RFID set BEGIN_TIME=@t where STATION_CODE='12002'", new SqlParameter("@t", DateTime.Now.AddSeconds(-4).ToString()));
            new CListenPLCAsk().DealwithPLCAsk();
            Assert.Equal("0 1", Single(flags));

            Plant.SetBytes("DB2", 41, 0);
            Parse();
            new CListenPLCAsk().DealwithPLCAsk();
            Assert.Equal("0 0", Single(flags));
        }

        [Fact]
        public void WmsRepliesWithoutDataStillGiveAnErrorText()
        {
            string reply;
            Assert.False(new getInStackLocation().Notify("T4", "", "", out reply));   // no boxes: refused
            getInStackLocation.DATA refused = new Base().DeSerialize<getInStackLocation.DATA>(reply);
            Assert.Equal("没有箱码", refused.ERROR_INFO);
            Assert.True(string.IsNullOrEmpty(refused.LOC_NO));
            Assert.Equal("WMS无应答", new Base().DeSerialize<getInOutCheckInfo.DATA>("").ERROR_INFO);
            Assert.Equal("Unable to connect", new Base().DeSerialize<getInStackLocation.DATA>("Unable to connect").ERROR_INFO);
        }

        // One pass of the PLC parse thread (fills MDevice.SplitByte_0..7 from the signal block)
        private static void Parse()
        {
            CStaticClass.GetAllReturns();
            CParsePLCData.SetDeviceState();
        }

        // ActionError shows a balloon on FrmMain's tray icon: the main form as at start-up, its login cancelled
        private static FrmMain main;
        private static void MainFormWithoutLogin()
        {
            if (main != null) return;
            FrmLogin login = new FrmLogin();
            login.Shown += (s, e) => login.DialogResult = DialogResult.Cancel;
            main = new FrmMain();
        }
    }
}
