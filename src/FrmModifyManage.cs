/*
 * Lists manage tasks from the V_Manage_Task view and lets an operator finish, split or delete the
 * selected one by hand. The grid query is "select * from V_Manage_Task where " plus the condition
 * held in _manstatus; the radio buttons, the search button and the show-all button rewrite that
 * condition and then call TSMrefresh_Click to query again. A right-click selects a row, and the
 * context menu's Opening handler writes that row's task type and index into TSManager.Text; each
 * menu action parses that text back into a kind index and a task ID. Completion and deletion both
 * cancel unsent T_Monitor_Task rows, then report every remaining device command through
 * CGetState.ActionComplete, or call ReturnManageInfo when none remain, and finally query the grid
 * again. Errors go to FrmControlMonitor's status text, and a message already shown there is not
 * added again.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GARVOZA.Common;

namespace GARVOZA.WCS
{
    public partial class FrmModifyManage : Form
    {
        /// <summary>
        /// Shared by the FormInstance property; each constructor run overwrites it, so it points at
        /// the most recently created form.
        /// </summary>
        static FrmModifyManage _formInstance;
        /// <summary>
        /// A complete WHERE condition that is concatenated as is into every grid query. This
        /// initial value is the same as the show-all condition; Load replaces it with the
        /// running-task condition.
        /// </summary>
        string _manstatus = " F_Status<>-1 ";
        public FrmModifyManage()
        {
            InitializeComponent();
            _formInstance = this;
        }
        /// <summary>
        /// Creates a form on first read when none is stored; the setter lets other code replace or
        /// clear the stored instance, so the next read after clearing builds a new form.
        /// </summary>
        public static FrmModifyManage FormInstance
        {
            get 
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmModifyManage();
                }
                return _formInstance;
            }
            set { _formInstance = value; }
        }

        private void FrmModifyManage_Load(object sender, EventArgs e)
        {
            // rbmanRun is checked in the designer, so this applies F_Status>=1 and fills the grid
            // when the form opens. The form is passed as sender here, which is why
            // rbmanRun_CheckedChanged reads rbmanRun directly instead of casting sender.
            this.rbmanRun_CheckedChanged(sender, e);
        }

        private void rbmanRun_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when a button is unchecked; only the checked button
            // rewrites the filter, but the refresh runs either way, using whatever condition is
            // current.
            if (rbmanRun.Checked)
            {
                _manstatus = " F_Status>=1 ";
            }
            this.TSMrefresh_Click(sender, e);
        }

        private void rbmanAll_CheckedChanged(object sender, EventArgs e)
        {
            // sender is cast to RadioButton, so this handler only works when a radio button raises
            // it, unlike rbmanRun_CheckedChanged, which Load calls with the form as sender.
            RadioButton I = (RadioButton)sender;
            if (I.Checked)
            {
                _manstatus = " F_Status<>-1 ";
            }
            this.TSMrefresh_Click(sender, e);
        }

        private void rbmanWait_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton I = (RadioButton)sender;
            if (I.Checked)
            {
                _manstatus = " F_Status=0 ";
            }
            this.TSMrefresh_Click(sender, e);
        }

        private void TSMrefresh_Click(object sender, EventArgs e)
        {
            // Sets the shared RealRefresh flag, then binds a DataView over the first result table;
            // the new DataSource triggers dgvManager_DataSourceChanged, which hides F_Status.
            CStaticClass.RealRefresh = true;
            this.dgvManager.DataSource = GARVOZA.DBUtility.DbHelperSQL.Query
                ("select * from V_Manage_Task where " + _manstatus).Tables[0].DefaultView;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // An empty or whitespace-only search does nothing: the filter and the grid stay as
            // they are.
            if (this.textBox1.Text.Trim().Length == 0) return;
            int iTemp = 0;
            // The parse result is used only by the task-index branch below.
            bool bolIfNumber = int.TryParse(this.textBox1.Text.Trim(), out iTemp);
            // The mode is matched against the exact item text. Because comboBox1 is editable, text
            // that matches neither item leaves _manstatus unchanged, and the grid is just
            // refreshed with the old condition.
            if (this.comboBox1.Text == "表箱条码")
            {
                // Barcode search is a substring match, with single quotes doubled to keep the SQL
                // literal closed; input ab'c becomes 表箱条码 like'%ab''c%'.
                _manstatus = " 表箱条码 like'%" + this.textBox1.Text.Trim().Replace("'", "''") + "%' ";
            }
            if (this.comboBox1.Text == "调度任务索引")
            {
                // Input that is not an integer, such as "12a", clears the box and returns without
                // refreshing the grid.
                if (!bolIfNumber)
                {
                    this.textBox1.Text = string.Empty;
                    return;
                }
                // Input " 15 " is trimmed, parses, and gives the condition 调度任务索引='15'.
                _manstatus = " 调度任务索引='" + this.textBox1.Text.Trim() + "' ";
            }
            this.TSMrefresh_Click(sender, e);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Restores the F_Status<>-1 condition without changing which radio button is checked.
            _manstatus = " F_Status<>-1 ";
            this.TSMrefresh_Click(sender, e);
        }

        private void dgvManager_DataSourceChanged(object sender, EventArgs e)
        {
            this.dgvManager.Columns["F_Status"].Visible = false;
        }

        /// <summary>
        /// With no current row the text becomes empty. Each action handler then splits "" into a
        /// single part, so huan[1] throws, and its catch block reports the error in the status
        /// text.
        /// </summary>
        private void cmManager_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Written in the form TSMmanagerOK_Click and its siblings parse.
            TSManager.Text = dgvManager.CurrentRow == null ? "" : "任务类型：" + dgvManager.CurrentRow.Cells["任务类型"].Value + "；调度任务索引：" + dgvManager.CurrentRow.Cells["调度任务索引"].Value;
        }

        private void dgvManager_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {

        }

        private void dgvManager_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Acts only on a right-click on a data cell; header clicks have index -1. The
            // selection and current cell move to the clicked row so that cmManager_Opening reads
            // the row under the mouse, not the row that was selected before.
            if (e.RowIndex >= 0 && e.Button == MouseButtons.Right && e.ColumnIndex >= 0)
            {
                this.dgvManager.ClearSelection();
                this.dgvManager.Rows[e.RowIndex].Selected = true;
                this.dgvManager.CurrentCell = this.dgvManager.Rows[e.RowIndex].Cells[e.ColumnIndex];
            }
        }

        /// <summary>
        /// Marks the selected task as done by hand once the operator confirms in a dialog. It
        /// cancels unsent commands, reports each monitor command, updates AGV gate stock for device
        /// 1001, and finally queries the grid again.
        /// </summary>
        private void TSMmanagerOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Worked example: "任务类型：调度任务；调度任务索引：15" split on '：' gives ["任务类型", "调度任务；调度任务索引",
                // "15"]; splitting huan[1] on '；' gives huanStr[0] = "调度任务", so the kind is 1 and
                // the ID is 15.
                char[] splitA = { '：' };
                String[] huan = TSManager.Text.Split(splitA);
                if (huan[1] == "" || huan[2] == "")
                {
                    return;
                }
                char[] splitB = { '；' };
                String[] huanStr = huan[1].Split(splitB);
                int iManagerKindIndex = 0;
                // A non-numeric index throws here, and the catch block below reports it.
                int iManagerID = Convert.ToInt32(huan[2]);
                if (huanStr[0] == "")
                    return;
                // A type name not listed here leaves the kind at 0, and the SQL below then matches
                // kind 0.
                switch (huanStr[0])
                {
                    case "调度任务": iManagerKindIndex = 1; break;
                    case "自动任务": iManagerKindIndex = 2; break;
                    case "临时任务": iManagerKindIndex = 3; break;
                    case "手工任务": iManagerKindIndex = 4; break;
                    default: break;
                }
                String strTemp1 = huanStr[0];
                String strTemp2 = "";
                // "-" in a cell column means no cell, so only a real cell is added to the prompt.
                if (this.dgvManager.CurrentRow.Cells["终点货位"].Value.ToString() != "-")
                {
                    strTemp2 = ",终点货位:" + this.dgvManager.CurrentRow.Cells["终点货位"].Value.ToString();
                }
                if (MessageBox.Show("您确认表箱条码：“" + this.dgvManager.CurrentRow.Cells["表箱条码"].Value.ToString() + "”，" +
                    strTemp1 + huan[2] + "已经被搬运到终点设备“" + this.dgvManager.CurrentRow.Cells["终点"].Value.ToString() + strTemp2 + "”了吗？",
                    "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Status-0 commands of this task are first set to -1. The query below has no
                    // status filter, so it still returns them, now with F_Status -1, and the loop
                    // sends them down the TASKFINISH branch because -1 < 1.
                    CGetState getState = new CGetState();
                    //取消掉未下发的操作指令
                    bool bolOK = GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_STATUS=-1 where F_ManageTaskKindIndex=" + iManagerKindIndex.ToString() + " and F_ManageTaskIndex=" + iManagerID.ToString() + " and F_STATUS=0") > 0;
                    DataView dvMTask = GARVOZA.DBUtility.DbHelperSQL.Query
                        ("SELECT F_ManageTaskKindIndex, F_ManageTaskIndex,F_DeviceIndex,F_MonitorIndex,F_Status,F_DeviceCommandIndex ,F_NumParam2,F_NumParam5,F_TxtParam FROM T_Monitor_Task Where  F_ManageTaskIndex=" + iManagerID.ToString() + " and F_ManageTaskKindIndex= " + iManagerKindIndex.ToString()).Tables[0].DefaultView;
                    // If monitor rows exist, each is reported one by one; only when none exist is
                    // the task closed as a whole through ReturnManageInfo.
                    if (dvMTask.Count > 0)
                    {
                        String description = "调度任务索引:" + iManagerID.ToString();
                        // Written once per completion, before the per-command loop.
                        CCarryConvert.WriteDarkCasket("调度任务管理", "调度任务手工报告完成", "表箱条码：" + this.dgvManager.CurrentRow.Cells["表箱条码"].Value.ToString(), description);
                        for (int I = 0; I < dvMTask.Count; I++)
                        {
                            // Device 1001 is always reported with TASKFINISH, whatever its status;
                            // its command index then decides the gate bookkeeping.
                            if (Convert.ToInt32(dvMTask[I]["F_DeviceIndex"]) == 1001)
                            {
                                getState.ActionComplete(Convert.ToInt32(dvMTask[I]["F_DeviceIndex"]),
                                    Convert.ToInt32(dvMTask[I]["F_MonitorIndex"]), DataService.CGeneralFunction.TASKFINISH);
                                // 共享表箱到达
                                // 该设备指令是1则是放表箱  存表箱信息
                                if (Convert.ToInt32(dvMTask[I]["F_DeviceCommandIndex"]) == 1)
                                {
                                    // Command 1 finds the gate whose F_ADDRESS equals F_NumParam5
                                    // and records F_TxtParam as its barcode with F_HAVEGOODS 1,
                                    // doubling quotes in the barcode. If no gate has that address,
                                    // nothing is updated.
                                    DataTable dt = DBUtility.DbHelperSQL.Query($"SELECT F_AGVGateDeviceIndex FROM T_BASE_AGV_GATE WHERE F_ADDRESS = {Convert.ToInt32(dvMTask[I]["F_NumParam5"])}").Tables[0];
                                    if (dt.Rows.Count > 0)
                                    {
                                        DBUtility.DbHelperSQL.ExecuteSql($"UPDATE T_BASE_DEVICE SET F_PALLETBARCODE='{dvMTask[I]["F_TxtParam"]?.ToString().Replace("'", "''")}',F_HAVEGOODS = 1 WHERE F_DEVICEINDEX = {Convert.ToInt32(dt.Rows[0]["F_AGVGateDeviceIndex"])}");
                                    }
                                }
                                // 共享表箱取走  该设备指令是2 或者 3 则无表箱
                                if (Convert.ToInt32(dvMTask[I]["F_DeviceCommandIndex"]) == 2 || Convert.ToInt32(dvMTask[I]["F_DeviceCommandIndex"]) == 3)
                                {
                                    // Commands 2 and 3 look up the gate by F_NumParam2 instead and
                                    // clear it, setting the barcode to '-' and F_HAVEGOODS to 0.
                                    DataTable dt = DBUtility.DbHelperSQL.Query($"SELECT F_AGVGateDeviceIndex FROM T_BASE_AGV_GATE WHERE F_ADDRESS = {Convert.ToInt32(dvMTask[I]["F_NumParam2"])}").Tables[0];
                                    if (dt.Rows.Count > 0)
                                    {
                                        DBUtility.DbHelperSQL.ExecuteSql($"UPDATE T_BASE_DEVICE SET F_PALLETBARCODE='-',F_HAVEGOODS = 0 WHERE F_DEVICEINDEX = {Convert.ToInt32(dt.Rows[0]["F_AGVGateDeviceIndex"])}");
                                    }
                                }
                            }
                            else
                            {
                                //其他设备复位完成
                                if (Convert.ToInt32(dvMTask[I]["F_Status"]) >= 1)
                                {
                                    // Commands already at status 1 or above are reported with 1;
                                    // the rest, including those just set to -1, are reported with
                                    // TASKFINISH.
                                    getState.ActionComplete(Convert.ToInt32(dvMTask[I]["F_DeviceIndex"]),
                                        Convert.ToInt32(dvMTask[I]["F_MonitorIndex"]), 1);
                                }
                                else
                                {
                                    getState.ActionComplete(Convert.ToInt32(dvMTask[I]["F_DeviceIndex"]),
                                        Convert.ToInt32(dvMTask[I]["F_MonitorIndex"]), DataService.CGeneralFunction.TASKFINISH);
                                }
                            }
                                
                        }
                    }
                    else
                    {
                        // Only kind-1 tasks with a cell at either end notify uploadStackIODet
                        // before the task is closed.
                        if (iManagerKindIndex == 1)
                        {
                            int iStartID = Convert.ToInt32(this.dgvManager.CurrentRow.Cells["起点"].Value);
                            int iEndID = Convert.ToInt32(this.dgvManager.CurrentRow.Cells["终点"].Value);
                            if (this.dgvManager.CurrentRow.Cells["起点货位"].Value.ToString() != "-" ||
                                this.dgvManager.CurrentRow.Cells["终点货位"].Value.ToString() != "-")
                            {
                                string retPalletCode = "";
                                string frmCellNo, endCellNo;
                                // Example: start cell "-" and end cell "0305" give "02" and
                                // "0305". Otherwise the code uses "01" and the start cell, even
                                // when an end cell is also set.
                                if (this.dgvManager.CurrentRow.Cells["起点货位"].Value.ToString() == "-")
                                {
                                    frmCellNo = "02";
                                    endCellNo = this.dgvManager.CurrentRow.Cells["终点货位"].Value.ToString();
                                }
                                else
                                {
                                    frmCellNo = "01";
                                    endCellNo = this.dgvManager.CurrentRow.Cells["起点货位"].Value.ToString();
                                }
                                GARVOZA.MdsAPI.WMS.uploadStackIODet uploadStackIODet = new MdsAPI.WMS.uploadStackIODet();

                                // The first argument is the FMANAGEID looked up by FID and kind,
                                // using SQL parameters.
                                var s = uploadStackIODet.Notify(
                                    Convert.ToString(GARVOZA.DBUtility.DbHelperSQL.GetSingle("select FMANAGEID from T_Manage_Task where FID=@FID and F_ManageTaskKindIndex=@kind",
                                        new System.Data.SqlClient.SqlParameter("@FID", iManagerID), new System.Data.SqlClient.SqlParameter("@kind", iManagerKindIndex))),
                                    frmCellNo,
                                    endCellNo,
                                    out retPalletCode);
                            }
                        }
                        // Runs for every kind when no monitor rows remain; true marks completion,
                        // while the delete handler passes false.
                        getState.ReturnManageInfo(iManagerID, iManagerKindIndex, true);
                    }
                    // Queries the grid again with the current filter, like TSMrefresh_Click but
                    // without setting RealRefresh.
                    this.dgvManager.DataSource = GARVOZA.DBUtility.DbHelperSQL.Query
                            ("select * from V_Manage_Task where " + _manstatus).Tables[0].DefaultView;
                }
            }
            catch (Exception ex)
            {
                // The message is added only when the status text does not already contain the same
                // prefixed error, so a repeated failure is shown once.
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("调度任务手工完成时：" + ex.Message) < 0)
                {
                    //记录以前保存的 再加记录一个调度完成的异常即可避免重复记录
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", ("调度任务手工完成时：" + ex.Message), true);
                }
                
            }
        }

        /// <summary>
        /// Hidden by the designer, so it only runs if made visible elsewhere. For a kind-1 task it
        /// sets FIntoStepOK from '-' to '0', with no confirmation and no grid refresh; other kinds,
        /// and rows not at '-', are left unchanged.
        /// </summary>
        private void TSMmanagerDisassemble_Click(object sender, EventArgs e)
        {
            try
            {
                char[] splitA = { '：' };
                String[] huan = TSManager.Text.Split(splitA);
                if (huan[1] == "" || huan[2] == "")
                {
                    return;
                }
                char[] splitB = { '；' };
                String[] huanStr = huan[1].Split(splitB);
                int iManagerKindIndex = 0;
                int iManagerID = Convert.ToInt32(huan[2]);
                if (huanStr[0] == "")
                    return;
                switch (huanStr[0])
                {
                    case "调度任务": iManagerKindIndex = 1; break;
                    case "自动任务": iManagerKindIndex = 2; break;
                    case "临时任务": iManagerKindIndex = 3; break;
                    case "手工任务": iManagerKindIndex = 4; break;
                    default: break;
                }
                if (iManagerKindIndex == 1)  //是调度任务
                {
                    bool bolOK = GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FIntoStepOK='0' where FID=" + iManagerID.ToString() + " and FIntoStepOK='-' ") > 0;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("手工拆分调度任务时：" + ex.Message) < 0)
                {
                    //记录以前保存的 再加记录一个调度完成的异常即可避免重复记录
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", ("手工拆分调度任务时：" + ex.Message), true);
                }
            }
        }

        /// <summary>
        /// Deletes the selected task once the operator confirms that the pallet went back to the
        /// start device. It first writes TASKDELETE into FExceptionNO, then follows the same
        /// cancel-and-report flow as completion, using TASKDELETE instead of TASKFINISH.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                char[] splitA = { '：' };
                String[] huan = TSManager.Text.Split(splitA);
                if (huan[1] == "" || huan[2] == "")
                {
                    return;
                }
                char[] splitB = { '；' };
                String[] huanStr = huan[1].Split(splitB);
                int iManagerKindIndex = 0;
                int iManagerID = Convert.ToInt32(huan[2]);
                if (huanStr[0] == "")
                    return;
                switch (huanStr[0])
                {
                    case "调度任务": iManagerKindIndex = 1; break;
                    case "自动任务": iManagerKindIndex = 2; break;
                    case "临时任务": iManagerKindIndex = 3; break;
                    case "手工任务": iManagerKindIndex = 4; break;
                    default: break;
                }
                String strTemp1 = "";
                if (this.dgvManager.CurrentRow.Cells["起点货位"].Value.ToString() != "-")
                {
                    strTemp1 = ",起点货位:" + this.dgvManager.CurrentRow.Cells["起点货位"].Value.ToString();
                }
                String strTemp2 = huanStr[0];
                if (MessageBox.Show("您确认表箱条码：“" + this.dgvManager.CurrentRow.Cells["表箱条码"].Value.ToString() + "”，" +
                    strTemp2 + huan[2] + "已经被取消操作，而且人工搬运托盘退回到起点设备“" + this.dgvManager.CurrentRow.Cells["起点"].Value.ToString() + strTemp1 + "”了吗？",
                    "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    CGetState getState = new CGetState();
                    GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Manage_Task set FExceptionNO="+DataService.CGeneralFunction.TASKDELETE.ToString()+" where (F_ManageTaskKindIndex = " + iManagerKindIndex.ToString() + ") AND (FID = " + iManagerID.ToString() + ")");
                    //取消掉未下发的操作指令
                    bool bolOK = GARVOZA.DBUtility.DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_STATUS=-1 where F_ManageTaskKindIndex=" + iManagerKindIndex.ToString() + " and F_ManageTaskIndex=" + iManagerID.ToString() + " and F_STATUS=0") > 0;
                    DataView dvMTask = GARVOZA.DBUtility.DbHelperSQL.Query
                        ("SELECT F_ManageTaskKindIndex, F_ManageTaskIndex,F_DeviceIndex,F_MonitorIndex,F_Status,F_DeviceCommandIndex ,F_NumParam2,F_NumParam5,F_TxtParam FROM T_Monitor_Task Where  F_ManageTaskIndex=" + iManagerID.ToString() + " and F_ManageTaskKindIndex= " + iManagerKindIndex.ToString()).Tables[0].DefaultView;
                    if (dvMTask.Count > 0)
                    {
                        String description = "调度任务索引:" + iManagerID.ToString();
                        CCarryConvert.WriteDarkCasket("调度任务管理", "调度任务被手工删除！", "表箱条码：" + this.dgvManager.CurrentRow.Cells["表箱条码"].Value.ToString(),description);
                        for (int I = 0; I < dvMTask.Count; I++)
                        {
                            // Device 1001 is reported with TASKDELETE. For commands 2 and 3 the
                            // gate found by F_NumParam2 gets F_TxtParam as its barcode and
                            // F_HAVEGOODS 1, the reverse of the completion path; command 1 gets no
                            // gate update here.
                            if (Convert.ToInt32(dvMTask[I]["F_DeviceIndex"]) == 1001)
                            {
                                getState.ActionComplete(Convert.ToInt32(dvMTask[I]["F_DeviceIndex"]),
                                    Convert.ToInt32(dvMTask[I]["F_MonitorIndex"]), DataService.CGeneralFunction.TASKDELETE);
                                if (Convert.ToInt32(dvMTask[I]["F_DeviceCommandIndex"]) == 2 || Convert.ToInt32(dvMTask[I]["F_DeviceCommandIndex"]) == 3)
                                {
                                    DataTable dt = DBUtility.DbHelperSQL.Query($"SELECT F_AGVGateDeviceIndex FROM T_BASE_AGV_GATE WHERE F_ADDRESS = {Convert.ToInt32(dvMTask[I]["F_NumParam2"])}").Tables[0];
                                    if (dt.Rows.Count > 0)
                                    {
                                        DBUtility.DbHelperSQL.ExecuteSql($"UPDATE T_BASE_DEVICE SET F_PALLETBARCODE='{dvMTask[I]["F_TxtParam"]?.ToString().Replace("'", "''")}',F_HAVEGOODS = 1 WHERE F_DEVICEINDEX = {Convert.ToInt32(dt.Rows[0]["F_AGVGateDeviceIndex"])}");
                                    }
                                }
                            }
                            else
                            {
                                //其他设备复位完成
                                if (Convert.ToInt32(dvMTask[I]["F_Status"]) >= 1)
                                {
                                    // The same status split as in completion: status 1 or above is
                                    // reported with 1, and lower status with TASKDELETE.
                                    getState.ActionComplete(Convert.ToInt32(dvMTask[I]["F_DeviceIndex"]),
                                        Convert.ToInt32(dvMTask[I]["F_MonitorIndex"]), 1);
                                }
                                else
                                {
                                    getState.ActionComplete(Convert.ToInt32(dvMTask[I]["F_DeviceIndex"]),
                                        Convert.ToInt32(dvMTask[I]["F_MonitorIndex"]), DataService.CGeneralFunction.TASKDELETE);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no monitor rows left, an end device of 2240 in the grid has its
                        // F_CreateLock set back to '0' before the task is returned.
                        if (this.dgvManager.CurrentRow.Cells["终点"].Value.ToString() == "2240")
                        {
                            DBUtility.DbHelperSQL.ExecuteSql($"update T_Base_Device set F_CreateLock='0' where F_DeviceIndex={this.dgvManager.CurrentRow.Cells["终点"].Value}");
                        }
                        getState.ReturnManageInfo(iManagerID, iManagerKindIndex,false);
                    }
                    this.dgvManager.DataSource = GARVOZA.DBUtility.DbHelperSQL.Query
                            ("select * from V_Manage_Task where " + this._manstatus).Tables[0].DefaultView;
                }
            }
            catch (Exception ex)
            {
                // Uses the same prefix as the completion handler, so an identical error from
                // either menu item appears once in the status text.
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("调度任务手工完成时：" + ex.Message) < 0)
                {
                    //记录以前保存的 再加记录一个调度完成的异常即可避免重复记录
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", ("调度任务手工完成时：" + ex.Message), true);
                }
            }
        }
    }
}
