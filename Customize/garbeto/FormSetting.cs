/*
 * Edits the settings held on the shared WeltaRen instance. Load copies its MQ connection values,
 * reupload flag and mining-area fields into the controls, and Save copies them back before
 * persisting through OptionsHelper.Save. A separate button pushes one weight record through
 * WeltaRen.UploadWeight.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Customize.garbeto
{
    public partial class FormSetting : Form
    {
        /// <summary>
        /// Shared singleton, so edits here change settings for every other user of
        /// WeltaRen.Instance.
        /// </summary>
        private readonly WeltaRen _weltaRen = WeltaRen.Instance;
        public FormSetting()
        {
            InitializeComponent();
        }
        private void FormSetting_Load(object sender, EventArgs e)
        {
            txt_MQServer.Text = _weltaRen.MQServer;
            // The port is the only numeric setting, so it round-trips through text: shown with
            // ToString here and read back with BaseTypeExt.ToInt32 on save.
            txt_MQPort.Text = _weltaRen.MQPort.ToString();
            txt_MQUser.Text = _weltaRen.MQUser;
            txt_MQPassword.Text = _weltaRen.MQPassword;
            txt_MQExchange.Text = _weltaRen.MQExchange;
            txt_MQRoutingKey.Text = _weltaRen.MQRoutingKey;
            txt_MQQueue.Text = _weltaRen.MQQueue;

            chk_ReuploadEnable.Checked = _weltaRen.ReuploadEnable;

            txt_MiningAreaId.Text = _weltaRen.MiningAreaId;
            txt_MiningAreaName.Text = _weltaRen.MiningAreaName;
            txt_TransportBuildingNo.Text = _weltaRen.TransportBuildingNo;
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            _weltaRen.MQServer = txt_MQServer.Text;
            _weltaRen.MQPort = Weighing.BaseTypeExt.ToInt32(txt_MQPort.Text);
            _weltaRen.MQUser = txt_MQUser.Text;
            _weltaRen.MQPassword = txt_MQPassword.Text;
            _weltaRen.MQExchange = txt_MQExchange.Text;
            _weltaRen.MQRoutingKey = txt_MQRoutingKey.Text;
            _weltaRen.MQQueue = txt_MQQueue.Text;

            _weltaRen.ReuploadEnable = chk_ReuploadEnable.Checked;

            _weltaRen.MiningAreaId = txt_MiningAreaId.Text;
            _weltaRen.MiningAreaName = txt_MiningAreaName.Text;
            _weltaRen.TransportBuildingNo = txt_TransportBuildingNo.Text;

            // Fields are copied onto the shared WeltaRen instance before saving; closing without
            // saving leaves it unchanged.
            Weighing.OptionsHelper.Save(_weltaRen);

            System.Windows.Forms.MessageBox.Show("保存成功");
            // MessageBox.Show is modal, so the form closes only after the user dismisses the
            // confirmation.
            Close();
        }
        private void btnUpload_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the first serial number returned is used. An empty result gives null, and
                // that or an empty string skips the upload with no message.
                var serialNumber = Weighing.BLL.weight_informationBLL.Instance.GetZcUploadSerialNumbers(1, true, false).FirstOrDefault();
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    _weltaRen.UploadWeight(serialNumber);
                    MessageBox.Show("上传成功");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or the upload lands here, and its full ToString
                // text, stack trace included, is shown to the user.
                MessageBox.Show($"上传失败: {ex}");
            }
        }
    }
}
