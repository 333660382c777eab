/*
 * Settings window for the lanmefen customizer: it edits ApiSaveTrkAxles on the shared singleton
 * and persists it via OptionsHelper.Save. The window closes only when Save returns more than zero.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.lanmefen
{
    public partial class FormSetting : Form
    {
        private TalnoRexGang instance = TalnoRexGang.Instance;

        public FormSetting()
        {
            this.InitializeComponent();
            txtApiSaveTrkAxles.Text = instance.ApiSaveTrkAxles;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            instance.ApiSaveTrkAxles = txtApiSaveTrkAxles.Text;
            bool success = OptionsHelper.Save(instance) > 0;
            MessageBox.Show(success ? "保存成功,重启生效!" : "保存失败,请联系张工!");
            if (success)
            {
                Close();
            }
        }
    }
}
