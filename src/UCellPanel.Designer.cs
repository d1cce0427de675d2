using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using GARVOZA.DBUtility;
using GARVOZA.Common;

namespace GARVOZA.WCS
{
    public class UCellPanel : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        public UCellPanel()
        {
            InitializeComponent();
            panelCell.AutoScroll = true;

            ///双缓冲
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.cmbLine.SelectionChangeCommitted += new System.EventHandler(cmbLine_SelectionChangeCommitted);

            this.fontCoordinate = new Font("Tohoma", 9, FontStyle.Bold);

        }

        public UCellPanel(Form parent, Control control, Control ctrlShow, Control ctrlBarCode, string where = "")
            : this()
        {
            this.parentForm = parent;
            this.controlCellCode = control;
            this.controlShow = ctrlShow;
            this.controlBarCode = ctrlBarCode;

            string sqlString = "SELECT F_WarehouseIndex,F_Description FROM T_WAREHOUSE";
            DataTable tableWareHouse = DbHelperSQL.Query(sqlString).Tables[0];

            this.cmbWareHouse.DisplayMember = "F_Description";
            this.cmbWareHouse.ValueMember = "F_WarehouseIndex";
            this.cmbWareHouse.DataSource = tableWareHouse.DefaultView;
            if (this.cmbWareHouse.SelectedValue != null)
            {
                this.WareHouse = this.cmbWareHouse.SelectedValue.ToString();
                this.SelectedZ = 1;
            }
        }

        /// <summary>
        /// 货位信息表
        /// </summary>
        private void InitDataTable()
        {
            string strStackCon = "";
            if (StackDevice != string.Empty)
            {
                strStackCon = " and FStack=" + SqlNumber(StackDevice) + " ";
            }

            string strLanewayCon = "";
            if (laneway != string.Empty)
            {
                strLanewayCon = " and FLaneway=" + SqlNumber(laneway) + " ";
            }

            string sqlString = "SELECT DISTINCT F_Z FROM ST_CELL WHERE 1=1 " + strStackCon + strLanewayCon + " ORDER BY F_Z";
            this.tableLines = DbHelperSQL.Query(sqlString).Tables[0];
            this.cmbLine.DisplayMember = "F_Z";
            this.cmbLine.DataSource = this.tableLines;

            sqlString = "SELECT * FROM ST_CELL WHERE F_Z = '" + selectedZ.ToString() + "'" + strStackCon + strLanewayCon + " ORDER BY F_X,F_Y DESC";
            this.tableCellInfoList = DbHelperSQL.Query(sqlString).Tables[0];

            int intCellCount = this.tableCellInfoList.Rows.Count;

            this.InitMaxSet();

            this.selectedRec = System.Drawing.Rectangle.Empty;
        }

        private static string SqlNumber(string value)
        {
            int number;
            if (value != null && int.TryParse(value.Trim(), out number))
                return number.ToString();
            return "NULL";
        }

        /// <summary>
        /// 初始化最大值最小值
        /// </summary>
        private void InitMaxSet()
        {
            DataView dataView = DbHelperSQL.Query("SELECT MAX(F_X) FROM ST_CELL").Tables[0].DefaultView;
            if (dataView.Count > 0 && dataView[0][0] != DBNull.Value)
            {
                this.intXMax = Convert.ToInt32(dataView[0][0]);
            }

            dataView = DbHelperSQL.Query("SELECT MAX(F_Y) FROM ST_CELL").Tables[0].DefaultView;
            if (dataView.Count > 0 && dataView[0][0] != DBNull.Value)
            {
                this.intYMax = Convert.ToInt32(dataView[0][0]);
            }

            dataView = DbHelperSQL.Query("SELECT MIN(F_X) FROM ST_CELL").Tables[0].DefaultView;
            if (dataView.Count > 0 && dataView[0][0] != DBNull.Value)
            {
                this.intXMin = Convert.ToInt32(dataView[0][0]);
            }

            dataView = DbHelperSQL.Query("SELECT MIN(F_Y) FROM ST_CELL ").Tables[0].DefaultView;
            if (dataView.Count > 0 && dataView[0][0] != DBNull.Value)
            {
                this.intYMin = Convert.ToInt32(dataView[0][0]);
            }

            this.panelCell.AutoScrollMinSize = new System.Drawing.Size((Convert.ToInt32(this.bigWidth) + 6) * (intXMax - intXMin + 1) + tickLeftBounds + 6 + tickRightBounds + tickScroll,
                                                                      (Convert.ToInt32(this.bigHeight) + 6) * (intYMax - intYMin + 1) + tickLeftBounds);
        }

