/*
 * Fills in a default vehicle plate before each weighing and provides the form that edits that
 * behaviour. Dalbera is a single static instance that registers itself as a web API handler.
 * Before each weighing it reads IsSetDefaultCarNumber and DefaultCarNumber from its opt options
 * and writes the plate into the car_number field. FormSetting copies options of the same names
 * from SysOptions.Instance into its controls when it loads, and writes them back when Save is
 * clicked. StableWeighRequest only carries an order serial.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Dynamic;
using System.Net.Http;
using Weighing;
using Weighing.Comm;
using Weighing.BLL;
using Weighing.Entity;
namespace Customize.美的小地磅
{
    /// <summary>
    /// Registered as a customizer and exposed as a web API under "api/sys". The constructor
    /// registers this instance with ApiHelper.
    /// </summary>
    [CustomizeKey("31250F97-2D72-44E8-9090-5C2C9560B749", "顺德美的小地磅")]
    [WebApi("api/sys")]
    public class Dalbera : Customizer
    {
        /// <summary>
        /// Private constructor. It runs once, for Instance, and fills in a default plate when none
        /// is configured.
        /// </summary>
        Dalbera()
        {
            ApiHelper.Instance.RegisterApi(this); // 添加API
            // IsNullOrWhiteSpace treats a plate made only of spaces as unset, so it is replaced
            // too. The constructor only sets the value in memory and makes no save call.
            if (string.IsNullOrWhiteSpace(opt.DefaultCarNumber))
            {
                opt.DefaultCarNumber = "顺888888B";
            }
        }
        /// <summary>
        /// Because this is a static field initializer, the constructor and its API registration run
        /// when the type is initialized, not on first use of a method.
        /// </summary>
        public static readonly Dalbera Instance = new Dalbera();
        
        /// <summary>
        /// Before each weighing, fills the plate field with the configured default only when the
        /// default-plate option is on and the field is empty. An entered plate is never
        /// overwritten. Errors are logged and weighing continues, because null is returned.
        /// </summary>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            try
            {
                // This check uses IsNullOrEmpty while the constructor uses IsNullOrWhiteSpace. A
                // car_number field holding only spaces therefore counts as entered and is kept.
                if (opt.IsSetDefaultCarNumber && string.IsNullOrEmpty(IMain.GetFieldText("car_number"))) 
                {
                    IMain.SetFieldText("car_number", this.opt.DefaultCarNumber);
                }
            }
            catch (Exception ex) 
            { 
                LogHelper.Error(ex.Message);
            }
            return null;
        }
    }

    /// <summary>
    /// Settings form for stable display, the default-plate switch and the default plate text,
    /// stored in SysOptions.Instance.
    /// </summary>
    public class FormSetting : Form
    {
        private IContainer components;

        private TableLayoutPanel tableLayoutPanel;

        private CheckBox cbxShowWeightAfterStable;
    
        private CheckBox chkSetDefaultCarNumber;

        private TextBox txtDefaultCarNumber;

        private Button btnSave;

        private Label label1;

        SysOptions opt = SysOptions.Instance;

        public FormSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The controls are refilled from the options each time the form loads. Closing without
        /// Save leaves the options unchanged, because values are copied back only in btnSave_Click.
        /// </summary>
        private void FormSetting_Load(object sender, EventArgs e)
        {
            cbxShowWeightAfterStable.Checked = opt.ShowWeightAfterStable;
            chkSetDefaultCarNumber.Checked = opt.IsSetDefaultCarNumber;
            txtDefaultCarNumber.Text = opt.DefaultCarNumber;
        }

        /// <summary>
        /// Writes all three values to the shared options object before saving. On a failed save,
        /// the in-memory values still keep the edits.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            opt.ShowWeightAfterStable = cbxShowWeightAfterStable.Checked;
            opt.IsSetDefaultCarNumber = chkSetDefaultCarNumber.Checked;
            opt.DefaultCarNumber = txtDefaultCarNumber.Text;
            // OptionsHelper.Save returning more than 0 counts as success.
            MessageBox.Show(OptionsHelper.Save(opt) > 0 ? "保存成功！" : "保存失败！");
            // The form closes after the message whether the save succeeded or failed, so retrying
            // means opening it again.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnSave = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDefaultCarNumber = new System.Windows.Forms.TextBox();
            this.cbxShowWeightAfterStable = new System.Windows.Forms.CheckBox();
            this.chkSetDefaultCarNumber = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.18447F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72.81553F));
            this.tableLayoutPanel.Controls.Add(this.btnSave, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.txtDefaultCarNumber, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.cbxShowWeightAfterStable, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.chkSetDefaultCarNumber, 1, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(432, 261);
            this.tableLayoutPanel.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnSave.Location = new System.Drawing.Point(120, 175);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 30);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(53, 90);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 19);
            this.label1.TabIndex = 6;
            this.label1.Text = "默认车牌号";
            // 
            // txtDefaultCarNumber
            // 
            this.txtDefaultCarNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtDefaultCarNumber.Location = new System.Drawing.Point(120, 87);
            this.txtDefaultCarNumber.Name = "txtDefaultCarNumber";
            this.txtDefaultCarNumber.Size = new System.Drawing.Size(163, 25);
            this.txtDefaultCarNumber.TabIndex = 3;
            // 
            // cbxShowWeightAfterStable
            // 
            this.cbxShowWeightAfterStable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbxShowWeightAfterStable.AutoSize = true;
            this.cbxShowWeightAfterStable.Location = new System.Drawing.Point(120, 8);
            this.cbxShowWeightAfterStable.Name = "cbxShowWeightAfterStable";
            this.cbxShowWeightAfterStable.Size = new System.Drawing.Size(119, 23);
            this.cbxShowWeightAfterStable.TabIndex = 1;
            this.cbxShowWeightAfterStable.Text = "稳定后显示称重";
            this.cbxShowWeightAfterStable.UseVisualStyleBackColor = true;
            // 
            // chkSetDefaultCarNumber
            // 
            this.chkSetDefaultCarNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkSetDefaultCarNumber.AutoSize = true;
            this.chkSetDefaultCarNumber.Location = new System.Drawing.Point(120, 48);
            this.chkSetDefaultCarNumber.Name = "chkSetDefaultCarNumber";
            this.chkSetDefaultCarNumber.Size = new System.Drawing.Size(106, 23);
            this.chkSetDefaultCarNumber.TabIndex = 2;
            this.chkSetDefaultCarNumber.Text = "设置车牌默认值";
            this.chkSetDefaultCarNumber.UseVisualStyleBackColor = true;
            // 
            // FormSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(432, 261);
            this.Controls.Add(this.tableLayoutPanel);
            this.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "FormSetting";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "参数设置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Request body carrying the order serial.
    /// </summary>
    public class StableWeighRequest
    {
        private string _OrderSerial;
        public string OrderSerial { get { return _OrderSerial; } set { _OrderSerial = value; } }
    }
}
