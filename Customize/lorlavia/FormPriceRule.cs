/*
 * An editor for price rules stored as PresetInfo15 rows. LoadRules fills the grid and tags each
 * row with the entity it came from; rows added in the grid have no tag. SaveRules validates every
 * non-blank row, then uses the tags to split rows into kept entities and new ones. It deletes
 * loaded entities that no longer appear, saves the kept ones, inserts the new ones, and reloads so
 * that the new rows get their stored entities.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.lorlavia
{
    /// <summary>
    /// 交通费价格规则：每行一条 PresetInfo15（Field1 车型描述，Field2 车长，Field3 价格）。
    /// </summary>
    public class FormPriceRule : Form
    {
        private readonly PresetInfo15BLL bll = PresetInfo15BLL.Instance;
        private readonly DataGridView grid = new DataGridView();
        private readonly Button btnAdd = new Button();
        private readonly Button btnDelete = new Button();
        private readonly Button btnSave = new Button();
        /// <summary>
        /// The entities from the last load. SaveRules compares against this list to find deleted
        /// rules, so it must hold the same objects the row tags point to.
        /// </summary>
        private List<PresetInfo15Entity> loaded = new List<PresetInfo15Entity>();

        public FormPriceRule()
        {
            Text = "价格规则";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(520, 360);

            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.Columns.Add("Name", "车型描述");
            grid.Columns.Add("CarLength", "车长");
            grid.Columns.Add("Price", "价格");

            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            btnSave.Text = "保存";
            btnDelete.Text = "删除";
            btnAdd.Text = "新增";
            btnSave.Click += (s, e) => SaveRules();
            // Removing a row only changes the grid; the deletion reaches storage when Save runs.
            btnDelete.Click += (s, e) => { foreach (DataGridViewRow row in grid.SelectedRows) grid.Rows.Remove(row); };
            btnAdd.Click += (s, e) => grid.Rows.Add();
            panel.Controls.AddRange(new Control[] { btnSave, btnDelete, btnAdd });

            Controls.Add(grid);
            Controls.Add(panel);
            Load += (s, e) => LoadRules();
        }

        private void LoadRules()
        {
            // A null list from the store is treated as empty, so the next Save deletes nothing.
            loaded = bll.GetList() ?? new List<PresetInfo15Entity>();
            grid.Rows.Clear();
            foreach (var item in loaded)
            {
                // The tag links the row to its entity; SaveRules uses it to tell edited rows from
                // new ones.
                var index = grid.Rows.Add(item.Field1, item.Field2, item.Field3);
                grid.Rows[index].Tag = item;
            }
        }

        /// <summary>
        /// 车长须为整数、价格须为数字；删除的行从表中删去，改过的行更新，新行插入。
        /// </summary>
        private void SaveRules()
        {
            try
            {
                var kept = new List<PresetInfo15Entity>();
                var added = new List<PresetInfo15Entity>();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    var name = Convert.ToString(row.Cells[0].Value)?.Trim();
                    var length = Convert.ToString(row.Cells[1].Value)?.Trim();
                    var price = Convert.ToString(row.Cells[2].Value)?.Trim();
                    // Fully blank rows are skipped, so clearing every cell of a loaded row deletes
                    // that rule on save.
                    if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(length) && string.IsNullOrEmpty(price))
                        continue;
                    // Validation stops at the first bad row before any store call, so nothing is
                    // saved; for example, a length of "12.5" fails int.TryParse.
                    if (!int.TryParse(length, out _) || !decimal.TryParse(price, out _))
                    {
                        MessageBox.Show($"第{row.Index + 1}行：车长须为整数，价格须为数字");
                        return;
                    }
                    var entity = row.Tag as PresetInfo15Entity;
                    if (entity == null)
                    {
                        added.Add(new PresetInfo15Entity { Field1 = name, Field2 = length, Field3 = price });
                        continue;
                    }
                    entity.Field1 = name;
                    entity.Field2 = length;
                    entity.Field3 = price;
                    kept.Add(entity);
                }
                // kept holds the same objects as loaded, so Except leaves the loaded entities that
                // have no surviving row.
                foreach (var entity in loaded.Except(kept))
                {
                    var id = entity.ID;
                    bll.Delete(m => m.ID == id);
                }
                foreach (var entity in kept)
                {
                    // Every kept row is saved, whether it changed or not.
                    bll.Save(entity, entity.ID);
                }
                if (added.Count > 0)
                {
                    bll.InsertByList(added);
                }
                LogHelper.Customize($"价格规则已保存，共{kept.Count + added.Count}条");
                // Reloading replaces loaded and the row tags, so the inserted rows are not
                // inserted again by a second Save.
                LoadRules();
                MessageBox.Show("保存成功");
            }
            catch (Exception ex)
            {
                // If a store call fails partway through, the earlier deletes and saves stay in
                // place and the grid is not reloaded.
                LogHelper.Error("保存价格规则异常" + ex.Message);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
