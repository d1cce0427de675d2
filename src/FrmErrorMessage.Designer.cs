namespace GARVOZA.WCS
{
    partial class FrmErrorMessage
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
            this.lbError = new System.Windows.Forms.ListBox();
            this.errorTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lbError
            // 
            this.lbError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbError.ForeColor = System.Drawing.Color.Red;
            this.lbError.HorizontalScrollbar = true;
            this.lbError.IntegralHeight = false;
            this.lbError.Location = new System.Drawing.Point(0, 0);
            this.lbError.Name = "lbError";
            this.lbError.Size = new System.Drawing.Size(800, 200);
            this.lbError.TabIndex = 0;
            // 
            // errorTimer
            // 
            this.errorTimer.Enabled = true;
            this.errorTimer.Interval = 1000;
            this.errorTimer.Tick += new System.EventHandler(this.errorTimer_Tick);
            // 
            // FrmErrorMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 200);
            this.Controls.Add(this.lbError);
            this.Name = "FrmErrorMessage";
            this.TabText = "错误信息";
            this.Text = "错误信息";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListBox lbError;
        private System.Windows.Forms.Timer errorTimer;
    }
}
