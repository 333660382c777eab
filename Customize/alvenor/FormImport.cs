/*
 * Lists orders sorted by order number for review, stamps them with a shared creation time on load,
 * and on confirmation inserts them all through OrderBLL. The form returns OK only when at least
 * one row was inserted, and any exception is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;

namespace Customize.alvenor
{
    public partial class FormImport : Form
    {
        private readonly List<order_infoEntity> orders;

        public FormImport(IEnumerable<order_infoEntity> list)
        {
            InitializeComponent();

            Weighing.SkinHelperExt.SetSubSkin(this);

            //窗体中得DataGridView需要设置AutoGenerateColumns属性为false
            this.dgv_Data.AutoGenerateColumns = false;
            this.orders = list?.OrderBy(_t => _t.order_number).ToList();
        }

        private void FormImport_Load(Object sender, EventArgs e)
        {
            try
            {
                this.wllx.DefaultCellStyle.Format = GongDianJu.Instance.DigitFormat;

                // One timestamp is taken before the loop so every order gets the same created and
                // update time; assigning them after Create() means these values win over any it
                // sets.
                var time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                foreach (var info in this.orders)
                {
                    info.Create();
                    info.created_time = time;
                    info.update_time = time;
                }

                // Binds a new list holding the same order objects, so the rows shown are the ones
                // later inserted.
                this.dgv_Data.DataSource = this.orders?.ToList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Btn_Cancel_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        private void Btn_OK_Click(Object sender, EventArgs e)
        {
            try
            {
                var count = OrderBLL.Instance.InsertByList(this.orders);
                // A count of zero leaves the form open with no DialogResult set.
                if (count > 0)
                {
                    MessageBox.Show($"导入成功: {count}条!");
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("无数据需要导入!");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
