using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace GARVOZA.WCS
{
    /// <summary>
    /// The docked monitor window: timer timings, the device-command and manage-task queues, the debug
    /// list and the status bar. Its members are called from the timer threads, so each UI change is
    /// posted to the window's thread once its handle exists.
    /// </summary>
    public partial class FrmControlMonitor : DockContent
    {
        private static FrmControlMonitor _formInstance;
        //单件设计模式
        public static FrmControlMonitor FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmControlMonitor();
                }
                return FrmControlMonitor._formInstance;
            }
            set { FrmControlMonitor._formInstance = value; }
        }

        private const int MaxDebugLines = 500;

        // Text of each status item as last set, so GetObjectText sees a text whose display is still pending.
        private readonly Dictionary<string, string> _statusTexts = new Dictionary<string, string>();
        private ToolStripItem _flashItem;
        private int _flashCount;

        public FrmControlMonitor()
        {
            InitializeComponent();
            _formInstance = this;
        }

        public void RunOnUi(Action action)
        {
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>Sets the text of the named status item; flash makes it blink a few times.</summary>
        public void FlashPanit(string objectName, string text, bool flash)
        {
            if (!statusStrip1.Items.ContainsKey(objectName))
            {
                return;
            }
            lock (_statusTexts)
            {
                _statusTexts[objectName] = text ?? "";
            }
            RunOnUi(() =>
            {
                ToolStripItem item = statusStrip1.Items[objectName];
                item.Text = text;
                flashTimer.Stop();
                if (_flashItem != null)
                {
                    _flashItem.ResetBackColor();
                }
                _flashItem = item;
                _flashCount = 0;
                if (flash)
                {
                    flashTimer.Start();
                }
            });
        }

        private void flashTimer_Tick(object sender, EventArgs e)
        {
            _flashCount++;
            if (_flashCount % 2 == 1)
            {
                _flashItem.BackColor = Color.Red;
            }
            else
            {
                _flashItem.ResetBackColor();
            }
            if (_flashCount >= 6)
            {
                flashTimer.Stop();
            }
        }

        /// <summary>The text of the named status item, never null.</summary>
        public string GetObjectText(string objectName)
        {
            lock (_statusTexts)
            {
                string text;
                if (_statusTexts.TryGetValue(objectName, out text))
                {
                    return text;
                }
            }
            ToolStripItem item = statusStrip1.Items[objectName];
            return item == null || item.Text == null ? "" : item.Text;
        }

        public void MonitorRefresh(DataView monitorTasks)
        {
            RunOnUi(() => dgvMonitor.DataSource = monitorTasks);
        }

        public void ManagerRefresh(DataView manageTasks)
        {
            RunOnUi(() => dgvManager.DataSource = manageTasks);
        }

        /// <summary>Adds a line on top of the debug list; level 1 is shown in red.</summary>
        public void AddDebugMessage(string message, int level)
        {
            DebugLine line = new DebugLine(DateTime.Now.ToString("HH:mm:ss") + " " + (message ?? "").Replace("\r", " ").Replace("\n", " "), level);
            RunOnUi(() =>
            {
                // Newest line first
                lbDebug.Items.Insert(0, line);
                if (lbDebug.Items.Count > MaxDebugLines)
                {
                    lbDebug.Items.RemoveAt(MaxDebugLines);
                }
            });
        }

        private void lbDebug_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                DebugLine line = (DebugLine)lbDebug.Items[e.Index];
                Color color = line.Level == 1 ? Color.Red : e.ForeColor;
                TextRenderer.DrawText(e.Graphics, line.Text, e.Font, e.Bounds, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            e.DrawFocusRectangle();
        }

        private class DebugLine
        {
            public DebugLine(string text, int level)
            {
                Text = text;
                Level = level;
            }

            public string Text { get; private set; }

            public int Level { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>A label whose Text may be set from a timer thread (CConfig writes the timings).</summary>
        private class TimingLabel : Label
        {
            public override string Text
            {
                get { return base.Text; }
                set
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new Action(() => base.Text = value));
                    }
                    else
                    {
                        base.Text = value;
                    }
                }
            }
        }
    }
}
