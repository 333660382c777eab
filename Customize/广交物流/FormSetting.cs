using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.广交物流
{
    /// <summary>
    /// 对接治超第三方系统 参数设置
    /// </summary>
    public partial class FormSetting : Form
    {
        NorveZo opt = NorveZo.Instance;

        #region 构造函数
        public FormSetting()
        {
            InitializeComponent();
        }
        private void FormSetting_Load(object sender, EventArgs e)
        {
            // The fields are filled on Load rather than in the constructor, so each opening shows
            // the values held by the NorveZo instance at that moment.
            this.txtApiDomain.Text = opt.ApiDomain;
            this.txtApiUser.Text = opt.ApiUser;
            this.txtApiPassword.Text = opt.ApiPassword;
            this.chkIsUploadWeight.Checked = opt.IsUploadWeight;
            this.chkIsDownloadWeight.Checked = opt.IsUploadCarPlan;
            this.txtTimerInterval.Text = opt.TimerInterval.ToString();
        }
        #endregion

        #region 保存方法
        /// <summary>
        /// 保存配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            opt.ApiDomain = this.txtApiDomain.Text;
            opt.ApiUser = this.txtApiUser.Text;
            opt.ApiPassword = this.txtApiPassword.Text;
            opt.IsUploadWeight = this.chkIsUploadWeight.Checked;
            opt.IsUploadCarPlan = this.chkIsDownloadWeight.Checked;
            // Non-numeric text is converted by ToInt32 with no check here, and the value is saved
            // as entered.
            opt.TimerInterval = this.txtTimerInterval.Text.ToInt32();

            // The form closes only when Save returns a positive count. Otherwise it stays open
            // with the entered values so they can be corrected.
            int result = OptionsHelper.Save(opt);
            if (result > 0)
                this.Close();
            else
                MessageBox.Show("保存失败，请检查！");
        }
        #endregion
    }
}
