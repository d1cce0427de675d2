namespace GARVOZA.WCS
{
    partial class TEST1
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
            this.lblTaskId = new System.Windows.Forms.Label();
            this.tbTaskId = new System.Windows.Forms.TextBox();
            this.lblBox = new System.Windows.Forms.Label();
            this.tbBox = new System.Windows.Forms.TextBox();
            this.lblSrc = new System.Windows.Forms.Label();
            this.tbSrc = new System.Windows.Forms.TextBox();
            this.lblDst = new System.Windows.Forms.Label();
            this.tbDst = new System.Windows.Forms.TextBox();
            this.lblRgsTaskId = new System.Windows.Forms.Label();
            this.tbRgsTaskId = new System.Windows.Forms.TextBox();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnFirstIn = new System.Windows.Forms.Button();
            this.btnAppend = new System.Windows.Forms.Button();
            this.btnComplete = new System.Windows.Forms.Button();
            this.tbReply = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTaskId
            // 
            this.lblTaskId.AutoSize = true;
            this.lblTaskId.Location = new System.Drawing.Point(12, 19);
            this.lblTaskId.Name = "lblTaskId";
            this.lblTaskId.Size = new System.Drawing.Size(130, 12);
            this.lblTaskId.TabIndex = 0;
            this.lblTaskId.Text = "任务号(taskid)：";
            // 
            // tbTaskId
            // 
            this.tbTaskId.Location = new System.Drawing.Point(150, 15);
            this.tbTaskId.Name = "tbTaskId";
            this.tbTaskId.Size = new System.Drawing.Size(200, 21);
            this.tbTaskId.TabIndex = 1;
            // 
            // lblBox
            // 
            this.lblBox.AutoSize = true;
            this.lblBox.Location = new System.Drawing.Point(12, 49);
            this.lblBox.Name = "lblBox";
            this.lblBox.Size = new System.Drawing.Size(130, 12);
            this.lblBox.TabIndex = 2;
            this.lblBox.Text = "箱码(box)：";
            // 
            // tbBox
            // 
            this.tbBox.Location = new System.Drawing.Point(150, 45);
            this.tbBox.Name = "tbBox";
            this.tbBox.Size = new System.Drawing.Size(200, 21);
            this.tbBox.TabIndex = 3;
            // 
            // lblSrc
            // 
            this.lblSrc.AutoSize = true;
            this.lblSrc.Location = new System.Drawing.Point(12, 79);
            this.lblSrc.Name = "lblSrc";
            this.lblSrc.Size = new System.Drawing.Size(130, 12);
            this.lblSrc.TabIndex = 4;
            this.lblSrc.Text = "起点(src)：";
            // 
            // tbSrc
            // 
            this.tbSrc.Location = new System.Drawing.Point(150, 75);
            this.tbSrc.Name = "tbSrc";
            this.tbSrc.Size = new System.Drawing.Size(200, 21);
            this.tbSrc.TabIndex = 5;
            // 
            // lblDst
            // 
            this.lblDst.AutoSize = true;
            this.lblDst.Location = new System.Drawing.Point(12, 109);
            this.lblDst.Name = "lblDst";
            this.lblDst.Size = new System.Drawing.Size(130, 12);
            this.lblDst.TabIndex = 6;
            this.lblDst.Text = "终点(dst)：";
            // 
            // tbDst
            // 
            this.tbDst.Location = new System.Drawing.Point(150, 105);
            this.tbDst.Name = "tbDst";
            this.tbDst.Size = new System.Drawing.Size(200, 21);
            this.tbDst.TabIndex = 7;
            // 
            // lblRgsTaskId
            // 
            this.lblRgsTaskId.AutoSize = true;
            this.lblRgsTaskId.Location = new System.Drawing.Point(12, 139);
            this.lblRgsTaskId.Name = "lblRgsTaskId";
            this.lblRgsTaskId.Size = new System.Drawing.Size(130, 12);
            this.lblRgsTaskId.TabIndex = 8;
            this.lblRgsTaskId.Text = "WCS任务号(rgsTaskId)：";
            // 
            // tbRgsTaskId
            // 
            this.tbRgsTaskId.Location = new System.Drawing.Point(150, 135);
            this.tbRgsTaskId.Name = "tbRgsTaskId";
            this.tbRgsTaskId.Size = new System.Drawing.Size(200, 21);
            this.tbRgsTaskId.TabIndex = 9;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(370, 15);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(130, 28);
            this.btnCreate.TabIndex = 10;
            this.btnCreate.Text = "创建订单";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnFirstIn
            // 
            this.btnFirstIn.Location = new System.Drawing.Point(370, 51);
            this.btnFirstIn.Name = "btnFirstIn";
            this.btnFirstIn.Size = new System.Drawing.Size(130, 28);
            this.btnFirstIn.TabIndex = 11;
            this.btnFirstIn.Text = "创建首个入库订单";
            this.btnFirstIn.UseVisualStyleBackColor = true;
            this.btnFirstIn.Click += new System.EventHandler(this.btnFirstIn_Click);
            // 
            // btnAppend
            // 
            this.btnAppend.Location = new System.Drawing.Point(370, 87);
            this.btnAppend.Name = "btnAppend";
            this.btnAppend.Size = new System.Drawing.Size(130, 28);
            this.btnAppend.TabIndex = 12;
            this.btnAppend.Text = "追加任务";
            this.btnAppend.UseVisualStyleBackColor = true;
            this.btnAppend.Click += new System.EventHandler(this.btnAppend_Click);
            // 
            // btnComplete
            // 
            this.btnComplete.Location = new System.Drawing.Point(370, 123);
            this.btnComplete.Name = "btnComplete";
            this.btnComplete.Size = new System.Drawing.Size(130, 28);
            this.btnComplete.TabIndex = 13;
            this.btnComplete.Text = "结束追加";
            this.btnComplete.UseVisualStyleBackColor = true;
            this.btnComplete.Click += new System.EventHandler(this.btnComplete_Click);
            // 
            // tbReply
            // 
            this.tbReply.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbReply.Location = new System.Drawing.Point(12, 165);
            this.tbReply.Multiline = true;
            this.tbReply.Name = "tbReply";
            this.tbReply.ReadOnly = true;
            this.tbReply.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbReply.Size = new System.Drawing.Size(488, 180);
            this.tbReply.TabIndex = 14;
            // 
            // TEST1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 357);
            this.Controls.Add(this.tbReply);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnFirstIn);
            this.Controls.Add(this.btnAppend);
            this.Controls.Add(this.btnComplete);
            this.Controls.Add(this.tbTaskId);
            this.Controls.Add(this.lblTaskId);
            this.Controls.Add(this.tbBox);
            this.Controls.Add(this.lblBox);
            this.Controls.Add(this.tbSrc);
            this.Controls.Add(this.lblSrc);
            this.Controls.Add(this.tbDst);
            this.Controls.Add(this.lblDst);
            this.Controls.Add(this.tbRgsTaskId);
            this.Controls.Add(this.lblRgsTaskId);
            this.Name = "TEST1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "智千测试";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblTaskId;
        private System.Windows.Forms.TextBox tbTaskId;
        private System.Windows.Forms.Label lblBox;
        private System.Windows.Forms.TextBox tbBox;
        private System.Windows.Forms.Label lblSrc;
        private System.Windows.Forms.TextBox tbSrc;
        private System.Windows.Forms.Label lblDst;
        private System.Windows.Forms.TextBox tbDst;
        private System.Windows.Forms.Label lblRgsTaskId;
        private System.Windows.Forms.TextBox tbRgsTaskId;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnFirstIn;
        private System.Windows.Forms.Button btnAppend;
        private System.Windows.Forms.Button btnComplete;
        private System.Windows.Forms.TextBox tbReply;
    }
}
