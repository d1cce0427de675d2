using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GARVOZA.DataService;
using GARVOZA.DBUtility;
using MySqlConnector;

namespace GARVOZA.WCS.Tests
{
    /// <summary>
    /// The shared test plant: db/plant.sql in WELVETRA_WCS, the program's start-up caches, and the stand-ins of
    /// stubs/Hosts (PLC, WMS, robot system) started once in this process on the App.config addresses.
    /// A test class calls Reset() before each test; the WMS stand-in keeps its locations for the whole run.
    /// </summary>
    public static class Plant
    {
        private static readonly object Sync = new object();
        private static bool loaded;

        /// <summary>Once per run: starts the stand-ins, loads plant.sql and the caches.</summary>
        public static void Load()
        {
            lock (Sync)
            {
                if (loaded) return;
                Start(() => Hosts.PlcHost.Start(int.Parse(AppSettings.GetValue("PlcAddress").Split(':')[1])));
                Start(() => Hosts.WmsHost.Start(AppSettings.GetValue("WMSUrl")));
                Start(() => Hosts.RobotHost.Start(AppSettings.GetValue("ZhiQianUrl"), AppSettings.GetValue("HttpServerPrefix")));
                RunPlantSql();
                LoadCaches();
                loaded = true;
            }
        }

        /// <summary>
        /// Back to the plant state: plant.sql again (empties the task tables, the error log and DEVICE_MONITOR, unlocks
        /// the devices, restores routes, T_WareHouse, T_Base_PLC_Ask, IO_RFID and ST_CELL, drops rows tests added),
        /// the caches reloaded, all PLC bytes 0 and no signal block read yet.
        /// </summary>
        public static void Reset()
        {
            Load();
            RunPlantSql();
            LoadCaches();
            SetBytes("DB1", 0, new int[1024]);
            SetBytes("DB2", 0, new int[1024]);
            CStaticClass.AllReturns = null;
            CStaticClass.GetAllReturnFlag = false;
        }

        /// <summary>Sets bytes of the PLC stand-in's DB1 or DB2 from address on.</summary>
        public static void SetBytes(string block, int address, params int[] values)
        {
            string reply = Plc("WRITE " + block + " " + address + " " + string.Join(" ", values));
            if (reply != "OK") throw new InvalidOperationException("PLC stand-in: " + reply);
        }

        /// <summary>Bytes of the PLC stand-in's DB1 or DB2.</summary>
        public static int[] ReadBytes(string block, int address, int count)
        {
            return Plc("READ " + block + " " + address + " " + count).Split(' ').Select(int.Parse).ToArray();
        }

        // One request line to the PLC stand-in, its reply line.
        private static string Plc(string line)
        {
            string[] address = AppSettings.GetValue("PlcAddress").Split(':');
            using (TcpClient client = new TcpClient(address[0], int.Parse(address[1])))
            {
                new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\n" }.WriteLine(line);
                return new StreamReader(client.GetStream(), Encoding.ASCII).ReadLine();
            }
        }

        private static void Start(Action start)
        {
            try
            {
                start();
            }
            catch (Exception)
            {
                // The port is served already (the Hosts program, or another test run): use that one.
            }
        }

        private static void RunPlantSql()
        {
            string sql = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plant.sql"));
            using (MySqlConnection connection = new MySqlConnection(DbHelperSQL.ConnectionString))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        // What FrmMain's constructor loads at start-up
        private static void LoadCaches()
        {
            CConfig.LoadConfig();
            BaseDeviceService.AddDeviceErrors();
            BaseDeviceService.AddDeviceInfo();
            CStaticClass.devinfo28 = BaseDeviceService.GetDeviceInfo(65534);
        }

        /// <summary>Calls a (private) method of owner as the program would, rethrowing what it throws.</summary>
        public static void Call(object owner, string method, params object[] args)
        {
            Call(owner, owner.GetType(), method, args);
        }

        public static void Call(object owner, Type type, string method, params object[] args)
        {
            try
            {
                type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(owner, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        public static bool WaitUntil(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Answers the message boxes the program shows, with the given results in order and OK after them, and keeps
        /// their texts. Under mono a box is a MessageBox+MessageBoxForm in Application.OpenForms; this thread finds it
        /// and sets its DialogResult on the box's own thread.
        /// </summary>
        public sealed class Answers : IDisposable
        {
            private readonly Queue<DialogResult> results;
            private readonly HashSet<Form> answered = new HashSet<Form>();
            private readonly List<string> texts = new List<string>();
            private readonly Thread thread;
            private volatile bool stop;

            public Answers(params DialogResult[] results)
            {
                this.results = new Queue<DialogResult>(results);
                thread = new Thread(Run) { IsBackground = true };
                thread.Start();
            }

            public string[] Texts
            {
                get { lock (texts) return texts.ToArray(); }
            }

            /// <summary>True while a box it answered is still on the screen.</summary>
            public bool Open
            {
                get { lock (texts) return answered.Any(f => f.Visible); }
            }

            private void Run()
            {
                while (!stop)
                {
                    Thread.Sleep(50);
                    Form box;
                    try
                    {
                        box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible && !answered.Contains(f));
                    }
                    catch (InvalidOperationException)
                    {
                        continue;   // the list changed while it was read
                    }
                    if (box == null) continue;
                    DialogResult result = results.Count > 0 ? results.Dequeue() : DialogResult.OK;
                    lock (texts)
                    {
                        answered.Add(box);
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    }
                    box.BeginInvoke((Action)(() => box.DialogResult = result));
                }
            }

            public void Dispose()
            {
                stop = true;
                thread.Join();
            }
        }
    }
}
