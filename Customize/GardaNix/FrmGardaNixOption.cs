/*
 * Lets the user view and edit the shared GardaNix settings: loading fills the text boxes from that
 * instance, and Save writes the boxes back into it and persists it through OptionsHelper, closing
 * only on success.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.GardaNix
{
    public partial class FrmGardaNixOption : Form
    {
        /// <summary>
        /// 设置对象
        /// </summary>
        private GardaNix mGardaNix = GardaNix.Instance;
        public FrmGardaNixOption()
        {
            InitializeComponent();
        }
        #region 事件
        /// <summary>
        /// Fills the boxes from the shared instance's current values each time the form opens;
        /// TimerInterval is shown as text and parsed back on save.
        /// </summary>
        private void FrmKhyhOptiona_Load(object sender, EventArgs e)
        {
            tbTimer.Text = mGardaNix.TimerInterval.ToString();
            tbApiDomain.Text = mGardaNix.ApiDomain;
            tbApiUrl1.Text = mGardaNix.ApiDataUpload;
            tbApiUrl2.Text = mGardaNix.ApiPicUpload;
            tbApiUrl3.Text = mGardaNix.ApiVideoUpload;
            tbToken.Text = mGardaNix.Token;

            tbID.Text = mGardaNix.ID;
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void BSave_Click(object sender, EventArgs e)
        {
            // These assignments change the shared GardaNix instance before saving, so the new
            // values are held in memory even when the save fails.
            mGardaNix.TimerInterval = this.tbTimer.Text.ToInt32();
            mGardaNix.ApiDomain = tbApiDomain.Text;
            mGardaNix.ApiDataUpload = tbApiUrl1.Text;
            mGardaNix.ApiPicUpload = tbApiUrl2.Text;
            mGardaNix.ApiVideoUpload = tbApiUrl3.Text;
            mGardaNix.Token = tbToken.Text;
            mGardaNix.ID = tbID.Text;


            // Counts as success only when Save returns more than zero; on failure the form stays
            // open with the entered values.
            bool ok = OptionsHelper.Save(mGardaNix) > 0;
            if (ok)
            {
                MessageBox.Show(ok ? "保存完成" : "保存失败");
                this.Close();
            }
            else
            {
                MessageBox.Show(ok ? "保存完成" : "保存失败");

            }
        }

    }
}
#endregion
