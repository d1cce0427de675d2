using GARVOZA.Common;
using GARVOZA.DBUtility;
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace GARVOZA.WCS
{
    /// <summary>The waiting and running manage tasks, read again every 2 s while the window is visible.</summary>
    public partial class FrmTaskList : DockContent
    {
        public FrmTaskList()
        {
            InitializeComponent();
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            if (!Visible)
            {
                return;
            }
            try
            {
                // F_Status 0 waiting, 1/2 sent to the devices; finished tasks are deleted
                dgvTask.DataSource = DbHelperSQL.Query("select * from V_Manage_Task where F_Status>=0 order by 调度任务索引").Tables[0].DefaultView;
            }
            catch (Exception ex)
            {
                // The next tick tries again; the log keeps the reason
                LogUtil.WriteLog("", "刷新调度任务列表时：" + ex.Message);
            }
        }
    }
}
