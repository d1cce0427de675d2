/*
 * Lets an operator create a transport task by choosing a task type, a start and end device and,
 * for lane or gate devices, a site, then writes one row into T_Manage_Task. Choosing a task type
 * fills the start and end lists from T_Base_Route. Choosing a position decides whether the site
 * box and the shared cell panel are enabled and what the site box lists. The add button checks
 * each choice against the database again before inserting. A separate button sends a stop-append
 * request for a task id to the AGV service. A static field holds one form instance and is cleared
 * when the form closes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using GARVOZA.DBUtility;
using GARVOZA.DataService;
using GARVOZA.Model;
using GARVOZA.ZhiQianAPI;
using GARVOZA.ZhiQianAPI.ZhiQianModel;

namespace GARVOZA.WCS
{
    public partial class FrmAutoCommand : Form
    {
        /// <summary>
        /// Device record reused by button1_Click: first for the start device, then for the end
        /// device if the start gave no fork value.
        /// </summary>
        private MDevice devinfo;

        #region 声明静态CCommonFunction类对象变量
        /// <summary>
        /// Supplies the new task's FID through GetTempManageIdx.
        /// </summary>
        private CCommonFunction ccf = new CCommonFunction();
        #endregion

        /// <summary>
        /// 静态窗体实例
        /// </summary>
        private static FrmAutoCommand _formInstance;
        /// <summary>
        /// 公共静态的窗体实例对象
        /// </summary>
        public static FrmAutoCommand FormInstance
        {
            // Creates the form lazily the first time it is asked for after a close, so callers
            // always get a usable instance.
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmAutoCommand();
                }
                return _formInstance;
            }
            set { _formInstance = value; }
        }

        public FrmAutoCommand()
        {
            InitializeComponent();
            // Registers this form as the shared instance, so a form made with new is also what
            // FormInstance returns.
            _formInstance = this;

            // Task types whose FCODE is '-' are left out of the list; when no rows remain, the
            // combo stays unbound.
            DataSet ds = DbHelperSQL.Query("select * from T_ITEMTASKTYPE where FCODE !='-'");
            if (ds.Tables[0].DefaultView.Count > 0)
            {
                cbtasktype.ValueMember = "FCODE";
                cbtasktype.DisplayMember = "FNAME";
                // DataSource is set after ValueMember and DisplayMember so the bound items already
                // use FCODE as the value. Binding can raise SelectedIndexChanged, which lets
                // cbtasktype_SelectedIndexChanged fill the position lists straight away.
                cbtasktype.DataSource = ds.Tables[0].DefaultView;
            }
            buttonStart.Enabled = true;
            buttonStop.Enabled = false;

        }

        /// <summary>
        /// FID of the last task inserted by button1_Click; it is overwritten on each add.
        /// </summary>
        int AutoManageIdx = 0;
        /// <summary>
        /// Created by whichever runs first of Load or a position handler, then shared by the start
        /// and end site boxes.
        /// </summary>
        UCellPanel cellPanel = null;

        #region 自动任务窗体
        /// <summary>
        /// 加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("您确认要增加自动任务吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            if (cbtasktype.Text.Trim().Length == 0 || cbstartposition.Text.Trim().Length == 0 || cbendposition.Text.Trim().Length == 0)
            {
                MessageBox.Show("搬运任务类型、起点位置、终点位置都不允许保持空值！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The site boxes are enabled only when a position handler found a kind 10 or kind 11
            // device, so a site is required only in those cases.
            if (tbstartsite.Enabled && tbstartsite.Text.Trim().Length == 0)
            {
                MessageBox.Show("起点位置是巷道，所以必须指定货架位置！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (tbendsite.Enabled && tbendsite.Text.Trim().Length == 0)
            {
                MessageBox.Show("终点位置是巷道，所以必须指定货架位置！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A special command needs its parameter; with the command box empty, the parameter is
            // not checked.
            if (cbKind.Text.Trim().Length > 0 && txtparm.Text.Trim().Length == 0)
            {
                MessageBox.Show("特殊命令如果不是空值，必须指定特殊参数！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string sql, tasktype, startpostion, endpostion;
            string startcellcode = "-";
            string endcellcode = "-";
            // SelectedValue holds FCODE for the task type and the device index for each position,
            // read from the bound views.
            tasktype = cbtasktype.SelectedValue.ToString();
            startpostion = cbstartposition.SelectedValue.ToString();
            endpostion = cbendposition.SelectedValue.ToString();
            DataSet ds;
            int lanewayidx = 0;
            int stackidx = 0;
            // Kind of the start device; it also decides later whether column and layer are parsed
            // from the start cell code.
            int devicekind = BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(startpostion));
            // For a kind 10 start, the site text is the cell code and the device index is the
            // lane. The pair must match an ST_CELL row whose status is not -1.
            if (tbstartsite.Enabled && devicekind == 10)
            {
                startcellcode = tbstartsite.Text;
                lanewayidx = Convert.ToInt32(startpostion);
                if (!DbHelperSQL.Exists("SELECT FID FROM ST_CELL where FCELLSTATUS<> '-1' and FLaneWay=" + lanewayidx + " and FCELLCODE=@FCELLCODE", new SqlParameter("@FCELLCODE", startcellcode)))
                {
                    MessageBox.Show("起始位置和起始货位编码在数据库中没有记录！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // Runs after the start check and overwrites lanewayidx, so when both ends are lanes
            // the end lane is stored in FLANEWAY and used for the stack lookup.
            if (tbendsite.Enabled && BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(endpostion)) == 10)
            {
                endcellcode = tbendsite.Text;
                lanewayidx = Convert.ToInt32(endpostion);
                if (!DbHelperSQL.Exists("SELECT FID FROM ST_CELL where FCELLSTATUS<> '-1' and FLaneWay=" + lanewayidx + " and FCELLCODE=@FCELLCODE", new SqlParameter("@FCELLCODE", endcellcode)))
                {
                    MessageBox.Show("终点位置和终点货位编码在数据库中没有记录！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            if (tbstartsite.Enabled && BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(startpostion)) == 11)
            {
                // For a kind 11 start, the site value is a gate device index, and the (channel,
                // gate) pair must exist in T_Base_AGV_Gate.
                startcellcode = tbstartsite.SelectedValue.ToString();
                if (!DbHelperSQL.Exists("SELECT F_AGVGateDeviceIndex FROM T_Base_AGV_Gate WHERE (F_ChannelsIndex = @F_ChannelsIndex) AND (F_AGVGateDeviceIndex = @F_AGVGateDeviceIndex)",
                    new SqlParameter("@F_ChannelsIndex", Convert.ToInt32(startpostion)),
                    new SqlParameter("@F_AGVGateDeviceIndex", Convert.ToInt32(startcellcode))))
                {
                    MessageBox.Show("AGV站点设备在数据库中没有记录！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            if (tbendsite.Enabled && BaseDeviceService.GetDeviceKindIdx(Convert.ToInt32(endpostion)) == 11)
            {
                endcellcode = tbendsite.SelectedValue.ToString();
                if (!DbHelperSQL.Exists("SELECT F_AGVGateDeviceIndex FROM T_Base_AGV_Gate WHERE (F_ChannelsIndex = @F_ChannelsIndex) AND (F_AGVGateDeviceIndex = @F_AGVGateDeviceIndex)",
                    new SqlParameter("@F_ChannelsIndex", Convert.ToInt32(endpostion)),
                    new SqlParameter("@F_AGVGateDeviceIndex", Convert.ToInt32(endcellcode))))
                {
                    MessageBox.Show("AGV站点设备在数据库中没有记录！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;

                }
            }

            try
            {
                // A route must exist for this exact start and end pair; the reverse direction does
                // not count.
                sql = "SELECT F_RouteID FROM T_Base_Route WHERE (F_StartDevice = " + Convert.ToInt32(startpostion).ToString() + ") AND (F_EndDevice = " + Convert.ToInt32(endpostion).ToString() + ")";
                ds = DbHelperSQL.Query(sql).Tables[0].DataSet;
                if (!(ds.Tables[0].DefaultView.Count > 0))
                {
                    MessageBox.Show("起始位置和结束位置不在有效路径的范围内！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                //因为AGV到L或R的时候，线路按返回非L/R端的叉定义，所以需要判断是否是AGV站点
                string startsite = startcellcode;
                string endsite = endcellcode;
                string fusetoaway = "-";
                int startposition = Convert.ToInt32(startpostion);
                int endposition = Convert.ToInt32(endpostion);
                devinfo = BaseDeviceService.GetDeviceInfo(startposition);
                if (devinfo !=null)
                {
                    // For start device 3801 or 2801, the fork value is read from the gate row of
                    // the selected site. For other devices, DoubleFork "1" maps to "0" and "2"
                    // maps to "1". Any other value, or no device record, leaves "-".
                    if (startposition == 3801 || startposition == 2801)
                    {
                        fusetoaway = DbHelperSQL.GetSingle("SELECT F_UseAwayFork FROM T_Base_AGV_Gate WHERE ( F_AGVGateDeviceIndex= " + Convert.ToInt32(startsite).ToString() + ")").ToString();
                    }
                    else
                    {
                        if (devinfo.DoubleFork == "1")
                        {
                            fusetoaway = "0";
                        }
                        else if (devinfo.DoubleFork == "2")
                        {
                            fusetoaway = "1";
                        }
                    }
                }
                // The end device is consulted only when the start produced no fork value. The same
                // rules apply with the end device and end site.
                if (fusetoaway == "-")
                {
                    devinfo = BaseDeviceService.GetDeviceInfo(endposition);
                    if (devinfo != null)
                    {
                        if (endposition == 3801 || endposition == 2801)
                        {
                            fusetoaway = DbHelperSQL.GetSingle("SELECT F_UseAwayFork FROM T_Base_AGV_Gate WHERE ( F_AGVGateDeviceIndex= " + Convert.ToInt32(endsite).ToString() + ")").ToString();
                        }
                        else
                        {
                            if (devinfo.DoubleFork == "1")
                            {
                                fusetoaway = "0";
                            }
                            else if (devinfo.DoubleFork == "2")
                            {
                                fusetoaway = "1";
                            }
                        }
                    }
                }

                // Looks up the stack for the chosen lane. When neither end is a lane, lanewayidx
                // is still 0, and a null result converts to 0.
                stackidx = Convert.ToInt32(DbHelperSQL.GetSingle("SELECT F_StackIndex FROM T_Base_LaneInfo WHERE (F_LaneDeviceIndex = " + lanewayidx + ")"));
                // The "u" format ends in Z; dropping the last character leaves yyyy-MM-dd HH:mm:ss
                // for FBEGTIME.
                string OPTime = System.DateTime.Now.ToString("u");
                OPTime = OPTime.Substring(0, OPTime.Length - 1);

                AutoManageIdx = ccf.GetTempManageIdx();
                int startcol = 0;
                int startlayer = 0;

                // Column and layer come from fixed positions in the start cell code. For a code
                // like 01-05-07, Substring(3,2) gives "05", so column 5, and Substring(6,2) gives
                // "07", so layer 7. For other start kinds, both stay 0.
                if (devicekind == 10)
                {
                    startcol = Convert.ToInt32(startcellcode.Substring(3, 2));
                    startlayer = Convert.ToInt32(startcellcode.Substring(6, 2));
                }
                // FID, lane, stack, column and layer are spliced in as integers.
                // F_ManageTaskKindIndex is always 2, and both quantities are 1. Start and end
                // warehouse both take the same GetWarehouseIndex value. The remaining values go in
                // as parameters.
                sql = "insert into T_Manage_Task(FID,FPALLETBARCODE,FCONTROLTASKTYPE,F_ManageTaskKindIndex,FSTARTWAREHOUSE,FSTARTDEVICE,FSTARTCELL,FENDWAREHOUSE,FENDDEVICE,FENDCELL,FLANEWAY,FSTACK,FUseAwayFork,FBEGTIME,BOX_QUANTITY,UNPACK_QUANTITY,FStartCol,FStartLayer) values(" +
                    AutoManageIdx.ToString() + ",@FPALLETBARCODE,@FCONTROLTASKTYPE,2,@FSTARTWAREHOUSE,@FSTARTDEVICE,@FSTARTCELL,@FENDWAREHOUSE,@FENDDEVICE,@FENDCELL," +
                    lanewayidx.ToString() + "," +
                    stackidx.ToString() + ",@FUseAwayFork,@FBEGTIME,1,1," +
                    startcol.ToString() + "," +
                    startlayer.ToString() + ")";
                DbHelperSQL.ExecuteSql(sql,
                    new SqlParameter("@FPALLETBARCODE", tbFPALLETBARCODE.Text),
                    new SqlParameter("@FCONTROLTASKTYPE", tasktype),
                    new SqlParameter("@FSTARTWAREHOUSE", new WarehouseService().GetWarehouseIndex().ToString()),
                    new SqlParameter("@FSTARTDEVICE", startpostion),
                    new SqlParameter("@FSTARTCELL", startcellcode),
                    new SqlParameter("@FENDWAREHOUSE", new WarehouseService().GetWarehouseIndex().ToString()),
                    new SqlParameter("@FENDDEVICE", endpostion),
                    new SqlParameter("@FENDCELL", endcellcode),
                    new SqlParameter("@FUseAwayFork", fusetoaway),
                    new SqlParameter("@FBEGTIME", OPTime));

                return;
            }
            catch (Exception ex)
            {
                // Database failures are passed on to the caller rather than shown in a message
                // box.
                throw ex;
            }
        }

        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmAutoCommand_Load(object sender, EventArgs e)
        {
            // Builds the cell panel only if no position handler has done so. It starts tied to the
            // start site box, with the lane left unset until a lane position is chosen.
            if (cellPanel == null)
            {
                cellPanel = new UCellPanel(this, tbstartsite, null, tbFPALLETBARCODE);
                cellPanel.TaskType = "100";
                cellPanel.GoodsName = "";

                cellPanel.Dock = DockStyle.Fill;
                cellPanel.AllowWareHouseChanged = false;

                plCell.Controls.Add(cellPanel);
            }

            cellPanel.Visible = true;
        }

        private void FrmAutoCommand_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the static field makes the next FormInstance access build a fresh form
            // instead of returning this closed one.
            if (_formInstance != null)
            {
                _formInstance = null;
            }
        }
        #endregion

        private void cbtasktype_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears any earlier barcode so the new task type starts with an empty entry.
            tbFPALLETBARCODE.Enabled = true;
            tbFPALLETBARCODE.Text = "";

            // The I/O type of the chosen task type filters T_Base_Route by F_RouteKind. The start
            // list then holds each distinct route start device, and the end list each distinct
            // route end device, with device names for display.
            int IOType = Convert.ToInt32(new CommonService().GetIOType(cbtasktype.SelectedValue.ToString()));

            //1 入库
            //2 出库
            DataView dataview1 = DbHelperSQL.Query("SELECT DISTINCT F_StartDevice,F_DeviceName FROM T_Base_Route,T_Base_Device where F_StartDevice = F_DeviceIndex and T_Base_Route.F_RouteKind = " + IOType).Tables[0].DefaultView;
            cbstartposition.ValueMember = "F_StartDevice";   //实际值
            cbstartposition.DisplayMember = "F_DeviceName";  //显示值
            cbstartposition.DataSource = dataview1;

            DataView dataview2 = DbHelperSQL.Query("SELECT DISTINCT F_EndDevice,F_DeviceName FROM T_Base_Route,T_Base_Device where F_EndDevice = F_DeviceIndex and T_Base_Route.F_RouteKind = " + IOType).Tables[0].DefaultView;
            cbendposition.ValueMember = "F_EndDevice";  //实际值
            cbendposition.DisplayMember = "F_DeviceName"; //显示值
            cbendposition.DataSource = dataview2;
        }

        private void cbstartposition_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Also wired to Click, so clicking the combo resets and refills the site box even when
            // the selection has not changed.
            tbstartsite.DataSource = null;
            tbstartsite.Text = "";

            DataSet ds = DbHelperSQL.Query("select F_DeviceIndex,F_DeviceKindIndex from T_Base_Device where F_DeviceKindIndex=10 and  F_DeviceIndex=" + Convert.ToInt32(cbstartposition.SelectedValue).ToString());
            // A row is found only when the start device has kind 10; only then are the site box
            // and the cell panel enabled.
            if (ds.Tables[0].DefaultView.Count > 0)  //巷道输送线
            {

                tbstartsite.Enabled = true;
                plCell.Enabled = true;

                if (cellPanel == null)
                {
                    cellPanel = new UCellPanel(this, tbstartsite, null,tbFPALLETBARCODE);
                    cellPanel.TaskType = "100";
                    cellPanel.GoodsName = "";

                    cellPanel.Dock = DockStyle.Fill;
                    cellPanel.AllowWareHouseChanged = false;

                    plCell.Controls.Add(cellPanel);
                }

                // Points the shared panel at the start site box and lane. Whichever position
                // handler ran last decides which box a cell pick fills.
                cellPanel.ControlCellCode = tbstartsite;
                cellPanel.Laneway = cbstartposition.SelectedValue.ToString();

                cellPanel.Visible = plCell.Visible;

            }
            else
            {
                // For non-lane devices the panel and site box are disabled, which also keeps
                // button1_Click from requiring a site.
                plCell.Enabled = false;
                tbstartsite.Enabled = false;
            }

            //下面是AGV站点的选项，更新下拉选项
            DataView dataview = DbHelperSQL.Query("select F_DeviceIndex,F_DeviceKindIndex from T_Base_Device where F_DeviceKindIndex=11 and  F_DeviceIndex=" + Convert.ToInt32(cbstartposition.SelectedValue).ToString()).Tables[0].DefaultView;
            // Runs after the lane check, so for a kind 11 device it re-enables the site box while
            // the cell panel stays disabled. The box lists the gate devices on this channel,
            // valued by the device index that button1_Click checks.
            if (dataview.Count > 0)  //AGV站点
            {
                tbstartsite.Enabled = true;
                dataview = DbHelperSQL.Query("SELECT T_Base_Device.F_DeviceName, T_Base_Device.F_DeviceIndex FROM T_Base_AGV_Gate,T_Base_Device WHERE T_Base_AGV_Gate.F_AGVGateDeviceIndex = T_Base_Device.F_DeviceIndex and F_ChannelsIndex=" + cbstartposition.SelectedValue).Tables[0].DefaultView;
                tbstartsite.DisplayMember = "F_DeviceName";  //显示值
                tbstartsite.ValueMember = "F_DeviceIndex";   //实际值
                tbstartsite.DataSource = dataview;

            }
        }

        private void cbendposition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same flow as the start handler, applied to the end site box.
            tbendsite.DataSource = null;
            tbendsite.Text = "";

            DataSet ds = DbHelperSQL.Query("select F_DeviceIndex,F_DeviceKindIndex from T_Base_Device where F_DeviceKindIndex=10 and  F_DeviceIndex= " + Convert.ToInt32(cbendposition.SelectedValue).ToString());
            if (ds.Tables[0].DefaultView.Count > 0)  //巷道输送线
            {
                tbendsite.Enabled = true;
                plCell.Enabled = true;

                if (cellPanel == null)
                {
                    cellPanel = new UCellPanel(this, tbendsite, null, tbFPALLETBARCODE);
                    cellPanel.TaskType = "100";
                    cellPanel.GoodsName = "";

                    cellPanel.Dock = DockStyle.Fill;
                    cellPanel.AllowWareHouseChanged = false;

                    plCell.Controls.Add(cellPanel);
                }

                // Points the shared panel at the end site box and lane, replacing any start
                // binding.
                cellPanel.ControlCellCode = tbendsite;
                cellPanel.Laneway = cbendposition.SelectedValue.ToString();
                
                cellPanel.Visible = plCell.Visible;
            }
            else
            {
                plCell.Enabled = false;
                tbendsite.Enabled = false;
            }

            //下面是AGV站点的选项，更新下拉选项
            DataView dataview = DbHelperSQL.Query("select F_DeviceIndex,F_DeviceKindIndex from T_Base_Device where F_DeviceKindIndex=11 and  F_DeviceIndex=" + Convert.ToInt32(cbendposition.SelectedValue).ToString()).Tables[0].DefaultView;
            // For a kind 11 end device, lists the gate devices on that channel, as for the start.
            if (dataview.Count > 0)  //AGV站点
            {
                tbendsite.Enabled = true;
                dataview = DbHelperSQL.Query("SELECT T_Base_Device.F_DeviceName, T_Base_Device.F_DeviceIndex FROM T_Base_AGV_Gate,T_Base_Device WHERE T_Base_AGV_Gate.F_AGVGateDeviceIndex = T_Base_Device.F_DeviceIndex and F_ChannelsIndex=" + cbendposition.SelectedValue).Tables[0].DefaultView;
                tbendsite.DisplayMember = "F_DeviceName";
                tbendsite.ValueMember = "F_DeviceIndex";
                tbendsite.DataSource = dataview;
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            CompleteOrder cm = new CompleteOrder();

            // A typed id takes priority; otherwise FrmMain.taskId is used. int.Parse throws on
            // text that is not a whole number.
            if (textBox1.Text!=null && textBox1.Text!="")
            {
                cm.taskid = int.Parse(textBox1.Text);
            }
            else
            {
                cm.taskid = FrmMain.taskId;
            }

            // Sends the stop-append request for the chosen task id to the AGV through
            // SendDataToAgv.
            AppendCompleteCancelResponse acc = SendDataToAgv.SendStopAppendTaskToAgv(cm);
        }
    }
}
