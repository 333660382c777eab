/*
 * A window that lists vehicle plans created within the last QRWeighing.PlanExpireHours hours,
 * newest first, optionally filtered by plate. The constructor builds a filter row and a read-only
 * grid, and Search runs both on load and on each button click. Search queries car_planBLL, filters
 * the results in memory and refills the grid. Any failure is written to the log and shown in a
 * message box.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;

namespace Customize.jaldaro
{
    /// <summary>
    /// 扫码记录：列出有效期（QRWeighing.PlanExpireHours）内创建的业务卡（车辆计划）及其使用状态，可按车牌筛选。
    /// </summary>
    public class FrmQRCodeList : Form
    {
        private readonly TextBox txtPlate = new TextBox();
        private readonly Button btnSearch = new Button();
        private readonly DataGridView dgv = new DataGridView();

        public FrmQRCodeList()
        {
            Text = "扫码记录";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(760, 480);

            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            btnSearch.Text = "查询";
            top.Controls.AddRange(new Control[] { new Label { Text = "车牌", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, txtPlate, btnSearch });

            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgv.Columns.Add("car_number", "车牌");
            dgv.Columns.Add("created_time", "创建时间");
            dgv.Columns.Add("expire_time", "失效时间");
            dgv.Columns.Add("is_used", "使用状态");

            // The grid is added before the top panel, so the panel docks to the top edge first and
            // the Fill grid takes the space that remains.
            Controls.Add(dgv);
            Controls.Add(top);
            btnSearch.Click += (s, e) => Search();
            Load += (s, e) => Search();
        }

        private void Search()
        {
            try
            {
                // The cutoff is sent to the query as formatted text; with 24 hours, for example, a
                // plan created 25 hours ago is left out.
                var since = DateTime.Now.AddHours(-QRWeighing.Instance.PlanExpireHours).ToString("yyyy-MM-dd HH:mm:ss");
                var plate = txtPlate.Text.Trim();
                // The plate filter is a substring match applied after the query. Typing 123 keeps
                // any plate that contains 123, an empty box keeps every row, and a null plate is
                // treated as empty.
                var plans = car_planBLL.Instance.GetList("where created_time >= @0 order by created_time desc", since)
                    .Where(p => plate.Length == 0 || (p.car_number ?? string.Empty).Contains(plate));
                dgv.Rows.Clear();
                foreach (var p in plans)
                {
                    // Any is_used value other than 0 is shown as used.
                    dgv.Rows.Add(p.car_number, p.created_time, p.expire_time, p.is_used == 0 ? "未使用" : "已使用");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("查询扫码记录异常:" + ex.Message);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
