/*
 * Shows and edits the serial options of the shared SerialPacketAdapter.Instance, the same object
 * the timer sends packets through. On load, the combo boxes are filled from the ports present now
 * and the instance's saved strings, and the interval box from TimerInterval. Test copies the
 * selections into the instance and opens and closes the port once. Apply copies them plus the
 * interval and passes the instance to OptionsHelper.Save. Advanced opens a separate dialog.
 */
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using System;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace Customize.SerialPacketAdapter
{
    /// <summary>
    /// 串口数据包对接配置界面
    /// </summary>
    public class SerialPacketAdapterOptions : Form
    {

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label_SerialPort;
        private Label label_BaudRate;
        private Label label_DataBits;
        private Label label_StopBits;
        private Label label_Parity;
        private Label label_Timer;
        private ComboBox comboBox_StopBits;
        private ComboBox comboBox_DataBits;
        private ComboBox comboBox_BaudRate;
        private TextBox textBox_Timer;
        private ComboBox comboBox_SerialPort;
        private ComboBox comboBox_Parity;
        private TableLayoutPanel tableLayoutPanelBut;
        private Button btn_test;
        private Button btn_setting;
        private Button btn_ok;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SerialPacketAdapterOptions()
            => this.InitializeComponent();
        /// <summary>
        /// this Instance
        /// </summary>
        private SerialPacketAdapter Instance
            => SerialPacketAdapter.Instance;

        /// <summary>
        /// 窗体加载函数
        /// </summary>
        private void SerialPacketAdapterOptions_Load(object sender, EventArgs e)
        {
            // The port list is read once per load, so a port plugged in while the form is open is
            // not offered until it is reopened.
            InitPortChoice();
            GetSerialParameter();
            // The text box is filled from the instance before Apply runs on load, so the saved
            // TimerInterval is kept. The box is then
            // refreshed from the result.
            textBox_Timer.Text = Instance.TimerInterval.ToString();
            Apply();
        }

        /// <summary>
        /// 测试
        /// </summary>
        private void btn_test_Click(object sender, EventArgs e)
        {
            try
            {
                //配置
                Instance.SPApt_SerialPort = comboBox_SerialPort.SelectedItem.ToString();
                // SelectedItem.ToString() throws when nothing is selected, so a missing port
                // surfaces through the catch below rather than this check.
                if (string.IsNullOrEmpty(Instance.SPApt_SerialPort))
                {
                    MessageBox.Show("请选择串口.");
                    return;
                }
                // These four combos always have a selection, because GetSerialParameter selects a
                // listed default when the saved value is not listed. Test writes into the live
                // instance without saving, so the next lazy open by the timer already uses these
                // values.
                Instance.SPApt_BaudRate = comboBox_BaudRate.SelectedItem.ToString();
                Instance.SPApt_DataBits = comboBox_DataBits.SelectedItem.ToString();
                Instance.SPApt_StopBits = comboBox_StopBits.SelectedItem.ToString();
                Instance.SPApt_Parity = comboBox_Parity.SelectedItem.ToString();

                //开始
                Instance.ConnSerialPort();

                // ConnSerialPort logs and rethrows its own failures, so a port that cannot open
                // normally reaches the catch below with the exception text.
                if (Instance.SerialPort.IsOpen)
                {
                    // Closing here releases the port. The timer's next send sees it closed and
                    // reopens it through ConnSerialPort with the instance's current options.
                    MessageBox.Show("连接成功");
                    //关闭
                    Instance.SerialPort.Close();
                }
                else
                {
                    MessageBox.Show("连接失败");
                }
            }
            catch (Exception ex)
            {
                // Also catches parse errors on baud rate or data bits and the null SelectedItem
                // from an empty port list.
                MessageBox.Show("连接错误：" + ex.Message);
            }
        }

        /// <summary>
        /// 高级
        /// </summary>
        private void btn_setting_Click(object sender, EventArgs e)
        {
            // Opens a separate dialog modally. Nothing from it is read back here.
            var frm = new CustomDataSendOptionsForm()
            {
                StartPosition = FormStartPosition.CenterScreen
            };
            // ShowDialog blocks this form until the dialog closes.
            frm.ShowDialog();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            Settings(); //保存
        }


        /// <summary>
        /// 获取可用的端口列表
        /// </summary>
        private void InitPortChoice()
        {
            //将可用端口号添加到ComboBox控件
            this.comboBox_SerialPort.Items.Clear();
            // Port names are sorted for display, and a previously saved port is only preselected
            // when it is currently present.
            string[] portList = SerialPort.GetPortNames().OrderBy(v => v).ToArray();
            this.comboBox_SerialPort.Items.AddRange(portList);

            //加载之前配置
            if (this.comboBox_SerialPort.Items.Count > 0)
            {
                string sp = Instance.SPApt_SerialPort;
                if (!string.IsNullOrEmpty(sp) && this.comboBox_SerialPort.Items.Contains(sp))
                    this.comboBox_SerialPort.SelectedItem = sp;
            }
            else
            {
                // With no ports found nothing is selected, so pressing Test will throw on
                // SelectedItem, and Save asks for a port.
                comboBox_SerialPort.SelectedIndex = -1;
            }
        }
        /// <summary>
        /// 获取串口参数配置
        /// </summary>
        private void GetSerialParameter()
        {
            //初始化波特率
            var listBaudRate = new int[] { 2400, 4800, 9600, 19200, 38400, 57600, 115200 }.ToList();
            this.comboBox_BaudRate.Items.Clear();
            foreach (int baud in listBaudRate)
            {
                this.comboBox_BaudRate.Items.Add(baud.ToString());
            }
            //加载之前配置
            string br = Instance.SPApt_BaudRate;
            // Saved values are matched as exact strings against the list. Anything not listed
            // falls back to the default 9600, 8, One or None.
            if (!string.IsNullOrEmpty(br) && this.comboBox_BaudRate.Items.Contains(br))
            {
                this.comboBox_BaudRate.SelectedItem = br;
            }
            else
            {
                this.comboBox_BaudRate.SelectedItem = "9600";
            }

            //初始化数据位
            var listDataBit = new int[] { 5, 6, 7, 8 }.ToList();
            this.comboBox_DataBits.Items.Clear();
            foreach (int dataBit in listDataBit)
            {
                this.comboBox_DataBits.Items.Add(dataBit.ToString());
            }
            //加载之前配置
            string db = Instance.SPApt_DataBits;
            if (!string.IsNullOrEmpty(db) && this.comboBox_DataBits.Items.Contains(db))
            {
                this.comboBox_DataBits.SelectedItem = db;
            }
            else
            {
                this.comboBox_DataBits.SelectedItem = "8";
            }

            //初始化停止位
            this.comboBox_StopBits.Items.Clear();
            // The items are spelled exactly as StopBits enum names, so Enum.TryParse in
            // ConnSerialPort maps them directly. StopBits.None is not offered.
            this.comboBox_StopBits.Items.Add("One");
            this.comboBox_StopBits.Items.Add("OnePointFive");
            this.comboBox_StopBits.Items.Add("Two");
            //加载之前配置
            string sb = Instance.SPApt_StopBits;
            if (!string.IsNullOrEmpty(sb) && this.comboBox_StopBits.Items.Contains(sb))
            {
                this.comboBox_StopBits.SelectedItem = sb;
            }
            else
            {
                this.comboBox_StopBits.SelectedItem = "One";
            }

            //初始化校验位 奇偶校验
            this.comboBox_Parity.Items.Clear();
            // Mark and Space parity are not listed, so a saved value of either is displayed and
            // later stored as None.
            this.comboBox_Parity.Items.Add("None");
            this.comboBox_Parity.Items.Add("Odd");
            this.comboBox_Parity.Items.Add("Even");
            //加载之前配置
            string pt = Instance.SPApt_Parity;
            if (!string.IsNullOrEmpty(pt) && this.comboBox_Parity.Items.Contains(pt))
            {
                this.comboBox_Parity.SelectedItem = pt;
            }
            else
            {
                this.comboBox_Parity.SelectedItem = "None";
            }
        }
        /// <summary>
        /// 保存按钮
        /// </summary>
        private void Settings()
        {
            //配置
            if (comboBox_SerialPort.SelectedItem == null)
            {
                // Only the port needs checking, since the other combos always hold a default
                // selection.
                MessageBox.Show("请选择串口.");
                return;
            }
            // The new values reach the port only through ConnSerialPort. The timer calls it only
            // when the port is closed, so a port that is already open keeps its old settings until
            // it is closed, for example by Test.
            Instance.SPApt_SerialPort = comboBox_SerialPort.SelectedItem.ToString();
            Instance.SPApt_BaudRate = comboBox_BaudRate.SelectedItem.ToString();
            Instance.SPApt_DataBits = comboBox_DataBits.SelectedItem.ToString();
            Instance.SPApt_StopBits = comboBox_StopBits.SelectedItem.ToString();
            Instance.SPApt_Parity = comboBox_Parity.SelectedItem.ToString();
            // Apply runs before Save so the saved options include the new timer interval.
            Apply();
            //保存
            OptionsHelper.Save(Instance);

            //提醒
            MessageBox.Show("保存成功");
        }
        /// <summary>
        /// 设置定时器间隔
        /// </summary>
        private void Apply()
        {
            // Reading TimerInterval back into the box shows the value the instance actually holds
            // after ToInt32 and the setter.
            Instance.TimerInterval = textBox_Timer.Text.ToInt32();
            textBox_Timer.Text = Instance.TimerInterval.ToString();
        }

        /// <summary>
        /// 释放指定的资源。
        /// </summary>
        /// <param name="disposing">true 表示托管资源和非托管资源；false 表示仅非托管资源。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// The outer table has eight rows. Rows 0 to 5 are 35 pixels each and hold interval, port,
        /// baud rate, data bits, stop bits and parity. Row 6 is 80 pixels and holds the button
        /// panel, which spans both columns. The button panel places Test, Advanced and Apply in
        /// columns 0 to 2. The Load and three Click handlers are wired at the end of each block, so
        /// renaming a handler means changing it here too.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBox_Parity = new System.Windows.Forms.ComboBox();
            this.comboBox_StopBits = new System.Windows.Forms.ComboBox();
            this.comboBox_DataBits = new System.Windows.Forms.ComboBox();
            this.comboBox_BaudRate = new System.Windows.Forms.ComboBox();
            this.label_StopBits = new System.Windows.Forms.Label();
            this.label_DataBits = new System.Windows.Forms.Label();
            this.label_BaudRate = new System.Windows.Forms.Label();
            this.label_SerialPort = new System.Windows.Forms.Label();
            this.label_Timer = new System.Windows.Forms.Label();
            this.textBox_Timer = new System.Windows.Forms.TextBox();
            this.label_Parity = new System.Windows.Forms.Label();
            this.comboBox_SerialPort = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanelBut = new System.Windows.Forms.TableLayoutPanel();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_setting = new System.Windows.Forms.Button();
            this.btn_test = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelBut.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.tableLayoutPanel1.Controls.Add(this.comboBox_Parity, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.comboBox_StopBits, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.comboBox_DataBits, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBox_BaudRate, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label_StopBits, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label_DataBits, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label_BaudRate, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label_SerialPort, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Timer, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox_Timer, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Parity, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.comboBox_SerialPort, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelBut, 0, 6);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(511, 292);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // comboBox_Parity
            // 
            this.comboBox_Parity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBox_Parity.FormattingEnabled = true;
            this.comboBox_Parity.Location = new System.Drawing.Point(130, 182);
            this.comboBox_Parity.Name = "comboBox_Parity";
            this.comboBox_Parity.Size = new System.Drawing.Size(369, 20);
            this.comboBox_Parity.TabIndex = 16;
            // 
            // comboBox_StopBits
            // 
            this.comboBox_StopBits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBox_StopBits.FormattingEnabled = true;
            this.comboBox_StopBits.Location = new System.Drawing.Point(130, 147);
            this.comboBox_StopBits.Name = "comboBox_StopBits";
            this.comboBox_StopBits.Size = new System.Drawing.Size(369, 20);
            this.comboBox_StopBits.TabIndex = 15;
            // 
            // comboBox_DataBits
            // 
            this.comboBox_DataBits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBox_DataBits.FormattingEnabled = true;
            this.comboBox_DataBits.Location = new System.Drawing.Point(130, 112);
            this.comboBox_DataBits.Name = "comboBox_DataBits";
            this.comboBox_DataBits.Size = new System.Drawing.Size(369, 20);
            this.comboBox_DataBits.TabIndex = 14;
            // 
            // comboBox_BaudRate
            // 
            this.comboBox_BaudRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBox_BaudRate.FormattingEnabled = true;
            this.comboBox_BaudRate.Location = new System.Drawing.Point(130, 77);
            this.comboBox_BaudRate.Name = "comboBox_BaudRate";
            this.comboBox_BaudRate.Size = new System.Drawing.Size(369, 20);
            this.comboBox_BaudRate.TabIndex = 13;
            // 
            // label_StopBits
            // 
            this.label_StopBits.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_StopBits.AutoSize = true;
            this.label_StopBits.Location = new System.Drawing.Point(71, 151);
            this.label_StopBits.Name = "label_StopBits";
            this.label_StopBits.Size = new System.Drawing.Size(53, 12);
            this.label_StopBits.TabIndex = 10;
            this.label_StopBits.Text = "停止位：";
            // 
            // label_DataBits
            // 
            this.label_DataBits.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_DataBits.AutoSize = true;
            this.label_DataBits.Location = new System.Drawing.Point(71, 116);
            this.label_DataBits.Name = "label_DataBits";
            this.label_DataBits.Size = new System.Drawing.Size(53, 12);
            this.label_DataBits.TabIndex = 6;
            this.label_DataBits.Text = "数据位：";
            // 
            // label_BaudRate
            // 
            this.label_BaudRate.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_BaudRate.AutoSize = true;
            this.label_BaudRate.Location = new System.Drawing.Point(71, 81);
            this.label_BaudRate.Name = "label_BaudRate";
            this.label_BaudRate.Size = new System.Drawing.Size(53, 12);
            this.label_BaudRate.TabIndex = 4;
            this.label_BaudRate.Text = "波特率：";
            // 
            // label_SerialPort
            // 
            this.label_SerialPort.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_SerialPort.AutoSize = true;
            this.label_SerialPort.Location = new System.Drawing.Point(83, 46);
            this.label_SerialPort.Name = "label_SerialPort";
            this.label_SerialPort.Size = new System.Drawing.Size(41, 12);
            this.label_SerialPort.TabIndex = 2;
            this.label_SerialPort.Text = "串口号：";
            // 
            // label_Timer
            // 
            this.label_Timer.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_Timer.AutoSize = true;
            this.label_Timer.Location = new System.Drawing.Point(41, 11);
            this.label_Timer.Name = "label_Timer";
            this.label_Timer.Size = new System.Drawing.Size(83, 12);
            this.label_Timer.TabIndex = 0;
            this.label_Timer.Text = "串口间隔(ms)：";
            // 
            // textBox_Timer
            // 
            this.textBox_Timer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBox_Timer.Location = new System.Drawing.Point(130, 7);
            this.textBox_Timer.Name = "textBox_Timer";
            this.textBox_Timer.Size = new System.Drawing.Size(369, 21);
            this.textBox_Timer.TabIndex = 1;
            // 
            // label_Parity
            // 
            this.label_Parity.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_Parity.AutoSize = true;
            this.label_Parity.Location = new System.Drawing.Point(71, 186);
            this.label_Parity.Name = "label_Parity";
            this.label_Parity.Size = new System.Drawing.Size(53, 12);
            this.label_Parity.TabIndex = 8;
            this.label_Parity.Text = "校验：";
            // 
            // comboBox_SerialPort
            // 
            this.comboBox_SerialPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBox_SerialPort.FormattingEnabled = true;
            this.comboBox_SerialPort.Location = new System.Drawing.Point(130, 42);
            this.comboBox_SerialPort.Name = "comboBox_SerialPort";
            this.comboBox_SerialPort.Size = new System.Drawing.Size(369, 20);
            this.comboBox_SerialPort.TabIndex = 12;
            // 
            // tableLayoutPanelBut
            // 
            this.tableLayoutPanelBut.ColumnCount = 4;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanelBut, 2);
            this.tableLayoutPanelBut.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelBut.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanelBut.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPanelBut.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelBut.Controls.Add(this.btn_ok, 2, 0);
            this.tableLayoutPanelBut.Controls.Add(this.btn_setting, 1, 0);
            this.tableLayoutPanelBut.Controls.Add(this.btn_test, 0, 0);
            this.tableLayoutPanelBut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelBut.Location = new System.Drawing.Point(3, 213);
            this.tableLayoutPanelBut.Name = "tableLayoutPanelBut";
            this.tableLayoutPanelBut.RowCount = 1;
            this.tableLayoutPanelBut.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBut.Size = new System.Drawing.Size(505, 74);
            this.tableLayoutPanelBut.TabIndex = 17;
            // 
            // btn_ok
            // 
            this.btn_ok.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_ok.Location = new System.Drawing.Point(362, 18);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(116, 37);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = "应用";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_setting
            // 
            this.btn_setting.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_setting.Location = new System.Drawing.Point(194, 18);
            this.btn_setting.Name = "btn_setting";
            this.btn_setting.Size = new System.Drawing.Size(116, 37);
            this.btn_setting.TabIndex = 1;
            this.btn_setting.Text = "高级";
            this.btn_setting.UseVisualStyleBackColor = true;
            this.btn_setting.Click += new System.EventHandler(this.btn_setting_Click);
            // 
            // btn_test
            // 
            this.btn_test.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_test.Location = new System.Drawing.Point(26, 18);
            this.btn_test.Name = "btn_test";
            this.btn_test.Size = new System.Drawing.Size(116, 37);
            this.btn_test.TabIndex = 0;
            this.btn_test.Text = "测试";
            this.btn_test.UseVisualStyleBackColor = true;
            this.btn_test.Click += new System.EventHandler(this.btn_test_Click);
            // 
            // SerialPacketAdapterOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 292);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SerialPacketAdapterOptions";
            this.Text = "串口数据包对接";
            this.Load += new System.EventHandler(this.SerialPacketAdapterOptions_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanelBut.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
