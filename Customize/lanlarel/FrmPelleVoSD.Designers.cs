/*
 * Builds the layout of a settings form. A group box holds text boxes for request URLs, station and
 * lane identifiers, a prefix code, a timeout spinner and a checkbox, and a nested panel holds
 * further URLs and an authorization code. Username, password, local picture path, one
 * authorization code and the file upload URL are created hidden, yet still exist for the load and
 * save handlers to read and write. The form's Load event and the Save button's Click are wired to
 * handlers in FrmPelleVoSD.cs.
 */
namespace Customize.lanlarel
{
    public partial class FrmPelleVoSD
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// InitializeComponent limits this spinner to 0–600 and starts it at 2; the handlers
        /// exchange its Text string, not its decimal Value.
        /// </summary>
        private System.Windows.Forms.NumericUpDown Num_TimeOut;
        private System.Windows.Forms.Label lbTimeOut;
        private System.Windows.Forms.TextBox tbPrefixCode;
        private System.Windows.Forms.Label lblstationSite;
        private System.Windows.Forms.Panel panelFSZC;
        private System.Windows.Forms.TextBox txtSendHeartbeatUrl;
        private System.Windows.Forms.Label lbaSendHeartbeatUrl;
        private System.Windows.Forms.TextBox txtOutVehicleUrl;
        private System.Windows.Forms.Label lblOutVehicleUrl;
        private System.Windows.Forms.TextBox txtWeighingUrl;
        private System.Windows.Forms.Label lblWeighingUrl;
        private System.Windows.Forms.TextBox txtGDYIZC_AuthorizeId;
        private System.Windows.Forms.Label lblFZCAuthorizeb;
        private System.Windows.Forms.TextBox txtFileUploadUrl;
        private System.Windows.Forms.Label lblfileuploadurl;
        private System.Windows.Forms.TextBox txtZCLocalPicUrl;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Input is masked with '*' and the box starts hidden, so its value is only round-tripped
        /// unless something makes it visible.
        /// </summary>
        private System.Windows.Forms.TextBox texPassword;
        private System.Windows.Forms.Label labPassword;
        private System.Windows.Forms.TextBox texUserName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtZCRequestFileUrl;
        private System.Windows.Forms.Label lbZCRequestFileUrl;
        private System.Windows.Forms.TextBox txtZCAuthorizeId;
        private System.Windows.Forms.Label lbZCAuthorizeId;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox txtLaneNum;
        private System.Windows.Forms.Label LabLaneNum;
        private System.Windows.Forms.TextBox txtZCStationSite;
        private System.Windows.Forms.Label LbZCStationSite;
        private System.Windows.Forms.TextBox txtZCStaionId;
        private System.Windows.Forms.Label LbZCStaionId;
        private System.Windows.Forms.TextBox txtZCRequestUrl;
        private System.Windows.Forms.Label lbZCRequestUrl;
        private System.Windows.Forms.CheckBox chkEnableScreenSecurity;
        /// <summary>
	/// 清理所有正在使用的资源。
	/// </summary>
	/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
	protected override void Dispose(bool disposing)
        {
        	// components stays null when the designer added no container components, so the check
        	// prevents a null dereference; managed parts are released only when disposing is true.
        	if (disposing && (components != null))
        	{
        		components.Dispose();
        	}
        	// The base Form cleanup runs on every path, including finalizer-driven calls where
        	// disposing is false.
        	base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码

        /// <summary>
	/// 设计器支持所需的方法 - 不要
	/// 使用代码编辑器修改此方法的内容。
	/// </summary>
	private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkEnableScreenSecurity = new System.Windows.Forms.CheckBox();
            this.Num_TimeOut = new System.Windows.Forms.NumericUpDown();
            this.lbTimeOut = new System.Windows.Forms.Label();
            this.tbPrefixCode = new System.Windows.Forms.TextBox();
            this.lblstationSite = new System.Windows.Forms.Label();
            this.panelFSZC = new System.Windows.Forms.Panel();
            this.txtSendHeartbeatUrl = new System.Windows.Forms.TextBox();
            this.lbaSendHeartbeatUrl = new System.Windows.Forms.Label();
            this.txtOutVehicleUrl = new System.Windows.Forms.TextBox();
            this.lblOutVehicleUrl = new System.Windows.Forms.Label();
            this.txtWeighingUrl = new System.Windows.Forms.TextBox();
            this.lblWeighingUrl = new System.Windows.Forms.Label();
            this.txtGDYIZC_AuthorizeId = new System.Windows.Forms.TextBox();
            this.lblFZCAuthorizeb = new System.Windows.Forms.Label();
            this.txtFileUploadUrl = new System.Windows.Forms.TextBox();
            this.lblfileuploadurl = new System.Windows.Forms.Label();
            this.txtZCLocalPicUrl = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.texPassword = new System.Windows.Forms.TextBox();
            this.labPassword = new System.Windows.Forms.Label();
            this.texUserName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtZCRequestFileUrl = new System.Windows.Forms.TextBox();
            this.lbZCRequestFileUrl = new System.Windows.Forms.Label();
            this.txtZCAuthorizeId = new System.Windows.Forms.TextBox();
            this.lbZCAuthorizeId = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.txtLaneNum = new System.Windows.Forms.TextBox();
            this.LabLaneNum = new System.Windows.Forms.Label();
            this.txtZCStationSite = new System.Windows.Forms.TextBox();
            this.LbZCStationSite = new System.Windows.Forms.Label();
            this.txtZCStaionId = new System.Windows.Forms.TextBox();
            this.LbZCStaionId = new System.Windows.Forms.Label();
            this.txtZCRequestUrl = new System.Windows.Forms.TextBox();
            this.lbZCRequestUrl = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Num_TimeOut)).BeginInit();
            this.panelFSZC.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkEnableScreenSecurity);
            this.groupBox1.Controls.Add(this.Num_TimeOut);
            this.groupBox1.Controls.Add(this.lbTimeOut);
            this.groupBox1.Controls.Add(this.tbPrefixCode);
            this.groupBox1.Controls.Add(this.lblstationSite);
            this.groupBox1.Controls.Add(this.panelFSZC);
            this.groupBox1.Controls.Add(this.txtZCLocalPicUrl);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.texPassword);
            this.groupBox1.Controls.Add(this.labPassword);
            this.groupBox1.Controls.Add(this.texUserName);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtZCRequestFileUrl);
            this.groupBox1.Controls.Add(this.lbZCRequestFileUrl);
            this.groupBox1.Controls.Add(this.txtZCAuthorizeId);
            this.groupBox1.Controls.Add(this.lbZCAuthorizeId);
            this.groupBox1.Controls.Add(this.btnSave);
            this.groupBox1.Controls.Add(this.txtLaneNum);
            this.groupBox1.Controls.Add(this.LabLaneNum);
            this.groupBox1.Controls.Add(this.txtZCStationSite);
            this.groupBox1.Controls.Add(this.LbZCStationSite);
            this.groupBox1.Controls.Add(this.txtZCStaionId);
            this.groupBox1.Controls.Add(this.LbZCStaionId);
            this.groupBox1.Controls.Add(this.txtZCRequestUrl);
            this.groupBox1.Controls.Add(this.lbZCRequestUrl);
            this.groupBox1.ForeColor = System.Drawing.Color.White;
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(370, 623);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "亭岗配置";
            // 
            // chkEnableScreenSecurity
            // 
            this.chkEnableScreenSecurity.AutoSize = true;
            this.chkEnableScreenSecurity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEnableScreenSecurity.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkEnableScreenSecurity.Location = new System.Drawing.Point(30, 554);
            this.chkEnableScreenSecurity.Name = "chkEnableScreenSecurity";
            this.chkEnableScreenSecurity.Size = new System.Drawing.Size(72, 16);
            this.chkEnableScreenSecurity.TabIndex = 66;
            this.chkEnableScreenSecurity.Text = "启用证照识别";
            this.chkEnableScreenSecurity.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkEnableScreenSecurity.UseVisualStyleBackColor = true;
            // 
            // Num_TimeOut
            // 
            this.Num_TimeOut.Location = new System.Drawing.Point(89, 510);
            this.Num_TimeOut.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.Num_TimeOut.Name = "Num_TimeOut";
            this.Num_TimeOut.Size = new System.Drawing.Size(261, 21);
            this.Num_TimeOut.TabIndex = 65;
            this.Num_TimeOut.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // lbTimeOut
            // 
            this.lbTimeOut.AutoSize = true;
            this.lbTimeOut.Location = new System.Drawing.Point(13, 514);
            this.lbTimeOut.Name = "lbTimeOut";
            this.lbTimeOut.Size = new System.Drawing.Size(77, 12);
            this.lbTimeOut.TabIndex = 64;
            this.lbTimeOut.Text = "请求超时时间";
            // 
            // tbPrefixCode
            // 
            this.tbPrefixCode.Location = new System.Drawing.Point(82, 292);
            this.tbPrefixCode.Name = "tbPrefixCode";
            this.tbPrefixCode.Size = new System.Drawing.Size(267, 21);
            this.tbPrefixCode.TabIndex = 52;
            // 
            // lblstationSite
            // 
            this.lblstationSite.AutoSize = true;
            this.lblstationSite.Location = new System.Drawing.Point(10, 297);
            this.lblstationSite.Name = "lblstationSite";
            this.lblstationSite.Size = new System.Drawing.Size(41, 12);
            this.lblstationSite.TabIndex = 51;
            this.lblstationSite.Text = "编号前缀";
            // 
            // panelFSZC
            // 
            this.panelFSZC.Controls.Add(this.txtSendHeartbeatUrl);
            this.panelFSZC.Controls.Add(this.lbaSendHeartbeatUrl);
            this.panelFSZC.Controls.Add(this.txtOutVehicleUrl);
            this.panelFSZC.Controls.Add(this.lblOutVehicleUrl);
            this.panelFSZC.Controls.Add(this.txtWeighingUrl);
            this.panelFSZC.Controls.Add(this.lblWeighingUrl);
            this.panelFSZC.Controls.Add(this.txtGDYIZC_AuthorizeId);
            this.panelFSZC.Controls.Add(this.lblFZCAuthorizeb);
            this.panelFSZC.Controls.Add(this.txtFileUploadUrl);
            this.panelFSZC.Controls.Add(this.lblfileuploadurl);
            this.panelFSZC.Location = new System.Drawing.Point(9, 319);
            this.panelFSZC.Name = "panelFSZC";
            this.panelFSZC.Size = new System.Drawing.Size(351, 177);
            this.panelFSZC.TabIndex = 49;
            // 
            // txtSendHeartbeatUrl
            // 
            this.txtSendHeartbeatUrl.Location = new System.Drawing.Point(75, 137);
            this.txtSendHeartbeatUrl.Name = "txtSendHeartbeatUrl";
            this.txtSendHeartbeatUrl.Size = new System.Drawing.Size(260, 21);
            this.txtSendHeartbeatUrl.TabIndex = 63;
            // 
            // lbaSendHeartbeatUrl
            // 
            this.lbaSendHeartbeatUrl.AutoSize = true;
            this.lbaSendHeartbeatUrl.Location = new System.Drawing.Point(-2, 141);
            this.lbaSendHeartbeatUrl.Name = "lbaSendHeartbeatUrl";
            this.lbaSendHeartbeatUrl.Size = new System.Drawing.Size(77, 12);
            this.lbaSendHeartbeatUrl.TabIndex = 62;
            this.lbaSendHeartbeatUrl.Text = "切换车道病情";
            // 
            // txtOutVehicleUrl
            // 
            this.txtOutVehicleUrl.Location = new System.Drawing.Point(75, 107);
            this.txtOutVehicleUrl.Name = "txtOutVehicleUrl";
            this.txtOutVehicleUrl.Size = new System.Drawing.Size(261, 21);
            this.txtOutVehicleUrl.TabIndex = 61;
            // 
            // lblOutVehicleUrl
            // 
            this.lblOutVehicleUrl.AutoSize = true;
            this.lblOutVehicleUrl.Location = new System.Drawing.Point(-1, 111);
            this.lblOutVehicleUrl.Name = "lblOutVehicleUrl";
            this.lblOutVehicleUrl.Size = new System.Drawing.Size(77, 12);
            this.lblOutVehicleUrl.TabIndex = 60;
            this.lblOutVehicleUrl.Text = "车辆出场病情";
            // 
            // txtWeighingUrl
            // 
            this.txtWeighingUrl.Location = new System.Drawing.Point(75, 75);
            this.txtWeighingUrl.Name = "txtWeighingUrl";
            this.txtWeighingUrl.Size = new System.Drawing.Size(261, 21);
            this.txtWeighingUrl.TabIndex = 59;
            // 
            // lblWeighingUrl
            // 
            this.lblWeighingUrl.AutoSize = true;
            this.lblWeighingUrl.Location = new System.Drawing.Point(-1, 79);
            this.lblWeighingUrl.Name = "lblWeighingUrl";
            this.lblWeighingUrl.Size = new System.Drawing.Size(77, 12);
            this.lblWeighingUrl.TabIndex = 58;
            this.lblWeighingUrl.Text = "过磅信息上送";
            // 
            // txtGDYIZC_AuthorizeId
            // 
            this.txtGDYIZC_AuthorizeId.Location = new System.Drawing.Point(73, 10);
            this.txtGDYIZC_AuthorizeId.Name = "txtGDYIZC_AuthorizeId";
            this.txtGDYIZC_AuthorizeId.Size = new System.Drawing.Size(269, 21);
            this.txtGDYIZC_AuthorizeId.TabIndex = 57;
            // 
            // lblFZCAuthorizeb
            // 
            this.lblFZCAuthorizeb.AutoSize = true;
            this.lblFZCAuthorizeb.Location = new System.Drawing.Point(3, 14);
            this.lblFZCAuthorizeb.Name = "lblFZCAuthorizeb";
            this.lblFZCAuthorizeb.Size = new System.Drawing.Size(41, 12);
            this.lblFZCAuthorizeb.TabIndex = 56;
            this.lblFZCAuthorizeb.Text = "授权码";
            // 
            // txtFileUploadUrl
            // 
            this.txtFileUploadUrl.Location = new System.Drawing.Point(75, 44);
            this.txtFileUploadUrl.Name = "txtFileUploadUrl";
            this.txtFileUploadUrl.Size = new System.Drawing.Size(260, 21);
            this.txtFileUploadUrl.TabIndex = 55;
            this.txtFileUploadUrl.Visible = false;
            // 
            // lblfileuploadurl
            // 
            this.lblfileuploadurl.AutoSize = true;
            this.lblfileuploadurl.Location = new System.Drawing.Point(-2, 48);
            this.lblfileuploadurl.Name = "lblfileuploadurl";
            this.lblfileuploadurl.Size = new System.Drawing.Size(71, 12);
            this.lblfileuploadurl.TabIndex = 54;
            this.lblfileuploadurl.Text = "文件上传地址";
            this.lblfileuploadurl.Visible = false;
            // 
            // txtZCLocalPicUrl
            // 
            this.txtZCLocalPicUrl.Location = new System.Drawing.Point(83, 258);
            this.txtZCLocalPicUrl.Name = "txtZCLocalPicUrl";
            this.txtZCLocalPicUrl.Size = new System.Drawing.Size(267, 21);
            this.txtZCLocalPicUrl.TabIndex = 39;
            this.txtZCLocalPicUrl.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 263);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 38;
            this.label3.Text = "本地图片路径";
            this.label3.Visible = false;
            // 
            // texPassword
            // 
            this.texPassword.Location = new System.Drawing.Point(241, 190);
            this.texPassword.Name = "texPassword";
            this.texPassword.PasswordChar = '*';
            this.texPassword.Size = new System.Drawing.Size(109, 21);
            this.texPassword.TabIndex = 37;
            this.texPassword.Visible = false;
            // 
            // labPassword
            // 
            this.labPassword.AutoSize = true;
            this.labPassword.Location = new System.Drawing.Point(207, 194);
            this.labPassword.Name = "labPassword";
            this.labPassword.Size = new System.Drawing.Size(29, 12);
            this.labPassword.TabIndex = 36;
            this.labPassword.Text = "密码";
            this.labPassword.Visible = false;
            // 
            // texUserName
            // 
            this.texUserName.Location = new System.Drawing.Point(83, 190);
            this.texUserName.Name = "texUserName";
            this.texUserName.Size = new System.Drawing.Size(101, 21);
            this.texUserName.TabIndex = 35;
            this.texUserName.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 195);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 34;
            this.label5.Text = "用户名";
            this.label5.Visible = false;
            // 
            // txtZCRequestFileUrl
            // 
            this.txtZCRequestFileUrl.Location = new System.Drawing.Point(83, 54);
            this.txtZCRequestFileUrl.Name = "txtZCRequestFileUrl";
            this.txtZCRequestFileUrl.Size = new System.Drawing.Size(267, 21);
            this.txtZCRequestFileUrl.TabIndex = 33;
            // 
            // lbZCRequestFileUrl
            // 
            this.lbZCRequestFileUrl.AutoSize = true;
            this.lbZCRequestFileUrl.Location = new System.Drawing.Point(7, 59);
            this.lbZCRequestFileUrl.Name = "lbZCRequestFileUrl";
            this.lbZCRequestFileUrl.Size = new System.Drawing.Size(47, 12);
            this.lbZCRequestFileUrl.TabIndex = 32;
            this.lbZCRequestFileUrl.Text = "文件URL";
            // 
            // txtZCAuthorizeId
            // 
            this.txtZCAuthorizeId.Location = new System.Drawing.Point(83, 224);
            this.txtZCAuthorizeId.Name = "txtZCAuthorizeId";
            this.txtZCAuthorizeId.Size = new System.Drawing.Size(267, 21);
            this.txtZCAuthorizeId.TabIndex = 31;
            this.txtZCAuthorizeId.Visible = false;
            // 
            // lbZCAuthorizeId
            // 
            this.lbZCAuthorizeId.AutoSize = true;
            this.lbZCAuthorizeId.Location = new System.Drawing.Point(13, 229);
            this.lbZCAuthorizeId.Name = "lbZCAuthorizeId";
            this.lbZCAuthorizeId.Size = new System.Drawing.Size(41, 12);
            this.lbZCAuthorizeId.TabIndex = 30;
            this.lbZCAuthorizeId.Text = "授权码";
            this.lbZCAuthorizeId.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.ForeColor = System.Drawing.Color.Black;
            this.btnSave.Location = new System.Drawing.Point(276, 554);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 25;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtLaneNum
            // 
            this.txtLaneNum.Location = new System.Drawing.Point(83, 156);
            this.txtLaneNum.Name = "txtLaneNum";
            this.txtLaneNum.Size = new System.Drawing.Size(267, 21);
            this.txtLaneNum.TabIndex = 20;
            // 
            // LabLaneNum
            // 
            this.LabLaneNum.AutoSize = true;
            this.LabLaneNum.Location = new System.Drawing.Point(7, 161);
            this.LabLaneNum.Name = "LabLaneNum";
            this.LabLaneNum.Size = new System.Drawing.Size(53, 12);
            this.LabLaneNum.TabIndex = 19;
            this.LabLaneNum.Text = "站口编号";
            // 
            // txtZCStationSite
            // 
            this.txtZCStationSite.Location = new System.Drawing.Point(83, 122);
            this.txtZCStationSite.Name = "txtZCStationSite";
            this.txtZCStationSite.Size = new System.Drawing.Size(267, 21);
            this.txtZCStationSite.TabIndex = 18;
            // 
            // LbZCStationSite
            // 
            this.LbZCStationSite.AutoSize = true;
            this.LbZCStationSite.Location = new System.Drawing.Point(7, 127);
            this.LbZCStationSite.Name = "LbZCStationSite";
            this.LbZCStationSite.Size = new System.Drawing.Size(65, 12);
            this.LbZCStationSite.TabIndex = 17;
            this.LbZCStationSite.Text = "站口（位置）";
            // 
            // txtZCStaionId
            // 
            this.txtZCStaionId.Location = new System.Drawing.Point(83, 88);
            this.txtZCStaionId.Name = "txtZCStaionId";
            this.txtZCStaionId.Size = new System.Drawing.Size(267, 21);
            this.txtZCStaionId.TabIndex = 16;
            // 
            // LbZCStaionId
            // 
            this.LbZCStaionId.AutoSize = true;
            this.LbZCStaionId.Location = new System.Drawing.Point(7, 93);
            this.LbZCStaionId.Name = "LbZCStaionId";
            this.LbZCStaionId.Size = new System.Drawing.Size(65, 12);
            this.LbZCStaionId.TabIndex = 15;
            this.LbZCStaionId.Text = "站点定位码";
            // 
            // txtZCRequestUrl
            // 
            this.txtZCRequestUrl.Location = new System.Drawing.Point(83, 20);
            this.txtZCRequestUrl.Name = "txtZCRequestUrl";
            this.txtZCRequestUrl.Size = new System.Drawing.Size(267, 21);
            this.txtZCRequestUrl.TabIndex = 14;
            // 
            // lbZCRequestUrl
            // 
            this.lbZCRequestUrl.AutoSize = true;
            this.lbZCRequestUrl.Location = new System.Drawing.Point(7, 25);
            this.lbZCRequestUrl.Name = "lbZCRequestUrl";
            this.lbZCRequestUrl.Size = new System.Drawing.Size(23, 12);
            this.lbZCRequestUrl.TabIndex = 13;
            this.lbZCRequestUrl.Text = "URL";
            // 
            // FrmPelleVoSD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(9)))), ((int)(((byte)(40)))));
            this.ClientSize = new System.Drawing.Size(403, 664);
            this.Controls.Add(this.groupBox1);
            this.Name = "lanlarel";
            this.Text = "lanlarel配置";
            this.Load += new System.EventHandler(this.FrmFZCFSD_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Num_TimeOut)).EndInit();
            this.panelFSZC.ResumeLayout(false);
            this.panelFSZC.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
