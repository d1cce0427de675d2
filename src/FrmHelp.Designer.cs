namespace GARVOZA.WCS
{
    partial class FrmHelp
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
            this.tbHelp = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tbHelp
            // 
            this.tbHelp.BackColor = System.Drawing.SystemColors.Window;
            this.tbHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbHelp.Location = new System.Drawing.Point(0, 0);
            this.tbHelp.Multiline = true;
            this.tbHelp.Name = "tbHelp";
            this.tbHelp.ReadOnly = true;
            this.tbHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbHelp.Size = new System.Drawing.Size(800, 200);
            this.tbHelp.TabIndex = 0;
            this.tbHelp.Text = "调度控制 → 打开命令开关：开始读取PLC信号、发送设备指令、拆分调度任务，并启动智千接口；关闭命令开关：停止这些工作。\r\n" +
                "任务管理 → 设备指令队列管理 / 调度任务管理：查看队列，右键完成、重发或删除；下达手工任务 / 下达自动任务：新建任务；清除任务：清空收到的全部任务；智千测试；接口恢复。\r\n" +
                "数据查询 → 查询设备报警记录；浏览黑匣子文件（操作日志）。\r\n" +
                "退出系统：关闭程序。\r\n" +
                "调度监控窗口的状态栏显示最近的错误，“错误信息”页列出解析PLC数据和拆分调度任务时的错误，“调度任务”页列出等待和执行中的调度任务。";
            // 
            // FrmHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 200);
            this.Controls.Add(this.tbHelp);
            this.Name = "FrmHelp";
            this.TabText = "帮助";
            this.Text = "帮助";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox tbHelp;
    }
}
