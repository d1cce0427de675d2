/*
 * Hosts the main window of the scheduling program. Construction loads shared configuration and
 * device data, docks the monitor, task list, error and help panes, and then requires a modal
 * login. The command switch items start the background work in a fixed order: reconnect, read
 * current values, start configured threads, start data parsing, start the HTTP server. Turning the
 * switch off reverses most of this. On Load a TCP listener starts, and each accepted connection
 * gets a thread that reads one XML request, answers it from the database or the WMS calls, and
 * closes. Closing the window kills the process.
 */
using DotNetSAPI;
using Microsoft.VisualBasic;
using GARVOZA.Common;
using GARVOZA.DataService;
using GARVOZA.DBUtility;
using GARVOZA.Model;
using GARVOZA.MdsAPI;
using GARVOZA.MdsAPI.WMS;
using GARVOZA.ZhiQianAPI;
using GARVOZA.OPCClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;
using MdsAPI = GARVOZA.MdsAPI;

namespace GARVOZA.WCS
{
    public class FrmMain : Form
    {
        private const int AW_HOR_POSITIVE = 1;

        private const int AW_HOR_NEGATIVE = 2;

        private const int AW_VER_POSITIVE = 4;

        private const int AW_VER_NEGATIVE = 8;

        private const int AW_CENTER = 16;

        private const int AW_HIDE = 65536;

        private const int AW_ACTIVE = 131072;

        private const int AW_SLIDE = 262144;

        private const int AW_BLEND = 524288;

        /// <summary>
        /// Backing field for FormInstance. The constructor sets it, the getter lazily creates it,
        /// and Dispose clears it.
        /// </summary>
        private static FrmMain _formInstance;

        public MenuStrip menuStrip1;

        private ToolStripMenuItem MMMonitorControl;

        private ToolStripMenuItem MITurnOn;

        private ToolStripMenuItem MITurnOff;

        private ToolStripMenuItem MMTaskManage;

        private ToolStripMenuItem MIAltMonitor;

        private ToolStripMenuItem MIAltManange;

        private ToolStripSeparator toolStripSeparator1;

        private ToolStripMenuItem MIHandShow;

        private ToolStripMenuItem MIManageShow;

        private ToolStripMenuItem MIClearTask;

        private ToolStripMenuItem MMDarketManage;

        private ToolStripMenuItem DeviceStatusSearchMenuItem;

        private ToolStripMenuItem MISeeDarket;

        private ToolStripMenuItem MIDarketFileSet;

        private ToolStripMenuItem MMHelp;

        private ToolStripMenuItem MIHelp;

        private ToolStripMenuItem MIAbout;

        private ToolStripMenuItem MMUserManage;

        private ToolStripMenuItem MIUserInfoManage;

        private ToolStripMenuItem MIAltPassword;

        private ToolStripMenuItem MMSystemSet;

        private ToolStripMenuItem MIDeviceState;

        private ToolStripMenuItem MIRouteInfo;

        private ToolStripMenuItem MIMonitorConnectInfo;

        private ToolStripMenuItem DataBackUpMenuItem;

        private ToolStripMenuItem MonitorDataBackUpMenuItem;

        private ToolStripMenuItem BakDarketMenuItem;

        private ToolStripMenuItem MMExitSystem;

        public DockPanel dockPanel1;

        private SpeechVoiceSpeakFlags SpFlags = SpeechVoiceSpeakFlags.SVSFlagsAsync;

        public SpVoice Voice = new SpVoice();

        private CControl cc = new CControl();

        private CListenPLCAsk cplc = new CListenPLCAsk();

        public NotifyIcon notifyIcon1;

        private IContainer components = null;

        private SaveFileDialog saveFileDialog1;

        private ToolStripMenuItem 海柔测试ToolStripMenuItem;
        private ToolStripMenuItem 接口恢复ToolStripMenuItem;

