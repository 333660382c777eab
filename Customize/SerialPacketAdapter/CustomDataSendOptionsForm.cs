/*
 * A dialog that explains the serial packet layout and previews it. Two numeric inputs for the
 * daily and running net totals feed SerialPacketAdapter.Instance.CreateSerialDataPacket. The
 * resulting bytes are shown as space-separated hex. The preview is rebuilt when either value
 * changes, and once at construction so the box is filled on open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Customize.SerialPacketAdapter
{
    /// <summary>
    /// 高级: the layout of the packet the adapter sends (STX, day total, running total, CRC16
    /// MODBUS, ETX; totals in g) and a preview of the bytes for given totals.
    /// </summary>
    public class CustomDataSendOptionsForm : Form
    {
        /// <summary>
        /// A maximum of uint.MaxValue with the default minimum of 0 and no decimals keeps every
        /// value castable to uint in Preview.
        /// </summary>
        private readonly NumericUpDown numDaily = new NumericUpDown { Maximum = uint.MaxValue, Width = 160 };
        private readonly NumericUpDown numTotal = new NumericUpDown { Maximum = uint.MaxValue, Width = 160 };
        private readonly TextBox txtPacket = new TextBox { ReadOnly = true, Width = 420 };

        public CustomDataSendOptionsForm()
        {
            Text = "数据包格式";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(460, 200);

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            layout.Controls.Add(new Label
            {
                Text = "0x02 | 当日净重(4字节) | 累计净重(4字节) | CRC16 MODBUS(低,高) | 0x03，重量单位 g",
                AutoSize = true
            }, 0, 0);
            // The header label at cell 0,0 spans both columns so its long text is not squeezed
            // into column 0.
            layout.SetColumnSpan(layout.GetControlFromPosition(0, 0), 2);
            layout.Controls.Add(new Label { Text = "当日净重", AutoSize = true }, 0, 1);
            layout.Controls.Add(numDaily, 1, 1);
            layout.Controls.Add(new Label { Text = "累计净重", AutoSize = true }, 0, 2);
            layout.Controls.Add(numTotal, 1, 2);
            layout.Controls.Add(txtPacket, 0, 3);
            layout.SetColumnSpan(txtPacket, 2);
            Controls.Add(layout);

            numDaily.ValueChanged += (s, e) => Preview();
            numTotal.ValueChanged += (s, e) => Preview();
            // Called once directly, because ValueChanged does not fire for the initial zero
            // values.
            Preview();
        }

        private void Preview()
        {
            var packet = SerialPacketAdapter.Instance.CreateSerialDataPacket((uint)numDaily.Value, (uint)numTotal.Value);
            // Each byte is written as two upper-case hex digits, so bytes 2 and 171 become "02
            // AB".
            txtPacket.Text = string.Join(" ", packet.Select(b => b.ToString("X2")));
        }
    }
}
