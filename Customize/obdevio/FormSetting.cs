using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.obdevio
{
    /// <summary>
    /// 自定义设置
    /// </summary>
    public partial class FormSetting : Form
    {
        #region 界面加载

        // 定制项目
        private BelteDor _Customize = BelteDor.Instance;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormSetting()
        {
            InitializeComponent();
        }

        #endregion 界面加载


        #region 控件事件

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormSetting_Load(object sender, EventArgs e)
        {
            // 读卡按钮
            cbButton.Checked = _Customize.IsReadCardButton;

            // 自动保存二次过磅
            cbSecondWeight.Checked = _Customize.AutoSaveSecondWeight;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bSaveC_Click(object sender, EventArgs e)
        {
            // 读卡按钮
            _Customize.IsReadCardButton = cbButton.Checked;

            // 自动保存二次过磅
            _Customize.AutoSaveSecondWeight = cbSecondWeight.Checked;

            // 保存
            if (OptionsHelper.Save(_Customize) > 0)
            {
                // The form closes only when OptionsHelper.Save reports a positive count, so the
                // user sees the result and can retry without reopening the form.
                Close();
            }
            else
            {
                // On failure the checkbox values are already copied into the shared BelteDor
                // instance, so they stay in memory even though they were not persisted.
                MessageBox.Show("保存失败");
            }

        }

        #endregion 控件事件

    }
}