        /// <summary>
        /// Returns the single shared main form, creating one on first use. Because the constructor
        /// also assigns the field, a form built with new becomes the shared instance too. After
        /// Dispose clears the field, the next read builds a fresh form.
        /// </summary>
        public static FrmMain FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmMain();
                }
                return _formInstance;
            }
            set
            {
                _formInstance = value;
            }
        }

        [DllImport("user32")]
        private static extern bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);

        /// <summary>
        /// Builds the whole main window before any user is logged in. The static loaders run first,
        /// then the docked panes are created, and only then does the login dialog appear.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
            _formInstance = this;

            // Shared lookups are populated here through static services, before any docked form is
            // created.
            CCarryConvert.NeatenDarkCasket();
            IOControlService.AddIOControlStatus();

            BaseDeviceService.AddDeviceErrors();
            CConfig.LoadConfig();  
            BaseDeviceService.AddDeviceInfo();
            // Caches one device record in a shared static, where other code can read it without
            // querying again.
            CStaticClass.devinfo28 = BaseDeviceService.GetDeviceInfo(65534);

            // The control monitor pane fills the dock panel. The task list, error and help panes
            // dock to the bottom; the error and help panes auto-hide, and none of the three shows
            // a close button.
            FrmControlMonitor.FormInstance.Show(dockPanel1);
            FrmControlMonitor.FormInstance.DockTo(dockPanel1, DockStyle.Fill);
            FrmTaskList frmTaskList = new FrmTaskList();
            frmTaskList.Show(dockPanel1);
            frmTaskList.DockTo(dockPanel1, DockStyle.Bottom);
            frmTaskList.DockState = DockState.DockBottom;
            // The task list takes 0.28 of the panel height when it slides out.
            frmTaskList.AutoHidePortion = 0.28;
            frmTaskList.CloseButton = false;
            FrmErrorMessage frmErrorMessage = new FrmErrorMessage();
            frmErrorMessage.Show(dockPanel1);
            frmErrorMessage.DockTo(dockPanel1, DockStyle.Bottom);
            frmErrorMessage.DockState = DockState.DockBottomAutoHide;
            frmErrorMessage.CloseButton = false;
            FrmHelp frmHelp = new FrmHelp();
            frmHelp.Show(dockPanel1);
            frmHelp.DockTo(dockPanel1, DockStyle.Bottom);
            frmHelp.DockState = DockState.DockBottomAutoHide;
            frmHelp.CloseButton = false;

            // Login is modal and happens inside the constructor. If it does not return OK, the
            // constructor returns at once, so the login is not logged and the double-buffering
            // setup below is skipped. The caller decides what happens next.
            if (FrmLogin.FormInstance.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            
            CCarryConvert.WriteDarkCasket("Login", "UserID：" + CStaticClass.UserID + "的操作日志", "成功登录系统", "", "");
            // Double buffering and user painting are switched on only after a successful login.
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }

        /// <summary>
        /// The socket listener starts when the form first loads, not in the constructor. It
        /// therefore begins only after login has completed.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            SocketService();
        }

        /// <summary>
        /// Turns on automatic command execution. The first block sets the menu states and shared
        /// flag. The sequence that follows must stay in this order: reconnect, fetch current
        /// values, start the configured threads, start the data parser, then the HTTP server.
        /// </summary>
        private void MITurnOn_Click(object sender, EventArgs e)
        {
            try
            {
                MMDarketManage.Enabled = true;
                MMUserManage.Enabled = true;
                MIUserInfoManage.Enabled = true;
                // Shared flag that MITurnOff_Click clears again.
                CStaticClass.Order = true;
                MITurnOff.Enabled = true;
                MITurnOn.Enabled = false;
                MITurnOff.Checked = false;
                MITurnOn.Checked = true;
                //重连
                CStaticClass.ReConnect();

                MMDarketManage.Checked = true;
                MMUserManage.Checked = false;
                MIUserInfoManage.Checked = false;
                Text = "华通自动化物流监控调度系统--【正在执行自动命令！】";
                // Clears the monitor's status indicator. The flag argument is false.
                FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "", false);

                GARVOZA.Common.LogUtil.WriteLog("", "打开命令开关-获取opc数据");
                //2.初始化OPC断点
                CStaticClass.GetAllReturns();
                //3.启动线程
                CConfig.StartAll();
                GARVOZA.Common.LogUtil.WriteLog("", "打开命令开关-启动opcAllReturns数据解析");
                CParsePLCData.StartListen();

                //4.  启动智千Api接口
                HttpServer.start();
            }
            catch (System.Exception ex)
            {
                // Any exception in the start sequence only shows a message; the OK/Cancel result
                // is not used. Steps that completed before the failure, including the menu states
                // set above, stay in effect.
                MessageBox.Show(":" + ex.Message, "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Stops automatic execution after confirmation. The HTTP server is closed first, then the
        /// configured threads and the data parser are stopped. Menu states changed by
        /// MITurnOn_Click other than the two switch items are left as they are.
        /// </summary>
        private void MITurnOff_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("您确认要“关闭命令开关”吗？如果“关闭命令开关”将导致调度计算机与所有设备通讯中断！", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
            {
                return;
            }
            CStaticClass.Order = false;
            
            MITurnOff.Enabled = false;
            MITurnOn.Enabled = true;
            MITurnOn.Checked = false;
            MITurnOff.Checked = true;

            HttpServer.close();

            Text = "华通自动化物流监控调度系统";
            CConfig.StopAll();
            CParsePLCData.EndListen();
        }

        private void MIAltMonitor_Click(object sender, EventArgs e)
        {
            FrmModifyMonitor.FormInstance.ShowDialog();
        }

        private void MIAltManange_Click(object sender, EventArgs e)
        {
            FrmModifyManage.FormInstance.ShowDialog();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            FrmHandCommand.FormInstance.ShowDialog();
        }

        private void MIManageShow_Click(object sender, EventArgs e)
        {
            FrmAutoCommand.FormInstance.ShowDialog();
        }

        private void MIdp_Click(object sender, EventArgs e)
        {
            FrmStackerCache.FormInstance.ShowDialog();
        }

        /// <summary>
        /// Wipes all task state after a Yes answer. Every warehouse row is reset to FREE with its
        /// task fields blanked, then both task tables are emptied. These are three separate
        /// statements.
        /// </summary>
        private void MIClearTask_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("是否清除调度系统收到的任务信息？", "警告", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                //清库存表的内容
                DbHelperSQL.ExecuteSql("update t_warehouse set f_task_no='',f_task_type='',f_task_status='FREE',f_equip_type='',F_IO_WH_SORT_CODE='',F_LASTBOX_REACH_FLAG=0");
                //清计算机任务管理表的内容
                DbHelperSQL.ExecuteSql("delete t_manage_task");
                //清分配任务表的内容
                DbHelperSQL.ExecuteSql("delete t_monitor_task");
            }
        }

        private void MISeeDarket_Click(object sender, EventArgs e)
        {
            FrmBrowseDarkCasket.FormInstance.ShowDialog();
        }

        private void MIAbout_Click(object sender, EventArgs e)
        {
            new FrmAboutBox().ShowDialog();
        }

        /// <summary>
        /// Close raises FormClosing, which asks for its own confirmation before the process ends.
        /// </summary>
        private void MMExitSystem_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("真的要退出系统？", "提示", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (dialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                this.Close();
            }
        }

        //设备故障/状态查询
        private void DeviceStatusSearchMenuItem_Click(object sender, EventArgs e)
        {
            FrmDeviceErrorLog.FormInstance.ShowDialog();
        }

        private void MIDeviceState_Click(object sender, EventArgs e)
        {
            FrmDeviceInfoEdit.FormInstance.ShowDialog();
        }

        /// <summary>
        /// Backs up the scheduling database to a file the user picks. The suggested name is the
        /// current time as 14 digits followed by DBBak. E:\ is used as the starting folder only
        /// when it exists.
        /// </summary>
        private void MonitorDataBackUpMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                String sqlPath;
                String path = @"E:\";
                this.saveFileDialog1.Title = "备份调度系统数据库...";
                this.saveFileDialog1.FileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "DBBak";
                this.saveFileDialog1.Filter = "所有文件(*.*)|*.*";
                if (Directory.Exists(path))
                {
                    saveFileDialog1.InitialDirectory = path;
                }
                this.saveFileDialog1.RestoreDirectory = true;
                this.saveFileDialog1.CheckPathExists = true;
                this.saveFileDialog1.OverwritePrompt = true;
                if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    sqlPath = this.saveFileDialog1.FileName.ToString();
                    //根据保存路径备份数据库
                    String sqlcmd = String.Format(@"Backup database WELVETRA_WCS to disk = '{0}'",
                                                               sqlPath.Replace("'", "''"));
                    DbHelperSQL.ExecuteSql(sqlcmd);
                    if (File.Exists(sqlPath))
                    {
                        MessageBox.Show("数据库备份成功!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("数据库备份失败!", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }

        /// <summary>
        /// Brings the window back from the tray. Toggling TopMost pulls it in front of other
        /// windows without leaving it pinned on top, and then it is maximized.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TopMost = true;
            this.Visible = true;
            TopMost = false;
            WindowState = FormWindowState.Maximized;
        }

        private void notifyIcon1_BalloonTipShown(object sender, EventArgs e)
        {
            try
            {
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// On OK, stops the data parser, logs the exit and kills the process outright. The kill
        /// means no further shutdown code runs. Cancel keeps the window open.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show("您确认要退出华通自动化物流监控调度系统吗？", "操作提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                CParsePLCData.EndListen();
                CCarryConvert.WriteDarkCasket("Login", "UserID：" + CStaticClass.UserID + "的操作日志", "退出系统", "", "");
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                e.Cancel = true;
            }
        }


        #region  服务器
        /// <summary>
        /// One IPv4 TCP listening socket shared by the whole process. It is bound once in
        /// SocketService.
        /// </summary>
        static Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        public static int taskId = 0;
        public static int taskCount = 0;
        /// <summary>
        /// Reads the listen address and port from AppSettings and binds the shared socket with a
        /// backlog of 10. It then starts the accept loop on a new thread. That thread is not marked
        /// as background and never exits on its own.
        /// </summary>
        private void SocketService()
        {
            string ip = AppSettings.GetValue("AndroidIP");
            int port = int.Parse(AppSettings.GetValue("Port"));
            IPAddress ips = IPAddress.Parse(ip);

            socket.Bind(new IPEndPoint(ips, port)); //绑定 IP 地址：端口
            socket.Listen(10);
            Thread myThread = new Thread(ListenClientConnect);
            myThread.Start();
        }
        /// <summary>
        /// Blocks on Accept forever and hands each connection to its own ReceiveMessage thread.
        /// Connections are therefore served in parallel, with no limit on the number of threads.
        /// </summary>
        static void ListenClientConnect()
        {
            while (true)
            {
                Socket clientSocket = socket.Accept();
                Console.WriteLine(clientSocket.Connected);
                Thread receiveThread = new Thread(ReceiveMessage);
                Console.WriteLine(clientSocket.Connected);
                receiveThread.Start(clientSocket);
            }
        }
        /// <summary>
        /// 把从客户端接收的消息打印到服务端控制台
        /// </summary>
        /// <param name="clientSocket"></param>
        static void ReceiveMessage(object clientSocket)
        {
            Socket myClientSocket = (Socket)clientSocket;
            // Each connection's thread reads into its own buffer.
            byte[] result = new byte[1024];
            while (true)
            {
                try
                {
                    if (myClientSocket.Connected == true && myClientSocket != null)
                    {
                        //获取从客户端发来的数据
                        int receiveNumber = myClientSocket.Receive(result);
                        // Zero bytes means the client closed its side, so the socket is closed
                        // without a reply.
                        if (receiveNumber == 0)
                        {
                            myClientSocket.Close();
                            return;
                        }
                        Console.WriteLine("{0} {1}", myClientSocket.RemoteEndPoint, Encoding.UTF8.GetString(result, 0, receiveNumber));
                        //客户端发过来的数据
                        string request = Encoding.UTF8.GetString(result, 0, receiveNumber);
                        XmlDocument xmlroot = new XmlDocument();
                        // With no resolver, loading the request never fetches external resources
                        // that the XML refers to.
                        xmlroot.XmlResolver = null;
                        xmlroot.LoadXml(request);
                        // Expected shape: a DataFromZD root holding one Method element and any
                        // number of BoxsCodes and GoodsCodes elements. If the root or Method is
                        // missing, the null dereference is caught below.
                        XmlNode xmlnode = xmlroot.SelectSingleNode("DataFromZD");
                        string method = xmlnode.SelectSingleNode("Method").InnerText;//方法名
                        XmlNodeList xmllist_lpns = xmlnode.SelectNodes("BoxsCodes");
                        string lpns = string.Empty;
                        foreach (XmlNode xmlnode_lpn in xmllist_lpns)
                        {
                            lpns = lpns + xmlnode_lpn.InnerText + ",";//所有货箱条码
                        }
                        // The joined codes are cut into 12-character pieces, and the last piece is
                        // dropped. For one code "AAAAAAAAAAAA", the joined text "AAAAAAAAAAAA,"
                        // splits into "AAAAAAAAAAAA" and ",". Dropping the "," leaves just the
                        // code. With no BoxsCodes the split yields one empty string, which is
                        // kept, so lpns stays empty.
                        string[] lpn = Regex.Split(lpns, @"(?<=\G.{12})");//调度所有货箱条码
                        if (lpn.Length > 1)
                        {
                            Array.Resize(ref lpn, lpn.Length - 1);
                        }
                        lpns = string.Empty;
                        foreach (string lpnss in lpn)
                        {
                            lpns = lpns + lpnss + ",";
                        }
                        lpns = lpns.TrimEnd(',');
                        XmlNodeList xmllist_wowatinfos = xmlnode.SelectNodes("GoodsCodes");
                        string skus = string.Empty;
                        foreach (XmlNode xmlnode_wowatinfo in xmllist_wowatinfos)
                        {
                            skus = skus + xmlnode_wowatinfo.InnerText + ",";//所有物料条码
                        }
                        // Same cutting as for box codes, but in 22-character pieces.
                        string[] sku = Regex.Split(skus, @"(?<=\G.{22})");
                        if (sku.Length > 1)
                        {
                            Array.Resize(ref sku, sku.Length - 1);
                        }
                        skus = string.Empty;
                        foreach (string skuss in sku)
                        {
                            skus = skus + skuss + ",";
                        }
                        skus = skus.TrimEnd(',');
                        //当前的任务
                        DataView taskview = DbHelperSQL.Query("select F_TASK_NO,F_TASK_TYPE,F_EQUIP_TYPE from T_WareHouse").Tables[0].DefaultView;
                        string returnStr = string.Empty;
                        // Each case leaves its reply in returnStr. An unknown method leaves it
                        // empty, so an empty reply is sent.
                        switch (method)
                        {
                            case "boxsin"://入库
                                // Asks WMS for a storage location for the boxes. The response text
                                // is deserialized before the success flag is checked, so an
                                // unparseable response throws in both branches.
                                bool p1 = new MdsAPI.WMS.getInStackLocation().Notify(taskview[0]["F_TASK_NO"].ToString(), lpns, "", out returnStr);
                                getInStackLocation.DATA data1 = new MdsAPI.Base().DeSerialize<getInStackLocation.DATA>(returnStr);
                                if (p1)
                                {
                                    // On success a move task is created to the returned location.
                                    // The reply is then overwritten with LOC_NO, so CreateMove's
                                    // own output is not sent back.
                                    new GARVOZA.DataService.ManageTaskService().CreateMove(taskview[0]["F_TASK_NO"].ToString(), "1", "12001", data1.LOC_NO, lpns, out returnStr);

                                    returnStr = data1.LOC_NO;
                                }
                                else
                                {
                                    returnStr = data1.ERROR_INFO;
                                }
                                break;
                            case "goodsin"://移库
                                // Check call with type "02" and both code lists. The client gets
                                // "true" on success, or WMS's ERROR_INFO.
                                bool p2 = new MdsAPI.WMS.getInOutCheckInfo().Notify(taskview[0]["F_TASK_NO"].ToString(), "02", "", lpns, skus, out returnStr);
                                getInOutCheckInfo.DATA data2 = new MdsAPI.Base().DeSerialize<getInOutCheckInfo.DATA>(returnStr);
                                if (p2)
                                {
                                    returnStr = "true";
                                }
                                else
                                {
                                    returnStr = data2.ERROR_INFO;
                                }
                                break;
                            case "outdetail"://出库申请
                                // Check call with type "01" and box codes only. On success,
                                // OUT_MODE "1" replies "true", "2" replies "back", and "3" replies
                                // the REPICK_ARRAY text. Any other OUT_MODE leaves the raw WMS
                                // response as the reply. A failed call replies "false".
                                bool p3 = new MdsAPI.WMS.getInOutCheckInfo().Notify(taskview[0]["F_TASK_NO"].ToString(), "01", string.Empty, lpns, string.Empty, out returnStr);
                                if (p3)
                                {
                                    getInOutCheckInfo.DATA data4 = new MdsAPI.Base().DeSerialize<getInOutCheckInfo.DATA>(returnStr);
                                    if (data4.OUT_MODE.Equals("1"))
                                    {
                                        returnStr = "true";
                                    }
                                    else if (data4.OUT_MODE.Equals("2"))
                                    {
                                        returnStr = "back";
                                    }
                                    else if (data4.OUT_MODE.Equals("3"))
                                    {
                                        returnStr = data4.REPICK_ARRAY;
                                    }
                                }
                                else
                                {
                                    returnStr = "false";
                                }
                                break;
                            case "gettask"://当前的任务
                                // Replies with the task number from the first T_WareHouse row. An
                                // empty table throws, and the connection is closed without a
                                // reply.
                                DataView taskview1 = DbHelperSQL.Query("select * from t_warehouse").Tables[0].DefaultView;
                                returnStr = taskview1[0]["f_task_no"].ToString();
                                break;
                            case "login"://登录验证
                                // The chunked BoxsCodes value is matched against f_password, with
                                // quotes doubled for the SQL literal. Any matching user row gives
                                // "true"; otherwise the reply is "false".
                                object obj = DbHelperSQL.GetSingle("select * from t_base_users where f_password='" + lpns.Replace("'", "''") + "'");
                                if (obj != null)
                                {
                                    returnStr = "true";
                                }
                                else
                                {
                                    returnStr = "false";
                                }
                                break;
                        }
                        //向客户端发送数据
                        byte[] returnData = Encoding.UTF8.GetBytes(returnStr);
                        // The reply is sent as UTF-8 in one call, and the socket is closed
                        // straight after.
                        myClientSocket.Send(returnData, returnData.Length, SocketFlags.None);
                        //关闭
                        myClientSocket.Close();
                        return;
                    }
                }
                catch (System.Exception ex)
                {
                    //如果连接过程中出错就打印错误信息
                    Console.WriteLine(ex.Message);
                    // Shutdown and close end the connection after any failure in parsing, database
                    // or WMS calls, or sending.
                    myClientSocket.Shutdown(SocketShutdown.Both);
                    myClientSocket.Close();
                    return;
                }
            }
        }

        #endregion

        private void 海柔测试ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TEST1.FormInstance.ShowDialog();
        }

        private void 接口恢复ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmInterfaceRestart.FormInstance.ShowDialog();
        }

        /// <summary>
        /// Also kills the process, so the window's closing always ends the program.
        /// </summary>
        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Process.GetCurrentProcess().Kill();
        }

        private void MIHandShow_Click(object sender, EventArgs e)
        {
            FrmHandCommand.FormInstance.ShowDialog();
        }

        /// <summary>
        /// Disposes designer components and then clears the shared instance, so FormInstance
        /// creates a new form if read again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
            _formInstance = null;
        }

        /// <summary>
        /// Builds the menu bar, dock panel skin, tray icon and form properties, and wires the event
        /// handlers. The Help, User and System Settings top menus start hidden, so the database
        /// backup item is unreachable until that menu is shown. The form starts maximized as an MDI
        /// container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin2 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin2 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient5 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient9 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient10 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient6 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient11 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient12 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient13 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient7 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient14 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient15 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MMMonitorControl = new System.Windows.Forms.ToolStripMenuItem();
            this.MITurnOn = new System.Windows.Forms.ToolStripMenuItem();
            this.MITurnOff = new System.Windows.Forms.ToolStripMenuItem();
            this.MMTaskManage = new System.Windows.Forms.ToolStripMenuItem();
            this.MIAltMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.MIAltManange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.MIHandShow = new System.Windows.Forms.ToolStripMenuItem();
            this.MIManageShow = new System.Windows.Forms.ToolStripMenuItem();
            this.MIClearTask = new System.Windows.Forms.ToolStripMenuItem();
            this.海柔测试ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.接口恢复ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MMDarketManage = new System.Windows.Forms.ToolStripMenuItem();
            this.DeviceStatusSearchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MISeeDarket = new System.Windows.Forms.ToolStripMenuItem();
            this.MIDarketFileSet = new System.Windows.Forms.ToolStripMenuItem();
            this.MMHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.MIHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.MIAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.MMUserManage = new System.Windows.Forms.ToolStripMenuItem();
            this.MIUserInfoManage = new System.Windows.Forms.ToolStripMenuItem();
            this.MIAltPassword = new System.Windows.Forms.ToolStripMenuItem();
            this.MMSystemSet = new System.Windows.Forms.ToolStripMenuItem();
            this.MIDeviceState = new System.Windows.Forms.ToolStripMenuItem();
            this.MIRouteInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.MIMonitorConnectInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.DataBackUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MonitorDataBackUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BakDarketMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MMExitSystem = new System.Windows.Forms.ToolStripMenuItem();
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MMMonitorControl,
            this.MMTaskManage,
            this.MMDarketManage,
            this.MMHelp,
            this.MMUserManage,
            this.MMSystemSet,
            this.MMExitSystem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(5, 1, 0, 1);
            this.menuStrip1.Size = new System.Drawing.Size(1049, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MMMonitorControl
            // 
            this.MMMonitorControl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MITurnOn,
            this.MITurnOff});
            this.MMMonitorControl.Name = "MMMonitorControl";
            this.MMMonitorControl.Size = new System.Drawing.Size(68, 22);
            this.MMMonitorControl.Text = "调度控制";
            // 
            // MITurnOn
            // 
            this.MITurnOn.Name = "MITurnOn";
            this.MITurnOn.Size = new System.Drawing.Size(148, 22);
            this.MITurnOn.Text = "打开命令开关";
            this.MITurnOn.Click += new System.EventHandler(this.MITurnOn_Click);
            // 
            // MITurnOff
            // 
            this.MITurnOff.Name = "MITurnOff";
            this.MITurnOff.Size = new System.Drawing.Size(148, 22);
            this.MITurnOff.Text = "关闭命令开关";
            this.MITurnOff.Click += new System.EventHandler(this.MITurnOff_Click);
            // 
            // MMTaskManage
            // 
            this.MMTaskManage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIAltMonitor,
            this.MIAltManange,
            this.toolStripSeparator1,
            this.MIHandShow,
            this.MIManageShow,
            this.MIClearTask,
            this.海柔测试ToolStripMenuItem,
            this.接口恢复ToolStripMenuItem});
            this.MMTaskManage.Name = "MMTaskManage";
            this.MMTaskManage.Size = new System.Drawing.Size(68, 22);
            this.MMTaskManage.Text = "任务管理";
            // 
            // MIAltMonitor
            // 
            this.MIAltMonitor.Name = "MIAltMonitor";
            this.MIAltMonitor.Size = new System.Drawing.Size(180, 22);
            this.MIAltMonitor.Text = "设备指令队列管理";
            this.MIAltMonitor.Click += new System.EventHandler(this.MIAltMonitor_Click);
            // 
            // MIAltManange
            // 
            this.MIAltManange.Name = "MIAltManange";
            this.MIAltManange.Size = new System.Drawing.Size(180, 22);
            this.MIAltManange.Text = "调度任务管理";
            this.MIAltManange.Click += new System.EventHandler(this.MIAltManange_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // MIHandShow
            // 
            this.MIHandShow.Name = "MIHandShow";
            this.MIHandShow.Size = new System.Drawing.Size(180, 22);
            this.MIHandShow.Text = "下达手工任务";
            this.MIHandShow.Click += new System.EventHandler(this.MIHandShow_Click);
            // 
            // MIManageShow
            // 
            this.MIManageShow.Name = "MIManageShow";
            this.MIManageShow.Size = new System.Drawing.Size(180, 22);
            this.MIManageShow.Text = "下达自动任务";
            this.MIManageShow.Click += new System.EventHandler(this.MIManageShow_Click);
            // 
            // MIClearTask
            // 
            this.MIClearTask.Name = "MIClearTask";
            this.MIClearTask.Size = new System.Drawing.Size(180, 22);
            this.MIClearTask.Text = "清除任务";
            this.MIClearTask.Click += new System.EventHandler(this.MIClearTask_Click);
            // 
            // 海柔测试ToolStripMenuItem
            // 
            this.海柔测试ToolStripMenuItem.Name = "海柔测试ToolStripMenuItem";
            this.海柔测试ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.海柔测试ToolStripMenuItem.Text = "智千测试";
            this.海柔测试ToolStripMenuItem.Click += new System.EventHandler(this.海柔测试ToolStripMenuItem_Click);
            // 
            // 接口恢复ToolStripMenuItem
            // 
            this.接口恢复ToolStripMenuItem.Name = "接口恢复ToolStripMenuItem";
            this.接口恢复ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.接口恢复ToolStripMenuItem.Text = "接口恢复";
            this.接口恢复ToolStripMenuItem.Click += new System.EventHandler(this.接口恢复ToolStripMenuItem_Click);
            // 
            // MMDarketManage
            // 
            this.MMDarketManage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DeviceStatusSearchMenuItem,
            this.MISeeDarket,
            this.MIDarketFileSet});
            this.MMDarketManage.Name = "MMDarketManage";
            this.MMDarketManage.Size = new System.Drawing.Size(68, 22);
            this.MMDarketManage.Text = "数据查询";
            // 
            // DeviceStatusSearchMenuItem
            // 
            this.DeviceStatusSearchMenuItem.Name = "DeviceStatusSearchMenuItem";
            this.DeviceStatusSearchMenuItem.Size = new System.Drawing.Size(172, 22);
            this.DeviceStatusSearchMenuItem.Text = "查询设备报警记录";
            this.DeviceStatusSearchMenuItem.Click += new System.EventHandler(this.DeviceStatusSearchMenuItem_Click);
            // 
            // MISeeDarket
            // 
            this.MISeeDarket.Name = "MISeeDarket";
            this.MISeeDarket.Size = new System.Drawing.Size(172, 22);
            this.MISeeDarket.Text = "浏览黑匣子文件";
            this.MISeeDarket.Click += new System.EventHandler(this.MISeeDarket_Click);
            // 
            // MIDarketFileSet
            // 
            this.MIDarketFileSet.BackColor = System.Drawing.SystemColors.Control;
            this.MIDarketFileSet.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MIDarketFileSet.Name = "MIDarketFileSet";
            this.MIDarketFileSet.Size = new System.Drawing.Size(172, 22);
            this.MIDarketFileSet.Text = "文件设置";
            this.MIDarketFileSet.Visible = false;
            // 
            // MMHelp
            // 
            this.MMHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIHelp,
            this.MIAbout});
            this.MMHelp.Name = "MMHelp";
            this.MMHelp.Size = new System.Drawing.Size(44, 22);
            this.MMHelp.Text = "帮助";
            this.MMHelp.Visible = false;
            // 
            // MIHelp
            // 
            this.MIHelp.Name = "MIHelp";
            this.MIHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.MIHelp.ShowShortcutKeys = false;
            this.MIHelp.Size = new System.Drawing.Size(116, 22);
            this.MIHelp.Text = "帮助内容";
            // 
            // MIAbout
            // 
            this.MIAbout.Name = "MIAbout";
            this.MIAbout.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.MIAbout.ShowShortcutKeys = false;
            this.MIAbout.Size = new System.Drawing.Size(116, 22);
            this.MIAbout.Text = "关于";
            this.MIAbout.Click += new System.EventHandler(this.MIAbout_Click);
            // 
            // MMUserManage
            // 
            this.MMUserManage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIUserInfoManage,
            this.MIAltPassword});
            this.MMUserManage.Name = "MMUserManage";
            this.MMUserManage.Size = new System.Drawing.Size(68, 22);
            this.MMUserManage.Text = "用户管理";
            this.MMUserManage.Visible = false;
            // 
            // MIUserInfoManage
            // 
            this.MIUserInfoManage.Name = "MIUserInfoManage";
            this.MIUserInfoManage.Size = new System.Drawing.Size(172, 22);
            this.MIUserInfoManage.Text = "用户及权限管理";
            // 
            // MIAltPassword
            // 
            this.MIAltPassword.Name = "MIAltPassword";
            this.MIAltPassword.Size = new System.Drawing.Size(172, 22);
            this.MIAltPassword.Text = "当前用户密码修改";
            // 
            // MMSystemSet
            // 
            this.MMSystemSet.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIDeviceState,
            this.MIRouteInfo,
            this.MIMonitorConnectInfo,
            this.DataBackUpMenuItem});
            this.MMSystemSet.Name = "MMSystemSet";
            this.MMSystemSet.Size = new System.Drawing.Size(68, 22);
            this.MMSystemSet.Text = "系统设置";
            this.MMSystemSet.Visible = false;
            // 
            // MIDeviceState
            // 
            this.MIDeviceState.Name = "MIDeviceState";
            this.MIDeviceState.Size = new System.Drawing.Size(160, 22);
            this.MIDeviceState.Text = "设备状态";
            this.MIDeviceState.Click += new System.EventHandler(this.MIDeviceState_Click);
            // 
            // MIRouteInfo
            // 
            this.MIRouteInfo.Name = "MIRouteInfo";
            this.MIRouteInfo.Size = new System.Drawing.Size(160, 22);
            this.MIRouteInfo.Text = "路径信息";
            // 
            // MIMonitorConnectInfo
            // 
            this.MIMonitorConnectInfo.Name = "MIMonitorConnectInfo";
            this.MIMonitorConnectInfo.Size = new System.Drawing.Size(160, 22);
            this.MIMonitorConnectInfo.Text = "调度数据库连接";
            // 
            // DataBackUpMenuItem
            // 
            this.DataBackUpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MonitorDataBackUpMenuItem,
            this.BakDarketMenuItem});
            this.DataBackUpMenuItem.Name = "DataBackUpMenuItem";
            this.DataBackUpMenuItem.Size = new System.Drawing.Size(160, 22);
            this.DataBackUpMenuItem.Text = "数据备份";
            // 
            // MonitorDataBackUpMenuItem
            // 
            this.MonitorDataBackUpMenuItem.Name = "MonitorDataBackUpMenuItem";
            this.MonitorDataBackUpMenuItem.Size = new System.Drawing.Size(184, 22);
            this.MonitorDataBackUpMenuItem.Text = "备份调度系统数据库";
            this.MonitorDataBackUpMenuItem.Click += new System.EventHandler(this.MonitorDataBackUpMenuItem_Click);
            // 
            // BakDarketMenuItem
            // 
            this.BakDarketMenuItem.Name = "BakDarketMenuItem";
            this.BakDarketMenuItem.Size = new System.Drawing.Size(184, 22);
            this.BakDarketMenuItem.Text = "备份黑匣子文件";
            this.BakDarketMenuItem.Visible = false;
            // 
            // MMExitSystem
            // 
            this.MMExitSystem.Name = "MMExitSystem";
            this.MMExitSystem.Size = new System.Drawing.Size(68, 22);
            this.MMExitSystem.Text = "退出系统";
            this.MMExitSystem.Click += new System.EventHandler(this.MMExitSystem_Click);
            // 
            // dockPanel1
            // 
            this.dockPanel1.ActiveAutoHideContent = null;
            this.dockPanel1.AllowEndUserDocking = false;
            this.dockPanel1.AllowEndUserNestedDocking = false;
            this.dockPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel1.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanel1.DockBottomPortion = 0.37D;
            this.dockPanel1.DockRightPortion = 0.2D;
            this.dockPanel1.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanel1.Location = new System.Drawing.Point(0, 24);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.ShowDocumentIcon = true;
            this.dockPanel1.Size = new System.Drawing.Size(1049, 582);
            dockPanelGradient5.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient5.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin2.DockStripGradient = dockPanelGradient5;
            tabGradient9.EndColor = System.Drawing.SystemColors.Control;
            tabGradient9.StartColor = System.Drawing.SystemColors.Control;
            tabGradient9.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin2.TabGradient = tabGradient9;
            autoHideStripSkin2.TextFont = new System.Drawing.Font("宋体", 9F);
            dockPanelSkin2.AutoHideStripSkin = autoHideStripSkin2;
            tabGradient10.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient10.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient10.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient3.ActiveTabGradient = tabGradient10;
            dockPanelGradient6.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient6.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient3.DockStripGradient = dockPanelGradient6;
            tabGradient11.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient11.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient11.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient3.InactiveTabGradient = tabGradient11;
            dockPaneStripSkin2.DocumentGradient = dockPaneStripGradient3;
            dockPaneStripSkin2.TextFont = new System.Drawing.Font("宋体", 9F);
            tabGradient12.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient12.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient12.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient12.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient2.ActiveCaptionGradient = tabGradient12;
            tabGradient13.EndColor = System.Drawing.SystemColors.Control;
            tabGradient13.StartColor = System.Drawing.SystemColors.Control;
            tabGradient13.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.ActiveTabGradient = tabGradient13;
            dockPanelGradient7.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient7.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient2.DockStripGradient = dockPanelGradient7;
            tabGradient14.EndColor = System.Drawing.SystemColors.InactiveCaption;
            tabGradient14.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient14.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient14.TextColor = System.Drawing.SystemColors.InactiveCaptionText;
            dockPaneStripToolWindowGradient2.InactiveCaptionGradient = tabGradient14;
            tabGradient15.EndColor = System.Drawing.Color.Transparent;
            tabGradient15.StartColor = System.Drawing.Color.Transparent;
            tabGradient15.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient2.InactiveTabGradient = tabGradient15;
            dockPaneStripSkin2.ToolWindowGradient = dockPaneStripToolWindowGradient2;
            dockPanelSkin2.DockPaneStripSkin = dockPaneStripSkin2;
            this.dockPanel1.Theme = new DockTheme(dockPanelSkin2);
            this.dockPanel1.TabIndex = 6;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipTitle = "警告";
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "华通自动化物流监控调度系统";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.BalloonTipShown += new System.EventHandler(this.notifyIcon1_BalloonTipShown);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1049, 606);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "华通自动化物流监控调度系统";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
