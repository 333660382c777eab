/*
 * Settings dialog for the shared recognition customizer. On Load it copies the current values into
 * the controls; the save button writes the trimmed texts and the checkbox back to that object and
 * persists them with OptionsHelper.Save. Another button opens the vehicle data form, and a masked
 * box can clear every preset row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using Newtonsoft.Json;

namespace Customize.GarmeRenAIShiBieHuoWu
{
    public partial class GarmeRenAIShiBieOption : Form
    {
        /// <summary>
        /// The dialog edits the same shared instance the plugin code uses, not a copy.
        /// </summary>
        private readonly GarmeRenAIShiBie customizer = GarmeRenAIShiBie.Instance;

        public GarmeRenAIShiBieOption()
        {
            InitializeComponent();
        }

        private void Save(Object o, EventArgs e)
        {
            // Values are set before persisting, so they stay in memory even when
            // OptionsHelper.Save returns 0 or less.
            customizer.ServerAddress = txtGarmeRenServerAddress.Text.Trim();
            customizer.ImageAnalysisInterface = txtGarmeRenImageAnalysisInterface.Text.Trim();
            customizer.HealthCheckInterface = txtGarmeRenHealthCheckInterface.Text.Trim();
            customizer.LaneNumber = txtLaneNumber.Text.Trim();
            // 无需保存就会生效
            customizer.EnableAIDetection = chkEnableAIDetection.Checked;
            // Only a result above zero counts as success and closes the dialog.
            if (OptionsHelper.Save(customizer) > 0) { MessageBox.Show("保存配置完成!"); Close(); }
            else { MessageBox.Show("保存配置失败!"); }
        }
        private void OpenLog(Object o, EventArgs e)
        {
            new VehicleDataManagementForm() {
                StartPosition = FormStartPosition.CenterScreen // 设置窗口在屏幕中央
            }.Show();
            this.Close();
        }
        private PresetInfoBLL presetInfoBLL = new PresetInfoBLL(PresetType.GateOpen);
        private void clickdel(Object o, EventArgs e)
        {
            // This runs on every TextChanged event. As soon as the text equals 删除 exactly, all
            // presetinfo rows are deleted with no confirmation, and the count Execute returns is
            // shown.
            if (txtxiyongp.Text == "删除") {
                var i = presetInfoBLL.Execute("delete from  presetinfo");
                MessageBox.Show(string.Format("删除完成:{0}条",i));
            }
        }
        /// <summary>
        /// Handles Load and fills the controls from the shared customizer.
        /// </summary>
        void GetData(Object o, EventArgs e)
        {
            txtGarmeRenServerAddress.Text = customizer.ServerAddress;
            txtGarmeRenImageAnalysisInterface.Text = customizer.ImageAnalysisInterface;
            txtGarmeRenHealthCheckInterface.Text = customizer.HealthCheckInterface;
            txtLaneNumber.Text = customizer.LaneNumber;
            chkEnableAIDetection.Checked = customizer.EnableAIDetection;
        }
    }
}
