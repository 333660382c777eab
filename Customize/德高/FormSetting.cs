/*
 * Fills the text boxes from the settings object in IxriLix.Instance when the form loads. On save,
 * it writes the edited values back to that object and persists them with OptionsHelper.Save. The
 * test button posts an empty body to the domain plus the order path and shows the raw reply. The
 * values are assigned to the object before Save runs, so they stay on it even if saving fails.
 */
namespace Customize.德高;

using System;
using System.Windows.Forms;
using Weighing;

/// <summary>
/// 德高薄膜的设置界面
/// 接口地址、获取订单、确认订单、上传数据的接口，以及设备和仓库等参数
/// </summary>
public partial class FormSetting : Form
{
    /// <summary>
    /// 控制系统配置
    /// </summary>
    private readonly IxriLix instance = IxriLix.Instance;
    /// <summary>
    /// 德高设置窗口
    /// </summary>
    public FormSetting()
    {
        this.InitializeComponent();
    }
    /// <summary>
    /// 保存界面上的配置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Save_Click(object sender, EventArgs e)
    {
        this.instance.TimerInterval = this.tbxInterval.Text.ToInt32();
        this.instance.ApiDomain = this.tbxDomain.Text;
        this.instance.ApiGetOpenOrder = this.tbxOrder.Text;
        this.instance.ApiConfrimOrder = this.tbxConfirm.Text;
        this.instance.ApiSaveData = this.tbxUpload.Text;
        // Turns full-width commas into ASCII commas and strips every space, so "A01， B02" becomes
        // "A01,B02".
        this.instance.WarehouseCode = this.tbxWarehouse.Text.Replace('，', ',').Replace(" ", string.Empty);
        this.instance.AppId = this.tbAppId.Text;
        this.instance.DeviceNum = this.tbxDevice.Text;
        this.instance.AppSecret = this.tbxSecret.Text;
        this.instance.FacilityId = this.tbxFacility.Text;
        this.instance.OrderRequiredInAutoWeigh = this.cbr.Checked;
        this.instance.OrderExpires = this.tbOrderExpires.Text.ToInt32();
        var save = OptionsHelper.Save(this.instance);
        // The form closes only when Save returns a positive value. Otherwise the message shows and
        // the form stays open for a retry.
        if (save > 0)
        {
            this.Close();
            return;
        }
        MessageBox.Show("保存失败");
    }

    /// <summary>
    /// Runs on the form's Load event and mirrors Save_Click in reverse, one box per setting.
    /// </summary>
    private void Load_Data(object? sender, EventArgs? e)
    {
        this.tbxInterval.Text = this.instance.TimerInterval.ToString();
        this.tbxDomain.Text = this.instance.ApiDomain;
        this.tbxOrder.Text = this.instance.ApiGetOpenOrder;
        this.tbxConfirm.Text = this.instance.ApiConfrimOrder;
        this.tbxUpload.Text = this.instance.ApiSaveData;
        this.tbxWarehouse.Text = this.instance.WarehouseCode;
        this.tbAppId.Text = this.instance.AppId;
        this.tbxDevice.Text = this.instance.DeviceNum;
        this.tbxSecret.Text = this.instance.AppSecret;
        this.tbxFacility.Text = this.instance.FacilityId;
        this.cbr.Checked = this.instance.OrderRequiredInAutoWeigh;
        this.tbOrderExpires.Text = this.instance.OrderExpires.ToString();
    }

    /// <summary>
    /// 测试获取订单接口
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnTestApi_Click(object? sender, EventArgs? e)
    {
        try
        {
            // The two parts are joined with no separator added, so the domain and path must supply
            // any slash between them.
            var url = this.tbxDomain.Text + this.tbxOrder.Text;
            var postText = string.Empty;
            var resultText = HttpHelper.PostText(url, postText);
            MessageBox.Show($"测试连接：{url}\r\n发送：{postText}\r\n返回：{resultText}");
        }
        catch (Exception ex)
        {
            // Any failure in the request is reported as a message box instead of leaving the click
            // handler.
            MessageBox.Show(ex.Message);
        }
    }
}
