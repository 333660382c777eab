/*
 * Edits the settings held on the shared TalteDor instance. Load copies its URL, flags and message
 * text into the controls, and Save copies them back and persists them through OptionsHelper.Save.
 * The values land on the shared instance before saving, so they stay there even when the save
 * reports failure. A test button runs a ticket lookup and shows the result as JSON.
 */
using Weighing;

namespace Customize.eldelix {
    /// <summary>
    /// 山东天元配置窗体
    /// </summary>
    public partial class FormSetting : System.Windows.Forms.Form {
        /// <summary>
        /// eldelix
        /// </summary>
        private TalteDor talteDor = TalteDor.Instance;

        /// <summary>
        /// 构造
        /// </summary>
        public FormSetting() {
            InitializeComponent();
        }

        #region 按钮事件

        private void FormSetting_Load(object sender, System.EventArgs e) {
            this.txtWebServicePath.Text = this.talteDor.WebServiceWSDLUrl;
            this.chkNeedRemark.Checked = this.talteDor.NeedRemark;
            this.chkNeedCardId.Checked = this.talteDor.NeedCardId;
            this.chkNoApiAccessByPlate.Checked = this.talteDor.NoApiAccessByPlate;
            this.txtCardMsg.Text = this.talteDor.CardMsg;
        }

        private void btnOk_Click(object sender, System.EventArgs e) {
            // Keeps only the text before the first '?', so "abc?wsdl" becomes "abc"; empty input
            // stays empty.
            this.talteDor.WebServiceWSDLUrl = this.txtWebServicePath.Text.Trim().Split('?')[0];
            this.talteDor.NeedRemark = this.chkNeedRemark.Checked;
            this.talteDor.NeedCardId = this.chkNeedCardId.Checked;
            this.talteDor.NoApiAccessByPlate = this.chkNoApiAccessByPlate.Checked;
            this.talteDor.CardMsg = this.txtCardMsg.Text;
            // Only a positive result closes the form; otherwise it stays open for another try.
            if (OptionsHelper.Save(this.talteDor) > 0) {
                System.Windows.Forms.MessageBox.Show("保存成功");
                Close();
            } else {
                System.Windows.Forms.MessageBox.Show("保存失败");
            }
        }

        private void btnGetTickets_Click(object sender, System.EventArgs e) {
            // Any lookup exception is shown as its message instead of escaping the click handler.
            try {
                string msg = this.txtPlate.Text;
                DataAutoTickets tickets = TalteDor.Instance.GetTicketList(msg, false);
                System.Windows.Forms.MessageBox.Show(tickets?.ToJson());
            } catch (System.Exception exc) {
                System.Windows.Forms.MessageBox.Show(exc.Message);
            }
        }

        #endregion
    }
}
