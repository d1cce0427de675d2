/*
 * Lets an operator build and submit a manual device task. The operator picks a device, one of its
 * commands and a target gate or storage cell, and the code then writes matching rows to
 * T_Monitor_Task and T_Manage_Task. Load fills the device list. Choosing a device fills the
 * command list and, by device kind, the end-position list, and it decides whether the cell panel
 * and cell-code box are enabled; the end position and the cell code then keep each other in step.
 * On confirm, button1_Click checks the input, works out six numeric parameters, may first write a
 * linked second task, and then writes the main task. GetManageHandIdx and RecordMaxHandTaskFID
 * share T_Base_Manage_Task_Index_Hand_Task to choose the next manual-task ID.
 */
using System;
using System.Data;
using System.Linq;
using System.IO.Ports;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using GARVOZA.DBUtility;
using GARVOZA.DataService;
using GARVOZA.Model;

namespace GARVOZA.WCS
{
    public partial class FrmHandCommand : Form
    {
        /// <summary>
        /// Used only to get a monitor index for each new manual task ID in button1_Click.
        /// </summary>
        private CCommonFunction ccf = new CCommonFunction();

        /// <summary>
        /// 定义变量，存储模态窗体实例
        /// </summary>
        private static FrmHandCommand _formInstance;
        /// <summary>
        /// 属性函数，用于存取并返回模态窗体实例
        /// </summary>
        public static FrmHandCommand FormInstance
        {
            // Each read disposes any form held from before and returns a newly built one, so a
            // caller never gets back a window it already closed or disposed.
            get
            {
                if (_formInstance != null)
                {
                    _formInstance.Dispose();
                    _formInstance = null;
                }
                if (_formInstance == null)
                {
                    _formInstance = new FrmHandCommand();
                }
                return _formInstance;
            }
            set { _formInstance = value; }
        }
        /// <summary>
        /// The constructor stores itself as the shared instance, so a form created with new
        /// directly also becomes what _formInstance holds.
        /// </summary>
        public FrmHandCommand()
        {
            InitializeComponent();
            _formInstance=this;
        }
        /// <summary>
        /// Created once on the first Load and hosted in plCell; cbDeviceName_SelectedIndexChanged
        /// writes its StackDevice when a kind-1 device is chosen, so it must exist before the
        /// device list is bound.
        /// </summary>
        private UCellPanel cellPanel = null;
        private void FrmHandCommand_Load(object sender, EventArgs e)
        {
            // Selects the first fork entry so that comboBox1.Text has a value when button1_Click
            // compares it with 近货叉.
            comboBox1.SelectedIndex = 0;
            // The panel is built before the device list is bound below, because binding the list
            // can raise cbDeviceName_SelectedIndexChanged, and that handler uses cellPanel for
            // stacker devices.
            if (cellPanel == null)
            {
                cellPanel = new UCellPanel(this, txtCellCode, null, null, string.Empty);//实例化立库货位控件
                cellPanel.TaskType = "100";
                cellPanel.GoodsName = "";
                cellPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                cellPanel.AllowWareHouseChanged = false;//不允许点击切换立体库
                plCell.Controls.Add(cellPanel);
            }


            // Lists devices that have a non-null F_DBW1Address and whose device kind has
            // goods-move kind 1 or 2; other devices cannot be picked here.
            DataView dv = DbHelperSQL.Query("SELECT T_Base_Device.F_DeviceIndex, T_Base_Device.F_DeviceKindIndex, T_Base_Device.F_DeviceName, T_Base_Device_Kind.F_GoodsMoveKindIndex FROM T_Base_Device,T_Base_Device_Kind  where T_Base_Device.F_DeviceKindIndex = T_Base_Device_Kind.F_DeviceKindIndex and F_DBW1Address is not null and   (T_Base_Device_Kind.F_GoodsMoveKindIndex = 1 OR T_Base_Device_Kind.F_GoodsMoveKindIndex = 2)").Tables[0].DefaultView;
            // When no device matches, the list stays unbound, and the later handlers see a null
            // SelectedValue, which button1_Click rejects.
            if (dv.Count > 0)
            {
                cbDeviceName.DisplayMember = "F_DeviceName";
                // DisplayMember and ValueMember are set before DataSource, so the selection event
                // raised during binding already gets the device index as SelectedValue rather than
                // a row object.
                cbDeviceName.ValueMember = "F_DeviceIndex";
                cbDeviceName.DataSource = dv;
                cbDeviceName.Text = "";
                cbDeviceName.SelectedValue = 0;
            }
            txtCellCode.Text = "";
        }

