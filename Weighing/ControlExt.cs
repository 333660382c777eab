/*
 * Extension helpers for WinForms: capture a control as an image with an optional caption, bind
 * key/value pairs to list controls, and flatten control and menu trees. The public flattening
 * methods delegate to private recursive helpers that return pre-order lists, with each parent
 * before its descendants. Capture and binding failures are logged through LogHelper and not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Runtime.Caching;
using System.Windows.Forms;

namespace Weighing
{
    public static class ControlExt
    {
        public static Image Snap(this Control ctl, string overlayText = null)
        {
            Image img = null;
            if (ctl != null)
            {
                try
                {
                    // The bitmap takes the control's full size, but only the client rectangle is
                    // drawn into it. A zero width or height makes this constructor throw; the
                    // exception is caught below and null is returned.
                    var b = new Bitmap(ctl.Width, ctl.Height);
                    ctl.DrawToBitmap(b, ctl.ClientRectangle);
                    img = b;

                    if (!string.IsNullOrEmpty(overlayText))
                    {
                        var font = new Font(new FontFamily("Arial"), 10);
                        var p = new Point(0, 0);
                        using (var g = Graphics.FromImage(img))
                        {
                            // The caption is drawn in yellow at the top-left corner. If drawing it
                            // fails, the already captured image is still returned.
                            g.DrawString(overlayText, font, Brushes.Yellow, p);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Trace(e.Message);
                }
            }
            return img;
        }

        public static List<Control> SubControls(this Control c, bool selfIncluded = false) => _SubControls(c, selfIncluded);

        public static void SetDataSource<Tkey, TValue>(this System.Windows.Forms.ListControl cmb, IEnumerable<KeyValuePair<Tkey, TValue>> list, bool keyAsValueMember)
        {
            if (cmb != null)
            {
                // Unbinding first lets DisplayMember and ValueMember change without being checked
                // against the previous data. A null list leaves the control unbound.
                cmb.DataSource = null;
                if (list != null)
                {
                    // When true, each Value is shown and Key is selected, so pair (3, "Scale A")
                    // displays "Scale A" with SelectedValue 3.
                    if (keyAsValueMember)
                    {
                        cmb.DisplayMember = "Value";
                        cmb.ValueMember = "Key";
                    }
                    else
                    {
                        cmb.DisplayMember = "Key";
                        cmb.ValueMember = "Value";
                    }
                    // DataSource accepts only an IList or IListSource, so the sequence is copied
                    // into a List first.
                    try
                    {
                        //这行代码不能忘记
                        cmb.DataSource = list.ToList();
                    }
                    catch (Exception ee)
                    {
                        LogHelper.Error(ee.Message);
                    }
                }
            }
        }

        public static List<ToolStripDropDownItem> SubMenuItems(this System.Windows.Forms.ToolStrip ts)
        {
            var arr = new List<ToolStripDropDownItem>();
            if (ts != null && ts.Items.Count > 0)
            {
                // Only top-level items with a non-null Tag are walked, and each one must be a
                // ToolStripDropDownItem or the foreach cast throws.
                foreach (ToolStripDropDownItem item in ts.Items.Cast<ToolStripItem>().Where(x => x.Tag != null).ToArray())
                {
                    arr.AddRange(_SubMenuItems(item, true));
                }
            }
            return arr;
        }

        static List<Control> _SubControls(Control ct, bool selfIncluded = false)
        {
            List<Control> list = new List<Control>();
            if (ct != null)
            {
                if (selfIncluded)
                    list.Add(ct);
                foreach (Control item in ct.Controls)
                {
                    // A child that has its own children is added before its descendants. For a
                    // Form holding a Panel with one Button, the result is [Panel, Button].
                    if (item.Controls.Count > 0)
                        list.AddRange(_SubControls(item, true));
                    else
                        list.Add(item);
                }
            }
            return list;
        }

        static List<ToolStripDropDownItem> _SubMenuItems(ToolStripDropDownItem ct, bool selfIncluded = false)
        {
            List<ToolStripDropDownItem> list = new List<ToolStripDropDownItem>();
            // The item is added before the null check, so a null item with selfIncluded set yields
            // a list holding only null.
            if (selfIncluded)
                list.Add(ct);
            if (ct != null && ct.HasDropDownItems && ct.DropDownItems != null)
            {
                // OfType skips items that are not drop-down items, and their subtrees are skipped
                // with them.
                foreach (ToolStripDropDownItem item in ct.DropDownItems.OfType<ToolStripDropDownItem>())
                {
                    list.AddRange(_SubMenuItems(item, true));
                }
            }
            return list;
        }

    }
}
