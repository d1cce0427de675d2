/*
 * Holds static device index settings and drives background work with four System.Timers timers.
 * StartAll wires each timer to its handler and starts it: feedback collection, device state
 * polling and control run every 300 ms, and task disassembly runs every 500 ms. Elapsed is raised
 * on thread-pool threads, so ticks can overlap. Control and disassembly share one lock, and state
 * polling uses an interlocked flag. Each handler times itself and posts the elapsed milliseconds
 * and thread id to a label on the monitor form through RunOnUi.
 */
using System;
using System.Timers;
using System.Threading;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    public class CConfig
    {
        public static int Device_Rfid;
        public static int Device_Stacker;
        public static int Device_DStacker;
        public static int Device_Vision;
        public static int Device_Labeling;
        public static int Device_LableM;
        public static int Device_Pick;
        public static int Device_PickM;
        public static int Device_ScanCode;
        public static int Device_Out;

        public static int WMSType = 1;
        public static string WMSServiceUrl = "http://203.0.113.10:17004/client/wms/services/WMSWebService?wsdl";
        public static void LoadConfig()
        {
            // Fixed device indexes; Device_Labeling, Device_Pick and Device_ScanCode are not
            // assigned here and keep their default of 0.
            Device_Rfid = 12002;
            Device_Stacker = 9999;
            Device_DStacker = 12030;
            Device_Vision = 0;
            Device_LableM = 0;
            Device_PickM = 0;
            Device_Out = 12001;
        }

        /// <summary>
        /// Shared by controlTimedEvent and disTaskTimedEvent, so ordering, PLC request handling and
        /// task disassembly do not overlap between these two handlers.
        /// </summary>
        private static object thisLock = new object();

        /// <summary>
        /// 定时器1控制获得所有反馈
        /// </summary>
        private static System.Timers.Timer getAllReturnTimer = new System.Timers.Timer();

        /// <summary>
        /// 获得状态定时器
        /// </summary>
        private static System.Timers.Timer getStateTimer = new System.Timers.Timer();
        /// <summary>
        /// 控制定时器
        /// </summary>
        private static System.Timers.Timer controlTimer = new System.Timers.Timer();

        /// <summary>
        /// 拆解任务计时器
        /// </summary>
        private static System.Timers.Timer disTaskTimer = new System.Timers.Timer();
        /// <summary>
        /// 开启功能
        /// </summary>
        public static void StartAll()
        {
            // Each call adds another Elapsed subscription, so calling StartAll twice runs every
            // handler twice per tick.
            getAllReturnTimer.Interval = 300;
            getAllReturnTimer.Elapsed += new ElapsedEventHandler(AllReturnsOnTimedEvent);//获得所有反馈定时器
            getAllReturnTimer.Enabled = true;
            getAllReturnTimer.Start();

            getStateTimer.Interval = 300;
            getStateTimer.Elapsed += new ElapsedEventHandler(GetStateOnTimedEvent);
            getStateTimer.Enabled = true;
            getStateTimer.Start();

            controlTimer.Interval = 300;
            controlTimer.Elapsed += new ElapsedEventHandler(controlTimedEvent);//控制定时器
            controlTimer.Enabled = true;
            controlTimer.Start();

            disTaskTimer.Interval = 500;
            disTaskTimer.Elapsed += new ElapsedEventHandler(disTaskTimedEvent);//拆解任务定时器
            disTaskTimer.Enabled = true;
            disTaskTimer.Start();
        }
        /// <summary>
        /// 关闭功能
        /// </summary>
        public static void StopAll()
        {
            // Stop prevents further ticks but does not wait for a handler already running, and the
            // subscriptions stay attached.
            getAllReturnTimer.Stop();
            getStateTimer.Stop();
            controlTimer.Stop();
            disTaskTimer.Stop();
        }

        /// <summary>
        /// 获得所有反馈
        /// </summary>
        private static void AllReturnsOnTimedEvent(Object source,ElapsedEventArgs e)
        {
                DateTime tmpTime = DateTime.Now;
                    // Collection is skipped while CStaticClass.GetAllReturnFlag is set; the timing
                    // label updates either way.
                    if (!CStaticClass.GetAllReturnFlag)
                    {
                        CStaticClass.GetAllReturns();
                    }
                    string label12Text = "GetAllReturn300:" + (DateTime.Now - tmpTime).TotalMilliseconds + "|" + Thread.CurrentThread.ManagedThreadId;
                    FrmControlMonitor.FormInstance.RunOnUi(() => FrmControlMonitor.FormInstance.label12.Text = label12Text);
        }
        /// <summary>
        /// 用于判断线程是否正在获取状态
        /// </summary>

        static int isGetStateRun = 0;
        /// <summary>
        /// 获得状态
        /// </summary>
        private static void GetStateOnTimedEvent(Object source,ElapsedEventArgs e)
        {
            DateTime tmpTime = DateTime.Now;

                // Polling runs only while CStaticClass.Order is true; the label below updates
                // regardless.
                if (CStaticClass.Order)
                {
                    // Skips the tick while the previous state poll is still running. The flag is
                    // tested and set in one step, so two ticks cannot both pass.
                    if (Interlocked.CompareExchange(ref isGetStateRun, 1, 0) == 0)
                    {
                        CGetState getstate = new CGetState();
                        getstate.GetDeviceState();
                        getstate.RefreshControlMonitor(0);
                        // Clearing the flag lets the next tick start a new poll.
                        isGetStateRun = 0;
                    }
                }
            try
            {
                string label82Text = "nGetState300:" + (DateTime.Now - tmpTime).TotalMilliseconds + "|" + Thread.CurrentThread.ManagedThreadId;
                FrmControlMonitor.FormInstance.RunOnUi(() => FrmControlMonitor.FormInstance.label82.Text = label82Text);
            }
            catch (Exception etx)
            {
            }
        }
        /// <summary>
        /// 控制定时
        /// </summary>
        private static void controlTimedEvent(Object source, ElapsedEventArgs e)
        {
                DateTime tmpTime = DateTime.Now;
                    // Control work runs only while CStaticClass.Order is true.
                    if (CStaticClass.Order)
                    {
                        string tmpID = DateTime.Now.Second.ToString() + "-" + DateTime.Now.Millisecond.ToString();

                        lock (thisLock)
                        {
                            CControl contl = new CControl();
                            contl.StartOrder();
                        }
                        // The lock is released between StartOrder and DealwithPLCAsk, so a
                        // disassembly tick may take it in between.
                        lock (thisLock)
                        {
                            CListenPLCAsk listenPLC = new CListenPLCAsk();
                            listenPLC.DealwithPLCAsk();
                        }
                    }
                // A failure while posting the label is caught and ignored here, so it does not
                // leave this handler.
                try
                {
                    string label63Text = "Control300:" + (DateTime.Now - tmpTime).TotalMilliseconds + "|" + Thread.CurrentThread.ManagedThreadId;
                    FrmControlMonitor.FormInstance.RunOnUi(() => FrmControlMonitor.FormInstance.label63.Text = label63Text);
                }
                catch (Exception etx)
                {
                }
        }
        
        /// <summary>
        /// 拆解任务定时
        /// </summary>
        private static void disTaskTimedEvent(Object source, ElapsedEventArgs e)
        {
                DateTime tmpTime = DateTime.Now;
                    // Disassembly runs only while CStaticClass.Order is true, under the same lock
                    // as the control handler.
                    if (CStaticClass.Order)
                    {
                        int myResult = 0;
                        lock (thisLock)
                        {
                            myResult = CDisassembleTask.MyTaskIntoSteps();
                        }
                    }
                string label79Text = "Disassemble900:" + (DateTime.Now - tmpTime).TotalMilliseconds + "|" + Thread.CurrentThread.ManagedThreadId;//GetCurrentThreadId就是Thread.CurrentThread.GetHashCode(),ManagedThreadId更简单
                FrmControlMonitor.FormInstance.RunOnUi(() => FrmControlMonitor.FormInstance.label79.Text = label79Text);
        }
    }   
}
