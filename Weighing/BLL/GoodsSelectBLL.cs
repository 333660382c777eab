/*
 * Tracks one goods selection for the weighing flow as a small state machine over selectStatus,
 * goodsSelected and selectedGoods. BeginSelect opens selection in Ready. PLCSelect (by scanned
 * code) and GoodsNameSelect (by name) act only in Ready, switch to Doing during lookups and check
 * the product against its preset goods record. They then either fall back to Ready with a message
 * or store the product. Prompts and results go out through three output calls on the injected
 * IMain, and Reset clears the selection and the prompt counter.
 */
using System;
using ArxOne.MrAdvice.Annotation;
using Weighing.Entity;

namespace Weighing.BLL
{
    [Aop]
    public class GoodsSelectBLL
    {
        /// <summary>
        /// Ready accepts a selection, Doing marks a lookup in progress, and Closed makes both
        /// select methods do nothing until BeginSelect or Reset(true).
        /// </summary>
        private ActionStatus selectStatus;
        private bool goodsSelected;
        private T_PLC_ProductEntity selectedGoods;
        private readonly IMain mDialog;
        /// <summary>
        /// Counts NotifyToSelect calls since the last Reset and decides which calls prompt.
        /// </summary>
        private int repeatTime = 0;
        public GoodsSelectBLL(IMain message)
        {
            mDialog = message;
        }
        /// <summary>
        /// 选择活动状态
        /// </summary>
        public ActionStatus SelectStatus
        {
            get
            {
                return selectStatus;
            }
        }
        /// <summary>
        /// 物料是否选择完成
        /// </summary>
        public bool GoodsSelected
        {
            get
            {
                return goodsSelected;
            }
        }

        /// <summary>
        /// 最后选择的物料
        /// </summary>
        public T_PLC_ProductEntity SelectedGoods
        {
            get
            {
                return selectedGoods;
            }
        }

        /// <summary>
        /// 计量物料选择器 初始化
        /// </summary>
        [ExecutionPoint]
        public void BeginSelect()
        {
            // Only the status changes here; an earlier selection stays in SelectedGoods until
            // Reset.
            selectStatus = ActionStatus.Ready;//准备
        }

