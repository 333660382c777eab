using System.Drawing;
using System.Windows.Forms;

namespace Customize.garbeto
{
    partial class FormSetting
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            label1 = new Label();
            txt_MQServer = new TextBox();
            label2 = new Label();
            txt_MQPort = new TextBox();
            label3 = new Label();
            txt_MQUser = new TextBox();
            label4 = new Label();
            txt_MQPassword = new TextBox();
            label5 = new Label();
            txt_MQExchange = new TextBox();
            label6 = new Label();
            txt_MQRoutingKey = new TextBox();
            label7 = new Label();
            txt_MQQueue = new TextBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            label8 = new Label();
            txt_MiningAreaId = new TextBox();
            chk_ReuploadEnable = new CheckBox();
            label10 = new Label();
            txt_MiningAreaName = new TextBox();
            label9 = new Label();
            txt_TransportBuildingNo = new TextBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            btnSubmit = new Button();
            btnUpload = new Button();
            tabControl1 = new TabControl();
            tabPageMQ = new TabPage();
            tabPageMisc = new TabPage();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPageMQ.SuspendLayout();
            tabPageMisc.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(txt_MQServer, 1, 0);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(txt_MQPort, 1, 1);
            tableLayoutPanel1.Controls.Add(label3, 0, 2);
            tableLayoutPanel1.Controls.Add(txt_MQUser, 1, 2);
            tableLayoutPanel1.Controls.Add(label4, 0, 3);
            tableLayoutPanel1.Controls.Add(txt_MQPassword, 1, 3);
            tableLayoutPanel1.Controls.Add(label5, 0, 4);
            tableLayoutPanel1.Controls.Add(txt_MQExchange, 1, 4);
            tableLayoutPanel1.Controls.Add(label6, 0, 5);
            tableLayoutPanel1.Controls.Add(txt_MQRoutingKey, 1, 5);
            tableLayoutPanel1.Controls.Add(label7, 0, 6);
            tableLayoutPanel1.Controls.Add(txt_MQQueue, 1, 6);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 8;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.Size = new Size(513, 279);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(3, 9);
            label1.Name = "label1";
            label1.Size = new Size(56, 17);
            label1.TabIndex = 0;
            label1.Text = "MQSever";
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MQServer
            // 
            txt_MQServer.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MQServer.Location = new Point(65, 6);
            txt_MQServer.Name = "txt_MQServer";
            txt_MQServer.Size = new Size(445, 23);
            txt_MQServer.TabIndex = 1;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new Point(27, 44);
            label2.Name = "label2";
            label2.Size = new Size(32, 17);
            label2.TabIndex = 2;
            label2.Text = "端口";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MQPort
            // 
            txt_MQPort.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MQPort.Location = new Point(65, 41);
            txt_MQPort.Name = "txt_MQPort";
            txt_MQPort.Size = new Size(445, 23);
            txt_MQPort.TabIndex = 3;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new Point(15, 79);
            label3.Name = "label3";
            label3.Size = new Size(44, 17);
            label3.TabIndex = 4;
            label3.Text = "登录名";
            label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MQUser
            // 
            txt_MQUser.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MQUser.Location = new Point(65, 76);
            txt_MQUser.Name = "txt_MQUser";
            txt_MQUser.Size = new Size(445, 23);
            txt_MQUser.TabIndex = 5;
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Right;
            label4.AutoSize = true;
            label4.Location = new Point(27, 114);
            label4.Name = "label4";
            label4.Size = new Size(32, 17);
            label4.TabIndex = 6;
            label4.Text = "密码";
            label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MQPassword
            // 
            txt_MQPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MQPassword.Location = new Point(65, 111);
            txt_MQPassword.Name = "txt_MQPassword";
            txt_MQPassword.PasswordChar = '*';
            txt_MQPassword.Size = new Size(445, 23);
            txt_MQPassword.TabIndex = 7;
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Right;
            label5.AutoSize = true;
            label5.Location = new Point(15, 149);
            label5.Name = "label5";
            label5.Size = new Size(44, 17);
            label5.TabIndex = 8;
            label5.Text = "交换机";
            label5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MQExchange
            // 
            txt_MQExchange.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MQExchange.Location = new Point(65, 146);
            txt_MQExchange.Name = "txt_MQExchange";
            txt_MQExchange.Size = new Size(445, 23);
            txt_MQExchange.TabIndex = 9;
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Right;
            label6.AutoSize = true;
            label6.Location = new Point(15, 184);
            label6.Name = "label6";
            label6.Size = new Size(44, 17);
            label6.TabIndex = 10;
            label6.Text = "路由键";
            label6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MQRoutingKey
            // 
            txt_MQRoutingKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MQRoutingKey.Location = new Point(65, 181);
            txt_MQRoutingKey.Name = "txt_MQRoutingKey";
            txt_MQRoutingKey.Size = new Size(445, 23);
            txt_MQRoutingKey.TabIndex = 11;
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.Right;
            label7.AutoSize = true;
            label7.Location = new Point(15, 219);
            label7.Name = "label7";
            label7.Size = new Size(44, 17);
            label7.TabIndex = 12;
            label7.Text = "队列";
            label7.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MQQueue
            // 
            txt_MQQueue.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MQQueue.Location = new Point(65, 216);
            txt_MQQueue.Name = "txt_MQQueue";
            txt_MQQueue.Size = new Size(445, 23);
            txt_MQQueue.TabIndex = 13;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Controls.Add(label8, 0, 1);
            tableLayoutPanel2.Controls.Add(txt_MiningAreaId, 1, 1);
            tableLayoutPanel2.Controls.Add(chk_ReuploadEnable, 1, 0);
            tableLayoutPanel2.Controls.Add(label10, 0, 2);
            tableLayoutPanel2.Controls.Add(txt_MiningAreaName, 1, 2);
            tableLayoutPanel2.Controls.Add(label9, 0, 3);
            tableLayoutPanel2.Controls.Add(txt_TransportBuildingNo, 1, 3);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(0, 0);
            tableLayoutPanel2.Margin = new Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 7;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel2.Size = new Size(513, 279);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Right;
            label8.AutoSize = true;
            label8.Location = new Point(26, 44);
            label8.Name = "label8";
            label8.Size = new Size(45, 17);
            label8.TabIndex = 0;
            label8.Text = "矿区ID";
            label8.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MiningAreaId
            // 
            txt_MiningAreaId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MiningAreaId.Location = new Point(77, 41);
            txt_MiningAreaId.Name = "txt_MiningAreaId";
            txt_MiningAreaId.Size = new Size(433, 23);
            txt_MiningAreaId.TabIndex = 1;
            // 
            // chk_ReuploadEnable
            // 
            chk_ReuploadEnable.Anchor = AnchorStyles.Left;
            chk_ReuploadEnable.AutoSize = true;
            chk_ReuploadEnable.Location = new Point(77, 7);
            chk_ReuploadEnable.Name = "chk_ReuploadEnable";
            chk_ReuploadEnable.Size = new Size(75, 21);
            chk_ReuploadEnable.TabIndex = 20;
            chk_ReuploadEnable.Text = "自动补传";
            chk_ReuploadEnable.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.Right;
            label10.AutoSize = true;
            label10.Location = new Point(15, 79);
            label10.Name = "label10";
            label10.Size = new Size(56, 17);
            label10.TabIndex = 2;
            label10.Text = "矿区名称";
            label10.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_MiningAreaName
            // 
            txt_MiningAreaName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_MiningAreaName.Location = new Point(77, 76);
            txt_MiningAreaName.Name = "txt_MiningAreaName";
            txt_MiningAreaName.Size = new Size(433, 23);
            txt_MiningAreaName.TabIndex = 3;
            // 
            // label9
            // 
            label9.Anchor = AnchorStyles.Right;
            label9.AutoSize = true;
            label9.Location = new Point(3, 114);
            label9.Name = "label9";
            label9.Size = new Size(68, 17);
            label9.TabIndex = 18;
            label9.Text = "运输标段号";
            label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_TransportBuildingNo
            // 
            txt_TransportBuildingNo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txt_TransportBuildingNo.Location = new Point(77, 111);
            txt_TransportBuildingNo.Name = "txt_TransportBuildingNo";
            txt_TransportBuildingNo.Size = new Size(433, 23);
            txt_TransportBuildingNo.TabIndex = 19;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(btnSubmit, 0, 0);
            tableLayoutPanel3.Controls.Add(btnUpload, 1, 0);
            tableLayoutPanel3.Dock = DockStyle.Bottom;
            tableLayoutPanel3.Location = new Point(0, 312);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Size = new Size(521, 54);
            tableLayoutPanel3.TabIndex = 2;
            // 
            // btnSubmit
            // 
            btnSubmit.Anchor = AnchorStyles.None;
            btnSubmit.Location = new Point(80, 9);
            btnSubmit.Name = "btnSubmit";
            btnSubmit.Size = new Size(100, 35);
            btnSubmit.TabIndex = 0;
            btnSubmit.Text = "保存";
            btnSubmit.UseVisualStyleBackColor = true;
            btnSubmit.Click += btnSubmit_Click;
            // 
            // btnUpload
            // 
            btnUpload.Anchor = AnchorStyles.None;
            btnUpload.Location = new Point(340, 9);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new Size(100, 35);
            btnUpload.TabIndex = 1;
            btnUpload.Text = "上报重车记录";
            btnUpload.UseVisualStyleBackColor = true;
            btnUpload.Click += btnUpload_Click;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPageMQ);
            tabControl1.Controls.Add(tabPageMisc);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.ItemSize = new Size(100, 25);
            tabControl1.Location = new Point(0, 0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(521, 312);
            tabControl1.SizeMode = TabSizeMode.Fixed;
            tabControl1.TabIndex = 1;
            // 
            // tabPageMQ
            // 
            tabPageMQ.Controls.Add(tableLayoutPanel2);
            tabPageMQ.Location = new Point(4, 29);
            tabPageMQ.Name = "tabPageMQ";
            tabPageMQ.Size = new Size(513, 279);
            tabPageMQ.TabIndex = 0;
            tabPageMQ.Text = "远程上传配置";
            tabPageMQ.UseVisualStyleBackColor = true;
            // 
            // tabPageMisc
            // 
            tabPageMisc.Controls.Add(tableLayoutPanel1);
            tabPageMisc.Location = new Point(4, 29);
            tabPageMisc.Name = "tabPageMisc";
            tabPageMisc.Size = new Size(513, 279);
            tabPageMisc.TabIndex = 1;
            tabPageMisc.Text = "MQ配置";
            tabPageMisc.UseVisualStyleBackColor = true;
            // 
            // FormSetting
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(521, 366);
            Controls.Add(tabControl1);
            Controls.Add(tableLayoutPanel3);
            Font = new Font("宋体", 9F);
            Name = "FormSetting";
            ShowIcon = false;
            Text = "远程上传配置";
            Load += FormSetting_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPageMQ.ResumeLayout(false);
            tabPageMisc.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private TextBox txt_MQServer;
        private Label label2;
        private TextBox txt_MQPort;
        private Label label3;
        private TextBox txt_MQUser;
        private Label label4;
        private TextBox txt_MQPassword;
        private Label label5;
        private TextBox txt_MQExchange;
        private Label label6;
        private TextBox txt_MQRoutingKey;
        private Label label7;
        private TextBox txt_MQQueue;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label8;
        private TextBox txt_MiningAreaId;
        private Label label10;
        private TextBox txt_MiningAreaName;
        private Label label9;
        private TextBox txt_TransportBuildingNo;
        private TableLayoutPanel tableLayoutPanel3;
        private Button btnSubmit;
        private Button btnUpload;
        private TabControl tabControl1;
        private TabPage tabPageMQ;
        private TabPage tabPageMisc;
        private CheckBox chk_ReuploadEnable;
    }
}
