/*
 * Links a weighing workflow to orders from an MES order store. When a plate reaches the wait step,
 * when order fields change, and before and after saving, it looks orders up by plate, by the
 * memo11 document number or by memo11 plus a line number. It fills the main form from the chosen
 * order and blocks saves that do not resolve to exactly one order. One value, _MultiWeighState,
 * carries over between calls: the "过磅状态" dialog sets it, the pre-save check writes it into memo20,
 * and Reset clears it. After a complete save it marks MES lines done and, for matched orders,
 * inserts a new weighing record that starts from the saved second weight.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.BraneRen
{
	[Customize.CustomizeKeyAttribute("576E7EB7-ED8C-40B5-8906-FC87DDAB4247", "示例客户")]
	public class IxdeDex : CustomizerBase
	{
		/// <summary>
		/// The constructor is private, so the only way to get an instance is through
		/// Singleton&lt;IxdeDex&gt;.
		/// </summary>
		public static IxdeDex Instance => Singleton<IxdeDex>.Instance;

		/// <summary>
		/// 查询称重列表
		/// </summary>
		public string ApiGetWeightList => "ApiGetWeightList";

		/// <summary>
		/// 查询订单
		/// </summary>
		public string ApiOrder => "ApiOrder";

		/// <summary>
		/// Holds Unknown until the state dialog returns a value. Reset sets it back to Unknown.
		/// While it is Unknown, a second weighing of a MultiWeigh order is cancelled and memo20 is
		/// left as it was.
		/// </summary>
		MultiWeighState _MultiWeighState;
		/// <summary>
		/// GetUndoneWeighByPlate on this object tells the handlers whether a plate already has an
		/// open record, which decides whether order lookups run at all.
		/// </summary>
		weight_informationBLL _Biz = weight_informationBLL.Instance;

		/// <summary>
		/// Kept as a field so MainButtons returns the same button every time, and Reset and
		/// BeforeSavingInProcess can enable or disable the instance the operator sees.
		/// </summary>
		readonly System.Windows.Forms.Button _Btn_SetMultiWeighState = new System.Windows.Forms.Button();

		MesOrderBLL MesBiz => MesOrderBLL.Instance;

		MultiLanguage Lang => MultiLanguage.Instance;

		/// <summary>
		/// When true, orders whose spctype is WithConfirmation or MultiWeigh are refused in
		/// BeforeSavingInProcess unless args.IsManualWeigh is set.
		/// </summary>
		[Option("XnyManualMultiWeighOnly")]
		public bool ManualMultiWeighOnly { get; set; } = true;

		/// <summary>
		/// When true, the finally block of ProcessAfterSaving switches the host back to automatic
		/// weighing, even if processing threw.
		/// </summary>
		[Option("XnyResetToAutoWeigh")]
		public bool ResetToAutoWeigh { get; set; } = true;

		IxdeDex()
		{
			// 注册 API
			Weighing.Comm.ApiHelper.Instance.RegisterApi<MessApiService>();
			// The click handler is attached here rather than in MainButtons, because MainButtons
			// can be read more than once and would add another handler on every read.
			InitBtn();
		}

		public override bool InitUI()
		{
			// Sets up field labels, visibility and the memo20 drop-down, then refreshes the field
			// box.
			InitMultiLanguage();
			return true;
		}

		public override System.Windows.Forms.Form SettingForm
		{
			// A new options form is built on every read of this property.
			get { return new FrmXinNengYuanOptions(); }
		}

		/// <summary>
		/// 主界面新增按钮
		/// </summary>
		public override IEnumerable<System.Windows.Forms.Button> MainButtons
		{
			get
			{
				var res = new List<System.Windows.Forms.Button>();
				// The "切换订单" button is created anew on each read, while the state button in the
				// same list is the shared field.
				var button = new System.Windows.Forms.Button();
				button.Text = "切换订单";
				button.Click += OnBtnClick_SwitchOrder;
				res.Add(button);
				res.Add(_Btn_SetMultiWeighState);
				return res;
			}
		}

		public override void Reset()
		{
			try
			{
				base.Reset();
				// Clearing the state here means any MultiWeigh state chosen earlier never carries
				// over to the next vehicle.
				_MultiWeighState = MultiWeighState.Unknown;
				// The state button stays disabled until BeforeSavingInProcess finds a MultiWeigh
				// second weighing with no state set.
				_Btn_SetMultiWeighState.SetEnabled(false);
				ResetCheckPurNo();
			}
			catch (Exception ex)
			{
				Weighing.LogHelper.Error(nameof(Reset) + ex.Message);
			}
		}

		public override void StepChangeHandler(int bridgeId, ProcessStep oldStep, ProcessStep newStep)
		{
			// Only the WeighWait step triggers order preparation; all other step changes are
			// ignored.
			if (newStep == ProcessStep.WeighWait)
			{
				try
				{
					var plate = IMain.GetFieldText(f => f.car_number);
					if (!string.IsNullOrWhiteSpace(plate))
					{
						// 为激活订单选择功能进行一些准备
						var weighInfo = _Biz.GetUndoneWeighByPlate(plate);
						// An open record that already has memo11 gets that value restored to the
						// form; otherwise the plate's orders supply the choices.
						if (string.IsNullOrWhiteSpace(weighInfo?.memo11))
						{
							var ordes = MesBiz.GetOrdersByCarNumber(plate);
							if (ordes != null && ordes.Count() > 0)
							{
								// 获取 DocNum
								var comb = IMain.GetFieldControl(f => f.memo11) as System.Windows.Forms.ComboBox;
								if (comb != null)
								{
									// For example, orders with docNumber D1, D1 and D2 give the
									// drop-down D1 and D2. The form is filled only when exactly
									// one order exists.
									var docNum = ordes.Select(i => i.docNumber).Distinct();
									comb.SetDropDownList(docNum);
								}
								if (ordes.Count() == 1)
								{
									var ord = ordes.FirstOrDefault();
									ShowOrderInfo(ord);
								}
							}
						}
						else
						{
							IMain.SetFieldText(f => f.memo11, weighInfo?.memo11);
						}
					}
				}
				catch (Exception ex)
				{
					ErrorLog(nameof(StepChangeHandler) + ex.Message);
				}
			}
		}

		public override void FieldTextChangeHandler(string field, string text)
		{
			try
			{
				var plate = IMain?.GetFieldText(f => f.car_number);
				// Field changes are handled only while the plate's open record has no
				// order_serial, so a record already bound to an order line is not reloaded by
				// edits.
				if (!string.IsNullOrWhiteSpace(plate)
					&& string.IsNullOrWhiteSpace(_Biz.GetUndoneWeighByPlate(plate)?.order_serial))
				{
					switch (field)
					{
						case nameof(weight_informationEntity.memo11):
							if (string.IsNullOrWhiteSpace(text)) break;
							var comb = IMain.GetFieldControl(f => f.memo12) as System.Windows.Forms.ComboBox;
							if (comb == null) break;
							// Orders whose ckbh maps to a related station are dropped before line
							// numbers are offered.
							var orders = MesBiz.GetOrdersByDocNum(text).Where(
								m => !Weighing.ApplicationBase.Instance.IsRelatedStation(StationIn.FromString(m.ckbh)));
							if (orders != null && orders.Count() > 0)
							{
								// Empty line numbers are filtered out. When exactly one remains,
								// memo12 is filled directly.
								var docNum = orders.Select(i => i.docLineNumber).Where(d => !string.IsNullOrWhiteSpace(d));
								if (docNum.Count() > 0)
								{
									comb.SetDropDownList(docNum);
									if (docNum != null && docNum.Count() == 1)
									{
										IMain.SetFieldText(f => f.memo12, docNum?.FirstOrDefault());
									}
								}
								else if (orders.Count() == 1)
								{
									var ord = orders.FirstOrDefault();
									ShowOrderInfo(ord);
								}
							}
							break;
						case nameof(weight_informationEntity.memo14):
							var memo11 = IMain.GetFieldText(f => f.memo11);
							if (!string.IsNullOrWhiteSpace(memo11) && !string.IsNullOrWhiteSpace(text))
							{
								// The order id is memo11 followed by memo14 with no separator; for
								// example, D100 and 2 give D1002.
								var id = memo11 + text;
								var order = MesBiz.GetOrderById(id);
								ShowOrderInfo(order);
							}
							break;
						default:
							break;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog(nameof(FieldTextChangeHandler) + ex.Message);
			}
		}

		public override CustomizeResponse CheckCarPlanHandler(string carNumber)
		{
			// Cancel stays false for an empty plate, for a plate with no open record and no
			// orders, and when an exception is logged.
			var res = new CustomizeResponse();
			try
			{
				if (!string.IsNullOrWhiteSpace(carNumber))
				{
					var undone = _Biz.GetUndoneWeighByPlate(carNumber);
					if (undone == null)
					{
						var orders = MesBiz.GetOrdersByCarNumber(carNumber);
						if (orders?.Count() > 0)
						{
							// A plate with no open record but at least one MES order is cancelled,
							// as is any plate that already has an open record.
							res.Cancel = true;
						}
					}
					else res.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				ErrorLog(nameof(CheckCarPlanHandler) + ex.Message);
			}
			return res;
		}

		public override CustomizeResponse BeforeSavingInProcess(WeighDataSaveEventArgs args)
		{
			var res = new CustomizeResponse();
			try
			{
				var info = args.DataDic;
				// memo14 is cleared first so that it holds an order id only when exactly one order
				// matches below.
				info[nameof(weight_informationEntity.memo14)] = string.Empty;// 清空订单“序号”字段
				if (_MultiWeighState != MultiWeighState.Unknown)
				{
					info[nameof(weight_informationEntity.memo20)] = _MultiWeighState.ToString();
				}

				var carNum = IMain.GetFieldText(f => f.car_number);
				var flag = args.IsFirstWeigh;
				var orders = MesBiz.GetOrdersByCarNumber(carNum);
				// A plate with no MES orders skips every order check, and the save goes ahead
				// unchanged.
				if (orders != null && orders.Count() > 0)
				{
					var docNum = IMain.GetFieldText(a => a.memo11);
					if (!string.IsNullOrWhiteSpace(docNum))
					{
						var sapNo = IMain.GetFieldText(a => a.memo12);
						var id = docNum + sapNo;

						IEnumerable<MesOrderEntity> newOrd;
						// With memo12 set, the match is on id = memo11 + memo12, the same joining
						// as the memo14 lookup. Without it, every order with that docNumber
						// matches, which is how duplicates reach the branch below.
						if (!string.IsNullOrWhiteSpace(sapNo)) newOrd = orders.Where(o => o.id == id);
						else newOrd = orders.Where(o => !string.IsNullOrEmpty(o.docNumber) && o.docNumber == docNum);

						if (newOrd != null && newOrd.Count() > 0)
						{
							if (newOrd != null && newOrd.Count() > 1)
							{
								res.LEDMessage = carNum + "严重，有多个未完成订单";
								res.VoiceMessage = "请联系生产文员进行处理操作！";
								res.NotifyMessage = "请联系生产文员进行处理操作！";
								res.Cancel = true;
							}
							else if (newOrd != null && newOrd.Count() == 1)
							{
								var order = newOrd.FirstOrDefault();
								if (order.spctype == CaiGouXiaoShouType.WithConfirmation.ToString()
									|| order.spctype == CaiGouXiaoShouType.MultiWeigh.ToString())
								{
									// Setting Cancel does not return early, so memo14 and the form
									// are still filled from the order afterwards.
									if (ManualMultiWeighOnly && !args.IsManualWeigh)
									{
										res.LEDMessage = carNum + "采购 请手动称重！";
										res.VoiceMessage = "采购 请手动称重";
										res.NotifyMessage = "采购订单需要在手动模式下完毕过磅操作！";
										res.Cancel = true;
									}
								}
								info[nameof(weight_informationEntity.memo14)] = order?.id ?? string.Empty;// 把 "CpiProductNumber" 替换为 MES_OMD 接口查询得到的 "DocNum" + "序号"
								ShowOrderInfo(order);
								if (order?.spctype == CaiGouXiaoShouType.MultiWeigh.ToString())
								{
									// flag false means this is not the first weighing. The state
									// button is enabled so the operator can choose a state, and
									// the next save then writes it into memo20.
									if (flag == false && _MultiWeighState == MultiWeighState.Unknown)
									{
										res.LEDMessage = carNum + "采销 请设置过磅状态";
										res.VoiceMessage = "采销 请设置状态";
										res.NotifyMessage = "采购/销售订单过磅状态未设置，不能直接进行 第二次过磅！";
										res.Cancel = true;

										_Btn_SetMultiWeighState.SetEnabled(true);
									}
								}
								else
								{
									// Any non-MultiWeigh order disables the state button again.
									_Btn_SetMultiWeighState.SetEnabled(false);
								}
							}
						}
						else
						{
							res.LEDMessage = carNum + "没有对应订单";
							res.VoiceMessage = "九号错误";
							res.NotifyMessage = "九号错误";
							res.Cancel = true;
						}
					}
					else
					{
						// The plate has orders but memo11 is empty, so no order was chosen and the
						// save is cancelled.
						res.LEDMessage = carNum + "无待称订单";
						res.VoiceMessage = "订单查询失败，请联系管理员处理！";
						res.NotifyMessage = "订单查询失败，请联系管理员处理！";
						res.Cancel = true;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog(nameof(BeforeSavingInProcess) + ex.Message);
			}
			return res;
		}

		/// <summary>
		/// 处理保存完毕后的自定义事件，在这里更新订单状态等操作
		/// </summary>
		/// <param name="serialNumber">保存流水号</param>
		/// <returns></returns>
		public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
		{
			var res = new CustomizeSavedResponse();
			try
			{
				var lineRes = 0;
				var wInfo = _Biz.GetModelByNo(serialNumber);
				if (wInfo != null)
				{
					var docNumber = wInfo.memo11;
					var memo15 = wInfo.memo15;
					var memo17 = wInfo.memo17;
					if (!string.IsNullOrWhiteSpace(docNumber))
					{
						// Only a record whose data_status equals 整单过磅 updates MES lines or leads
						// to a follow-up record.
						var isComplete = wInfo.data_status == stateCross.整单过磅.ToString();
						var orderSerial = wInfo.order_serial;
						if (isComplete && !string.IsNullOrWhiteSpace(orderSerial))
						{
							// 更新 MES 系统订单状态
							lineRes = MesBiz.UpdateLineStatusById(orderSerial, 1);
							TraceLog($"更新订单行{orderSerial}状态{(lineRes > 0 ? "成功" : "失败")}");
							// The whole document is closed as well only when memo15 is "整单" and
							// memo17 is empty.
							if (memo15 == "整单" && string.IsNullOrWhiteSpace(memo17))
							{
								lineRes = MesBiz.UpdateLineStatusByDocNum(docNumber, 1);
								TraceLog($"Memo15：{memo15}，Memo17：{memo17}，更新订单{docNumber}状态{(lineRes > 0 ? "成功" : "失败")}");
							}

							var orders = GetMesOrderByWeightInfo(wInfo);
							if (orders != null && orders.Count() > 0)
							{
								string matchedDocNumber = null;
								MesOrderEntity matchedOrder = null;
								// Exactly one order supplies both its docNumber and its fields.
								// Several orders with memo17 WithConfirmation pass memo11 and no
								// order. Any other case passes a null docNumber.
								if (orders != null && orders.Count() == 1)
								{
									matchedOrder = orders.FirstOrDefault();
									matchedDocNumber = matchedOrder?.docNumber;
								}
								else if (wInfo.memo17 == CaiGouXiaoShouType.WithConfirmation.ToString())
								{
									matchedDocNumber = wInfo.memo11;
								}
								UpdateLineStatus(wInfo, matchedDocNumber, matchedOrder);
							}
						}
					}
					else
					{
						TraceLog($"磅单{wInfo?.serial_number}未关联订单号");
					}
				}
				else
				{
					ErrorLog($"未找到磅单{serialNumber}");
				}
				// The order drop-downs are cleared after every path that does not throw.
				ResetCheckPurNo();
			}
			catch (Exception ex)
			{
				ErrorLog(nameof(ProcessAfterSaving) + ex.Message);
			}
			finally
			{
				// Runs even after an exception, so the weighing mode is restored whenever the
				// option is on.
				if (ResetToAutoWeigh) base.IMain.IsAutoWeighing = true;
			}
			return res;
		}

		#region private

		void InitBtn()
		{
			try
			{
				_Btn_SetMultiWeighState.Text = "过磅状态";
				_Btn_SetMultiWeighState.Click += OnBtnClick_SetMultiWeighState;
			}
			catch (Exception ex)
			{
				ErrorLog(nameof(InitBtn) + ex.Message);
			}
		}

		/// <summary>
		/// 清空订单号与行号的下拉列表
		/// </summary>
		private void ResetCheckPurNo()
		{
			try
			{
				var comb_011 = IMain.GetFieldControl(f => f.memo11) as System.Windows.Forms.ComboBox;
				var comb_012 = IMain.GetFieldControl(f => f.memo12) as System.Windows.Forms.ComboBox;
				if (comb_011 != null) comb_011.SetDropDownList(null);
				if (comb_012 != null) comb_012.SetDropDownList(null);
			}
			catch (Exception ex)
			{
				ErrorLog(nameof(ResetCheckPurNo) + ex.Message);
			}
		}

		/// <summary>
		/// 在主界面显示订单信息
		/// </summary>
		/// <param name="o">订单</param>
		private void ShowOrderInfo(MesOrderEntity o)
		{
			if (o != null)
			{
				var fieldDic = o.ToFieldDic();
				IMain.SetFieldText(fieldDic, true);
			}
		}

		/// <summary>
		/// Returns null only for a null record; an unknown memo17 gives an empty list, and a
		/// multi-weigh record already marked Complete in memo20 also gives an empty list, so no
		/// follow-up weighing is created.
		/// </summary>
		private IEnumerable<MesOrderEntity> GetMesOrderByWeightInfo(weight_informationEntity wInfo)
		{
			IEnumerable<MesOrderEntity> orders = null;
			if (wInfo != null)
			{
				var carNumber = wInfo.car_number;
				orders = new List<MesOrderEntity>();
				var orderType = wInfo.memo17;
				switch (orderType)
				{
					case nameof(CaiGouXiaoShouType.WithConfirmation):
						var docNumber = wInfo.memo11;
						orders = MesBiz.GetOrdersByDocNum(docNumber)
							.Where(m => !Weighing.ApplicationBase.Instance.IsRelatedStation(StationIn.FromString(m.ckbh)));
						this.TraceLog($"Memo17 为{orderType}，按订单号查询 MES 系统订单");
						break;
					case nameof(CaiGouXiaoShouType.MultiWeigh):
						if (wInfo.memo20 != MultiWeighState.Complete.ToString())
						{
							orders = MesBiz.GetOrdersByCarNumber(carNumber)
								.Where(m => !Weighing.ApplicationBase.Instance.IsRelatedStation(StationIn.FromString(m.ckbh))
									&& m.spctype == orderType);
						}
						break;
					default:
						break;
				}
			}

			return orders;
		}

		/// <summary>
		/// Builds a new record from the saved one. Its first and gross weights take the saved
		/// second weight, all its times take second_weighing_time, and its gross pound number and
		/// weighman take the tare ones. It is marked 除皮过磅.
		/// </summary>
		private void UpdateLineStatus(weight_informationEntity wInfo, string docNumber, MesOrderEntity matchedOrder)
		{
			try
			{
				if (wInfo?.data_status == stateCross.整单过磅.ToString())
				{
					var newInfo = new weight_informationEntity();

					var tt = wInfo.second_weighing_time;

					newInfo.id = Guid.NewGuid().ToString();
					newInfo.stationid = wInfo.stationid;
					newInfo.stationname = wInfo.stationname;
					newInfo.car_number = wInfo.car_number;
					newInfo.pound_type = wInfo.pound_type;
					newInfo.data_status = stateCross.除皮过磅.ToString();
					newInfo.gross_weight = wInfo.second_weight_value;
					newInfo.gross_weight_time = tt;
					newInfo.first_weighing_time = tt;
					newInfo.weighing_time = tt;
					newInfo.update_time = tt;
					newInfo.gross_pound_number = wInfo.tare_pound_number;
					newInfo.gross_weighman = wInfo.tare_weighman;
					newInfo.first_weight_value = wInfo.second_weight_value;
					newInfo.update_user = wInfo.update_user;
					newInfo.weighing_type = wInfo.weighing_type;
					newInfo.unit1 = wInfo.unit1;
					newInfo.weighing_mode = wInfo.weighing_mode;
					newInfo.memo11 = docNumber;
					// InsertProps copies the matched order's fields onto the new record before the
					// serial number is generated.
					if (matchedOrder != null) matchedOrder.InsertProps(newInfo);
					newInfo.serial_number = _Biz.GenSerialNumber();

					_Biz.Dapper.Insert(newInfo);
				}
			}
			catch (Exception ex)
			{
				// A failed insert is only traced; ProcessAfterSaving does not see the error.
				TraceLog($"更新订单{wInfo?.serial_number}操作状态失败！Msg：{ex.Message}");
			}
		}

		private void InitMultiLanguage()
		{
			// 主界面中显示的字段
			var newFieldLang = new Dictionary<string, string>()
			{
				{nameof(weight_informationEntity.memo11),nameof(XnyRes._20002)},
				{nameof(weight_informationEntity.memo12),nameof(XnyRes._29920)},
				{nameof(weight_informationEntity.memo13),nameof(XnyRes._20001)},
				{nameof(weight_informationEntity.memo14),"订单序号"},
				{nameof(weight_informationEntity.memo15),"订单状态"},
				{nameof(weight_informationEntity.memo16),nameof(XnyRes._20004)},

				{nameof(weight_informationEntity.memo17),nameof(XnyRes._20010)},
				{nameof(weight_informationEntity.unit4),nameof(XnyRes._20008)},

				{nameof(weight_informationEntity.unit1),nameof(XnyRes._20009)},
				{nameof(weight_informationEntity.memo20),nameof(XnyRes._26175)},
				{nameof(weight_informationEntity.produce_productname),nameof(XnyRes._20005)},
				{nameof(weight_informationEntity.produce_productid),nameof(XnyRes._25794)},
				{nameof(weight_informationEntity.zhxs),nameof(XnyRes._20013)},
			};
			// Field definitions are reset to their defaults before these fields are marked for
			// display, so settings from an earlier run do not remain.
			FieldDefinitionBLL.Instance.ResetDefault(PoundTypes.UnKnow);
			FieldDefinitionBLL.Instance.SetDisplay(newFieldLang.Keys);
			FieldDefinitionBLL.Instance.SetDropDownList(nameof(weight_informationEntity.memo20), nameof(XnyRes._26025));
			ShowFieldsViewBLL.Instance.SetShowFlag(newFieldLang.Keys, true);
			Lang.UpdateCustLang(newFieldLang);

			var langKeyValueDic = new Dictionary<string, string>()
			{
				{nameof(FrmOrderSelector).Replace("Frm",""),nameof(XnyRes._20006)},//{"OrderSelector","选择订单号"},
				{nameof(XnyRes._31593),nameof(XnyRes._21997)},
				{nameof(XnyRes._26763),nameof(XnyRes._31204)},// {"Memo11","订单号" },
				{nameof(XnyRes._23796),nameof(XnyRes._29920)},// {"Memo12","行号" },
				{nameof(XnyRes._27408),nameof(XnyRes._20001)},// {"Memo13","商品名称" },
				{nameof(XnyRes._21704),nameof(XnyRes._20013)},// {"ZHXS","重量系数" },
				{nameof(MesOrderEntity.cgVoucherNo),nameof(XnyRes._29920)},
				{nameof(MesOrderEntity.docNumber),nameof(XnyRes._20002)},
				{nameof(MesOrderEntity.productDescription),nameof(XnyRes._20001)},
				{nameof(MesOrderEntity.memo11),nameof(XnyRes._29598)},
				{nameof(MesOrderEntity.cgVoucherType),nameof(XnyRes._20010)},
				{nameof(MesOrderEntity.productNumber),nameof(XnyRes._25794)},
				{nameof(MesOrderEntity.saleUnit),nameof(XnyRes._20008)},
				{nameof(MesOrderEntity.status),nameof(XnyRes._31617)},
				{nameof(MesOrderEntity.ckbh),nameof(XnyRes._24049)},
			};
			var tableName = MesBiz.TableName;
			// Each key gets the MES table name as a prefix; for example, docNumber becomes
			// "{TableName}.docNumber".
			langKeyValueDic = langKeyValueDic.ToDictionary(kv => $"{tableName}.{kv.Key}", kv => kv.Value);
			// The table's own label is added after prefixing, so its key is the bare table name.
			langKeyValueDic[tableName] = nameof(XnyRes._24182);
			Lang.UpdateCustLang(langKeyValueDic);

			IMain?.RefreshFieldBox();
		}

		#region Btn Clicks

		/// <summary>
		/// “设置过磅状态”按钮点击事件
		/// </summary>
		private void OnBtnClick_SetMultiWeighState(object sender, EventArgs o)
		{
			try
			{
				using (var frm = new FrmMultiWeighState())
				{
					frm.ShowDialog();
					// The state is read after the dialog closes, whatever way it was closed.
					_MultiWeighState = frm.WeighState;
				}
			}
			catch (Exception ex)
			{
				Weighing.TipHelper.ShowError(ex.Message);
			}
		}

		/// <summary>
		/// “切换订单”按钮点击事件
		/// </summary>
		private void OnBtnClick_SwitchOrder(object sender, EventArgs o)
		{
			try
			{
				var carPlan = IMain?.GetFieldText(f => f.car_number);
				// The selector is activated if it already exists, or created with the current
				// plate. It is queried only when a plate is present.
				var orderSearch = FormHelper.ActivateOrCreateForm<FrmOrderSelector>(false, carPlan);
				if (!string.IsNullOrWhiteSpace(carPlan))
				{
					orderSearch.QueryDataForWeighing(carPlan);
				}
				orderSearch.FormClosed += OnFrmClosed_OrderSelector;
			}
			catch (Exception ex)
			{
				Weighing.TipHelper.ShowError(ex.Message);
			}
		}

		private void OnFrmClosed_OrderSelector(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				var order = (sender as FrmOrderSelector)?.SelectedOrder;
				if (order != null)
				{
					var _plate = order.carNumber;
					var _plate2 = IMain.GetFieldText(f => f.car_number);
					// A selected order whose carNumber differs from the plate on the form is
					// rejected with a message and not shown.
					if (_plate != _plate2)
					{
						IMain.ShowMsg("订单车牌号与当前[计划车牌]不一致！");
					}
					else ShowOrderInfo(order);
				}
			}
			catch (Exception ex)
			{
				ErrorLog(ex.Message);
			}
		}

		#endregion // Btn Clicks

		#endregion // private
	}
}
