/*
 * Settings dialog for the albevex customizer that fills text boxes with its API addresses, credit
 * code and login credentials on load, and writes them back on save. Saving copies every box into
 * the shared TelraRo.Instance, then persists it through OptionsHelper.Save. A positive return
 * counts as success and closes the form.
 */
using System;
using System.Windows.Forms;
using Customize.albevex;
using Weighing;

namespace Customize.albevex
{


    public partial class FormSetting : Form
    {
        /// <summary>
        /// The form edits the shared singleton, so saved values are seen by every caller of
        /// TelraRo.Instance.
        /// </summary>
        TelraRo customerObject = TelraRo.Instance;
        public FormSetting()
        {
            InitializeComponent();
        }
        private void FormSetting_Load(object sender, EventArgs e)
        {

            txtApiDomain.Text = customerObject.ApiDomain;
            txtApiWeightUpload.Text = customerObject.ApiWeightUpload;
            txt_uname.Text = customerObject.UserName;
            txtpwd.Text = customerObject.Password;
            txtCreditCode.Text = customerObject.CreditCode;
            txtApiLogin.Text = customerObject.ApiLogin;
        }

        private void OnSaveClick(object sender, EventArgs e)
        {

            customerObject.ApiDomain = txtApiDomain.Text;
            customerObject.ApiWeightUpload = txtApiWeightUpload.Text;
            customerObject.UserName = txt_uname.Text;
            customerObject.Password = txtpwd.Text;
            customerObject.CreditCode = txtCreditCode.Text;
            customerObject.ApiLogin = txtApiLogin.Text;

            // The properties are assigned before Save runs, so even a failed save leaves the
            // edited values on the shared instance. On failure the form stays open for another
            // try.
            var success = OptionsHelper.Save(customerObject) > 0;
            MessageBox.Show(success ? "保存成功" : "保存失败");
            if (success)
            {
                Close();
            }
        }
    }
}