        private void cmbWareHouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbWareHouse.SelectedValue != null)
            {
                this.wareHouse = this.cmbWareHouse.SelectedValue.ToString();
                string sqlString = "SELECT F_Description FROM T_WAREHOUSE WHERE F_WarehouseIndex=@F_WarehouseIndex";
                DataView dataView = DbHelperSQL.Query(sqlString, new System.Data.SqlClient.SqlParameter("@F_WarehouseIndex", this.wareHouse)).Tables[0].DefaultView;
                if (dataView.Count > 0)
                {
                    this.wareHouseDescription = dataView[0]["F_Description"].ToString();
                }
            }
            this.SelectedZ = 1;
        }

        private void cmbLine_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.SetBeginData();
            this.SelectedZ = System.Convert.ToInt32(this.cmbLine.Text);
        }

        private void SetBeginData()
        {
            this.panelCell.AutoScrollPosition = new System.Drawing.Point(0, 0);
            this.cellID = -1;
            this.selectedCellCode = string.Empty;
            this.BoxBarCode = string.Empty;
            this.selectedRec = System.Drawing.Rectangle.Empty;
            this.drawedRec = System.Drawing.Rectangle.Empty;
            this.lblCellCode.Text = string.Empty;
            this.lblCellStatus.Text = string.Empty;
            this.lblRunStatus.Text = string.Empty;
            this.lblBoxCode.Text = string.Empty;
            this.txtCellCode.Clear();
        }

        private void panelCell_Paint(object sender, PaintEventArgs e)
        {
            if (this.DesignMode == true)
                return;

            Graphics graph = e.Graphics;

            graph.TranslateTransform(this.panelCell.AutoScrollPosition.X, this.panelCell.AutoScrollPosition.Y);

            int H = 0;  //图表高度
            int W = 0;  //图表宽度

            int intCellHeight = tickTopBounds;
            int intCellY = 0;

            Rectangle rec;

            Point ptStart;
            Point ptEnd;

            Dictionary<int, int> dicRow = new Dictionary<int, int>();

            int X = 0;
            int Y = 0;

            int width = 0;
            int height = 0;

            int intCellWidth = 0;
            int intCellHH = 0;

            string strCellCode = string.Empty;

            int intCol = 0;
            int intRow = 0;

            int I = 0;

            this.listCellCode.Clear();
            this.listRecCell.Clear();
            this.listCellID.Clear();

            foreach (DataRow drTemp in this.tableCellInfoList.Rows)
            {
                strCellCode = drTemp["FCELLCODE"].ToString().TrimEnd();
                intCol = Convert.ToInt32(strCellCode.Split('-')[1]);
                intRow = Convert.ToInt32(strCellCode.Split('-')[2]);

                intCellWidth = this.bigWidth + 6;
                intCellHH = this.bigHeight + 6;

                if (I == 0 || (I > 0 && strCellCode.Split('-').Length == 3) || (I > 0 && strCellCode.Split('-').Length == 4 && this.listCellCode[I - 1].Substring(0, this.listCellCode[I - 1].Length - 2) != strCellCode.Substring(0, strCellCode.Length - 2)))
                {
                    if (dicRow.ContainsKey(intRow))
                    {
                        intCellY = dicRow[intRow];
                        intCellHeight = intCellY + intCellHH;
                    }
                    else
                    {
                        intCellY = intCellHeight;
                        intCellHeight = intCellY + intCellHH;
                        dicRow[intRow] = intCellY;
                    }

                    X = tickLeftBounds + intCellWidth * (intCol - this.intXMin);
                    Y = intCellY;

                    graph.FillRectangle(new SolidBrush(Color.FromArgb(-8355585)), X, Y, intCellWidth, intCellHH);

                    width = this.bigWidth;
                    height = this.bigHeight;
                    X = X + 3;
                    Y = Y + 3;
                }

                this.listRecCell.Insert(I, new Rectangle(X, Y, width, height));
                this.listCellCode.Insert(I, strCellCode);
                this.listCellID.Insert(I, Convert.ToInt32(drTemp["FID"]));

                graph.FillRectangle(new SolidBrush(Color.Black), X, Y, width + 1, height + 1);

                //货位状态和货位使能
                if (drTemp["FCELLSTATUS"].ToString().TrimEnd() == "1")
                {
                    #region 绘制--正常货位
                    graph.FillRectangle(new SolidBrush(Color.Navy), this.listRecCell[I]);
                    #endregion
                }
                else if (drTemp["FCELLSTATUS"].ToString().TrimEnd() == "0")
                {
                    #region 绘制--禁用货位
                    graph.FillRectangle(new SolidBrush(Color.FromArgb(-12550016)), this.listRecCell[I]);
                    #endregion
                }
                else
                {
                    #region 绘制--锁住货位
                    graph.FillRectangle(new SolidBrush(Color.Red), this.listRecCell[I]);
                    #endregion
                }

                if (drTemp["FRUNSTATUS"].ToString().TrimEnd() == "1")
                {
                    #region 绘制--锁定货位
                    graph.DrawString("R", this.fontCoordinate, new SolidBrush(Color.Lime), X + width / 2 - 5, Y + height / 2 - this.fontCoordinate.Height / 2);
                    #endregion
                }
                else
                {
                    #region 绘制--解锁货位
                    graph.DrawString("", this.fontCoordinate, new SolidBrush(Color.Black), X + width / 2 - 5, Y + height / 2 - this.fontCoordinate.Height / 2);

                    #endregion
                }

                if (this.intXMax == intCol && W == 0)
                    W = X + intCellWidth - tickLeftBounds - 3;

                if (this.intYMin == intRow && H == 0)
                    H = intCellHeight - tickTopBounds;

                I = I + 1;

                if (((intCol + 1) % 5 == 0 && intRow == this.intYMin) || (intCol == this.intXMax - 1 && intCol > 5 && intRow == this.intYMin))
                    graph.DrawString((intCol + 1).ToString(), this.fontCoordinate, Brushes.Black, 
                                       X + width / 2 - this.fontCoordinate.Height / 2 + width + 3, intCellHeight + 3 + tickFontSpac);

                if (intCol == this.intXMin)
                    graph.DrawString(intCol.ToString(), this.fontCoordinate, Brushes.Black, X + width / 2 - this.fontCoordinate.Height / 2 + 3, intCellHeight + 3 + tickFontSpac);

                if ((intRow % 5 == 0 && intCol == this.intXMin) || (intRow == this.intYMax && intRow > 5 && intCol == this.intXMin))
                    graph.DrawString(intRow.ToString(), this.fontCoordinate, Brushes.Black, tickLeftBounds - tickFontSpac - 3 - 3 * this.fontCoordinate.Height / 2, Y + height / 2 - this.fontCoordinate.Height / 2);
            }

            rec = new Rectangle(tickLeftBounds, tickTopBounds, W, H);
            graph.DrawRectangle(new Pen(this.paintBorderColor, (float)2), rec);

            ptStart = new System.Drawing.Point(tickLeftBounds - tickFontSpac, rec.Bottom + tickTopBounds - 10);
            ptEnd = new System.Drawing.Point(rec.Right + 3 + tickRightBounds, rec.Bottom + tickTopBounds - 10);
            graph.DrawLine(new Pen(Color.Black, (float)2), ptStart, ptEnd);
            graph.DrawLine(new Pen(Color.Black, (float)1), ptEnd, new Point(ptEnd.X - 3, ptEnd.Y + 3));
            graph.DrawLine(new Pen(Color.Black, (float)1), ptEnd, new Point(ptEnd.X - 3, ptEnd.Y - 3));

            ptEnd = new Point(tickLeftBounds - tickFontSpac, tickTopBounds - 10);
            graph.DrawLine(new Pen(Color.Black, (float)2), ptStart, ptEnd);
            graph.DrawLine(new Pen(Color.Black, (float)1), ptEnd, new Point(ptEnd.X - 3, ptEnd.Y + 3));
            graph.DrawLine(new Pen(Color.Black, (float)1), ptEnd, new Point(ptEnd.X + 3, ptEnd.Y + 3));
            ptEnd = new Point((tickLeftBounds - tickFontSpac - 3 - 3 * this.fontCoordinate.Height / 2), (rec.Bottom + tickTopBounds - 10 + 3));
            graph.DrawString("O", new Font("Tohoma", 9, FontStyle.Bold | FontStyle.Italic), Brushes.Black, ptEnd);

            if (this.cellID != -1)
            {
                int intIndex = this.listCellID.IndexOf(this.cellID);
                if (intIndex != -1)
                    this.selectedRec = this.listRecCell[intIndex];
            }
            this.DrawSelectedRectangel();

            dicRow.Clear();
        }

        private void panelCell_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (Rectangle tempRec in this.listRecCell)
            {
                if (tempRec.Contains(e.X + Math.Abs(this.panelCell.AutoScrollPosition.X),
                                       e.Y + Math.Abs(this.panelCell.AutoScrollPosition.Y)))
                {
                    if (tempRec != drawedRec)
                    {
                        int intIndex = this.listRecCell.IndexOf(tempRec);
                        this.selectedCellCode = this.listCellCode[intIndex];
                        this.cellID = this.listCellID[intIndex];
                        this.selectedRec = this.listRecCell[intIndex];
                        this.ShowCellInformation();
                        this.DrawSelectedRectangel();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 显示货位信息
        /// </summary>
        private void ShowCellInformation()
        {
            DataRow[] cellRows = this.tableCellInfoList.Select("FID = '" + this.cellID.ToString() + "'");
            if (cellRows.Length == 0) return;
            DataRow drTemp = cellRows[0];
            this.selectedCellStatus = System.Convert.ToInt32(drTemp["FCELLSTATUS"]);
            this.selectedRunStatus = System.Convert.ToInt32(drTemp["FRUNSTATUS"]);

            this.lblCellCode.Text = drTemp["FCELLCODE"].ToString();
            this.lblBoxCode.Text = drTemp["FPALLETBARCODE"].ToString();

            this.lblCellStatus.Text = "";
            this.lblRunStatus.Text = "";
        }

        private void DrawSelectedRectangel()
        {
            if (this.selectedRec == System.Drawing.Rectangle.Empty || this.cellID == -1)
                return;
            if (this.selectedRec != this.drawedRec && this.drawedRec != System.Drawing.Rectangle.Empty)
                this.panelCell.Invalidate(new Rectangle(this.drawedRec.X - Math.Abs(this.panelCell.AutoScrollPosition.X) - 1,
                                                        this.drawedRec.Y - Math.Abs(this.panelCell.AutoScrollPosition.Y) - 1,
                                                        this.drawedRec.Width + 2, this.drawedRec.Height + 2));

            using (Graphics graph = this.panelCell.CreateGraphics())
            {
                Rectangle rec = new Rectangle(this.selectedRec.X - Math.Abs(this.panelCell.AutoScrollPosition.X),
                                              this.selectedRec.Y - Math.Abs(this.panelCell.AutoScrollPosition.Y),
                                              this.selectedRec.Width, this.selectedRec.Height);
                graph.DrawRectangle(new Pen(Color.Red, (float)2), rec);
                graph.FillRectangle(this.brushSelectedRec, rec);
                this.drawedRec = this.selectedRec;
                graph.Dispose();
            }
        }

        private void panelCell_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            if (this.parentForm == null || this.controlCellCode == null)
                return;

            this.cellID = -1;
            this.selectedCellCode = string.Empty;
            this.selectedRec = System.Drawing.Rectangle.Empty;
            this.BoxBarCode = string.Empty;

            foreach (Rectangle tempRec in this.listRecCell)
            {
                if (tempRec.Contains(e.X + Math.Abs(this.panelCell.AutoScrollPosition.X),
                                       e.Y + Math.Abs(this.panelCell.AutoScrollPosition.Y)))
                {
                    int intIndex = this.listRecCell.IndexOf(tempRec);
                    this.selectedCellCode = this.listCellCode[intIndex];
                    this.cellID = this.listCellID[intIndex];
                    this.selectedRec = this.listRecCell[intIndex];

                    DataRow[] cellRows = this.tableCellInfoList.Select("FID = '" + this.cellID.ToString() + "'");
                    if (cellRows.Length != 0)
                    {
                        DataRow drTemp = cellRows[0];
                        this.BoxBarCode = drTemp["FPALLETBARCODE"].ToString();
                    }
                    break;
                }
            }

            if (this.cellID == -1)
                return;

            this.SetCellCode();
        }

        private void SetCellCode()
        {
            if (this.controlCellCode.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                System.Windows.Forms.TextBox textBox = this.controlCellCode as System.Windows.Forms.TextBox;
                textBox.Text = this.selectedCellCode;
            }
            else if (this.controlCellCode.GetType() == typeof(System.Windows.Forms.ComboBox))
            {
                System.Windows.Forms.ComboBox comboBox = this.controlCellCode as System.Windows.Forms.ComboBox;
                comboBox.Text = this.selectedCellCode;
            }

            if (this.controlBarCode != null)
            {
                if (this.controlBarCode.GetType() == typeof(System.Windows.Forms.TextBox))
                {
                    System.Windows.Forms.TextBox textBox = this.controlBarCode as System.Windows.Forms.TextBox;
                    textBox.Text = this.BoxBarCode;
                }
                else if (this.controlBarCode.GetType() == typeof(System.Windows.Forms.ComboBox))
                {
                    System.Windows.Forms.ComboBox comboBox = this.controlBarCode as System.Windows.Forms.ComboBox;
                    comboBox.Text = this.BoxBarCode;
                }
            }

            if (this.controlShow != null)
            {
                if (this.controlShow.GetType() == typeof(System.Windows.Forms.SplitContainer))
                {
                    System.Windows.Forms.SplitContainer splitContainer = this.controlShow as System.Windows.Forms.SplitContainer;
                    splitContainer.Panel1Collapsed = true;
                }
            }
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            if (this.txtCellCode.Text == string.Empty)
                return;

            int intIndex = this.listCellCode.IndexOf(this.txtCellCode.Text);
            if (intIndex == -1)
                return;
            this.selectedCellCode = this.txtCellCode.Text.TrimEnd();
            this.cellID = this.listCellID[intIndex];

            this.FindCell();
        }

        private void FindCell()
        {
            if (this.cellID == -1)
                return;
            int intIndex = this.listCellID.IndexOf(this.cellID);

            if (intIndex == -1)
                return;

            Rectangle tmpRect = this.listRecCell[intIndex];

            if (tmpRect != this.drawedRec)
            {
                this.selectedRec = tmpRect;
                this.ShowCellInformation();
                this.DrawSelectedRectangel();
            }

            int X = this.selectedRec.X - Math.Abs(this.panelCell.AutoScrollPosition.X) - this.panelCell.AutoScrollPosition.X - this.panelCell.Width / 2;
            int Y = this.selectedRec.Y - Math.Abs(this.panelCell.AutoScrollPosition.Y) - this.panelCell.AutoScrollPosition.Y - this.panelCell.Height / 2;

            this.panelCell.AutoScrollPosition = new System.Drawing.Point(X, Y);
        }

        private void txtCellCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                this.btnFind_Click(null, EventArgs.Empty);
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (this.cmbLine.Text == string.Empty)
                return;

            this.SelectedZ = int.Parse(this.cmbLine.Text);

            int intIndex = this.listCellID.IndexOf(this.cellID);
            if (intIndex == -1)
                return;

            this.selectedCellCode = this.listCellCode[intIndex];

            this.FindCell();
        }

        private void btnHide_Click(object sender, EventArgs e)
        {
            this.Hide();
            this.Parent.Visible = false;
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.lblCellCode = new System.Windows.Forms.Label();
            this.cmbLine = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbWareHouse = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblRunStatus = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblCellStatus = new System.Windows.Forms.Label();
            this.flowPanelCell = new System.Windows.Forms.FlowLayoutPanel();
            this.txtCellCode = new System.Windows.Forms.TextBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnHide = new System.Windows.Forms.Button();
            this.panelCell = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.lblBoxCode = new System.Windows.Forms.Label();
            this.panelInfo.SuspendLayout();
            this.flowPanelCell.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfo
            // 
            this.panelInfo.BackColor = System.Drawing.Color.CornflowerBlue;
            this.panelInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelInfo.Controls.Add(this.lblBoxCode);
            this.panelInfo.Controls.Add(this.lblCellCode);
            this.panelInfo.Controls.Add(this.cmbLine);
            this.panelInfo.Controls.Add(this.label1);
            this.panelInfo.Controls.Add(this.cmbWareHouse);
            this.panelInfo.Controls.Add(this.label2);
            this.panelInfo.Controls.Add(this.label4);
            this.panelInfo.Controls.Add(this.label3);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfo.Location = new System.Drawing.Point(0, 0);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(650, 25);
            this.panelInfo.TabIndex = 8;
            // 
            // lblCellCode
            // 
            this.lblCellCode.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblCellCode.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblCellCode.Location = new System.Drawing.Point(311, 4);
            this.lblCellCode.Name = "lblCellCode";
            this.lblCellCode.Size = new System.Drawing.Size(103, 16);
            this.lblCellCode.TabIndex = 1;
            // 
            // cmbLine
            // 
            this.cmbLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLine.Location = new System.Drawing.Point(151, 1);
            this.cmbLine.MaxDropDownItems = 10;
            this.cmbLine.Name = "cmbLine";
            this.cmbLine.Size = new System.Drawing.Size(56, 20);
            this.cmbLine.TabIndex = 0;
            this.cmbLine.SelectionChangeCommitted += new System.EventHandler(this.cmbLine_SelectionChangeCommitted);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(133, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "第";
            // 
            // cmbWareHouse
            // 
            this.cmbWareHouse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWareHouse.Location = new System.Drawing.Point(2, 1);
            this.cmbWareHouse.MaxDropDownItems = 10;
            this.cmbWareHouse.Name = "cmbWareHouse";
            this.cmbWareHouse.Size = new System.Drawing.Size(125, 20);
            this.cmbWareHouse.TabIndex = 0;
            this.cmbWareHouse.SelectedIndexChanged += new System.EventHandler(this.cmbWareHouse_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(207, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(18, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "排";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(235, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "货位编码：";
            // 
            // lblRunStatus
            // 
            this.lblRunStatus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblRunStatus.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblRunStatus.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblRunStatus.Location = new System.Drawing.Point(499, 6);
            this.lblRunStatus.Name = "lblRunStatus";
            this.lblRunStatus.Size = new System.Drawing.Size(72, 16);
            this.lblRunStatus.TabIndex = 1;
            this.lblRunStatus.Visible = false;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(345, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "货位状态：";
            this.label5.Visible = false;
            // 
            // lblCellStatus
            // 
            this.lblCellStatus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblCellStatus.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblCellStatus.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblCellStatus.Location = new System.Drawing.Point(421, 6);
            this.lblCellStatus.Name = "lblCellStatus";
            this.lblCellStatus.Size = new System.Drawing.Size(72, 16);
            this.lblCellStatus.TabIndex = 1;
            // 
            // flowPanelCell
            // 
            this.flowPanelCell.Controls.Add(this.txtCellCode);
            this.flowPanelCell.Controls.Add(this.btnFind);
            this.flowPanelCell.Controls.Add(this.btnUpdate);
            this.flowPanelCell.Controls.Add(this.btnHide);
            this.flowPanelCell.Controls.Add(this.label5);
            this.flowPanelCell.Controls.Add(this.lblCellStatus);
            this.flowPanelCell.Controls.Add(this.lblRunStatus);
            this.flowPanelCell.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowPanelCell.Location = new System.Drawing.Point(0, 213);
            this.flowPanelCell.Name = "flowPanelCell";
            this.flowPanelCell.Size = new System.Drawing.Size(650, 28);
            this.flowPanelCell.TabIndex = 10;
            // 
            // txtCellCode
            // 
            this.txtCellCode.Location = new System.Drawing.Point(3, 3);
            this.txtCellCode.Name = "txtCellCode";
            this.txtCellCode.Size = new System.Drawing.Size(105, 21);
            this.txtCellCode.TabIndex = 2;
            this.txtCellCode.KeyDown += new KeyEventHandler(txtCellCode_KeyDown);
            // 
            // btnFind
            // 
            this.btnFind.BackColor = System.Drawing.SystemColors.Control;
            this.btnFind.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnFind.Location = new System.Drawing.Point(114, 3);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(71, 23);
            this.btnFind.TabIndex = 3;
            this.btnFind.Text = "搜索货位";
            this.btnFind.UseVisualStyleBackColor = false;
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.BackColor = System.Drawing.SystemColors.Control;
            this.btnUpdate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUpdate.Location = new System.Drawing.Point(191, 3);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(71, 23);
            this.btnUpdate.TabIndex = 3;
            this.btnUpdate.Text = "刷新显示";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnHide
            // 
            this.btnHide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHide.BackColor = System.Drawing.SystemColors.Control;
            this.btnHide.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnHide.Location = new System.Drawing.Point(268, 3);
            this.btnHide.Name = "btnHide";
            this.btnHide.Size = new System.Drawing.Size(71, 23);
            this.btnHide.TabIndex = 3;
            this.btnHide.Text = "隐藏";
            this.btnHide.UseVisualStyleBackColor = false;
            this.btnHide.Visible = false;
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // panelCell
            // 
            this.panelCell.BackColor = System.Drawing.SystemColors.Window;
            this.panelCell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCell.Location = new System.Drawing.Point(0, 25);
            this.panelCell.Name = "panelCell";
            this.panelCell.Size = new System.Drawing.Size(650, 188);
            this.panelCell.TabIndex = 11;
            this.panelCell.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCell_Paint);
            this.panelCell.MouseDoubleClick += new MouseEventHandler(panelCell_MouseDoubleClick);
            this.panelCell.MouseClick += new MouseEventHandler(panelCell_MouseClick);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(420, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 12);
            this.label4.TabIndex = 1;
            this.label4.Text = "表箱条码：";
            // 
            // lblBoxCode
            // 
            this.lblBoxCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left| System.Windows.Forms.AnchorStyles.Right)));
            this.lblBoxCode.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBoxCode.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblBoxCode.Location = new System.Drawing.Point(489, 4);
            this.lblBoxCode.Name = "lblBoxCode";
            this.lblBoxCode.Size = new System.Drawing.Size(156, 16);
            this.lblBoxCode.TabIndex = 1;
            // 
            // UCellPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelCell);
            this.Controls.Add(this.flowPanelCell);
            this.Controls.Add(this.panelInfo);
            this.Name = "UCellPanel";
            this.Size = new System.Drawing.Size(650, 241);
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.flowPanelCell.ResumeLayout(false);
            this.flowPanelCell.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private bool allowWareHouseChanged = false;
        public string GoodsName
        {
            set
            {
                this.goodsName = value;
            }
        }

        public string WareHouse
        {
            get { return this.wareHouse; }
            set
            {
                this.wareHouse = value;
                if (this.DesignMode == false)
                {
                    this.cmbWareHouse.SelectedValue = value;
                }
            }
        }

        public string StackDevice
        {
            get { return this.stackDevice; }
            set { this.stackDevice = value;
                string sqlString = "SELECT min(F_Z) FROM ST_CELL WHERE (FStack = " + SqlNumber(stackDevice) + ")";
                DataView dataView = DbHelperSQL.Query(sqlString).Tables[0].DefaultView;
                if (dataView.Count > 0 && dataView[0][0] != DBNull.Value)
                {
                    SelectedZ = Convert.ToInt32(dataView[0][0]);
                }
            }
        }

        public string Laneway
        {
            get { return laneway; }
            set { laneway = value;
                string sqlString = "SELECT min(F_Z) FROM ST_CELL WHERE (Flaneway = " + SqlNumber(laneway) + ")";
                DataView dataView = DbHelperSQL.Query(sqlString).Tables[0].DefaultView;
                if (dataView.Count > 0 && dataView[0][0] != DBNull.Value)
                {
                    SelectedZ = Convert.ToInt32(dataView[0][0]);
                }
            }
        }

        public Control ControlCellCode
        {
            set { controlCellCode = value; }
            get { return controlCellCode; }
        }

        public string TaskType
        {
            set { this.taskType = Convert.ToInt32(value); }
        }

        public bool AllowWareHouseChanged
        {
            set
            {
                this.allowWareHouseChanged = value;
                this.cmbWareHouse.Enabled = this.allowWareHouseChanged;
            }
        }

        private int bigWidth = 30;
        private int bigHeight = 20;

        private int taskType = -1;
        public int SelectedZ
        {
            get { return this.selectedZ; }
            set
            {
                if (this.DesignMode == false)
                {
                    this.selectedZ = value;
                    this.InitDataTable();
                    this.cmbLine.Text = value.ToString();
                    this.panelCell.Invalidate();
                }
            }
        }

        public string CellCode
        {
            get { return this.selectedCellCode.TrimEnd(); }
            set { this.selectedCellCode = value; }
        }

        private List<Rectangle> listRecCell = new List<Rectangle>();
        private List<string> listCellCode = new List<string>();
        private List<int> listCellID = new List<int>();
        public int CellID
        {
            get { return this.cellID; }
            set { this.cellID = value;
                this.ShowCellInformation();
            }
        }

        private int cellID = -1;

        private System.Data.DataTable tableCellInfoList;
        private DataTable tableLines;

        private string goodsName;

        private SolidBrush brushSelectedRec = new SolidBrush(Color.FromArgb(80, Color.Transparent));
        private const int tickFontSpac = 10;
        private const int tickTopBounds = 20;
        private const int tickBottomBounds = 30;
        private const int tickLeftBounds = 60;
        private const int tickRightBounds = 10;
        private const int tickScroll = 15;
        private const int tickClearance = 3;
        private Color paintBorderColor = Color.Navy;
        private Font fontCoordinate;

        private int intXMax;
        private int intYMax;
        private int intXMin;
        private int intYMin;

        private Rectangle selectedRec = Rectangle.Empty;
        private Rectangle drawedRec = Rectangle.Empty;
        private int selectedZ;
        private int selectedCellStatus;
        private int selectedRunStatus;
        private string stackDevice = string.Empty;
        private string laneway = string.Empty;
        private string wareHouse = string.Empty;
        private string wareHouseDescription = string.Empty;
        private string selectedCellCode = string.Empty;
        private string BoxBarCode = string.Empty;

        private Form parentForm;
        private Control controlCellCode;
        private Control controlShow;
        private Control controlBarCode;

        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label lblCellCode;
        private System.Windows.Forms.ComboBox cmbLine;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbWareHouse;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblRunStatus;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblCellStatus;
        private System.Windows.Forms.FlowLayoutPanel flowPanelCell;
        private System.Windows.Forms.TextBox txtCellCode;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnHide;
        private System.Windows.Forms.Panel panelCell;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblBoxCode;
        private System.Windows.Forms.Label label4;

    }
}
