/*
 * Shows the device alarm log in a read-only grid and queries it again each time the form becomes
 * visible, newest alarm first. The left joins add the device name and the error name to each log
 * row and still keep a row whose index has no match. The static FormInstance hands out one shared
 * form, which is built on first use.
 */
using GARVOZA.DBUtility;
using System;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    /// <summary>设备报警记录: the rows CGetState writes into T_Base_Device_Error_Log, newest first.</summary>
    public partial class FrmDeviceErrorLog : Form
    {
        private static FrmDeviceErrorLog _formInstance;
        //单件设计模式
        public static FrmDeviceErrorLog FormInstance
        {
            get
            {
                // Created on first read. The constructor also stores itself, so any later new form
                // replaces the shared instance.
                if (_formInstance == null)
                {
                    _formInstance = new FrmDeviceErrorLog();
                }
                return FrmDeviceErrorLog._formInstance;
            }
            set { FrmDeviceErrorLog._formInstance = value; }
        }

        public FrmDeviceErrorLog()
        {
            InitializeComponent();
            _formInstance = this;
        }

        // Reloads each time the dialog is shown again.
        private void FrmDeviceErrorLog_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the form also raises VisibleChanged, and returning here skips the query then.
            if (!Visible) return;
            dgvErrorLog.DataSource = DbHelperSQL.Query("select l.F_DateTime as 报警时间, l.F_DeviceIndex as 设备索引, d.F_DeviceName as 设备名称, l.F_ErrorIndex as 故障索引, e.F_ErrorName as 故障名称, l.F_ManageTaskNo as 调度任务索引"
                + " from T_Base_Device_Error_Log l left join T_Base_Device d on d.F_DeviceIndex=l.F_DeviceIndex"
                + " left join T_Base_Device_Error e on e.F_ErrorIndex=l.F_ErrorIndex"
                + " order by l.F_DateTime desc").Tables[0].DefaultView;
            dgvErrorLog.AutoResizeColumns();
        }
    }
}
