using System.Drawing;
using System.Windows.Forms;

namespace Customize.GarmeRenAIShiBieHuoWu
{
    public partial class GarmeRenAIShiBieOption
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            txtLaneNumber = new TextBox();
            labelLaneNumber = new Label();
            txtGarmeRenServerAddress = new TextBox();
            labelGarmeRenServerAddress = new Label();
            txtGarmeRenImageAnalysisInterface = new TextBox();
            labelGarmeRenImageAnalysisInterface = new Label();
            button1 = new Button();
            labelGarmeRenHealthCheckInterface = new Label();
            txtGarmeRenHealthCheckInterface = new TextBox();
            button3 = new Button();
            txtxiyongp = new TextBox();
            chkEnableAIDetection = new CheckBox();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel1.Controls.Add(txtLaneNumber, 1, 3);
            tableLayoutPanel1.Controls.Add(labelLaneNumber, 0, 3);
            tableLayoutPanel1.Controls.Add(txtGarmeRenServerAddress, 1, 0);
            tableLayoutPanel1.Controls.Add(labelGarmeRenServerAddress, 0, 0);
            tableLayoutPanel1.Controls.Add(txtGarmeRenImageAnalysisInterface, 1, 1);
            tableLayoutPanel1.Controls.Add(labelGarmeRenImageAnalysisInterface, 0, 1);
            tableLayoutPanel1.Controls.Add(button1, 1, 5);
            tableLayoutPanel1.Controls.Add(labelGarmeRenHealthCheckInterface, 0, 2);
            tableLayoutPanel1.Controls.Add(txtGarmeRenHealthCheckInterface, 1, 2);
            tableLayoutPanel1.Controls.Add(button3, 1, 4);
            tableLayoutPanel1.Controls.Add(txtxiyongp, 2, 4);
            tableLayoutPanel1.Controls.Add(chkEnableAIDetection, 2, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 7;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(800, 450);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // txtLaneNumber
            // 
            txtLaneNumber.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtLaneNumber.Location = new Point(123, 111);
            txtLaneNumber.Name = "txtLaneNumber";
            txtLaneNumber.Size = new Size(554, 23);
            txtLaneNumber.TabIndex = 16;
            // 
            // labelLaneNumber
            // 
            labelLaneNumber.Anchor = AnchorStyles.Right;
            labelLaneNumber.AutoSize = true;
            labelLaneNumber.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            labelLaneNumber.Location = new Point(73, 114);
            labelLaneNumber.Name = "labelLaneNumber";
            labelLaneNumber.Size = new Size(44, 17);
            labelLaneNumber.TabIndex = 15;
            labelLaneNumber.Text = "车道:";
            // 
            // txtGarmeRenServerAddress
            // 
            txtGarmeRenServerAddress.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtGarmeRenServerAddress.Location = new Point(123, 6);
            txtGarmeRenServerAddress.Name = "txtGarmeRenServerAddress";
            txtGarmeRenServerAddress.Size = new Size(554, 23);
            txtGarmeRenServerAddress.TabIndex = 2;
            // 
            // labelGarmeRenServerAddress
            // 
            labelGarmeRenServerAddress.Anchor = AnchorStyles.Right;
            labelGarmeRenServerAddress.AutoSize = true;
            labelGarmeRenServerAddress.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            labelGarmeRenServerAddress.Location = new Point(49, 9);
            labelGarmeRenServerAddress.Name = "labelGarmeRenServerAddress";
            labelGarmeRenServerAddress.Size = new Size(68, 17);
            labelGarmeRenServerAddress.TabIndex = 1;
            labelGarmeRenServerAddress.Text = "服务地址:";
            // 
            // txtGarmeRenImageAnalysisInterface
            // 
            txtGarmeRenImageAnalysisInterface.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtGarmeRenImageAnalysisInterface.Location = new Point(123, 41);
            txtGarmeRenImageAnalysisInterface.Name = "txtGarmeRenImageAnalysisInterface";
            txtGarmeRenImageAnalysisInterface.Size = new Size(554, 23);
            txtGarmeRenImageAnalysisInterface.TabIndex = 4;
            // 
            // labelGarmeRenImageAnalysisInterface
            // 
            labelGarmeRenImageAnalysisInterface.Anchor = AnchorStyles.Right;
            labelGarmeRenImageAnalysisInterface.AutoSize = true;
            labelGarmeRenImageAnalysisInterface.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            labelGarmeRenImageAnalysisInterface.Location = new Point(37, 44);
            labelGarmeRenImageAnalysisInterface.Name = "labelGarmeRenImageAnalysisInterface";
            labelGarmeRenImageAnalysisInterface.Size = new Size(80, 17);
            labelGarmeRenImageAnalysisInterface.TabIndex = 3;
            labelGarmeRenImageAnalysisInterface.Text = "图片分析接口:";
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.None;
            button1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            button1.Location = new Point(337, 216);
            button1.Name = "button1";
            button1.Size = new Size(126, 23);
            button1.TabIndex = 11;
            button1.Text = "保存配置";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(this.Save);
            // 
            // labelGarmeRenHealthCheckInterface
            // 
            labelGarmeRenHealthCheckInterface.Anchor = AnchorStyles.Right;
            labelGarmeRenHealthCheckInterface.AutoSize = true;
            labelGarmeRenHealthCheckInterface.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            labelGarmeRenHealthCheckInterface.Location = new Point(37, 79);
            labelGarmeRenHealthCheckInterface.Name = "labelGarmeRenHealthCheckInterface";
            labelGarmeRenHealthCheckInterface.Size = new Size(80, 17);
            labelGarmeRenHealthCheckInterface.TabIndex = 12;
            labelGarmeRenHealthCheckInterface.Text = "健康检查接口:";
            // 
            // txtGarmeRenHealthCheckInterface
            // 
            txtGarmeRenHealthCheckInterface.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtGarmeRenHealthCheckInterface.Location = new Point(123, 76);
            txtGarmeRenHealthCheckInterface.Name = "txtGarmeRenHealthCheckInterface";
            txtGarmeRenHealthCheckInterface.Size = new Size(554, 23);
            txtGarmeRenHealthCheckInterface.TabIndex = 13;
            // 
            // button3
            // 
            button3.Anchor = AnchorStyles.None;
            button3.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            button3.Location = new Point(337, 155);
            button3.Name = "button3";
            button3.Size = new Size(125, 40);
            button3.TabIndex = 14;
            button3.Text = "车辆识别数据管理";
            button3.UseVisualStyleBackColor = true;
            button3.Click += new System.EventHandler(this.OpenLog);
            // 
            // txtxiyongp
            // 
            txtxiyongp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtxiyongp.Location = new Point(683, 163);
            txtxiyongp.Name = "txtxiyongp";
            txtxiyongp.PasswordChar = '*';
            txtxiyongp.Size = new Size(114, 23);
            txtxiyongp.TabIndex = 17;
            txtxiyongp.TextChanged += new System.EventHandler(this.clickdel);
            // 
            // chkEnableAIDetection
            // 
            chkEnableAIDetection.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            chkEnableAIDetection.AutoSize = true;
            chkEnableAIDetection.Location = new Point(683, 42);
            chkEnableAIDetection.Name = "chkEnableAIDetection";
            chkEnableAIDetection.Size = new Size(114, 21);
            chkEnableAIDetection.TabIndex = 18;
            chkEnableAIDetection.Text = "启用AI识别货物";
            chkEnableAIDetection.UseVisualStyleBackColor = true;
            // 
            // GarmeRenAIShiBieOption
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(tableLayoutPanel1);
            Name = "GarmeRenAIShiBieOption";
            Text = "GarmeRenAIShiBie参数设置";
            Load += new System.EventHandler(this.GetData);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private Label labelGarmeRenServerAddress;
        private TextBox txtGarmeRenServerAddress;
        private Label labelGarmeRenImageAnalysisInterface;
        private TextBox txtGarmeRenImageAnalysisInterface;
        private Button button1;
        private Label labelGarmeRenHealthCheckInterface;
        private TextBox txtGarmeRenHealthCheckInterface;
        private Button button3;
        private TextBox txtLaneNumber;
        private Label labelLaneNumber;
        private TextBox txtxiyongp;
        private CheckBox chkEnableAIDetection;
    }
}
