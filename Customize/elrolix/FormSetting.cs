/*
 * Settings dialog that edits the MinoDex singleton's upload and token options. On Load the text
 * boxes are filled from the instance's current values. 确定 writes every field back to the instance,
 * then saves it; a positive save result resets the token and closes the form, while any other
 * result shows 保存失败 and leaves the form open. Because the values are copied before saving, they
 * stay on the instance even when the save fails.
 */
using Weighing;

namespace Customize.elrolix
{
    public class FormSetting : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        //鉴权地址
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox TxtTokenUrl;

        private System.Windows.Forms.Label label1;
        
        private System.Windows.Forms.Button BtnSubmit;
        
        /// <summary>
        /// Edits go straight onto this shared instance, not onto a copy.
        /// </summary>
        private readonly MinoDex minoDex = MinoDex.Instance;
        private System.Windows.Forms.Label label2;
        //上传地址
        private System.Windows.Forms.TextBox TxtUploadUrl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TxtAppUuid;
        private System.Windows.Forms.TextBox TxtAdminMob;
        private System.Windows.Forms.Label LblTimerInterval;
        private System.Windows.Forms.TextBox TxtTimerInterval;
        private System.Windows.Forms.CheckBox ChkReupdateEnable;

        public FormSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so each opening shows the instance's current
        /// values.
        /// </summary>
        private void AfterLoaded(object sender, System.EventArgs e)
        {
            ChkReupdateEnable.Checked = minoDex.ReuploadEnable;
            TxtTimerInterval.Text = minoDex.TimerInterval.ToString();
            TxtUploadUrl.Text = minoDex.UploadWeightUrl;
            TxtTokenUrl.Text = minoDex.TokenUrl;
            TxtAppUuid.Text = minoDex.appUuid;
            TxtAdminMob.Text = minoDex.adminmob;
        }

