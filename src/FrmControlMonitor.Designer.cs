namespace GARVOZA.WCS
{
    partial class FrmControlMonitor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowTimings = new System.Windows.Forms.FlowLayoutPanel();
            this.label12 = new GARVOZA.WCS.FrmControlMonitor.TimingLabel();
            this.label82 = new GARVOZA.WCS.FrmControlMonitor.TimingLabel();
            this.label63 = new GARVOZA.WCS.FrmControlMonitor.TimingLabel();
            this.label79 = new GARVOZA.WCS.FrmControlMonitor.TimingLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gbMonitor = new System.Windows.Forms.GroupBox();
            this.dgvMonitor = new System.Windows.Forms.DataGridView();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.gbManager = new System.Windows.Forms.GroupBox();
            this.dgvManager = new System.Windows.Forms.DataGridView();
            this.gbDebug = new System.Windows.Forms.GroupBox();
            this.lbDebug = new System.Windows.Forms.ListBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.flashTimer = new System.Windows.Forms.Timer(this.components);
            this.flowTimings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gbMonitor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMonitor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.gbManager.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvManager)).BeginInit();
            this.gbDebug.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowTimings
            // 
            this.flowTimings.Controls.Add(this.label12);
            this.flowTimings.Controls.Add(this.label82);
            this.flowTimings.Controls.Add(this.label63);
            this.flowTimings.Controls.Add(this.label79);
            this.flowTimings.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowTimings.Location = new System.Drawing.Point(0, 0);
            this.flowTimings.Name = "flowTimings";
            this.flowTimings.Size = new System.Drawing.Size(1000, 24);
            this.flowTimings.TabIndex = 0;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(3, 6);
            this.label12.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(240, 14);
            this.label12.TabIndex = 0;
            this.label12.Text = "GetAllReturn300:";
            // 
            // label82
            // 
            this.label82.Location = new System.Drawing.Point(249, 6);
            this.label82.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(240, 14);
            this.label82.TabIndex = 1;
            this.label82.Text = "nGetState300:";
            // 
            // label63
            // 
            this.label63.Location = new System.Drawing.Point(495, 6);
            this.label63.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(240, 14);
            this.label63.TabIndex = 2;
            this.label63.Text = "Control300:";
            // 
            // label79
            // 
            this.label79.Location = new System.Drawing.Point(741, 6);
            this.label79.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(240, 14);
            this.label79.TabIndex = 3;
            this.label79.Text = "Disassemble900:";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gbMonitor);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 514);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 1;
            // 
            // gbMonitor
            // 
            this.gbMonitor.Controls.Add(this.dgvMonitor);
            this.gbMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbMonitor.Location = new System.Drawing.Point(0, 0);
            this.gbMonitor.Name = "gbMonitor";
            this.gbMonitor.Size = new System.Drawing.Size(1000, 200);
            this.gbMonitor.TabIndex = 0;
            this.gbMonitor.TabStop = false;
            this.gbMonitor.Text = "设备指令队列";
            // 
            // dgvMonitor
            // 
            this.dgvMonitor.AllowUserToAddRows = false;
            this.dgvMonitor.AllowUserToDeleteRows = false;
            this.dgvMonitor.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMonitor.Location = new System.Drawing.Point(3, 17);
            this.dgvMonitor.Name = "dgvMonitor";
            this.dgvMonitor.ReadOnly = true;
            this.dgvMonitor.RowHeadersVisible = false;
            this.dgvMonitor.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMonitor.Size = new System.Drawing.Size(994, 180);
            this.dgvMonitor.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.gbManager);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.gbDebug);
            this.splitContainer2.Size = new System.Drawing.Size(1000, 310);
            this.splitContainer2.SplitterDistance = 180;
            this.splitContainer2.TabIndex = 0;
            // 
            // gbManager
            // 
            this.gbManager.Controls.Add(this.dgvManager);
            this.gbManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbManager.Location = new System.Drawing.Point(0, 0);
            this.gbManager.Name = "gbManager";
            this.gbManager.Size = new System.Drawing.Size(1000, 180);
            this.gbManager.TabIndex = 0;
            this.gbManager.TabStop = false;
            this.gbManager.Text = "调度任务队列";
            // 
            // dgvManager
            // 
            this.dgvManager.AllowUserToAddRows = false;
            this.dgvManager.AllowUserToDeleteRows = false;
            this.dgvManager.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvManager.Location = new System.Drawing.Point(3, 17);
            this.dgvManager.Name = "dgvManager";
            this.dgvManager.ReadOnly = true;
            this.dgvManager.RowHeadersVisible = false;
            this.dgvManager.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvManager.Size = new System.Drawing.Size(994, 160);
            this.dgvManager.TabIndex = 0;
            // 
            // gbDebug
            // 
            this.gbDebug.Controls.Add(this.lbDebug);
            this.gbDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDebug.Location = new System.Drawing.Point(0, 0);
            this.gbDebug.Name = "gbDebug";
            this.gbDebug.Size = new System.Drawing.Size(1000, 126);
            this.gbDebug.TabIndex = 0;
            this.gbDebug.TabStop = false;
            this.gbDebug.Text = "调试信息";
            // 
            // lbDebug
            // 
            this.lbDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbDebug.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbDebug.HorizontalScrollbar = true;
            this.lbDebug.IntegralHeight = false;
            this.lbDebug.ItemHeight = 16;
            this.lbDebug.Location = new System.Drawing.Point(3, 17);
            this.lbDebug.Name = "lbDebug";
            this.lbDebug.Size = new System.Drawing.Size(994, 106);
            this.lbDebug.TabIndex = 0;
            this.lbDebug.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbDebug_DrawItem);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 538);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsStatus
            // 
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(985, 17);
            this.tsStatus.Spring = true;
            this.tsStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flashTimer
            // 
            this.flashTimer.Interval = 500;
            this.flashTimer.Tick += new System.EventHandler(this.flashTimer_Tick);
            // 
            // FrmControlMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 560);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.flowTimings);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FrmControlMonitor";
            this.TabText = "调度监控";
            this.Text = "调度监控";
            this.flowTimings.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.gbMonitor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMonitor)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.gbManager.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvManager)).EndInit();
            this.gbDebug.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.FlowLayoutPanel flowTimings;
        public System.Windows.Forms.Label label12;
        public System.Windows.Forms.Label label82;
        public System.Windows.Forms.Label label63;
        public System.Windows.Forms.Label label79;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox gbMonitor;
        private System.Windows.Forms.DataGridView dgvMonitor;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox gbManager;
        private System.Windows.Forms.DataGridView dgvManager;
        private System.Windows.Forms.GroupBox gbDebug;
        private System.Windows.Forms.ListBox lbDebug;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.Timer flashTimer;
    }
}
