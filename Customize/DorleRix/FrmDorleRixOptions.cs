/*
 * Windows form for the HTTP customizer's settings. Load copies the re-upload switch, API address
 * and client ID from the shared instance into the controls. Save writes them back and persists
 * them, and the token button runs a live token request.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.DorleRix
{
    public partial class FrmDorleRixOptions : Form
    {
        private DorleRix customizer = DorleRix.Instance;

        public FrmDorleRixOptions()
        {
            InitializeComponent();
        }

        private void FrmDorleRixOptions_Load(object sender, EventArgs e)
        {
            chkReuploadEnable.Checked = customizer.ReuploadEnable;
            txtApiDomain.Text = customizer.ApiDomain;
            txtApiClientId.Text = customizer.ApiClientId;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            customizer.ReuploadEnable = chkReuploadEnable.Checked;
            // Only the address is trimmed. The client ID is stored exactly as typed and goes
            // straight into the login URL.
            customizer.ApiDomain = txtApiDomain.Text.Trim();
            customizer.ApiClientId = txtApiClientId.Text;
            // A positive row count means options were written; zero or less shows the failure
            // message.
            int row = customizer.SaveDBOptions();
            if (row > 0)
            {
                MessageBox.Show(string.Format(Resources.CP201, row));
            }
            else
            {
                MessageBox.Show(Resources.CP200);
            }
        }

        private void btnGetToken_Click(object sender, EventArgs e)
        {
            // Reuses a still-valid shared token and contacts the service only when it is blank or
            // expired.
            var token = customizer.GetTokenWithLog();
            MessageBox.Show(token == null ? null : JsonExt.SerializeObject(token, false, Resources.CP120));
        }
    }
}