        [ExecutionPoint]
        public bool NotifyToSelect(int repeatNum = 0)
        {
            // Returns true only when the prompt was issued, so a caller can tell a prompted call
            // from a skipped one.
            var success = false;
            // With repeatNum 3 the prompt fires on the calls where repeatTime is 0, 3, 6 and so
            // on, because repeatTime counts every call. A repeatNum of 0 prompts on every call.
            if (repeatNum == 0 || repeatTime % repeatNum == 0)
            {
                mDialog.ShowMsg(" 请选择或扫描物料 ");
                mDialog.LedSpeak(" 请选择或扫描物料 ");
                mDialog.LedDisplay("请选择或扫描物料");
                success = true;
            }
            lock (this)
            {
                // The counter grows on every call, prompted or not. Reset sets it back to 0, so
                // with any repeatNum the next call prompts again because 0 % n is 0.
                repeatTime++;
            }
            return success;
        }
        [ExecutionPoint]
        public void PLCSelect(string goodCode)
        {
            try
            {
                // Blank codes, and any status other than Ready, are ignored without a message.
                if (selectStatus == ActionStatus.Ready && !string.IsNullOrWhiteSpace(goodCode))
                {
                    // A repeat of the code already selected returns without messages, so the same
                    // code arriving again is not announced twice.
                    if (goodsSelected && selectedGoods != null && selectedGoods.Code == goodCode)//确保只计量一次
                    {
                        return;
                    }
                    ////锁定选择状态
                    selectStatus = ActionStatus.Doing;
                    // While this lookup runs the status is Doing, so overlapping calls fail the
                    // Ready check and are ignored.
                    T_PLC_ProductEntity product = T_PLC_ProductBLL.Instance.Get(p => p.Code == goodCode);
                    // A missing product and a product without a name take the same path, since ?.
                    // turns a null product into a null name.
                    if (string.IsNullOrWhiteSpace(product?.GoodsName))
                    {
                        mDialog.ShowMsg($"未找到对应名称");
                        mDialog.LedSpeak($"未找到对应名称");
                        mDialog.LedDisplay("未找到对应名称");
                        selectStatus = ActionStatus.Ready;//物料选择状态更新为 准备状态，没有进行物料选择，更新为ready
                        return;
                    }
                    // The preset is found through the product's GoodsId. A blank Field2 counts as
                    // not found because Field2 becomes the selected name.
                    PresetInfoEntity preset = new PresetInfoBLL(PresetType.AllGoods).GetModel(S.ID, product?.GoodsId);
                    if (preset == null || string.IsNullOrWhiteSpace(preset?.Field2))
                    {
                        mDialog.ShowMsg($"未找到对应名称");
                        mDialog.LedSpeak($"未找到对应名称");
                        mDialog.LedDisplay("未找到对应名称");
                        selectStatus = ActionStatus.Ready;//物料选择状态更新为 准备状态，没有进行物料选择，更新为ready
                        return;
                    }

                    if (preset?.Field29 == "1")//30预设物料属性，“停用”勾选属性，1代表停用
                    {
                        mDialog.ShowMsg($"物料{product.GoodsName}已停用，请选择其他物料");
                        mDialog.LedSpeak($"物料{product.GoodsName}已停用，请选择其他物料");

                        mDialog.LedDisplay(product.GoodsName, "已停用", "请选择其他物料", string.Empty);
                        selectStatus = ActionStatus.Ready;
                        return;
                    }
                    if (preset.Field10 == "0")//Field10 为计量物料属性，该属性定义为开桶计量物料，装料时进行累计重量计算
                    {
                        mDialog.ShowMsg($"{preset?.Field2} 未设定，出库计量时不需选择");
                        mDialog.LedSpeak($"{preset?.Field2} 未设定，出库计量时不需选择");
                        mDialog.LedDisplay($"{preset?.Field2} 未设定，出库计量时不需选择", string.Empty, string.Empty, string.Empty);
                        selectStatus = ActionStatus.Ready;
                        return;
                    }
                    // The selected product carries the preset's Field2 as its name, replacing the
                    // name on the object returned by the lookup.
                    product.GoodsName = preset.Field2;
                    selectedGoods = product;
                    goodsSelected = true;//物料完成空车计量
                    // Success leaves the status at Ready, so a later, different code replaces this
                    // selection; GoodsNameSelect closes selection instead.
                    selectStatus = ActionStatus.Ready;//PLC 已执行物料选择
                    mDialog.ShowMsg($"物料 {product.GoodsName} 选择成功，请装车");
                    mDialog.LedSpeak($"物料 {product.GoodsName} 选择成功，请装车");
                    mDialog.LedDisplay("选择物料", product.GoodsName, "请装车", string.Empty);
                }
            }
            catch (Exception exe)
            {
                LogHelper.Error("GetSelectResult" + exe.ToString());
                mDialog.ShowMsg("请重新选择物料");
                mDialog.LedSpeak("物料选择失败，请重新选择物料");
                mDialog.LedDisplay("物料选择失败", "请重新选择物料", string.Empty, string.Empty);
                // Any exception clears the selection and reopens it in Ready so the operator can
                // choose again.
                Reset(true);
            }
        }
        [ExecutionPoint]
        public void GoodsNameSelect(string goodsName)
        {
            try
            {
                // Unlike PLCSelect there is no check for the goods already selected, so choosing
                // the same name again repeats every lookup.
                if (selectStatus == ActionStatus.Ready && !goodsName.IsEmpty())
                {
                    ////锁定选择状态
                    selectStatus = ActionStatus.Doing;
                    // The lookup matches on GoodsName rather than code, and a miss shows a message
                    // that names the requested goods.
                    T_PLC_ProductEntity product = T_PLC_ProductBLL.Instance.Get(p => p.GoodsName == goodsName);

                    if (product == null)
                    {
                        mDialog.ShowMsg("物料选择失败，物料" + goodsName + "不存在，请重新选择或扫描物料");
                        mDialog.LedSpeak("物料选择失败，物料" + goodsName + "不存在，请重新选择或扫描物料");
                        mDialog.LedDisplay("物料不存在", "请重新选择或扫描物料", "请选择其他物料", string.Empty);
                        selectStatus = ActionStatus.Ready;
                        return;
                    }
                    PresetInfoEntity preset = new PresetInfoBLL(PresetType.AllGoods).GetModel(S.ID, product?.GoodsId);
                    if (preset == null || string.IsNullOrWhiteSpace(preset?.Field2))
                    {
                        mDialog.ShowMsg($"未找到对应名称");
                        mDialog.LedSpeak($"未找到对应名称");
                        mDialog.LedDisplay("未找到对应名称");
                        selectStatus = ActionStatus.Ready;//物料选择状态更新为 准备状态，没有进行物料选择，更新为ready
                        return;
                    }

                    if (preset?.Field29 == "1")//30预设物料属性，“停用”勾选属性，1代表停用
                    {
                        mDialog.ShowMsg($"物料{product.GoodsName}已停用，请选择其他物料");
                        mDialog.LedSpeak($"物料{product.GoodsName}已停用，请选择其他物料");

                        mDialog.LedDisplay(product.GoodsName, "已停用", "请选择其他物料", string.Empty);
                        selectStatus = ActionStatus.Ready;
                        return;
                    }
                    if (preset.Field10 == "0")//Field10 为计量物料属性，该属性定义为开桶计量物料，装料时进行累计重量计算
                    {
                        mDialog.ShowMsg($"{preset?.Field2} 未设定，出库计量时不需选择");
                        mDialog.LedSpeak($"{preset?.Field2} 未设定，出库计量时不需选择");
                        mDialog.LedDisplay($"{preset?.Field2} 未设定，出库计量时不需选择", string.Empty, string.Empty, string.Empty);
                        selectStatus = ActionStatus.Ready;
                        return;
                    }
                    product.GoodsName = preset.Field2;
                    selectedGoods = product;
                    goodsSelected = true;//物料完成空车计量
                    // Success closes selection, so later select calls are ignored until
                    // BeginSelect or Reset(true). Unlike PLCSelect, no success message is shown.
                    selectStatus = ActionStatus.Closed;//PLC 已执行物料选择
                }
            }
            catch (Exception exe)
            {
                LogHelper.Error("GetSelectResult" + exe.ToString());
                mDialog.ShowMsg("请重新选择物料");
                mDialog.LedSpeak("物料选择失败，请重新选择物料");
                mDialog.LedDisplay("物料选择失败", "请重新选择物料", string.Empty, string.Empty);
                // This uses the same recovery as PLCSelect: back to Ready with nothing selected.
                Reset(true);
            }
        }
        /// <summary>
        /// 开挂计量完成重置物料选择状态及清空已选择物料
        /// </summary>
        /// <param name="keepSelecting">true:下一辆车选择物料 false:等待物料选择</param>
        [ExecutionPoint]
        public void Reset(bool keepSelecting = false)
        {
            lock (this)
            {
                // With false, both select methods do nothing until BeginSelect reopens selection.
                if (keepSelecting)
                    selectStatus = ActionStatus.Ready;
                else
                    selectStatus = ActionStatus.Closed;//解锁选择状态
                // These fields are cleared under the same lock that NotifyToSelect takes for its
                // increment, so the counter cannot be bumped halfway through a reset.
                goodsSelected = false;
                repeatTime = 0;
                selectedGoods = null;
            }
        }
    }
}
