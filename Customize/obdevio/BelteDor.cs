/*
 * Ties an RFID card to one truck from its first weighing to its second. The reader's Received
 * event stores the card number in CurrentCardId. If the newest weighing record carrying that card
 * in memo10 is found, the event corrects the plate on the main form and can start a save.
 * BeforeSaving needs a stored card. On a first weighing it rejects a plate or card that already
 * has a preset row. Otherwise it inserts a row (Field1 card, Field2 plate) and copies the card
 * into memo10. On a second weighing it needs that row and a matching memo10, then deletes the row
 * so both card and plate are free again. Reset clears the card, so each weighing needs a new
 * swipe.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.obdevio
{
    /// <summary>
    /// 定制项目类
    /// </summary>
    [CustomizeKey("CEDC979C-F1F8-431F-8739-06914240AAB5", "龙岩中福木业")]
    public class BelteDor : Customizer
    {
        #region 构造函数

        // 预设表
        private readonly PresetInfoBLL _bll10 = new PresetInfoBLL(PresetType.TruckNo);

        // 二次过磅表
        private readonly weight_informationBLL _weightBLL = weight_informationBLL.Instance;

        /// <summary>
        /// 构造函数
        /// </summary>
        private BelteDor()
        {
            // 初始化读写卡器
            InitCardWriter();

            // 支持重新上传
            ReuploadEnable = true;

            // 定时器延时
            TimerInterval = 10;
        }

        /// <summary>
        /// 实例
        /// </summary>
        public static readonly BelteDor Instance = new BelteDor();
        #endregion 构造函数

        #region 属性设置

        /// <summary>
        /// 读卡按钮
        /// </summary>
        [Option()]
        public bool IsReadCardButton { set; get; } = true;

        /// <summary>
        /// 二次过磅读卡自动保存
        /// </summary>
        [Option()]
        public bool AutoSaveSecondWeight { set; get; } = true;
        #endregion 属性设置

        #region 重定义方法

        /// <summary>
        /// 当前读到的卡号
        /// </summary>
        public string CurrentCardId { get;private set; }

        /// <summary>
        /// 设置当前的卡号
        /// </summary>
        /// <param name="cardId"></param>
        private void SetCardId(string cardId)
        {
            // Only this method writes CurrentCardId. It is called from the reader event and from
            // Reset.
            CurrentCardId = cardId;
        }


        /// <summary>
        /// 按钮
        /// </summary>
        public override IEnumerable<Button> Buttons
        {
            get
            {
                // Each read of Buttons builds a new button with its own click handler. When the
                // option is off, the getter returns null, not an empty sequence.
                if (IsReadCardButton)
                {
                    var button = new Button()
                    {
                        Text = "读卡",
                    };
                    button.Click += Btn_Click;
                    return new Button[] { button };
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_Click(object sender, EventArgs e)
        {
            // The read runs on a pool thread so the form stays responsive. The card number arrives
            // later through the Received event, not as a return value.
            await Task.Run(() => ReadCard());
        }

        /// <summary>
        /// 读卡
        /// </summary>
        private void ReadCard()
        {
            // Does nothing if the main window or its reader is absent.
            IMain?.CardWriter?.ReadCard();
        }

        /// <summary>
        /// 重传
        /// </summary>
        public override void ReUpload()
        {
            // Re-running the setup attaches a reader that became available after construction. The
            // guard in InitCardWriter keeps the same reader from being subscribed twice.
            InitCardWriter();
        }

        /// <summary>
        /// 保存前
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            CustomizeResponse result = new CustomizeResponse();

            // 获取远程的值
            var remoteType = args.Dic;

            // 一次过磅
            var isFirst = args.IsFirst;

            #region 通用

            // 车牌号
            var car = remoteType[Keys.car]?.ToString();

            // 获取RFID卡
            var cardId = CurrentCardId;
            // A card is required for both weighings. For example, with plate A123 and no card on a
            // first weighing, LED, voice and notify all show "A123，一次过磅需要刷卡" and the save is
            // cancelled.
            if (string.IsNullOrWhiteSpace(cardId))
            {
                var voice = isFirst ? "一次过磅需要刷卡" : "二次过磅请先刷卡";
                result.Led = result.Voice = result.Notify = car + "，" + voice;
                result.Cancel = true;
                return result;
            }

            #endregion 通用

            PresetInfoEntity info1 = null;

            #region 一次过磅

            // First weighing binds the card to the truck with a preset row (Field1 = card, Field2
            // = plate) and copies the card into memo10 of the weighing record.
            if (isFirst)
            {
                // 车辆是否已经预约了
                info1 = Get10(car);
                // A preset row for the plate means the truck has been weighed once and not yet a
                // second time.
                if (info1 != null)
                {
                    result.Led = car + "在场";
                    result.Voice = result.Notify = $"{car}已在场,请更换车辆";
                    result.Cancel = true;
                }
                else
                {
                    // 卡号是否已经使用了
                    info1 = Get10ByCardId(cardId);
                    // The card is already bound to another truck, and the message names that truck
                    // from Field2.
                    if (info1 != null)
                    {
                        result.Led = car + "已读卡";
                        result.Voice = result.Notify = $"{info1?.Field2}已在场,请更换卡";
                        result.Cancel = true;
                    }
                    else
                    {
                        // 插入
                        remoteType[Keys.memo10] = cardId;
                        // memo10 is set before the insert, so the saved record carries the card
                        // even if the insert fails.
                        info1 = new PresetInfo10Entity()
                        {
                            Field1 = cardId,
                            Field2 = car,
                        };
                        // A failed insert only sets messages. Cancel stays unset, so the first
                        // weighing is still saved.
                        if (_bll10.Insert(info1, true) < 1)
                        {
                            result.Led = result.Voice = result.Notify = car + "保存失败";
                        }
                    }
                }
            }
            else
            {
                // 卡是否存在
                info1 = Get10ByCardId(cardId);
                // Without a preset row for this card there is no open first weighing to close, so
                // the save is cancelled.
                if (info1 == null)
                {
                    result.Led = car + "读卡错误";
                    result.Voice = car + "二次过磅无预设信息";
                    result.Notify = cardId + "无预约或已使用";
                    result.Cancel = true;
                }
                else
                {
                    // Loads the stored record by its number so its memo10 can be compared with the
                    // swiped card.
                    var no = remoteType[Keys.no].ToString();

                    //根据NO获取数据
                    var entity = _weightBLL.GetModelByNo(no);

                    // 刷卡与记录不一致 
                    if (cardId != entity.memo10)
                    {
                        result.Led = car + "读卡错误";
                        result.Voice = result.Notify = car + "读卡与记录不一致,请重新刷卡或更改预约信息";
                        result.Cancel = true;
                    }
                    else
                    {
                        // 删除
                        remoteType[Keys.memo10] = cardId;
                        // Deleting the row frees the card and the plate for the next first
                        // weighing. A failed delete reports an error but does not cancel the save.
                        if (_bll10.Delete(info1.ID) < 1)
                        {
                            result.Led = result.Voice = result.Notify = car + "保存失败";
                        }
                    }
                }
            }

            #endregion 一次过磅
            // When Cancel is not set, the save goes ahead with whatever messages were set above.
            return result;
        }

        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset()
        {
            // Clears the card before the base reset, so a swipe left over from the last truck
            // cannot authorize the next one.
            SetCardId(string.Empty);
            base.Reset();
        }

        #endregion 重定义方法

        #region 读取卡号
        /// <summary>
        /// 读写卡器
        /// </summary>
        private RFIDReader _rfidReader;

        /// <summary>
        /// 初始化读卡器
        /// </summary>
        private void InitCardWriter()
        {
            var cardWriter = IMain.CardWriter;

            // 器件存在且不重复才赋值直
            if (cardWriter == null || cardWriter == _rfidReader) return;

            // Remembering the subscribed reader lets the guard above skip a second subscription
            // when InitCardWriter runs again with the same device.
            _rfidReader = cardWriter;
            cardWriter.Received += CardWriter_Received;
        }

        /// <summary>
        /// 接收到读写卡器事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CardWriter_Received(object sender, string cardNumber)
        {
            // 记录本次卡号
            var string16 = cardNumber;
            // The card is stored before any lookup, even when blank, so BeforeSaving always sees
            // the latest swipe.
            SetCardId(string16);
            LogHelper.Customize($"读到的卡号为：{string16}");
            try
            {
                // A blank read is not looked up, so it leaves the plate and saving untouched.
                if (!string.IsNullOrWhiteSpace(string16))
                {
                    weight_informationEntity wei;

                    // 读写卡器
                    if ((wei=Get(string16))!=null)
                    {
                        var plate = wei.car_number;
                        // A match means the card belongs to the newest record with that card in
                        // memo10, so that record's plate replaces the recognised one.
                        IMain.CorrectPlate(plate);
                        if (AutoSaveSecondWeight)
                        {
                            // Starts a save straight away, with the card just stored, when
                            // automatic second-weighing saving is on.
                            IMain.ManualSaving();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Lookup or UI errors are logged and not rethrown, so the event source never sees
                // them.
                LogHelper.Error($"自定义-读取RFID:{ex.Message}");
            }
        }
        #endregion 读取卡号

        #region 查询方法

        /// <summary>
        /// 获取预置
        /// </summary>
        /// <param name="car"></param>
        /// <returns></returns>
        private PresetInfoEntity Get10(string car)
        {
            PresetInfoEntity e1 = null;
            try
            {
                // Matches the plate against Field2. A failed query is logged and returns null, so
                // it looks the same as finding no row.
                e1 = _bll10.Get(e => e.Field2 == car);
            }
            catch (Exception e)
            {
                LogHelper.Error("自定义-通过车牌查询预设信息:" + e.Message);
            }
            return e1;
        }

        /// <summary>
        /// 获取预置
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        private PresetInfoEntity Get10ByCardId(string cardId)
        {
            PresetInfoEntity e1 = null;
            try
            {
               // Matches the card against Field1, with the same null-on-error behaviour as Get10.
               e1 = _bll10.Get(e => e.Field1 == cardId);
            }
            catch (Exception e)
            {
                LogHelper.Error("自定义-通过车牌查询预设信息:" + e.Message);
            }
            return e1;
        }

        /// <summary>
        /// 获取过磅
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        private weight_informationEntity Get(string cardId)
        {
            weight_informationEntity result = null;
            try
            {
                // Only the newest record for the card is taken, ordered by weighing_time.
                return _weightBLL.Get("where memo10 = @0 Order By weighing_time desc limit 1", cardId, " is  null");
            }
            catch (Exception e)
            {
                LogHelper.Error("自定义-通过卡号查询二次过磅:" + e.Message);
            }

            // Reached only after an exception, so it returns null, which callers treat as no
            // record for the card.
            return result;
        }

        #endregion 查询方法
    }
}
