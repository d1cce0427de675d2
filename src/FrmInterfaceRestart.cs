/*
 * Lets the operator see whether the callback HttpServer is listening and restart it. ShowState
 * reads HttpServer.IsListening each time the window becomes visible and again after a restart, and
 * a failed restart shows the exception text instead.
 */
using System;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    /// <summary>接口恢复: restarts the HttpServer that takes the robot system's callbacks.</summary>
    public partial class FrmInterfaceRestart : Form
    {
        private static FrmInterfaceRestart _formInstance;
        //单件设计模式
        public static FrmInterfaceRestart FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmInterfaceRestart();
                }
                return FrmInterfaceRestart._formInstance;
            }
            set { FrmInterfaceRestart._formInstance = value; }
        }

        public FrmInterfaceRestart()
        {
            InitializeComponent();
            // Registering here keeps FormInstance pointing at this form even when it is built with
            // new.
            _formInstance = this;
        }

        private void ShowState()
        {
            lblState.Text = HttpServer.IsListening
                ? "接口正在监听：" + AppSettings.GetValue("HttpServerPrefix")
                : "接口未启动";
        }

        private void FrmInterfaceRestart_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible) ShowState();
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
            try
            {
                // close comes first because start does nothing while a listener exists, so the
                // restart opens a new listener on the current HttpServerPrefix.
                HttpServer.close();
                HttpServer.start();
                ShowState();
            }
            catch (Exception ex)
            {
                lblState.Text = "接口恢复失败：" + ex.Message;
            }
        }
    }
}
