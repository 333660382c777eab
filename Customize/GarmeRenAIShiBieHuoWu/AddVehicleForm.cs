/*
 * Collects a plate and a customer, checks them against a list handed in by the caller, and inserts
 * a new row through a preset business object bound to table 13. After a successful insert it
 * reloads that same list in place, so the caller's list and the duplicate check both reflect the
 * new row. The list reference is the only state shared with the caller. It must be non-null before
 * the first click, because both the duplicate check and the reload call methods on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.GarmeRenAIShiBieHuoWu
{
    /// <summary>
    /// Dialog for adding plate and customer pairs to preset table 13. The list passed in is used
    /// only for the duplicate check.
    /// </summary>
    public class AddVehicleForm : Form
    {
        /// <summary>
        /// Holds the caller's list reference as assigned, not a copy of it. The click handler reads
        /// it and the reload clears and refills it.
        /// </summary>
        private List<PresetInfoEntity> presetInfoEntities;
        /// <summary>
        /// Set from the trimmed text before the duplicate check, so it keeps that value even when
        /// the add is rejected or fails.
        /// </summary>
        private string vehicleNo;
        private string customerName;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label label2;
        private TextBox txtVehicleNumber;
        private TextBox txtCustomer;
        private Button btnAdd;
        /// <summary>
        /// Each dialog instance creates its own business object, and both the insert and the reload
        /// go through it.
        /// </summary>
        private PresetInfoBLL presetInfoBll = new PresetInfoBLL(PresetType.Table13);

        public AddVehicleForm(List<PresetInfoEntity> presetInfoEntities)
        {
            this.InitializeComponent();
            this.presetInfoEntities = presetInfoEntities;
        }

        /// <summary>
        /// Null until a click passes both empty checks; after that it holds the last trimmed plate,
        /// whether or not the insert succeeded.
        /// </summary>
        public string VehicleNumber
        {
            get
            {
                return this.vehicleNo;
            }
        }

        private void SetVehicleNumber(string value)
        {
            this.vehicleNo = value;
        }

        public string Customer
        {
            get
            {
                return this.customerName;
            }
        }

        private void SetCustomer(string value)
        {
            this.customerName = value;
        }

        /// <summary>
        /// Both fields are required; values are trimmed before the duplicate check and insert, so "
        /// A1 " and "A1" are treated as the same plate.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string vehicleNumber = null;
            string customer = null;
            // Whitespace-only input is rejected here, so the Trim further down never yields an
            // empty plate or customer.
            if (string.IsNullOrWhiteSpace(this.txtVehicleNumber.Text))
            {
                MessageBox.Show("请输入车牌号！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.txtVehicleNumber.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(this.txtCustomer.Text))
            {
                MessageBox.Show("请输入客户！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.txtCustomer.Focus();
                return;
            }
            this.SetVehicleNumber(this.txtVehicleNumber.Text.Trim());
            this.SetCustomer(this.txtCustomer.Text.Trim());
            vehicleNumber = this.VehicleNumber;
            customer = this.Customer;
            // A plate may appear with several customers; only an identical plate and customer pair
            // is rejected, and only against the list as last loaded, not the database.
            if (this.presetInfoEntities.Any((PresetInfoEntity q) => q.Field1 == vehicleNumber && q.Field2 == customer))
            {
                MessageBox.Show("车牌号：" + vehicleNumber + "\r客户：" + customer + "\r已经存在，添加失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                PresetInfoEntity presetInfoEntity = new PresetInfoEntity();
                presetInfoEntity.Field1 = vehicleNumber;
                presetInfoEntity.Field2 = customer;
                // Both timestamps are taken at insert time as local time in yyyy-MM-dd HH:mm:ss
                // form.
                presetInfoEntity.Field10 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                presetInfoEntity.Field11 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // autoIncrement is passed as true; a result above zero is taken as success.
                if (this.presetInfoBll.Insert(presetInfoEntity, autoIncrement: true) > 0)
                {
                    MessageBox.Show("添加成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // The reload runs only after a successful insert. Clicking again with the same
                    // values is then rejected by the duplicate check.
                    this.GetTable13Data();
                }
                else
                {
                    MessageBox.Show("添加失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {
                // An exception from either the insert or the reload lands here and is shown with
                // its message. The dialog stays open for another attempt.
                MessageBox.Show("添加失败：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Clear empties the caller's list and it is refilled in place, so after an add the
        /// caller holds the reloaded rows.
        /// </summary>
        public void GetTable13Data()
        {
            // Without the Clear, AddRange would append the reloaded rows after the old ones and
            // list every row twice.
            this.presetInfoEntities.Clear();
            this.presetInfoEntities.AddRange(this.presetInfoBll.GetList());
        }

        /// <summary>
        /// Any close, including the window close button, reports OK, so callers cannot tell from
        /// DialogResult whether a row was added.
        /// </summary>
        private void AddVehicleForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            base.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three columns at 15/70/15 percent and five rows of 35 pixels. Labels sit in
        /// column 0, the text boxes and the Add button in column 1. The click and closing handlers
        /// are also wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtVehicleNumber = new TextBox();
            this.txtCustomer = new TextBox();
            this.btnAdd = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            base.SuspendLayout();
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15f));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtVehicleNumber, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtCustomer, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnAdd, 1, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(449, 167);
            this.tableLayoutPanel1.TabIndex = 0;
            this.label1.Anchor = AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "车牌号";
            this.label2.Anchor = AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "客户";
            this.txtVehicleNumber.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtVehicleNumber.Location = new System.Drawing.Point(70, 6);
            this.txtVehicleNumber.Name = "textBox1";
            this.txtVehicleNumber.Size = new System.Drawing.Size(308, 23);
            this.txtVehicleNumber.TabIndex = 2;
            this.txtCustomer.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtCustomer.Location = new System.Drawing.Point(70, 41);
            this.txtCustomer.Name = "textBox2";
            this.txtCustomer.Size = new System.Drawing.Size(308, 23);
            this.txtCustomer.TabIndex = 3;
            this.btnAdd.Anchor = AnchorStyles.None;
            this.btnAdd.Location = new System.Drawing.Point(186, 76);
            this.btnAdd.Name = "button1";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(449, 167);
            base.Controls.Add(this.tableLayoutPanel1);
            base.Name = "AddVehicleForm";
            this.Text = "添加";
            base.FormClosing += new FormClosingEventHandler(this.AddVehicleForm_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(performLayout: false);
            this.tableLayoutPanel1.PerformLayout();
            base.ResumeLayout(performLayout: false);
        }
    }
}
