/*
 * Loads the shared QuaroVo plugin's settings into four text boxes when the form loads, and writes
 * them back when Save is clicked. InitializeComponent builds the layout and wires the Load and
 * Click handlers. The save handler copies all four fields into the plugin before persisting it
 * through OptionsHelper.Save.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.QuaroVo
{
    /// <summary>
    /// Options dialog for the QuaroVo plugin: upload interval and API addresses.
    /// </summary>
    public class FrmQuaroVoOption : Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox txtApiSearch;
        private TextBox txtApiAdd;
        private Label label4;
        private Label label2;
        private Label label1;
        private TextBox txtApiUrl;
        private Label label8;
        private TextBox txtTimerInterval;
        private TableLayoutPanel tableLayoutPanel8;
        private Button btnSavePCConfig;

        /// <summary>
        /// Bound to the shared plugin instance, so values saved here are what the running plugin
        /// reads.
        /// </summary>
        private QuaroVo plugin = QuaroVo.Instance;

        public FrmQuaroVoOption()
        {
            // The Load handler attached here fills the fields when the form is first shown, not
            // during construction.
            InitializeComponent();
        }

        /// <summary>
        /// Fills the fields from the plugin's current settings each time the form loads.
        /// </summary>
        private void OptionForm_Load(object sender, EventArgs e)
        {
            txtTimerInterval.Text = plugin.TimerInterval.ToString();
            txtApiUrl.Text = plugin.ApiDomain;
            txtApiAdd.Text = plugin.ApiAdd;
            txtApiSearch.Text = plugin.ApiSearch;
        }

        private void btnSavePCConfig_Click(object sender, EventArgs e)
        {
            // The plugin instance is updated before Save runs, so the running plugin holds the new
            // values even when saving fails.
            plugin.TimerInterval = txtTimerInterval.Text.ToInt32();
            plugin.ApiDomain = txtApiUrl.Text;
            plugin.ApiAdd = txtApiAdd.Text;
            plugin.ApiSearch = txtApiSearch.Text;
            // Save reports success as a count above zero. The form closes only on success, so the
            // entered values stay in place for another try.
            bool result = OptionsHelper.Save(plugin) > 0;
            MessageBox.Show(result ? "保存成功 !" : "保存失败 !");
            if (result) Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column grid: labels in column 0 and their text boxes in column 1 for rows
        /// 0–3, with the Save button's inner panel in row 4.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel8 = new TableLayoutPanel();
            btnSavePCConfig = new Button();
            txtApiSearch = new TextBox();
            txtApiAdd = new TextBox();
            label4 = new Label();
            label2 = new Label();
            label1 = new Label();
            txtApiUrl = new TextBox();
            label8 = new Label();
            txtTimerInterval = new TextBox();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel8.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AllowDrop = true;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel8, 1, 4);
            tableLayoutPanel1.Controls.Add(txtApiSearch, 1, 3);
            tableLayoutPanel1.Controls.Add(txtApiAdd, 1, 2);
            tableLayoutPanel1.Controls.Add(label4, 0, 2);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(label1, 0, 3);
            tableLayoutPanel1.Controls.Add(txtApiUrl, 1, 1);
            tableLayoutPanel1.Controls.Add(label8, 0, 0);
            tableLayoutPanel1.Controls.Add(txtTimerInterval, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.Size = new System.Drawing.Size(460, 164);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // tableLayoutPanel8
            // 
            tableLayoutPanel8.AllowDrop = true;
            tableLayoutPanel8.ColumnCount = 2;
            tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel8.Controls.Add(btnSavePCConfig, 0, 0);
            tableLayoutPanel8.Dock = DockStyle.Fill;
            tableLayoutPanel8.Location = new System.Drawing.Point(107, 120);
            tableLayoutPanel8.Margin = new Padding(0, 0, 0, 0);
            tableLayoutPanel8.Name = "tableLayoutPanel8";
            tableLayoutPanel8.RowCount = 1;
            tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel8.Size = new System.Drawing.Size(353, 44);
            tableLayoutPanel8.TabIndex = 19;
            // 
            // btnSavePCConfig
            // 
            btnSavePCConfig.Anchor = AnchorStyles.None;
            btnSavePCConfig.Location = new System.Drawing.Point(43, 5);
            btnSavePCConfig.Name = "btnSavePCConfig";
            btnSavePCConfig.Size = new System.Drawing.Size(90, 34);
            btnSavePCConfig.TabIndex = 1;
            btnSavePCConfig.Text = "保存";
            btnSavePCConfig.UseVisualStyleBackColor = true;
            btnSavePCConfig.Click += new EventHandler(btnSavePCConfig_Click);
            // 
            // txtApiSearch
            // 
            txtApiSearch.Anchor = AnchorStyles.Left;
            txtApiSearch.Location = new System.Drawing.Point(110, 94);
            txtApiSearch.Name = "txtApiSearch";
            txtApiSearch.Size = new System.Drawing.Size(305, 21);
            txtApiSearch.TabIndex = 6;
            // 
            // txtApiAdd
            // 
            txtApiAdd.Anchor = AnchorStyles.Left;
            txtApiAdd.Location = new System.Drawing.Point(110, 64);
            txtApiAdd.Name = "txtApiAdd";
            txtApiAdd.Size = new System.Drawing.Size(305, 21);
            txtApiAdd.TabIndex = 5;
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Right;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(27, 69);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(77, 12);
            label4.TabIndex = 2;
            label4.Text = "数据新增/修改";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(39, 39);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(65, 12);
            label2.TabIndex = 0;
            label2.Text = "服务器地址";
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 99);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(101, 12);
            label1.TabIndex = 1;
            label1.Text = "获取服务器时间";
            // 
            // txtApiUrl
            // 
            txtApiUrl.Anchor = AnchorStyles.Left;
            txtApiUrl.Location = new System.Drawing.Point(110, 34);
            txtApiUrl.Name = "txtApiUrl";
            txtApiUrl.Size = new System.Drawing.Size(305, 21);
            txtApiUrl.TabIndex = 4;
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Right;
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(33, 9);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(71, 12);
            label8.TabIndex = 13;
            label8.Text = "自动上传 / s";
            // 
            // txtTimerInterval
            // 
            txtTimerInterval.Anchor = AnchorStyles.Left;
            txtTimerInterval.Location = new System.Drawing.Point(110, 4);
            txtTimerInterval.Name = "txtTimerInterval";
            txtTimerInterval.Size = new System.Drawing.Size(95, 21);
            txtTimerInterval.TabIndex = 14;
            // 
            // OptionForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(460, 164);
            Controls.Add(tableLayoutPanel1);
            Name = "OptionForm";
            Text = "浔兴插件 - 广州浔兴G";
            Load += new EventHandler(OptionForm_Load);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel8.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
