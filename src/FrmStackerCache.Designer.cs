namespace GARVOZA.WCS
{
    partial class FrmStackerCache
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
            this.btnRefresh = new System.Windows.Forms.Button();
            this.dgvCache = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCache)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(12, 10);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 25);
            this.btnRefresh.TabIndex = 0;
            this.btnRefresh.Text = "刷新";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // dgvCache
            // 
            this.dgvCache.AllowUserToAddRows = false;
            this.dgvCache.AllowUserToDeleteRows = false;
            this.dgvCache.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvCache.Location = new System.Drawing.Point(12, 45);
            this.dgvCache.Name = "dgvCache";
            this.dgvCache.ReadOnly = true;
            this.dgvCache.RowHeadersVisible = false;
            this.dgvCache.Size = new System.Drawing.Size(776, 393);
            this.dgvCache.TabIndex = 1;
            // 
            // FrmStackerCache
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.dgvCache);
            this.Controls.Add(this.btnRefresh);
            this.Name = "FrmStackerCache";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "叠盘机缓存";
            this.VisibleChanged += new System.EventHandler(this.FrmStackerCache_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCache)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.DataGridView dgvCache;
    }
}
