/*
 * Settings dialog for the shared ElraBex options. On load it copies the interval, endpoint, app ID
 * and secret values into text boxes. On save it writes every box back into that object and
 * persists it through OptionsHelper.Save. It reports success when Save returns a count above zero.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.dalbeto
{
    public partial class FormSetting : Form
    {
        private ElraBex customConfig = ElraBex.Instanse;
        public FormSetting()
        {
            InitializeComponent();
        }

        private void FormSetting_Load(object sender, EventArgs e)
        {
            txtSecond.Text = customConfig.TimerInterval.ToString();
            txt1.Text = customConfig.ApiDomain;
            txt2.Text = customConfig.ApiGetToken;
            txt3.Text = customConfig.ApiPushWeighBill;
            txt4.Text = customConfig.ApiPushWeighImg;
            txt41.Text = customConfig.ApiDelWeighBill;
            txt31.Text = customConfig.ApiAppId;
            // txt32 shows its text masked with '*', but the full stored secret is loaded into it.
            txt32.Text = customConfig.ApiSecret;

        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Every field is assigned before Save runs, so this object already holds the edited
            // values even when saving then reports failure.
            customConfig.TimerInterval = txtSecond.Text.ToInt32();
            customConfig.ApiDomain = txt1.Text;
            customConfig.ApiGetToken = txt2.Text;
            customConfig.ApiPushWeighBill = txt3.Text;
            customConfig.ApiPushWeighImg = txt4.Text;
            customConfig.ApiDelWeighBill = txt41.Text;
            customConfig.ApiAppId= txt31.Text;
            customConfig.ApiSecret = txt32.Text;
            int ret = Weighing.OptionsHelper.Save(this.customConfig);
            MessageBox.Show(ret > 0 ? "保存成功" : "保存失败");
        }
    }
}