        /// <summary>
        /// Runs both on a selection change and, through the designer wiring, on a click. It reloads
        /// the commands valid for the device's kind and then rebuilds the end-position choices
        /// according to that kind.
        /// </summary>
        private void cbDeviceName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unbinding first clears the previous device's commands. If the query below returns no
            // rows, the command list stays empty and the end-position list keeps its old content.
            cbDeviceCommand.DataSource = null;
            // Commands are matched through the device's kind, and F_DeviceCommandIndex -1 rows are
            // left out; a null selection converts to device index 0.
            DataSet ds = DbHelperSQL.Query("SELECT T_Base_Device.F_DeviceKindIndex, F_DeviceCommandName,F_DeviceCommandIndex FROM T_Base_Device , T_Base_Device_Command WHERE T_Base_Device.F_DeviceKindIndex= T_Base_Device_Command.F_DeviceKindIndex and F_DeviceIndex=" + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + " and F_DeviceCommandIndex <> -1");
            if (ds.Tables[0].DefaultView.Count > 0)
            {
                cbDeviceCommand.DisplayMember = "F_DeviceCommandName";
                cbDeviceCommand.ValueMember = "F_DeviceCommandIndex";
                cbDeviceCommand.DataSource = ds.Tables[0].DefaultView;
                cbDeviceCommand.Text = "";
                cbDeviceCommand.SelectedValue = 0;
                DataView dv;
                // Device kinds other than 1, 2 and 4 leave cbEndPosition and the enabled state of
                // the cell controls as they were.
                switch (Convert.ToInt32(BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(cbDeviceName.SelectedValue))))
                {
                    case 1://表示立库
                        // Lists the gate devices of the lanes whose F_StackIndex is the selected
                        // device.
                        dv = DbHelperSQL.Query("SELECT F_DeviceIndex, F_DeviceName FROM T_Base_Lane_Gate,T_Base_LaneInfo,T_Base_Device where F_LaneIndex = F_LaneDeviceIndex and T_Base_LaneInfo.F_StackIndex=" + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + " and T_Base_Lane_Gate.F_LaneGateDeviceIndex=T_Base_Device.F_DeviceIndex").Tables[0].DefaultView;
                        if (dv.Count > 0)
                        {
                            cbEndPosition.DataSource = null;
                            cbEndPosition.DisplayMember = "F_DeviceName";
                            cbEndPosition.ValueMember = "F_DeviceIndex";
                            cbEndPosition.DataSource = dv;

                            // Only stacker devices enable cell entry; button1_Click later
                            // validates the cell code only while txtCellCode is enabled.
                            txtCellCode.Enabled = true;
                            plCell.Enabled = true;
                            cellPanel.StackDevice = cbDeviceName.SelectedValue.ToString();
                        }
                        break;
                    case 2://表示穿梭车，            
                        // Lists every device of kind 2 or 3, whichever shuttle is selected.
                        dv = DbHelperSQL.Query("SELECT F_DeviceIndex, F_DeviceName FROM T_Base_Device WHERE F_DeviceKindIndex =2 OR F_DeviceKindIndex =3").Tables[0].DefaultView;
                        if (dv.Count > 0)
                        {
                            cbEndPosition.DataSource = null;
                            cbEndPosition.DisplayMember = "F_DeviceName";
                            cbEndPosition.ValueMember = "F_DeviceIndex";
                            cbEndPosition.DataSource = dv;

                            txtCellCode.Enabled = false;
                            plCell.Enabled = false;

                        }
                        break;
                    case 4://表示RGV，背上了对应的通道，通道就是指，由哪个穿梭车搬到这个RGV上。
                        // Lists the RGV gates whose channel is the selected device, and uses the
                        // gate's device index as the value.
                        dv = DbHelperSQL.Query("SELECT F_RGVGateDeviceIndex,F_DeviceName FROM T_Base_Device,T_Base_RGV_Gate WHERE F_DeviceIndex=F_RGVGateDeviceIndex and F_ChannelsIndex =" + Convert.ToInt32(cbDeviceName.SelectedValue).ToString()).Tables[0].DefaultView;
                        if (dv.Count > 0)
                        {
                            cbEndPosition.DataSource = null;
                            cbEndPosition.DisplayMember = "F_DeviceName";
                            cbEndPosition.ValueMember = "F_RGVGateDeviceIndex";
                            cbEndPosition.DataSource = dv;

                            txtCellCode.Enabled = false;
                            plCell.Enabled = false;
                        }
                        break;
                }
                // Clearing these after rebinding stops an end position or cell code chosen for the
                // previous device from being carried over to the new one.
                cbEndPosition.Text = "";
                txtCellCode.Text = "";
            }
        }

        /// <summary>
        /// When the chosen end position is a lane gate, its Z-X-Y code is copied into the cell-code
        /// box; a numeric value that has no gate row clears the box. Writing txtCellCode raises
        /// txtCellCode_TextChanged, which for stacker devices selects the matching gate again.
        /// </summary>
        private void cbEndPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // IsNumeric is false for null and for non-numeric values, so no query runs while no
            // numeric end position is selected.
            if (Information.IsNumeric(cbEndPosition.SelectedValue))
            {
                DataView dv = DbHelperSQL.Query("SELECT F_ZXY FROM T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + cbEndPosition.SelectedValue).Tables[0].DefaultView;

                if (dv.Count > 0)
                {
                    txtCellCode.Text = dv[0][0].ToString();
                }
                else
                {
                    txtCellCode.Text = "";

                }
            }
        }

        /// <summary>
        /// After confirmation the steps run in order: check the input, look up the route, check the
        /// command, work out p1–p6 and the fork fields, write an optional linked parent task, then
        /// write the main task. Any return before the inserts writes nothing, and exceptions leave
        /// the handler.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("您确认要增加手工任务吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                try
                {
                    #region 验证填入数据
                    // SelectedValue is null when the device list was never bound or nothing
                    // matches the typed text.
                    if (cbDeviceName.SelectedValue == null)
                    {
                        MessageBox.Show("请选择设备！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        cbDeviceName.Focus();
                        return;
                    }
                    if (cbDeviceName.Text.Trim() == "")
                    {
                        MessageBox.Show("请选择设备！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        cbDeviceName.Focus();
                        return;
                    }
                    if (cbDeviceCommand.Text.Trim() == "")
                    {
                        MessageBox.Show("请选择设备命令！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        cbDeviceCommand.Focus();
                        return;
                    }
                    // The 复位 and 回原点 commands skip the position checks, because they need no cell
                    // code.
                    if (cbDeviceCommand.Text == "复位" || cbDeviceCommand.Text == "回原点")
                    {
                    }
                    else
                    {
                        if (txtCellCode.Enabled == true)
                        {
                            // txtCellCode_TextChanged sets the text 立库货位 when the code is a
                            // storage cell rather than a gate. In that case the code must exist in
                            // ST_CELL with a status other than '-1'; otherwise it must equal the
                            // F_ZXY of the selected gate.
                            if (cbEndPosition.Text == "立库货位")
                            {
                                DataView dv1 = DbHelperSQL.Query("SELECT FCELLCODE FROM ST_CELL WHERE (FCELLSTATUS<> '-1' and FCELLCODE ='" + txtCellCode.Text.Replace("'", "''") + "')").Tables[0].DefaultView;
                                if (dv1.Count <= 0)
                                {
                                    MessageBox.Show("请输入或选择合适的货位编码！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    txtCellCode.Focus();
                                    return;
                                }
                            }
                            else
                            {
                                DataView dv1 = DbHelperSQL.Query("SELECT F_LaneGateDeviceIndex FROM T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + cbEndPosition.SelectedValue + " and F_ZXY='" + txtCellCode.Text.Replace("'", "''") + "'").Tables[0].DefaultView;
                                if (dv1.Count <= 0)
                                {
                                    MessageBox.Show("请输入或选择合适的货位编码！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    txtCellCode.Focus();
                                    return;
                                }
                            }
                        }
                    }

                    #endregion

                    string SQL = "";
                    // The first T_Base_Route_Device row for the device supplies the route ID; -1
                    // means the device has no route row.
                    int FRouteID = GetRouteIDsub(Convert.ToInt32(cbDeviceName.SelectedValue));     //获取设备路由ID
                    if (FRouteID == -1)
                    {
                        MessageBox.Show("您选择的设备错误！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    //判断有没有手工任务
                    DataView dv2 = DbHelperSQL.Query("SELECT F_ManageTASKKINDINDEX, F_DeviceIndex FROM T_Monitor_Task where F_ManageTASKKINDINDEX=4 and F_DeviceIndex=" + cbDeviceName.SelectedValue).Tables[0].DefaultView;
                    if (dv2.Count > 0)
                    {
                    }
                    // Both combo boxes are editable, so their text may not match a bound row; this
                    // query checks again that the command value belongs to the device's kind. A
                    // null command value converts to 0.
                    DataSet ds = DbHelperSQL.Query("SELECT T_Base_Device.F_DeviceKindIndex, F_DeviceCommandName,F_DeviceCommandIndex FROM T_Base_Device , T_Base_Device_Command WHERE T_Base_Device.F_DeviceKindIndex= T_Base_Device_Command.F_DeviceKindIndex and F_DeviceIndex=" + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + " and F_DeviceCommandIndex=" + Convert.ToInt32(cbDeviceCommand.SelectedValue).ToString() + " and F_DeviceCommandIndex <> -1");
                    if (ds.Tables[0].DefaultView.Count <= 0)
                    {
                        MessageBox.Show("请选择设备和对应的有效命令！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The "u" format only formats the local time and does not convert it; removing
                    // the last character drops the trailing Z and leaves "yyyy-MM-dd HH:mm:ss" for
                    // FBEGTIME.
                    string mTime = System.DateTime.Now.ToString("u");
                    mTime = mTime.Substring(0, mTime.Length - 1);

                    // p1–p3 hold the source triple and p4–p6 the target triple. They go into
                    // F_NumParam1..6 and into FSTARTCELL/FENDCELL as "p1-p2-p3" and "p4-p5-p6", so
                    // a pick from "2-5-3" stores FENDCELL "0-0-0".
                    string StartCell = string.Empty;
                    string EndCell = string.Empty;
                    int index = 0;
                    int ParentIndex = 0;
                    int FKINDINDEX = 4;
                    int p1 = 0;
                    int p2 = 0;
                    int p3 = 0;
                    int p4 = 0;
                    int p5 = 0;
                    int p6 = 0;
                    int v = Convert.ToInt32(BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(cbDeviceName.SelectedValue)));
                    if (v == 1)
                    {
                        MDevice l = BaseDeviceService.GetDeviceInfo(Convert.ToInt32(cbDeviceName.SelectedValue));
                    }

                    switch (v)
                    {
                        case 1://表示立库
                            char[] delimiter = new char[] { '-' };
                            // The code follows the Z-X-Y layout shown in label5: "2-5-3" gives
                            // ["2","5","3"]. Fewer than three parts or a non-number throws, and
                            // the exception leaves the handler before any insert.
                            string[] str = txtCellCode.Text.Split(delimiter);
                            // Commands 2 and 4 fill the source triple and StartCell, and commands
                            // 3 and 5 fill the target triple and EndCell; any other command value
                            // leaves all six parameters at 0.
                            switch (cbDeviceCommand.SelectedValue.ToString())
                            {
                                case "2"://取货，排，列，层
                                    p1 = Convert.ToInt32(str[0]);
                                    p2 = Convert.ToInt32(str[1]);
                                    p3 = Convert.ToInt32(str[2]);
                                    StartCell = txtCellCode.Text;
                                    break;
                                case "4"://送货，排，列，层
                                    p1 = Convert.ToInt32(str[0]);
                                    p2 = Convert.ToInt32(str[1]);
                                    p3 = Convert.ToInt32(str[2]);
                                    StartCell = txtCellCode.Text;
                                    break;
                                case "3"://取货，排，列，层
                                    p4 = Convert.ToInt32(str[0]);
                                    p5 = Convert.ToInt32(str[1]);
                                    p6 = Convert.ToInt32(str[2]);
                                    EndCell = txtCellCode.Text;
                                    break;
                                case "5"://送货，排，列，层
                                    p4 = Convert.ToInt32(str[0]);
                                    p5 = Convert.ToInt32(str[1]);
                                    p6 = Convert.ToInt32(str[2]);
                                    EndCell = txtCellCode.Text;
                                    break;
                            }
                            break;
                        case 2://表示穿梭机
                            // Shuttles need a target, so the end position must not be blank before
                            // p4 is filled from it.
                            if (cbEndPosition.Text.Trim().Length == 0)
                            {
                                MessageBox.Show("请选择目标位置！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                cbEndPosition.Focus();
                                return;
                            }
                            #region 校验  做表小车出库， 操作表小车，如果指定目标位置，及出库到原装箱机械手出表位置时，必须选择表箱层数
                            // For these two end-position values, p5 carries the selected box-layer
                            // count. For device 32080 with command 7, p5 instead carries the
                            // unpack count; in both cases an empty choice stops the submit.
                            if (12049 == Convert.ToInt32(cbEndPosition.SelectedValue) || 12054 == Convert.ToInt32(cbEndPosition.SelectedValue))
                            {
                                if (cbBoxFloor.Text.Trim().Length <= 0)
                                {
                                    MessageBox.Show("请选择表箱层数！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                else
                                {
                                    p5 = Convert.ToInt32(cbBoxFloor.Text);
                                }
                            }
                            else if (32080 == Convert.ToInt32(cbDeviceName.SelectedValue) && cbDeviceCommand.SelectedValue.ToString() == "7")
                            {
                                if (cbUnpack.Text.Trim().Length <= 0)
                                {
                                    MessageBox.Show("请选择拆盘数量！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                else
                                {
                                    p5 = Convert.ToInt32(cbUnpack.Text);
                                }
                            }
                            #endregion
                            //表示穿梭机没有目标位置，默认的目标位置为0
                            if (cbDeviceCommand.SelectedValue.ToString() != "6")//复位
                            {
                                cbEndPosition.Text = "0";
                                p1 = Convert.ToInt32(cbDeviceName.SelectedValue);
                                p4 = Convert.ToInt32(cbEndPosition.Text);
                            }
                            else//换层
                            {
                                p1 = Convert.ToInt32(cbDeviceName.SelectedValue);
                                p4 = Convert.ToInt32(cbEndPosition.SelectedValue);
                            }
                            p1 = Convert.ToInt32(cbDeviceName.SelectedValue);
                            p4 = Convert.ToInt32(cbEndPosition.SelectedValue);
                            break;
                        case 4://表示RGV
                            // For an RGV the target gate is required, because its value becomes
                            // p1.
                            if (cbEndPosition.SelectedValue == null)
                            {
                                MessageBox.Show("请选择目标位置！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                cbEndPosition.Focus();
                                return;
                            }
                            p1 = Convert.ToInt32(cbEndPosition.SelectedValue);
                            break;
                    }
                    // The near fork gives UseAwayFork "0" and ifGood "1", and the far fork gives
                    // the reverse, so ifGood always names the fork that the main task does not
                    // use.
                    string UseAwayFork = "-";//近货叉；远货叉
                    int SubMonitorIndex = 0;
                    int StartColumn = 0;
                    int EndColumn = 0;
                    string ifGood = "-";
                    // The columns are shifted by one toward the other fork: for a pick at "2-5-3",
                    // p2 = 5 gives StartColumn 6 with the near fork and 4 with the far fork. With
                    // p5 = 0, EndColumn becomes 1 or -1.
                    if (comboBox1.Text == "近货叉")
                    {
                        UseAwayFork = "0";
                        StartColumn = p2 + 1;
                        EndColumn = p5 + 1;
                        ifGood = "1";
                    }
                    else
                    {
                        StartColumn = p2 - 1;
                        EndColumn = p5 - 1;
                        UseAwayFork = "1";
                        ifGood = "0";
                    }

                    // With the check box ticked, a linked parent task for the other fork may be
                    // written first. Its ID ends up in ParentIndex, which later links it to the
                    // main task.
                    if (checkBox1.Checked == true)
                    {
                        if (Convert.ToInt32(BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(cbDeviceName.SelectedValue))) == 2)
                        {
                            // The shuttle's parent task is written only when GetIfCorrelDoubleFork
                            // returns "1" for the device and the command text is 送出. It stores
                            // ifGood in F_UseAwayFork, so it uses the fork opposite to the main
                            // task.
                            if (new CommonService().GetIfCorrelDoubleFork(Convert.ToInt32(cbDeviceName.SelectedValue)) == "1" && cbDeviceCommand.Text == "送出")
                            {
                                ParentIndex = GetManageHandIdx();
                                SubMonitorIndex = ccf.GetMonitorIndex(ParentIndex, 4);
                                SQL = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6,F_UseAwayFork,f_createtime) values(" + FRouteID.ToString() + "," + ParentIndex.ToString() + ",4," + SubMonitorIndex.ToString() + "," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + "," + Convert.ToInt32(cbDeviceCommand.SelectedValue).ToString() + "," + p1.ToString() + "," + p2.ToString() + "," + p3.ToString() + "," + p4.ToString() + "," + p5.ToString() + "," + p6.ToString() + ",'" + ifGood + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                                DbHelperSQL.ExecuteSql(SQL);

                                // The parent's manage row records the command value in FREMARK and
                                // the source and target triples as dash-joined cells, in the same
                                // way as the main task row written later.
                                DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,F_RELATIVECONTORLID,FIntoStepOK,FSTARTDEVICE,FREMARK,FSTARTCELL,FENDDEVICE,FENDCELL,FBEGTIME) values(" + ParentIndex.ToString() + ",4,-1,1," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + ",'" + cbDeviceCommand.SelectedValue + "','" + p1.ToString() + "-" + p2.ToString() + "-" + p3.ToString() + "'," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + ",'" + p4.ToString() + "-" + p5.ToString() + "-" + p6.ToString() + "','" + mTime + "')");
                                //记录异常手工任务的ID
                                RecordMaxHandTaskFID(ParentIndex);
                            }
                        }
                        // For a stacker, only the 取货 and 送货 commands get a parent task, which
                        // targets the shifted column in the same row and layer.
                        if (Convert.ToInt32(BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(cbDeviceName.SelectedValue))) == 1)
                        {
                            if ((cbDeviceCommand.Text == "取货" || cbDeviceCommand.Text == "送货"))
                            {
                                ParentIndex = GetManageHandIdx();
                                SubMonitorIndex = ccf.GetMonitorIndex(ParentIndex, 4);
                                if (cbDeviceCommand.Text == "取货")
                                {
                                    // Column 1 cannot be shifted, so it stays 1 for both forks.
                                    // Any other shifted column must exist in ST_CELL for the same
                                    // Z and Y, or the handler returns without writing anything.
                                    if (p2 == 1)
                                    {
                                        StartColumn = 1;//表示取货为第一列的时候，目标列就只能为1
                                    }
                                    else
                                    {
                                        dv2 = DbHelperSQL.Query("SELECT FID FROM ST_CELL WHERE (F_Z = " + p1.ToString() + ") AND (F_X = " + (StartColumn).ToString() + ") AND (F_Y = " + p3.ToString() + ")").Tables[0].DefaultView;
                                        // This return happens before the parent insert and before
                                        // the main task, so a missing neighbour cell cancels the
                                        // whole submit without a message.
                                        if (dv2.Count == 0)
                                        {
                                            return;
                                        }
                                    }
                                    // StartCell is rebuilt with the shifted column; for example
                                    // "2-5-3" with the near fork becomes "2-6-3", and the monitor
                                    // task carries the same triple.
                                    StartCell = p1.ToString() + "-" + StartColumn + "-" + p3;
                                    DbHelperSQL.ExecuteSql("insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6,F_UseAwayFork,F_createtime) values(" + FRouteID.ToString() + "," + ParentIndex.ToString() + ",4," + SubMonitorIndex.ToString() + "," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + "," + Convert.ToInt32(cbDeviceCommand.SelectedValue).ToString() + "," + p1.ToString() + "," + StartColumn.ToString() + "," + p3.ToString() + ",0,0,0,'" + ifGood + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')");
                                }
                                if (cbDeviceCommand.Text == "送货")
                                {
                                    // Same column rule as for 取货, applied to the target triple
                                    // p4–p6 and EndColumn.
                                    if (p5 == 1)
                                    {
                                        EndColumn = 1;//表示送货为第一列的时候，目标列就只能为1
                                    }
                                    else
                                    {
                                        dv2 = DbHelperSQL.Query("SELECT FID FROM ST_CELL WHERE (F_Z = " + p4.ToString() + ") AND (F_X = " + (EndColumn).ToString() + ") AND (F_Y = " + p6.ToString() + ")").Tables[0].DefaultView;
                                        if (dv2.Count == 0)
                                        {
                                            return;
                                        }
                                    }
                                    EndCell = p4.ToString() + "-" + EndColumn + "-" + p6;
                                    DbHelperSQL.ExecuteSql("insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6,F_UseAwayFork,F_createtime) values(" + FRouteID.ToString() + "," + ParentIndex.ToString() + ",4," + SubMonitorIndex.ToString() + "," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + "," + Convert.ToInt32(cbDeviceCommand.SelectedValue).ToString() + ",0,0,0," + p4.ToString() + "," + EndColumn.ToString() + "," + p6.ToString() + ",'" + ifGood + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')");
                                }
                                // One manage row is written for whichever parent monitor task was
                                // inserted. The cell that was not shifted keeps the value the
                                // command switch gave it, or stays empty.
                                DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,F_RELATIVECONTORLID,FIntoStepOK,FSTARTDEVICE,FREMARK,FSTARTCELL,FENDDEVICE,FENDCELL,FBEGTIME) values(" + ParentIndex.ToString() + ",4,-1,1," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + ",'" + cbDeviceCommand.SelectedValue + "','" + StartCell + "'," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + ",'" + EndCell + "','" + mTime + "')");
                                RecordMaxHandTaskFID(ParentIndex);
                            }
                        }
                    }
                    // The main task's ID is taken after any parent row is inserted, so while
                    // kind-4 rows exist in T_Manage_Task it is greater than ParentIndex.
                    index = GetManageHandIdx();
                    SubMonitorIndex = ccf.GetMonitorIndex(index, 4);

                    // The 6-to-7 switch only affects F_DeviceCommandIndex of the main monitor
                    // task; FREMARK in the manage row keeps the selected command value.
                    int rightDeviceCmd = Convert.ToInt32(cbDeviceCommand.SelectedValue);

                    if (p4 == 12030 && rightDeviceCmd == 6)
                    {
                        //如果送进爪机，命令类型变成7
                        rightDeviceCmd = 7;
                    }

                    // The main task stores UseAwayFork for its fork and a 17-digit
                    // "yyyyMMddHHmmssfff" creation time, while FBEGTIME in the manage row uses the
                    // shorter mTime form.
                    SQL = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6,F_UseAwayFork,F_createtime) values(" + FRouteID.ToString() + "," + index.ToString() + ",4," + SubMonitorIndex.ToString() + "," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + "," + rightDeviceCmd.ToString() + "," + p1.ToString() + "," + p2.ToString() + "," + p3.ToString() + "," + p4.ToString() + "," + p5.ToString() + "," + p6.ToString() + ",'" + UseAwayFork + "','" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "')";
                    DbHelperSQL.ExecuteSql(SQL);

                    DbHelperSQL.ExecuteSql("insert into T_Manage_Task(FID,F_ManageTaskKindIndex,F_RELATIVECONTORLID,FIntoStepOK,FSTARTDEVICE,FREMARK,FSTARTCELL,FENDDEVICE,FENDCELL,FBEGTIME) values(" + index.ToString() + ",4,-1,1," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + ",'" + cbDeviceCommand.SelectedValue + "','" + p1.ToString() + "-" + p2.ToString() + "-" + p3.ToString() + "'," + Convert.ToInt32(cbDeviceName.SelectedValue).ToString() + ",'" + p4.ToString() + "-" + p5.ToString() + "-" + p6.ToString() + "','" + mTime + "')");
                    // ParentIndex stays 0 unless a parent task was written. When it is set, both
                    // manage rows point at each other through F_RELATIVECONTORLID instead of the
                    // initial -1.
                    if (ParentIndex > 0)
                    {
                        //更新子关系
                        DbHelperSQL.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + ParentIndex.ToString() + " where F_ManageTaskKindIndex=" + FKINDINDEX + " and FID=" + index.ToString());
                        DbHelperSQL.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + index.ToString() + " where F_ManageTaskKindIndex=" + FKINDINDEX + " and FID=" + ParentIndex.ToString());
                    }
                    //记录异常手工任务的ID
                    RecordMaxHandTaskFID(index);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Returns the next manual-task ID. While T_Manage_Task has kind-4 rows, it returns their
        /// highest FID plus one. Otherwise it returns the counter stored in
        /// T_Base_Manage_Task_Index_Hand_Task plus one, or 20001 when there is no counter row or
        /// the next value would reach 29998.
        /// </summary>
        private int GetManageHandIdx()
        {
            DataSet ds;
            ds = DbHelperSQL.Query("SELECT F_ManageTaskKindIndex, max(FID) as mFID FROM T_Manage_Task Where F_ManageTaskKindIndex=4 group by F_ManageTaskKindIndex");
            if (ds.Tables[0].DefaultView.Count > 0)
            {
                return Convert.ToInt32(ds.Tables[0].DefaultView[0]["mFID"]) + 1;
            }
            //取出手工任务索引表中记录的ID
            DataSet ds1;
            ds1 = DbHelperSQL.Query("SELECT F_ManageTaskIndex FROM T_Base_Manage_Task_Index_Hand_Task");
            if (ds1.Tables[0].DefaultView.Count > 0)
            {
                // The stored value 100 gives 101. The stored value 29997 gives 29998, which is not
                // below 29998, so 20001 is returned instead.
                if (Convert.ToInt32(ds1.Tables[0].DefaultView[0]["F_ManageTaskIndex"]) + 1 < 29998)
                {
                    return (Convert.ToInt32(ds1.Tables[0].DefaultView[0]["F_ManageTaskIndex"]) + 1);
                }
                else
                {
                    return 20001;
                }
            }
            else
            {
                return 20001;
            }
        }
        /// <summary>
        /// 查询路由ID
        /// </summary>
        /// <param name="device">设备ID</param>
        /// <returns>路由ID</returns>
        private int GetRouteIDsub(int device)
        {
            // With no ORDER BY, a device that has several route rows gets whichever row the query
            // returns first.
            DataView dv = DbHelperSQL.Query("SELECT F_RouteIDSub, F_DeviceIndex, F_RouteID FROM T_Base_Route_Device where F_DeviceIndex=" + device).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0]["F_RouteIDSub"]);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 记录最大的手工任务的FID到表中
        /// 表的作用主要是记录当前的最大手工任务FID
        /// </summary>
        private void RecordMaxHandTaskFID(int fid)
        {
            // Keeps a single-row counter of the highest manual-task ID used. With no row it
            // inserts fid; a fid of exactly 29998 resets the counter to 20001; a fid above the
            // stored value raises it; a lower or equal fid leaves it unchanged.
            DataSet dsMaxManagerTask = DbHelperSQL.Query("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Hand_Task");
            DataView dvMaxManagerTask = dsMaxManagerTask.Tables[0].DefaultView;
            //如果没有记录，则插入一条最大值
            if (dvMaxManagerTask.Count > 0)
            {
                // Example: a stored 25000 with fid 25001 updates the counter to 25001, while fid
                // 29998 writes 20001 whatever was stored.
                if (fid == 29998)
                {
                    DbHelperSQL.ExecuteSql("UPDATE T_Base_Manage_Task_Index_Hand_Task SET F_ManageTaskIndex =20001");
                }
                else if (fid > Convert.ToInt32(dvMaxManagerTask[0]["F_ManageTaskIndex"]))
                {
                    DbHelperSQL.ExecuteSql("UPDATE T_Base_Manage_Task_Index_Hand_Task SET F_ManageTaskIndex =" + fid);
                }
                else
                {
                }
            }
            else
            {
                DbHelperSQL.ExecuteSql("INSERT INTO T_Base_Manage_Task_Index_Hand_Task (F_ManageTaskIndex)VALUES (" + fid.ToString() + ")");
            }
        }

        /// <summary>
        /// Works only for stacker devices. A typed code that is a gate's F_ZXY in the device's lane
        /// selects that gate as the end position. A code found only in ST_CELL marks the end
        /// position as 立库货位, which button1_Click uses to validate against ST_CELL.
        /// </summary>
        private void txtCellCode_TextChanged(object sender, EventArgs e)
        {
            if (cbDeviceName.SelectedValue == null) return;
            if (BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(cbDeviceName.SelectedValue)) != 1) { return; }
            // The lane comes from GetLaneWay for the selected stacker, so a gate code from another
            // lane does not match here.
            DataView dv1 = DbHelperSQL.Query("SELECT F_LaneGateDeviceIndex FROM T_Base_Lane_Gate WHERE  F_ZXY='" + txtCellCode.Text.Replace("'", "''") + "' and F_LaneIndex=" + new CommonService().GetLaneWay(Convert.ToInt32(cbDeviceName.SelectedValue))).Tables[0].DefaultView;
            if (dv1.Count > 0)
            {
                cbEndPosition.SelectedValue = dv1[0][0];
            }
            else
            {
                dv1 = DbHelperSQL.Query("SELECT FCELLCODE FROM ST_CELL WHERE (FCELLCODE ='" + txtCellCode.Text.Replace("'", "''") + "')").Tables[0].DefaultView;
                if (dv1.Count > 0)
                {
                    // Setting the value 0 before writing the text leaves a label that
                    // button1_Click compares against at its 立库货位 check; when the code matches
                    // neither table, the end position is left unchanged.
                    cbEndPosition.SelectedValue = 0;
                    cbEndPosition.Text = "立库货位";
                }
            }
        }

    }
}
