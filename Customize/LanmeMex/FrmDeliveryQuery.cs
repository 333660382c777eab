/*
 * A delivery lookup dialog. The search bar values are packed into a DeliveryQueryModel and sent
 * through LanmeMex.GetDeliveryList, and the returned list is bound to the grid. Choosing a row
 * stores its bound DeliveryModel and closes the form with OK, and the caller reads
 * SelectedDelivery after ShowDialog. Opening the form runs no query; results appear only after 查询
 * is clicked.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Customize.LanmeMex
{
    /// <summary>
    /// 送货单查询: queries the delivery notices (LanmeMex.GetDeliveryList) by plate, barcode and
    /// date range; OK (or a double click) returns the selected row in SelectedDelivery.
    /// </summary>
    public class FrmDeliveryQuery : Form
    {
        private readonly TextBox txtPlateNumber = new TextBox { Width = 110 };
        private readonly TextBox txtBarcodeNumber = new TextBox { Width = 130 };
        private readonly DateTimePicker dtpStart = new DateTimePicker { Width = 150, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" };
        private readonly DateTimePicker dtpEnd = new DateTimePicker { Width = 150, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" };
        private readonly Button btnQuery = new Button { Text = "查询" };
        private readonly Button btnOK = new Button { Text = "确定" };
        private readonly DataGridView dgvResult = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
        };
        private readonly Label lblMsg = new Label { AutoSize = true, ForeColor = Color.Red };

        /// <summary>
        /// 选中的送货单; null when closed without a selection
        /// </summary>
        public DeliveryModel SelectedDelivery { get; private set; }

        public FrmDeliveryQuery(string plateNumber, string barcodeNumber)
        {
            Text = "送货单查询";
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(960, 560);
            txtPlateNumber.Text = plateNumber ?? string.Empty;
            txtBarcodeNumber.Text = barcodeNumber ?? string.Empty;
            // The default range runs from midnight seven days ago to 23:59 today. For example, on
            // the 10th it covers the 3rd 00:00 through the 10th 23:59.
            dtpStart.Value = DateTime.Today.AddDays(-7);
            dtpEnd.Value = DateTime.Today.AddDays(1).AddMinutes(-1);

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, Padding = new Padding(4) };
            bar.Controls.AddRange(new Control[]
            {
                new Label { Text = "车牌号", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, txtPlateNumber,
                new Label { Text = "条码", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, txtBarcodeNumber,
                new Label { Text = "时间", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, dtpStart, dtpEnd,
                btnQuery, btnOK, lblMsg
            });
            // The grid is added before the top bar so that docking gives the bar the top strip and
            // lets the grid fill the rest. Added in the other order, the grid would extend under
            // the bar.
            Controls.Add(dgvResult);
            Controls.Add(bar);

            btnQuery.Click += (s, e) => Query();
            btnOK.Click += (s, e) => Choose();
            // Header double clicks have RowIndex -1 and are ignored.
            dgvResult.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Choose(); };
        }

        private void Query()
        {
            var req = new DeliveryQueryModel
            {
                orgId = LanmeMex.Instance.StorageId ?? string.Empty,
                plateNumber = txtPlateNumber.Text.Trim(),
                barcodeNumber = txtBarcodeNumber.Text.Trim(),
                startDateTime = dtpStart.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                endDateTime = dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss")
            };
            Cursor = Cursors.WaitCursor;
            try
            {
                var res = LanmeMex.Instance.GetDeliveryList(req);
                // A null at any step of res.data.list gives a null list, which clears the grid.
                var list = res?.data?.list?.ToList();
                dgvResult.DataSource = list;
                // The server's msg is shown only when no rows came back; otherwise the label is
                // cleared.
                lblMsg.Text = list == null || list.Count == 0 ? res?.msg : string.Empty;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void Choose()
        {
            // The grid is bound to a list of DeliveryModel, so the current row's DataBoundItem is
            // the chosen model. With no current row, nothing is set and the form stays open.
            SelectedDelivery = dgvResult.CurrentRow?.DataBoundItem as DeliveryModel;
            if (SelectedDelivery != null)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
