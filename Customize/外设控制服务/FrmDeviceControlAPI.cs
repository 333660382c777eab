/*
 * Edits the device-control API settings held on the shared DeviceControlAPI.Instance: loading
 * fills four text boxes from it, and Save writes the trimmed values back and persists them through
 * OptionsHelper.Save.
 */
using System;
using System.Net.Http;
using System.Windows.Forms;
using Newtonsoft.Json;
using NLog;
using Weighing;

namespace Customize.外设控制服务
{
    public partial class FrmDeviceControlAPI : Form
    {
        private readonly DeviceControlAPI _Instance = DeviceControlAPI.Instance;

        public FrmDeviceControlAPI()
        {
            InitializeComponent();
        }

        private void FrmDeviceControlAPI_Load(object sender, EventArgs e)
        {
            IDomain.Text = _Instance.DeviceUploadApiDomain.Trim();
            DlLicense.Text = _Instance.PlateInfoAddress;
            IAppId.Text = _Instance.DeviceUploadAppId;
            IAppPwd.Text = _Instance.DeviceUploadPwd;
        }

        private void Save_Click(object sender, EventArgs e)
        {
            var logger = LogManager.GetLogger("调试软件-控制API-保存");
            var logger_SaveWeighing = LogManager.GetLogger("调试软件-控制API-记录日志");

            // The instance is changed before saving, so it keeps the edited values even when
            // persisting fails or throws.
            _Instance.DeviceUploadApiDomain = IDomain.Text.Trim();
            _Instance.PlateInfoAddress = DlLicense.Text.Trim();
            _Instance.DeviceUploadAppId = IAppId.Text.Trim();
            _Instance.DeviceUploadPwd = IAppPwd.Text.Trim();

            var result = 0;

            try
            {
                // A result above zero counts as success and closes the form; zero or less shows a
                // failure message and leaves the form open.
                result = OptionsHelper.Save(_Instance);
                if (result > 0)
                {
                    logger_SaveWeighing.Trace($"设备控制API配置修改{result}");
                    MessageBox.Show($"保存成功{result}");
                    Close();
                }
                else
                {
                    logger_SaveWeighing.Trace($"设备控制API配置修改失败{result}");
                    MessageBox.Show("保存失败");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; no message box appears and the form stays open.
                logger.Error($"设备控制API配置修改失败{result}" + ex.Message.ToString());
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
