/*
 * Shows a maximized, borderless window that cannot be dragged, with one large button per preset
 * entry whose text is a delivery person's name. Clicking a button stores its trimmed text in
 * GlobalParas.Deliver, clicks the button held in the static oneBtn, then closes the form. The
 * parent screen's click handler therefore runs with the chosen name already set. The one-argument
 * constructor only stores that button and builds no UI; without it, oneBtn is the fresh Button
 * created at field initialisation, with no Click handler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using System.Threading;

namespace Customize.GarlaNia
{
    public partial class ScreenSecurity : Form
    {
        /// <summary>
        /// Static, so it is shared by every instance: the one-argument constructor replaces it and
        /// BtnClickLoad clicks it.
        /// </summary>
        public static Button oneBtn = new Button();
        private BtnClickHander btnClickEvent;

        /// <summary>
        /// Each accessor combines the delegate it last saw with value, then compare-exchanges it
        /// into the field; if another thread changed the field in between, it retries, so
        /// concurrent subscriptions are not lost.
        /// </summary>
        public event BtnClickHander BtnClickEvent
        {
            add
            {
                BtnClickHander localAdd, comparand;
                localAdd = btnClickEvent;
                do
                {
                    comparand = localAdd;
                    localAdd = System.Threading.Interlocked.CompareExchange<BtnClickHander>(ref btnClickEvent, (BtnClickHander)comparand + value, comparand);
                } while (localAdd != comparand);
            }
            remove
            {
                BtnClickHander localAdd, comparand;
                localAdd = btnClickEvent;
                do
                {
                    comparand = localAdd;
                    localAdd = System.Threading.Interlocked.CompareExchange<BtnClickHander>(ref btnClickEvent, (BtnClickHander)comparand - value, comparand);
                } while (localAdd != comparand);
            }
        }

        /// <summary>
        /// The layout is built once here from the preset list, so later list changes appear only on
        /// a newly created form.
        /// </summary>
        public ScreenSecurity()
        {
            InitializeComponent();
            ScreenBtnLoad();
        }

        /// <summary>
        /// 继承父类按钮
        /// </summary>
        /// <param name="value"></param>
        public ScreenSecurity(Button value)
        {
            // InitializeComponent and ScreenBtnLoad are not called, so this instance only serves
            // to set the shared oneBtn.
            oneBtn = value;
        }

        /// <summary>
        /// 生成按钮
        /// </summary>
        private void ScreenBtnLoad()
        {
            LogHelper.Trace("防偷拍界面-生成按钮");

            Button btn;
            TableLayoutPanel tablePanel = new TableLayoutPanel();
            tablePanel.Dock = DockStyle.Fill;
            tablePanel.Height = 600;

            // Yields one row and one button per preset entry; an empty list gives a form with no
            // buttons.
            var PresettingInfo = new PresetInfo<PresetInfo1Entity>().GetList();
            tablePanel.RowCount = PresettingInfo.Count;
            tablePanel.ColumnCount = 1;
            for (int i = 0; i < PresettingInfo.Count; i++)
            {
                // With AutoSize rows, each 200-pixel button sets its own row height instead of
                // splitting the 600-pixel panel evenly.
                tablePanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }

            for (int i = 0; i < PresettingInfo.Count; i++)
            {
                var item = PresettingInfo[i];
                btn = new Button();
                btn.Text = item?.Field2;
                btn.Size = new Size(500, 200);
                btn.Dock = DockStyle.Top;
                // Setting Anchor resets the Dock set on the line above. With only Top anchored,
                // the button keeps its 500-pixel width and is centred horizontally in its cell.
                btn.Anchor = AnchorStyles.Top;
                btn.Margin = new Padding(20);
                btn.Font = new Font(btn.Font.FontFamily, 18);
                btn.Click += BtnClickLoad;

                tablePanel.Controls.Add(btn, 0, i);
            }

            this.Controls.Add(tablePanel);

            // Maximized with no border, the window covers the screen and has no title bar buttons.
            WindowState = FormWindowState.Maximized;
            FormBorderStyle = FormBorderStyle.None;
        }

        /// <summary>
        /// 按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClickLoad(object sender, EventArgs e)
        {
            try
            {
                // When the form's DoubleClick handler calls this method, sender is the form, so
                // the cast gives null and nothing happens.
                var btn = sender as Button;
                if (btn != null)
                {
                    // The name is upper-cased only for the log; the stored value keeps its case.
                    LogHelper.Trace("防偷拍界面-选择送货人：" + btn.Text.Trim().ToUpper() + "！");

                    GlobalParas.Deliver = btn.Text.Trim();

                    // Deliver is set before this line because PerformClick runs the parent's
                    // handler synchronously, and that handler reads the name.
                    oneBtn.PerformClick();//触发父界面按钮事件

                    Close();
                }
            }
            catch (Exception ex)
            {
                // An exception here, including one thrown from the parent's handler, is logged and
                // skips Close, so the form stays open.
                LogHelper.Error(ex.Message ?? string.Empty);
            }
        }

        /// <summary>
        /// 不允许移动窗体
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // 0x0A1 is WM_NCLBUTTONDOWN and WParam 2 is HTCAPTION; dropping a left press on the
            // caption stops the window from being dragged. Every other message passes through.
            if (m.Msg == 0x0A1)
                if (m.WParam.ToInt32() == 2) return;
            base.WndProc(ref m);
        }

        /// <inheritdoc />
        /// <summary>
        /// 自动生成代码命名
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.SuspendLayout();
            // 
            // ScreenSecurity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "ScreenSecurity";
            this.Text = "ScreenSecurity";
            this.DoubleClick += new System.EventHandler(this.BtnClickLoad);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;

        public delegate void BtnClickHander(object sender, EventArgs e);
    }
}
