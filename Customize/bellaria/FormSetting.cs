/*
 * Settings dialog for two string options of the shared CynoRex instance: loading fills the text
 * boxes from it, and Save writes the boxes back and persists the options.
 */
using System;
using System.Windows.Forms;

namespace Customize.bellaria {
	public partial class FormSetting : Form {
		/// <summary>
		/// Edits the options of CynoRex, not of SmartRoad.
		/// </summary>
		private CynoRex opt = CynoRex.Instance;

		public FormSetting() {
			InitializeComponent2();
		}

		private void FormSetting_Load(object sender, EventArgs e) {
			this.txtUrl.Text = opt.ApiDomain;
			this.txtWeightUpload.Text = opt.ApiWeightUpload;
		}
		

		private void btnSave_Click(object sender, EventArgs e) {
			opt.ApiDomain = this.txtUrl.Text;
			opt.ApiWeightUpload = this.txtWeightUpload.Text;

			// A positive count from Save is success, and only then does the dialog close; on
			// failure the edits stay applied to the shared instance.
			bool saved = Weighing.OptionsHelper.Save(opt) > 0;

			MessageBox.Show(saved ? "保存成功" : "保存失败");

			if(saved) {
				this.Close();
			}
		}
	}
}
