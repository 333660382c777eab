/*
 * Provides a settings dialog for a weighing timeout and its highlight color, and a customizer that
 * bolds and colors weighing rows in a grid once that timeout has passed. The dialog reads and
 * writes the two options on the shared CyneRex.Instance and then persists them through
 * OptionsHelper.Save. MarkWeightData reads the same two properties on every call. Any value saved
 * from the dialog therefore applies to the next marking pass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.ralvavik;

public class FormSetting : Form
{
    private System.ComponentModel.IContainer components = null;
    private TableLayoutPanel tableLayoutPanel;
    private Button btnSave;
    private Label lblTimeoutForeColor;
    private Button btnTimeoutForeColor;
    private Label lblTimeout;
    private TextBox nudTimeout;

    /// <summary>
    /// The form edits the singleton itself rather than a copy, so values assigned here are the ones
    /// MarkWeightData reads.
    /// </summary>
    private readonly CyneRex currentInstance = CyneRex.Instance;
    public FormSetting()
    {
        InitializeComponent();
    }

    private void FormSetting_Load(object sender, EventArgs e)
    {
        // The stored color is an ARGB integer, so the button background doubles as the color
        // preview.
        nudTimeout.Text = currentInstance.WeightTimeout.ToString();
        btnTimeoutForeColor.BackColor = Color.FromArgb(currentInstance.TimeoutForeColor);
    }

    /// <summary>
    /// 点击保存配置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnSave_Click(object sender, EventArgs e)
    {
        // Both properties are assigned before Save is called, so they keep the new values in
        // memory even when Save stores nothing.
        currentInstance.WeightTimeout = nudTimeout.Text.ToInt32();
        // The chosen color is saved back as an ARGB integer in the same form in which it is read
        // at load.
        currentInstance.TimeoutForeColor = btnTimeoutForeColor.BackColor.ToArgb();
        // The dialog closes only when at least one option was stored. Otherwise it stays open so
        // the user can retry.
        if (OptionsHelper.Save(currentInstance) > 0)
        {
            Close();
        }
        else
        {
            MessageBox.Show("配置保存失败，请重试！");
        }
    }

    private void btnTimeoutForeColor_Click(object sender, EventArgs e)
    {
        // The picker works on whichever control raised the click. That control's BackColor is both
        // the starting color and the place the result is kept.
        if (sender is Control btn)
        {
            using var cdlg = new ColorDialog();
            // The dialog opens at the current color, and cancelling leaves the button unchanged.
            cdlg.Color = btn.BackColor;
            if (cdlg.ShowDialog() == DialogResult.OK)
            {
                btn.BackColor = cdlg.Color;
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a two-column table: the timeout label and text box in row 0, the color label and
    /// button in row 1, and Save in column 1 of row 4. The Load and Click handlers are attached at
    /// the end.
    /// </summary>
    private void InitializeComponent()
    {
        tableLayoutPanel = new TableLayoutPanel();
        btnSave = new Button();
        lblTimeoutForeColor = new Label();
        btnTimeoutForeColor = new Button();
        lblTimeout = new Label();
        nudTimeout = new TextBox();
        tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // tableLayoutPanel
        // 
        tableLayoutPanel.ColumnCount = 2;
        tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel.Controls.Add(lblTimeoutForeColor, 0, 1);
        tableLayoutPanel.Controls.Add(btnTimeoutForeColor, 1, 1);
        tableLayoutPanel.Controls.Add(lblTimeout, 0, 0);
        tableLayoutPanel.Controls.Add(nudTimeout, 1, 0);
        tableLayoutPanel.Controls.Add(btnSave, 1, 4);
        tableLayoutPanel.Dock = DockStyle.Fill;
        tableLayoutPanel.Location = new Point(10, 10);
        tableLayoutPanel.Name = "tableLayoutPanel";
        tableLayoutPanel.RowCount = 5;
        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutPanel.Size = new Size(394, 251);
        tableLayoutPanel.TabIndex = 0;
        // 
        // btnSave
        // 
        btnSave.Anchor = AnchorStyles.None;
        btnSave.Location = new Point(245, 185);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(100, 40);
        btnSave.TabIndex = 0;
        btnSave.Text = "保存";
        btnSave.UseVisualStyleBackColor = true;
        btnSave.Click += new EventHandler(btnSave_Click);
        // 
        // lblTimeoutForeColor
        // 
        lblTimeoutForeColor.Anchor = AnchorStyles.Right;
        lblTimeoutForeColor.AutoSize = true;
        lblTimeoutForeColor.Location = new Point(73, 50);
        lblTimeoutForeColor.Name = "lblTimeoutForeColor";
        lblTimeoutForeColor.Size = new Size(121, 20);
        lblTimeoutForeColor.TabIndex = 3;
        lblTimeoutForeColor.Text = "超时字体颜色：";
        // 
        // btnTimeoutForeColor
        // 
        btnTimeoutForeColor.Anchor = AnchorStyles.Left;
        btnTimeoutForeColor.FlatStyle = FlatStyle.Flat;
        btnTimeoutForeColor.Location = new Point(200, 43);
        btnTimeoutForeColor.Name = "btnTimeoutForeColor";
        btnTimeoutForeColor.Size = new Size(100, 34);
        btnTimeoutForeColor.TabIndex = 4;
        btnTimeoutForeColor.UseVisualStyleBackColor = true;
        btnTimeoutForeColor.Click += new EventHandler(btnTimeoutForeColor_Click);
        // 
        // lblTimeout
        // 
        lblTimeout.Anchor = AnchorStyles.Right;
        lblTimeout.AutoSize = true;
        lblTimeout.Location = new Point(53, 10);
        lblTimeout.Name = "lblTimeout";
        lblTimeout.Size = new Size(141, 20);
        lblTimeout.TabIndex = 5;
        lblTimeout.Text = "过磅超时(分钟)：";
        // 
        // nudTimeout
        // 
        nudTimeout.Anchor = AnchorStyles.Left;
        nudTimeout.Location = new Point(200, 7);
        nudTimeout.Name = "nudTimeout";
        nudTimeout.Size = new Size(100, 25);
        nudTimeout.TabIndex = 6;
        nudTimeout.TextAlign = HorizontalAlignment.Center;
        // 
        // FormSetting
        // 
        AutoScaleMode = AutoScaleMode.None;
        ClientSize = new Size(414, 271);
        Controls.Add(tableLayoutPanel);
        Font = new Font("微软雅黑", 10F);
        Name = "FormSetting";
        Padding = new Padding(10);
        StartPosition = FormStartPosition.CenterScreen;
        Text = "过磅超时设置";
        Load += new EventHandler(FormSetting_Load);
        tableLayoutPanel.ResumeLayout(false);
        tableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }
}

/// <summary>
/// The constructor is private, so Instance is the only object of this type, and the form and the
/// marking code share it.
/// </summary>
[CustomizeKey("DF99B1AE-F377-4716-82DD-5D826476BC64", "ralvavik")]
public class CyneRex : Customizer
{
    private CyneRex()
    {
    }
    public static readonly CyneRex Instance = new();

    #region 配置项 

    /// <summary>
    /// The Option attributes tie each property to a stored option name. The defaults are 10 minutes
    /// and magenta as an ARGB integer.
    /// </summary>
    [Option("DzZnjWeightTimeout")]
    public int WeightTimeout { get; set; } = 10;

    [Option("DzZnjWeightTimeoutForeColor")]
    public int TimeoutForeColor { get; set; } = Color.Magenta.ToArgb();
    #endregion
    /// <summary>
    /// 标识所有过磅数据
    /// </summary>
    /// <param name="dgv"></param>
    /// <param name="isMainPage"></param>
    public override void MarkWeightData(DataGridView dgv, bool isMainPage)
    {
        try
        {
            // A timeout below 1 minute turns highlighting off entirely.
            if(WeightTimeout < 1)
            {
                return;
            }
            // A grid without a weighing_time column is left unstyled.
            if (dgv.Columns.Contains("weighing_time")) // 有过磅时间
            {
                var statusChinese = MultiLanguage.Instance.Trans("正常", null);
                var hasStatus = dgv.Columns.Contains("data_status");
                bool notTimeout;
                var now = DateTime.Now;
                // This is the 12-hour cutoff. For example, at 20:00 only rows weighed after 08:00
                // the same day qualify. Rows whose time cannot be parsed are skipped.
                var hour = now.AddHours(-12);
                string no;
                weight_informationEntity info;
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    no = row.Cells["weighing_time"].Value?.ToString();
                    if (DateTime.TryParse(no, out var weighTime) && weighTime > hour) // 过磅时间在 12 小时之内
                    {
                        notTimeout = true;
                        if (hasStatus)
                        {
                            // The grid shows the translated status, so the comparison uses the
                            // translated text, while the entity check below uses the raw value.
                            notTimeout = row.Cells["data_status"]?.Value?.ToString() == statusChinese; //状态正常的
                        }
                        if (notTimeout)
                        {
                            // Each row that qualifies costs one lookup by serial number plus one
                            // exit-record match.
                            info = weight_informationBLL.Instance.GetModelByNo(row.Cells["serial_number"].Value?.ToString());
                            if (info?.data_status == "正常") //状态正常的
                            {
                                var car_number = info.car_number;
                                var weigh_time = info.weighing_time.ToDateTime();
                                var guardInfo = EntranceGuardInfoBLL.Instance.MatchExitRecord(car_number, weigh_time);
                                // When no exit record matches the plate and weigh time, the row
                                // stays unmarked.
                                if (guardInfo is not null)
                                {
                                    // If the exit time cannot be parsed, out_time becomes
                                    // DateTime.MinValue and the row is always marked.
                                    DateTime.TryParse(guardInfo.out_time, out var out_time);
                                    // For example, with an exit at 10:00 and a 10 minute timeout,
                                    // the row turns bold and colored from 10:00:01 past 10:10.
                                    if (now > out_time.AddMinutes(WeightTimeout))
                                    {
                                        row.DefaultCellStyle.ForeColor = Color.FromArgb(TimeoutForeColor);
                                        // This method only adds styling and never clears it, so a
                                        // row stays marked until its style is changed elsewhere.
                                        row.DefaultCellStyle.Font = new Font(dgv.Font, FontStyle.Bold);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The first exception stops marking the remaining rows, and only its message is
            // logged.
            LogHelper.Error("标记过磅数据出现异常: " + ex.Message);
        }
    }

}