        private void BtnSubmit_Click(object sender, System.EventArgs e)
        {
            minoDex.ReuploadEnable = ChkReupdateEnable.Checked;
            // The interval text is converted with BaseTypeExt.ToInt32 before it is stored.
            minoDex.TimerInterval = BaseTypeExt.ToInt32(TxtTimerInterval.Text);
            minoDex.UploadWeightUrl = TxtUploadUrl.Text;
            minoDex.TokenUrl = TxtTokenUrl.Text;
            minoDex.appUuid = TxtAppUuid.Text;
            minoDex.adminmob = TxtAdminMob.Text;

            // Only a result above zero counts as success. The token is reset after the new URLs
            // and ids are already on the instance.
            if (OptionsHelper.Save(minoDex) > 0)
            {
                minoDex.ResetToken();
                Close();
                return;
            }

            System.Windows.Forms.MessageBox.Show("保存失败");
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when present, then lets the base form release its
            // own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            TxtTokenUrl = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            TxtUploadUrl = new System.Windows.Forms.TextBox();
            BtnSubmit = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            TxtAppUuid = new System.Windows.Forms.TextBox();
            TxtAdminMob = new System.Windows.Forms.TextBox();
            LblTimerInterval = new System.Windows.Forms.Label();
            TxtTimerInterval = new System.Windows.Forms.TextBox();
            ChkReupdateEnable = new System.Windows.Forms.CheckBox();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(label1, 0, 2);
            tableLayoutPanel1.Controls.Add(TxtTokenUrl, 1, 2);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(TxtUploadUrl, 1, 1);
            tableLayoutPanel1.Controls.Add(BtnSubmit, 1, 6);
            tableLayoutPanel1.Controls.Add(label3, 0, 3);
            tableLayoutPanel1.Controls.Add(label4, 0, 4);
            tableLayoutPanel1.Controls.Add(TxtAppUuid, 1, 3);
            tableLayoutPanel1.Controls.Add(TxtAdminMob, 1, 4);
            tableLayoutPanel1.Controls.Add(LblTimerInterval, 0, 5);
            tableLayoutPanel1.Controls.Add(TxtTimerInterval, 1, 5);
            tableLayoutPanel1.Controls.Add(ChkReupdateEnable, 1, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 7;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.Size = new System.Drawing.Size(441, 304);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(31, 80);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(70, 14);
            label1.TabIndex = 2;
            label1.Text = "鉴权地址：";
            // 
            // TxtTokenUrl
            // 
            TxtTokenUrl.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TxtTokenUrl.Location = new System.Drawing.Point(107, 76);
            TxtTokenUrl.Name = "TxtTokenUrl";
            TxtTokenUrl.Size = new System.Drawing.Size(331, 23);
            TxtTokenUrl.TabIndex = 3;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(38, 45);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(63, 14);
            label2.TabIndex = 6;
            label2.Text = "上传地址：";
            // 
            // TxtUploadUrl
            // 
            TxtUploadUrl.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TxtUploadUrl.Location = new System.Drawing.Point(107, 41);
            TxtUploadUrl.Name = "TxtUploadUrl";
            TxtUploadUrl.Size = new System.Drawing.Size(331, 23);
            TxtUploadUrl.TabIndex = 7;
            // 
            // BtnSubmit
            // 
            BtnSubmit.Anchor = System.Windows.Forms.AnchorStyles.None;
            BtnSubmit.Location = new System.Drawing.Point(222, 239);
            BtnSubmit.Name = "BtnSubmit";
            BtnSubmit.Size = new System.Drawing.Size(100, 35);
            BtnSubmit.TabIndex = 4;
            BtnSubmit.Text = "确定";
            BtnSubmit.UseVisualStyleBackColor = true;
            BtnSubmit.Click += BtnSubmit_Click;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(24, 115);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(77, 14);
            label3.TabIndex = 8;
            label3.Text = "appUuid：";
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(24, 150);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(77, 14);
            label4.TabIndex = 9;
            label4.Text = "adminmob：";
            // 
            // TxtAppUuid
            // 
            TxtAppUuid.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TxtAppUuid.Location = new System.Drawing.Point(107, 111);
            TxtAppUuid.Name = "TxtAppUuid";
            TxtAppUuid.Size = new System.Drawing.Size(331, 23);
            TxtAppUuid.TabIndex = 10;
            // 
            // TxtAdminMob
            // 
            TxtAdminMob.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TxtAdminMob.Location = new System.Drawing.Point(107, 146);
            TxtAdminMob.Name = "TxtAdminMob";
            TxtAdminMob.Size = new System.Drawing.Size(331, 23);
            TxtAdminMob.TabIndex = 11;
            // 
            // LblTimerInterval
            // 
            LblTimerInterval.Anchor = System.Windows.Forms.AnchorStyles.Right;
            LblTimerInterval.AutoSize = true;
            LblTimerInterval.Location = new System.Drawing.Point(3, 185);
            LblTimerInterval.Name = "LblTimerInterval";
            LblTimerInterval.Size = new System.Drawing.Size(98, 14);
            LblTimerInterval.TabIndex = 12;
            LblTimerInterval.Text = "timer 间隔(ms)：";
            // 
            // TxtTimerInterval
            // 
            TxtTimerInterval.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TxtTimerInterval.Location = new System.Drawing.Point(107, 181);
            TxtTimerInterval.Name = "TxtTimerInterval";
            TxtTimerInterval.Size = new System.Drawing.Size(331, 23);
            TxtTimerInterval.TabIndex = 13;
            // 
            // ChkReupdateEnable
            // 
            ChkReupdateEnable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ChkReupdateEnable.AutoSize = true;
            ChkReupdateEnable.Location = new System.Drawing.Point(107, 8);
            ChkReupdateEnable.Name = "ChkReupdateEnable";
            ChkReupdateEnable.Size = new System.Drawing.Size(82, 18);
            ChkReupdateEnable.TabIndex = 14;
            ChkReupdateEnable.Text = "缓存上传中";
            ChkReupdateEnable.UseVisualStyleBackColor = true;
            // 
            // FormSetting
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(461, 314);
            Controls.Add(tableLayoutPanel1);
            Font = new System.Drawing.Font("微软雅黑", 10F);
            Name = "FormSetting";
            Padding = new System.Windows.Forms.Padding(10, 10, 10, 0);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "重试设置";
            Load += AfterLoaded;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

    }
}
