/*
 * Binds this form to a PelleVoSD settings object. On Load, each control is filled from its
 * matching property. On Save, each property is overwritten from its control, the object is
 * persisted through Weighing.OptionsHelper.Save, a result message is shown and the form closes.
 * Hidden controls are copied both ways like the visible ones, so their stored values survive a
 * save unchanged.
 */
using System;
using System.Windows.Forms;
using System.Collections.Concurrent;
using ALVIMEX.Device;


namespace Customize.lanlarel
{
    public partial class FrmPelleVoSD : Form
    {
        public FrmPelleVoSD()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A static field initialized once from PelleVoSD.Instance when the class is first used, so
        /// every instance of this form edits that same object.
        /// </summary>
        static PelleVoSD tingGang = PelleVoSD.Instance;

        //初始化数据库数据
       private void FrmFZCFSD_Load(object e, EventArgs k)
        {
            txtZCRequestUrl.Text = tingGang.ZCURL;
            txtZCRequestFileUrl.Text = tingGang.ZCURLFile;
            txtZCStaionId.Text = tingGang.ZCStaionId;
            txtZCStationSite.Text = tingGang.ZCStationSite;
            txtLaneNum.Text = tingGang.ZCLaneNum;
            texUserName.Text = tingGang.UploadUserName;
            texPassword.Text = tingGang.UploadPassword;
            txtZCAuthorizeId.Text = tingGang.ZCAuthorizeId;
            txtZCLocalPicUrl.Text = tingGang.ZCLocalPicUrl;
            tbPrefixCode.Text = tingGang.PrefixCode;
            txtGDYIZC_AuthorizeId.Text = tingGang.GDYIZC_AuthorizeId;
            txtFileUploadUrl.Text = tingGang.FileUploadUrl;
            txtWeighingUrl.Text = tingGang.WeighingUrl;
            txtOutVehicleUrl.Text = tingGang.OutVehicleUrl;
            // The timeout is carried as a string into the spinner's Text rather than its numeric
            // Value.
            Num_TimeOut.Text = tingGang.Num_TimeOut;
            txtSendHeartbeatUrl.Text = tingGang.SendHeartbeatUrl;
            chkEnableScreenSecurity.Checked = tingGang.EnableScreenSecurity;
        }
        /// <summary>
        /// 保存配置数据
        /// </summary>
        private void btnSave_Click(object e, EventArgs k)
        {
            // Properties are overwritten before persisting, so if Save fails the in-memory object
            // still holds the edited values.
            tingGang.ZCURL = txtZCRequestUrl.Text;
            tingGang.ZCURLFile = txtZCRequestFileUrl.Text;
            tingGang.ZCStaionId = txtZCStaionId.Text;
            tingGang.ZCStationSite = txtZCStationSite.Text;
            tingGang.ZCLaneNum = txtLaneNum.Text;
            tingGang.UploadUserName = texUserName.Text;
            tingGang.UploadPassword = texPassword.Text;
            tingGang.ZCAuthorizeId = txtZCAuthorizeId.Text;
            tingGang.ZCLocalPicUrl = txtZCLocalPicUrl.Text;
            tingGang.PrefixCode = tbPrefixCode.Text;
            tingGang.GDYIZC_AuthorizeId = txtGDYIZC_AuthorizeId.Text;
            tingGang.FileUploadUrl = txtFileUploadUrl.Text;
            tingGang.WeighingUrl = txtWeighingUrl.Text;
            tingGang.OutVehicleUrl = txtOutVehicleUrl.Text;
            tingGang.Num_TimeOut = Num_TimeOut.Text;
            tingGang.SendHeartbeatUrl = txtSendHeartbeatUrl.Text;
            tingGang.EnableScreenSecurity = chkEnableScreenSecurity.Checked;
            
            // A Save result above zero counts as success; zero or a negative count shows the
            // failure message.
            MessageBox.Show(Weighing.OptionsHelper.Save(tingGang) > 0 ? "保存成功！" : "保存失败!");
            // The form closes whether or not the save succeeded.
            this.Close();
        }
    }
}
