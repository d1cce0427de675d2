using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace GARVOZA.WCS
{
    /// <summary>
    /// Shows the error texts that the engine records in its static error fields and nothing else reads:
    /// a line whenever one of them changes. (The errors kept in CGetState, CListenPLCAsk and CControl
    /// objects are per tick and cannot be read from here.)
    /// </summary>
    public partial class FrmErrorMessage : DockContent
    {
        private const int MaxLines = 500;

        private string _parsePLCError = "";
        private string _disassembleTaskError = "";

        public FrmErrorMessage()
        {
            InitializeComponent();
        }

        private void errorTimer_Tick(object sender, EventArgs e)
        {
            _parsePLCError = AddIfChanged("解析PLC数据", CParsePLCData.CParsePLCError, _parsePLCError);
            _disassembleTaskError = AddIfChanged("拆分调度任务", CDisassembleTask.DisassembleTaskError, _disassembleTaskError);
        }

        private string AddIfChanged(string source, string error, string last)
        {
            error = error ?? "";
            if (error != last && error != "")
            {
                // Newest line first
                lbError.Items.Insert(0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + source + "：" + error.Replace("\r", " ").Replace("\n", " "));
                if (lbError.Items.Count > MaxLines)
                {
                    lbError.Items.RemoveAt(MaxLines);
                }
            }
            return error;
        }
    }
}
