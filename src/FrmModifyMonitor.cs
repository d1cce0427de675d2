/*
 * Lets an operator browse device commands from V_Monitor_Task and settle one of them by hand: mark
 * it complete, resend it, or delete it. The shared WHERE fragment _monstatus is set by the queue
 * radio buttons, the search button and button2, and every refresh and post-action requery embeds
 * it. Opening the context menu copies indexes from the current row into the menu texts, and the
 * three action handlers read the command index back out of TSMonitor.Text. Each action warns when
 * lower-indexed commands of the same manage task remain, asks for confirmation, and then changes
 * state through CGetState.ActionComplete or direct SQL before rebinding the grid.
 */
using GARVOZA.Common;
using GARVOZA.DataService;
using GARVOZA.DBUtility;
using GARVOZA.OPCClient;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    public partial class FrmModifyMonitor : Form
    {
        /// <summary>
        /// Backing field for FormInstance. It is also overwritten by every constructor call, so it
        /// holds the most recently built form.
        /// </summary>
        private static FrmModifyMonitor _formInstance;
        //单件设计模式
        public static FrmModifyMonitor FormInstance
        {
            get
            {
                // Creates the form lazily on first access. Once the field is set, later reads
                // return the same object until something assigns FormInstance again.
                if (_formInstance == null)
                {
                    _formInstance = new FrmModifyMonitor();
                }
                return FrmModifyMonitor._formInstance;
            }
            set { FrmModifyMonitor._formInstance = value; }
        }

        /// <summary>
        /// SQL WHERE fragment inserted verbatim into every V_Monitor_Task query on this form. It
        /// starts as every status except -1, the same value that rbmonAll and button2 set.
        /// </summary>
        private string _monstatus = " F_Status<>-1 ";
        private CGetState gs = new CGetState();
        private CCommonFunction ccf = new CCommonFunction();
        /// <summary>
        /// Assigning _formInstance here means a form created directly with new also becomes the one
        /// FormInstance returns.
        /// </summary>
        public FrmModifyMonitor()
        {
            InitializeComponent();
            _formInstance = this;
        }

        /// <summary>
        /// rbmonRun is checked in InitializeComponent before its CheckedChanged handler is
        /// attached, so no query runs then. This call applies the run-queue filter and performs the
        /// first load. rbmonRun_CheckedChanged does not cast sender, so passing the form as sender
        /// is fine.
        /// </summary>
        private void FrmModifyMonitor_Load(object sender, EventArgs e)
        {
            rbmonRun_CheckedChanged(sender, e);
        }

        /// <summary>
        /// When run is selected, the filter becomes F_Status&gt;=1. WinForms also raises
        /// CheckedChanged on the button that loses its check; in that case the filter is left
        /// unchanged and only the refresh runs.
        /// </summary>
        private void rbmonRun_CheckedChanged(object sender, EventArgs e)
        {
            if (rbmonRun.Checked)
            {
                _monstatus = " (F_Status>=1) ";
            }
            TSMMonitorRefresh_Click(sender, e);
        }
        /// <summary>
        /// Casts sender to RadioButton, so it must only be wired to a radio button. When checked,
        /// the filter widens to every status except -1.
        /// </summary>
        private void rbmonAll_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton senderrb = (RadioButton)sender;

            if (senderrb.Checked)
            {
                _monstatus = " F_Status<>-1 ";

            }
            TSMMonitorRefresh_Click(sender, e);
        }

        /// <summary>
        /// When checked, the filter becomes F_Status=0. TSMRestore_Click writes that same value, so
        /// a reset command shows up in this queue.
        /// </summary>
        private void rbmonWait_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton senderrb = (RadioButton)sender;
            if (senderrb.Checked)
            {
                _monstatus = " F_Status=0 ";

            }
            TSMMonitorRefresh_Click(sender, e);
        }

        /// <summary>
        /// Sets CStaticClass.RealRefresh and requeries with the current filter, ordered by 设备指令索引
        /// ascending. Binding the new DefaultView raises DataSourceChanged, which hides F_Status,
        /// and then DataBindingComplete, which colours the rows.
        /// </summary>
        private void TSMMonitorRefresh_Click(object sender, EventArgs e)
        {


            //从数据库中刷新下数据
            CStaticClass.RealRefresh = true;
            dgvMonitor.DataSource = DbHelperSQL.Query("select * from V_Monitor_Task where " + _monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
        }

        /// <summary>
        /// Replaces _monstatus with a search condition. The queue radio buttons no longer apply
        /// until one of them changes or button2 resets the filter.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Empty or whitespace-only input returns without touching the filter or the grid.
            if (textBox1.Text.Trim().Length == 0) return;
            int iTemp = 0;
            // Parsed once here, but the result matters only to the two index modes; barcode search
            // accepts any text.
            bool bolIfNumber=int.TryParse(textBox1.Text.Trim(), out iTemp);
            if (comboBox1.Text=="表箱条码") {
                // Substring match with single quotes doubled. For example, input ab'c produces
                // 表箱条码 like'%ab''c%'.
                _monstatus = " 表箱条码 like'%"+ textBox1.Text.Trim().Replace("'", "''") + "%' ";
            }

            if (comboBox1.Text == "设备指令索引")
            {
                if (!bolIfNumber)
                {
                    textBox1.Text = string.Empty;
                    return;

                }
                // Only reached after a successful parse, so the quoted value is a trimmed integer.
                // For example, " 42 " gives 设备指令索引='42'. Non-numeric input instead clears textBox1
                // and returns with the old filter.
                _monstatus = " 设备指令索引='" + textBox1.Text.Trim() + "' ";
            }

            if (comboBox1.Text == "调度任务索引")
            {
                if (!bolIfNumber)
                {
                    textBox1.Text = string.Empty;
                    return;

                }
                _monstatus = " 调度任务索引='" + textBox1.Text.Trim() + "' ";
            }
            // If comboBox1 holds text matching none of the three modes, _monstatus is unchanged
            // and this simply reloads the current view.
            TSMMonitorRefresh_Click(sender, e);
        }

        /// <summary>
        /// Restores the all-but -1 filter without changing which radio button is checked.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            _monstatus = " F_Status<>-1 ";
            TSMMonitorRefresh_Click(sender, e);
        }

        /// <summary>
        /// The view must expose an F_Status column; otherwise the name lookup yields null and
        /// setting Visible throws. The values stay readable for DataBindingComplete.
        /// </summary>
        private void dgvMonitor_DataSourceChanged(object sender, EventArgs e)
        {
            dgvMonitor.Columns["F_Status"].Visible = false;
        }

        /// <summary>
        /// The command index comes from the text cmMonitor_Opening wrote, "设备指令索引：&lt;index&gt;",
        /// split on the full-width colon. The dialog text uses the grid's CurrentRow.
        /// </summary>
        private void TSMmonitorOK_Click(object sender, EventArgs e)
        {
            //设备指令手工报告完成
            string[] arrstr = TSMonitor.Text.Split('：');
            // cmMonitor_Opening keeps this item hidden until it has filled TSMonitor.Text, so the
            // text has a part after the colon. That part is empty when the row's cell 2 was empty.
            if (arrstr[1] == "") return;

            // A missing row leaves dvm empty, and the whole handler then does nothing.
            DataView dvm = DbHelperSQL.Query("SELECT * FROM T_Monitor_Task Where F_MonitorIndex=" + Convert.ToInt32(arrstr[1]).ToString()).Tables[0].DefaultView;
            if (dvm.Count > 0)
            {
                //进行缓存任务判断
                DataView dv2 = DbHelperSQL.Query("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + dvm[0]["F_ManageTaskIndex"] + ") AND (F_ManageTASKKINDINDEX = " + dvm[0]["F_ManageTASKKINDINDEX"] + ")").Tables[0].DefaultView;
                // Finds the smallest F_MonitorIndex sharing this command's manage task index and
                // kind. If it differs from the selected index, earlier commands are still pending,
                // and the operator must accept the warning to go on. For example, selected 105
                // with minimum 103 triggers the warning.
                if (dv2.Count > 0)
                {
                    if (dv2[0]["mmi"] != DBNull.Value)
                    {
                        if (dv2[0]["mmi"].ToString() != arrstr[1])
                        {
                            if (MessageBox.Show("表箱条码：" + dvm[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”之前还有没执行完成的调度任务，提前【动作完成】会造成调度任务混乱，您确认要继续操作吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                            {
                                return;
                            }
                        }
                    }
                }
                dv2 = null;

                // A second confirmation is required on every path, even when no earlier commands
                // exist.
                if (MessageBox.Show("您确认表箱条码：" + dvm[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”已经操作完成了吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    return;
                }
                //如果是agv,就调下接口
                if (dvm[0]["F_DeviceIndex"].ToString() == "11001")
                {
                    // Device 11001 is never completed here. The handler either calls the upload
                    // interface or does nothing, and returns in both cases without logging,
                    // completing or refreshing.
                    if (MessageBox.Show("Agv无法手动完成任务,请问是否只调接口", "操作提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {

                        string ecod;
                        DataView mtask= DbHelperSQL.Query("SELECT * FROM T_Manage_Task WHERE FID=" + dvm[0]["F_ManageTaskIndex"]).Tables[0].DefaultView;
                        // Direction and cell follow from FSTARTCELL. If it is "-", the code "02"
                        // and FENDCELL are sent; otherwise "01" and FSTARTCELL.
                        bool tbflag = new MdsAPI.WMS.uploadStackIODet().Notify(mtask[0]["fmanageid"].ToString(), mtask[0]["FSTARTCELL"].ToString() == "-" ? "02" : "01", mtask[0]["FSTARTCELL"].ToString() == "-" ? mtask[0]["FENDCELL"].ToString() : mtask[0]["FSTARTCELL"].ToString(), out ecod);
                        MessageBox.Show("调用接口" + (tbflag ? "成功" : "失败"));
                    }
                    return;
                }
                string LogMemo2 = "设备索引:" + dvm[0]["F_DeviceIndex"].ToString() + ";设备指令索引:" + dvm[0]["F_MonitorIndex"].ToString();

                CCarryConvert.WriteDarkCasket("设备指令管理", "手工报告完成", "表箱条码：" + dvm[0]["F_TxtParam"].ToString(), LogMemo2);
                // The row's F_Status decides which tag AssociateComplete passes on to
                // ActionComplete.
                AssociateComplete(Convert.ToInt32(dvm[0]["F_DeviceIndex"]), Convert.ToInt32(dvm[0]["F_MonitorIndex"]), Convert.ToInt32(dvm[0]["F_Status"]));
                // Rebinds with the current filter so the grid shows the result of the completion.
                dgvMonitor.DataSource = DbHelperSQL.Query("select * from V_Monitor_Task where " + _monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
            }
        }

        //根据关联关系进行任务信息删除
        public void AssociateComplete(int deviceIdx, int mindex, int status)
        {
            // A status of 1 or more produces tag 1; anything lower produces
            // CGeneralFunction.TASKFINISH. For example, status 0 yields TASKFINISH.
            int cmdtag = 0;
            if (status >= 1)
            {
                cmdtag = 1;
            }
            else
            {
                cmdtag = CGeneralFunction.TASKFINISH;
            }
            int pdeviceIdx = deviceIdx;
            int pDeviceKind;

            // Nothing happens if the command row no longer exists.
            DataView dv = DbHelperSQL.Query("select F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam4 from T_Monitor_Task where F_MonitorIndex=" + mindex.ToString()).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                //判断该任务是被关联
                DataView dv2 = DbHelperSQL.Query("select F_DeviceIndex,F_Associate from T_Monitor_Task where F_Associate IS NOT NULL and F_MonitorIndex=" + mindex.ToString()).Tables[0].DefaultView;
                // Case one: this command names a partner in F_Associate. The partner, if found, is
                // completed on its own device first, then this command. For example, 105 with
                // F_Associate 104 completes 104 and then 105.
                if (dv2.Count > 0)
                {
                    DataView dv3 = DbHelperSQL.Query("select F_DeviceIndex,F_MonitorIndex from T_Monitor_Task where F_MonitorIndex=" + Convert.ToInt32(dv2[0]["F_Associate"]).ToString()).Tables[0].DefaultView;
                    if (dv3.Count > 0)
                    {
                        pdeviceIdx = Convert.ToInt32(dv3[0]["F_DeviceIndex"]);
                        pDeviceKind = BaseDeviceService.GetDeviceKindIdx(pdeviceIdx);
                        gs.ActionComplete(pdeviceIdx, Convert.ToInt32(dv3[0]["F_MonitorIndex"]), cmdtag);
                    }
                    pdeviceIdx = Convert.ToInt32(dv[0]["F_DeviceIndex"]);
                    pDeviceKind = BaseDeviceService.GetDeviceKindIdx(pdeviceIdx);
                    gs.ActionComplete(pdeviceIdx, mindex, cmdtag);
                }//判断该任务是被关联了
                else
                {
                    // Case two: another command names this one in F_Associate. This command is
                    // completed first, then only the first matching partner.
                    DataView dv4 = DbHelperSQL.Query("select F_DeviceIndex,F_MonitorIndex from T_Monitor_Task where F_Associate ='" + mindex.ToString() + "'").Tables[0].DefaultView;
                    if (dv4.Count > 0)
                    {
                        pdeviceIdx = Convert.ToInt32(dv[0]["F_DeviceIndex"]);
                        pDeviceKind = BaseDeviceService.GetDeviceKindIdx(pdeviceIdx);
                        gs.ActionComplete(pdeviceIdx, mindex, cmdtag);
                        pdeviceIdx = Convert.ToInt32(dv4[0]["F_DeviceIndex"]);
                        pDeviceKind = BaseDeviceService.GetDeviceKindIdx(pdeviceIdx);
                        gs.ActionComplete(pdeviceIdx, Convert.ToInt32(dv4[0]["F_MonitorIndex"]), cmdtag);
                    }
                    else
                    {
                        // Case three, no association: normally completes on the command's own
                        // device. For device kind 2 with F_NumParam4 above 0 and command index 6,
                        // F_NumParam4 is used as the device index instead.
                        pdeviceIdx = Convert.ToInt32(dv[0]["F_DeviceIndex"]);
                        pDeviceKind = BaseDeviceService.GetDeviceKindIdx(pdeviceIdx);
                        if (pDeviceKind == 2)
                        {
                            if (Convert.ToInt32(dv[0]["F_NumParam4"]) > 0)
                            {
                                if (dv[0]["F_DeviceCommandIndex"].ToString() == "6")
                                {
                                    //如果货物离开位置，又没有完成到达指令，吧到达指令完成
                                    pdeviceIdx = Convert.ToInt32(dv[0]["F_NumParam4"]);
                                }
                            }
                        }
                        // Every branch funnels through gs.ActionComplete with the same cmdtag; the
                        // branches differ only in which commands and device indexes it receives.
                        gs.ActionComplete(pdeviceIdx, mindex, cmdtag);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the selected command, and any associated partner, to a fresh unsent state. For
        /// each one it clears F_LockedState on the device and sets F_SendCount and F_Status to 0.
        /// It then clears FERRORCODE on the manage task.
        /// </summary>
        private void TSMRestore_Click(object sender, EventArgs e)
        {
            //执行下存，重新发送一遍命令
            string[] arrstr = TSMonitor.Text.Split('：');
            // Same text-based index lookup as TSMmonitorOK_Click, guarded the same way by
            // cmMonitor_Opening.
            if (arrstr[1] == "") return;
            ISendDeviceOrder sendDevice;
            int cDeviceIdx;
            int dDeviceKind;

            int Mindex = Convert.ToInt32(arrstr[1]);
            // Manage task index and kind come from CCommonFunction, not from the queried row, and
            // are reused for the pending check and the final FERRORCODE update.
            int Mtindex = ccf.GetManageTaskIndexfromMonitor(Mindex);
            int Mtkindex = ccf.GetManageTaskKindIndexFromMonitor(Mindex);
            DataView dvm = DbHelperSQL.Query("select * from T_Monitor_Task where F_MonitorIndex=" + Mindex.ToString()).Tables[0].DefaultView;
            if (dvm.Count > 0)
            {
                //进行缓存任务判断
                DataView dv2 = DbHelperSQL.Query("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + Mtindex.ToString() + ") AND (F_ManageTASKKINDINDEX = " + Mtkindex.ToString() + ")").Tables[0].DefaultView;
                if (dv2.Count > 0)
                {
                    if (dv2[0]["mmi"] != DBNull.Value)
                    {
                        if (dv2[0]["mmi"].ToString() != Mindex.ToString())
                        {
                            if (MessageBox.Show("表箱条码：" + dvm[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”之前还有没执行完成的调度任务，提前【复位】会造成调度任务混乱，您确认要继续操作吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                            {
                                return;
                            }
                        }
                    }
                }
                dv2 = null;
                if (MessageBox.Show("您确认表箱条码：" + dvm[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”需要被重新发送和设备清零吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    return;
                }


                dDeviceKind = BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(dvm[0]["F_DeviceIndex"]));
                //做判断agv车辆已经被分配了的话,防止任务混乱
                if (dDeviceKind == 6)
                {
                    if (!(dvm[0]["F_AgvNo"] == DBNull.Value))
                    {
                        if (MessageBox.Show("您要复位的AGV任务已经分配AGV车号：" + dvm[0]["F_AgvNo"].ToString() + "，确认要继续重新下达AGV命令吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                //记录下dark log
                string LogMemo2 = "设备索引:" + dvm[0]["F_DeviceIndex"].ToString() + ";设备指令索引:" + dvm[0]["F_MonitorIndex"].ToString();
                CCarryConvert.WriteDarkCasket("设备指令管理", "手工复位", "表箱条码:" + dvm[0]["F_TxtParam"].ToString(), LogMemo2);

                //判断该任务是被关联
                dv2 = DbHelperSQL.Query("select F_DeviceIndex,F_Associate from T_Monitor_Task where F_Associate IS NOT NULL and F_MonitorIndex=" + Mindex.ToString()).Tables[0].DefaultView;
                if (dv2.Count > 0)
                {
                    DataView dv3 = DbHelperSQL.Query("select F_DeviceIndex,F_MonitorIndex from T_Monitor_Task where F_MonitorIndex=" + Convert.ToInt32(dv2[0]["F_Associate"]).ToString()).Tables[0].DefaultView;
                    if (dv3.Count > 0)
                    {
                        cDeviceIdx = Convert.ToInt32(dv3[0]["F_DeviceIndex"]);
                        dDeviceKind = BaseDeviceService.GetDeviceKindIdx(cDeviceIdx);
                        // For kinds 2 and 4, an order is sent through the communication object
                        // that CommModeCreate creates for that device before the database reset.
                        if (dDeviceKind == 2 || dDeviceKind == 4)
                        {
                            sendDevice = CommModeCreate.CreateSendDeviceOrder(cDeviceIdx);
                            sendDevice.SendDeviceOrder(2, 0, 0, cDeviceIdx, 0);
                        }
                        // Kind 1 only shows a message. The database reset on the next lines still
                        // runs for that device and command.
                        if (dDeviceKind == 1)
                        {
                            System.Windows.Forms.MessageBox.Show("Agv不允许重发任务");
                        }
                        DbHelperSQL.ExecuteSql("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(dv3[0]["F_DeviceIndex"]).ToString());
                        // Status 0 moves the command into the wait queue shown by rbmonWait.
                        DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + Convert.ToInt32(dv3[0]["F_MonitorIndex"]).ToString());

                    }
                    //clear my selft
                    cDeviceIdx = Convert.ToInt32(dvm[0]["F_DeviceIndex"]);
                    dDeviceKind = BaseDeviceService.GetDeviceKindIdx(cDeviceIdx);
                    if (dDeviceKind == 2 || dDeviceKind == 4)
                    {
                        sendDevice = CommModeCreate.CreateSendDeviceOrder(cDeviceIdx);
                        sendDevice.SendDeviceOrder(2, 0, 0, cDeviceIdx, 0);
                    }
                    if (dDeviceKind == 1)
                    {
                        System.Windows.Forms.MessageBox.Show("Agv不允许重发任务");
                    }
                    DbHelperSQL.ExecuteSql("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(dvm[0]["F_DeviceIndex"]).ToString());
                    DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + Convert.ToInt32(dvm[0]["F_MonitorIndex"]).ToString());

                }//判断该任务是被关联了
                else
                {

                    // F_Associate is compared as a string here, matching the query
                    // AssociateComplete uses.
                    DataView dv4 = DbHelperSQL.Query("select F_DeviceIndex,F_MonitorIndex from T_Monitor_Task where F_Associate ='" + Mindex.ToString() + "'").Tables[0].DefaultView;
                    if (dv4.Count > 0)
                    {
                        cDeviceIdx = Convert.ToInt32(dvm[0]["F_DeviceIndex"]);
                        dDeviceKind = BaseDeviceService.GetDeviceKindIdx(cDeviceIdx);
                        //clear my selft
                        if (dDeviceKind == 2 || dDeviceKind == 4)
                        {
                            sendDevice = CommModeCreate.CreateSendDeviceOrder(cDeviceIdx);
                            sendDevice.SendDeviceOrder(2, 0, 0, cDeviceIdx, 0);
                        }
                        if (dDeviceKind == 1)
                        {
                            System.Windows.Forms.MessageBox.Show("Agv不允许重发任务");
                        }
                        DbHelperSQL.ExecuteSql("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(dvm[0]["F_DeviceIndex"]).ToString());
                        DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + Mindex.ToString());

                        cDeviceIdx = Convert.ToInt32(dv4[0]["F_DeviceIndex"]);
                        dDeviceKind = BaseDeviceService.GetDeviceKindIdx(cDeviceIdx);
                        if (dDeviceKind == 2 || dDeviceKind == 4)
                        {
                            sendDevice = CommModeCreate.CreateSendDeviceOrder(cDeviceIdx);
                            sendDevice.SendDeviceOrder(2, 0, 0, cDeviceIdx, 0);
                        }
                        if (dDeviceKind == 1)
                        {
                            System.Windows.Forms.MessageBox.Show("Agv不允许重发任务");
                        }
                        DbHelperSQL.ExecuteSql("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(dv4[0]["F_DeviceIndex"]).ToString());
                        DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + Convert.ToInt32(dv4[0]["F_MonitorIndex"]).ToString());

                    }
                    else
                    {
                        //clear my selft
                        cDeviceIdx = Convert.ToInt32(dvm[0]["F_DeviceIndex"]);
                        dDeviceKind = BaseDeviceService.GetDeviceKindIdx(cDeviceIdx);
                        if (dDeviceKind == 2 || dDeviceKind == 4)
                        {
                            sendDevice = CommModeCreate.CreateSendDeviceOrder(cDeviceIdx);
                            sendDevice.SendDeviceOrder(2, 0, 0, cDeviceIdx, 0);
                        }
                        if (dDeviceKind == 1)
                        {
                            System.Windows.Forms.MessageBox.Show("Agv不允许重发任务");
                        }
                        DbHelperSQL.ExecuteSql("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(dvm[0]["F_DeviceIndex"]).ToString());
                        DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + Mindex.ToString());
                    }
                }
                //ManageTask要 ferrorcode
                DbHelperSQL.ExecuteSql("UPDATE T_Manage_Task  SET  FERRORCODE =''  WHERE FID=" + Mtindex.ToString() + " and F_ManageTaskKindIndex=" + Mtkindex.ToString() + "");
            }
            // This requery sits outside the row check, so it also runs when the command row was
            // not found.
            dgvMonitor.DataSource = DbHelperSQL.Query("select * from V_Monitor_Task where " + _monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
        }

        /// <summary>
        /// Deletion passes CGeneralFunction.TASKDELETE for the selected command only. Unlike
        /// completion and resend, no associated partner is looked up.
        /// </summary>
        private void TSMmonitorDel_Click(object sender, EventArgs e)
        {
            //设备指令执行删除
            string[] arrstr = TSMonitor.Text.Split('：');
            if (arrstr[1] == "") return;

            // Same guard chain as the other actions: a missing row does nothing, and pending
            // earlier commands require an extra confirmation.
            DataView dvm = DbHelperSQL.Query("SELECT * FROM T_Monitor_Task Where F_MonitorIndex=" + Convert.ToInt32(arrstr[1]).ToString()).Tables[0].DefaultView;
            if (dvm.Count > 0)
            {
                //进行缓存任务判断
                DataView dv2 = DbHelperSQL.Query("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + dvm[0]["F_ManageTaskIndex"] + ") AND (F_ManageTASKKINDINDEX = " + dvm[0]["F_ManageTASKKINDINDEX"] + ")").Tables[0].DefaultView;
                if (dv2.Count > 0)
                {
                    if (dv2[0]["mmi"] != DBNull.Value)
                    {
                        if (dv2[0]["mmi"].ToString() != arrstr[1])
                        {
                            if (MessageBox.Show("表箱条码：" + dvm[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”之前还有没执行完成的调度任务，提前【删除设备指令】会造成调度任务混乱，您确认要继续操作吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                            {
                                return;
                            }
                        }
                    }
                }
                dv2 = null;
                if (MessageBox.Show("您确认表箱条码：" + dvm[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”已经不需要设备执行了吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    return;
                }


                //记录下dark log
                string LogMemo2 = "设备索引:" + dvm[0]["F_DeviceIndex"].ToString() + ";设备指令索引:" + dvm[0]["F_MonitorIndex"].ToString();

                CCarryConvert.WriteDarkCasket("设备指令管理", "手工删除设备指令", "表箱条码：" + dvm[0]["F_TxtParam"].ToString(), LogMemo2);
                // Logging happens before the delete call, so the log entry exists even if
                // ActionComplete fails.
                gs.ActionComplete(Convert.ToInt32(dvm[0]["F_DeviceIndex"]), Convert.ToInt32(dvm[0]["F_MonitorIndex"]), CGeneralFunction.TASKDELETE);
                dgvMonitor.DataSource = DbHelperSQL.Query("select * from V_Monitor_Task where " + _monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
            }
        }

        /// <summary>
        /// Runs after each binding and paints every row whose status is 30 or more red. Rows below
        /// 30 keep their default colour.
        /// </summary>
        private void dgvMonitor_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow row in dgvMonitor.Rows)
            {
                if (row != null)
                {
                    // Reads the F_Status column that DataSourceChanged hid; hidden cells still
                    // hold their values.
                    if (Convert.ToInt32(row.Cells["f_status"].Value) >= 30)
                    {
                        row.DefaultCellStyle.BackColor = Color.Red;
                    }
                }

            }
        }

        /// <summary>
        /// Builds the menu for the current row. Cell 0 is the manage task index, cell 1 the task
        /// type, and cell 2 the device command index, so the view's column order must keep these
        /// positions.
        /// </summary>
        private void cmMonitor_Opening(object sender, CancelEventArgs e)
        {
            // With no current row, or cell 0 at or below 0, every item is hidden, so no action can
            // run against an unset TSMonitor.Text.
            if (dgvMonitor.CurrentRow == null || Convert.ToInt32(dgvMonitor.CurrentRow.Cells[0].Value) <= 0)
            {
                TSMonitor.Visible = false;
                TSMManager.Visible = false;
                TSMmonitorOK.Visible = false;
                TSMRestore.Visible = false;
                TSMmonitorDel.Visible = false;
                toolStripSeparator2.Visible = false;
                return;
            }
            if (Convert.ToInt32(dgvMonitor.CurrentRow.Cells[0].Value) > 0)
            {
                TSMonitor.Visible = true;
                TSMManager.Visible = true;
                TSMmonitorOK.Visible = true;
                TSMmonitorDel.Visible = true;
                TSMRestore.Visible = true;
                toolStripSeparator2.Visible = true;

                // TSMManager only displays information and has no click handler.
                this.TSMManager.Text = "任务类型：" + dgvMonitor.CurrentRow.Cells[1].Value.ToString() + "；调度任务索引：" + dgvMonitor.CurrentRow.Cells[0].Value.ToString();
                // The full-width colon in this text is the separator the action handlers split on;
                // changing it would break their lookup.
                this.TSMonitor.Text = "设备指令索引：" + dgvMonitor.CurrentRow.Cells[2].Value.ToString();
            }
        }
    }
}
