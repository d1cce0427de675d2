using GARVOZA.Common;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    /// <summary>浏览黑匣子文件: lists the day files CCarryConvert.WriteDarkCasket writes and shows the chosen one.</summary>
    public partial class FrmBrowseDarkCasket : Form
    {
        private static FrmBrowseDarkCasket _formInstance;
        //单件设计模式
        public static FrmBrowseDarkCasket FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmBrowseDarkCasket();
                }
                return FrmBrowseDarkCasket._formInstance;
            }
            set { FrmBrowseDarkCasket._formInstance = value; }
        }

        public FrmBrowseDarkCasket()
        {
            InitializeComponent();
            _formInstance = this;
        }

        // Lists the files again each time the dialog is shown, newest day first.
        private void FrmBrowseDarkCasket_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            lbFiles.Items.Clear();
            tbText.Clear();
            if (!Directory.Exists(CCarryConvert.DarkCasketPath)) return;
            lbFiles.Items.AddRange(Directory.GetFiles(CCarryConvert.DarkCasketPath, "*.txt")
                .Select(Path.GetFileName).OrderByDescending(f => f).ToArray<object>());
        }

        private void lbFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbFiles.SelectedItem == null) return;
            // The program may be appending to today's file, so it is opened with ReadWrite sharing.
            using (FileStream fs = new FileStream(Path.Combine(CCarryConvert.DarkCasketPath, lbFiles.SelectedItem.ToString()), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs))
            {
                tbText.Text = sr.ReadToEnd();
            }
        }
    }
}
