/*
 * Shows and edits this program's settings. On load it fills the port box from the ini file's
 * Options section, defaulting to 5898, and fills the two API fields and two weighing check boxes
 * from the shared IxdeDex instance. OK writes the check boxes back to that instance and saves
 * them, then stores the port and restarts the API helper when the port changed.
 */
using System;
using System.Windows.Forms;
using Weighing;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.BraneRen
{
	/// <summary>
	/// 设置窗体
	/// </summary>
	public partial class FrmXinNengYuanOptions : Form
	{
		private readonly IxdeDex _fj = IxdeDex.Instance;
		private readonly IniFile _iniFile = new IniFile(GlobalVars.Instance.AppConfigFilePath);

		/// <summary>
		/// 构造函数
		/// </summary>
		public FrmXinNengYuanOptions()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 窗体加载
		/// </summary>
		private void FrmOptions_Load(object sender, EventArgs e)
		{
			//读取设置
			this._tbxServerPort.Text = _iniFile.Read("Options", "ApiServicePort", "5898");
			this._tbxApiWeightList.Text = _fj.ApiGetWeightList;
			this._tbxApiOrders.Text = _fj.ApiOrder;
			this._cbxManualAutoWeigh.Checked = this._fj.ResetToAutoWeigh;
            this._cbxManualMultiWeighOnly.Checked = this._fj.ManualMultiWeighOnly;
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// 确定按钮
		/// </summary>
		private void BtnOK_Click(object sender, EventArgs e)
		{
			_fj.ResetToAutoWeigh = _cbxManualAutoWeigh.Checked;
            _fj.ManualMultiWeighOnly = _cbxManualMultiWeighOnly.Checked;
            // A positive result is reported as a row count, anything else as failure, and the port
            // handling below runs either way.
            var result = _fj.SaveDBOptions();
			if (result > 0)
			{
				MessageBox.Show(String.Format("配置保存成功,影响了{0}行", result));
			}
			else
			{
				MessageBox.Show("配置保存失败");
			}
			// TryParse leaves gotPort at 0 for text such as "abc", so neither ini write happens.
			int gotPort; int.TryParse(_tbxServerPort.Text, out gotPort);
			var api = ApiHelper.Instance;
			var oldPort = api.Port;
			if (gotPort > 0)
			{
				_iniFile.Write("Options", "ApiServicePort", gotPort.ToString());
			}
			// Only a real change between two positive ports restarts the API helper, e.g. 5898 to
			// 6000; saving 5898 again leaves the running service alone.
			if (oldPort > 0 && gotPort > 0 && oldPort != gotPort)
			{
				_iniFile.Write("Config", "WebApiPort", gotPort.ToString());
				api.Restart();
			}
		}

		/// <summary>
		/// 从API重新加载今日磅单数据
		/// </summary>
		private void BtnImmediately_Click(object sender, EventArgs e)
		{
			_fj.InitUI(); //再次初始化UI
            MessageBox.Show("刷新异步进行中，请待一会儿");
		}
	}
}
