/*
 * Sends finished weighing records and their photos to an HTTP API and keeps the outcome in two
 * state fields of each record. After a save, AfterSaved waits two seconds on a background task and
 * uploads that record. When ReuploadEnable is on, OnTimer retries up to 100 pending records and
 * then up to 100 pending photo sets. UploadWeighInfo checks the options, converts the record with
 * ToUploadData and sends it through Post; on success it moves on to UploadPicutre, which gathers
 * the image files with GetWeighPictures. Post wraps every payload in a request signed by
 * CreateSignature.
 */
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using Weighing.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Customize.SYTARIX;
namespace Customize.renmerix {
	//renmerix
	[CustomizeKey("79F64B2D-371D-4BB6-B003-1C6943EAF321", "renmerix")]
	public class SmartRoad : Customizer {
		public static readonly SmartRoad Instance = new SmartRoad();
		weight_informationBLL wib = weight_informationBLL.Instance;

		/// <summary>
		/// Starts one hour in the past, so the first ResetZcUploadState call already finds more
		/// than ten minutes gone and resets at once.
		/// </summary>
		DateTime lastErrorUploadTime = DateTime.Now.AddHours(-1);

		[OptionAttribute("SYTARIXApiDomain")]
		public string ApiDomain { get; set; } = "";

		/// <summary>
		/// Upload paths are joined to ApiDomain by plain concatenation, so a trailing slash on the
		/// domain gives a double slash.
		/// </summary>
		[OptionAttribute("SYTARIXApiApiUploadWeigh")]
		public string ApiUploadWeigh { get; set; } = "/api/wberth/ticket/postWeighing?v=1";

		[OptionAttribute("SYTARIXApiUploadPicture")]
		public string ApiUploadPicture { get; set; } = "/api/wberth/attachment/postPhoto?v=1";

		[OptionAttribute("SYTARIXApiAccount")]
		public string ApiAccount { get; set; } = "";

		[OptionAttribute("SYTARIXApiSecret")]
		public string ApiSecret { get; set; } = "";

		[OptionAttribute("SYTARIXApiToken")]
		public string ApiToken { get; set; } = "";

		/// <summary>
		/// The system code (系统编码) of this weighbridge PC, a setting; CheckOption refuses every
		/// upload while it is blank.
		/// </summary>
		[OptionAttribute("SYTARIXApiClientTicketId")]
		public string ApiClientTicketId { get; private set; } = null;

		private void SaveClientTicketId(string cid) {
			this.ApiClientTicketId = cid;
		}

		private SmartRoad() {
		}

		public override SavedResponse AfterSaved(string serialNumber) {
			// The upload runs off the caller's thread after a two-second pause, and the method
			// returns null without waiting for it.
			Task.Run(() => {
				System.Threading.Thread.Sleep(2000);
				this.UploadWeighInfo(serialNumber);
			});

			return null;
		}

		protected override void OnTimer() {
			try {
				if(ReuploadEnable == false)
					return;

				ResetZcUploadState();

				var data = wib.GetZcUploadSerialNumbers(100, true, false);
				// A null list gives a null count, and null > 0 is false, so the loop is skipped.
				int? n = data?.Count();
				if(n > 0) {
					LogHelper.Customize(string.Format("重传在磅记录{0}条", n));
					foreach(var sn in data) {
						UploadWeighInfo(sn);
					}
				}

				// This second pass retries photo sets, but UploadPicutre still skips any record
				// whose picture state is not 0.
				data = wib.GetUploadSerialsByZcState2(100,true);
				n = data?.Count();
				if(n > 0) {
					LogHelper.Customize(string.Format("重传1条已完成上传在磅图片，{0}条未上传成功的图片", n));
					foreach(var sn in data) {
						var weighData = wib.GetModelByNo(sn);
						UploadPicutre(weighData);
					}
				}


			} catch(Exception ex) {
				LogHelper.Error("在磅扫描发生异常：" + ex.Message);
			}
		}

		public void UploadWeighInfo(string sn) {
			if(string.IsNullOrWhiteSpace(sn))
				return;

			if(CheckOption() == false) {
				LogHelper.Customize("请检查上传信息是否正确");
				return;
			}

			if(string.IsNullOrWhiteSpace(ApiUploadWeigh)) {
				LogHelper.Customize("请设置称重信息上传地址");
				return;
			}

			var wi = wib.GetModelByNo(sn);
			// Only finished records (status complete, in any letter case) are sent.
			if(wi?.data_status?.ToLower() != weight_statusEnum.complete)
				return;

			var data = ToUploadData(wi);
			// The single record is sent as a one-element array, so dataItems is a JSON array.
			string res = Post(ApiDomain + ApiUploadWeigh, new BhwsrWeigh[] { data });

			if(string.IsNullOrWhiteSpace(res) == false) {
				ValdelinResponse rs = Weighing.Json.ToObject<ValdelinResponse>(res);
				// State 1 marks success. Photos follow only while their own state is still 0, so a
				// photo set already handled is not sent again.
				if(rs?.success == true) {
					LogHelper.Customize(sn + ": 上传成功");
					SetZcUploadState(sn, 1);
					if(wi.uploadZcState2 == 0) {
						UploadPicutre(wi);
					}
				} else {
					LogHelper.Customize(sn + ": 上传失败 - " + rs?.msg);
					SetZcUploadState(sn, 3);
				}
			} else {
				// An empty reply, including the null that Post returns after an exception, is
				// recorded as state 2.
				SetZcUploadState(sn, 2);
				LogHelper.Customize(sn + " 称重信息上传无响应，请检查接口设置");
			}
		}

		public void UploadPicutre(weight_informationEntity wi) {
			string sn = wi.serial_number;
			if(string.IsNullOrWhiteSpace(sn) || CheckOption() == false)
				return;

			if(string.IsNullOrWhiteSpace(ApiUploadPicture)) {
				LogHelper.Customize("请设置图片信息上传地址");
				return;
			}

			// Picture states set below are 1 sent, 2 no reply, 3 rejected and 4 no photos found.
			// Any nonzero value stops further sends from this method.
			int n = Weighing.BaseTypeExt.ToInt32(wi.uploadZcState2);
			if(n != 0)
				return;

			var pics = GetWeighPictures(wi).Photos;

			if(pics != null && pics.Count() > 0) {
				string res = Post(ApiDomain + ApiUploadPicture, pics);
				if(string.IsNullOrWhiteSpace(res) == false) {
					ValdelinResponse rs = Weighing.Json.ToObject<ValdelinResponse>(res);
					if(rs?.success == true) {
						LogHelper.Customize(sn + " 在磅图片上传成功");
						SetFieldValue(sn, 1);
					} else {
						LogHelper.Customize(sn + " 在磅图片上传失败:" + rs?.msg);
						SetFieldValue(sn, 3);
					}
				} else {
					SetFieldValue(sn, 2);
					LogHelper.Customize(sn + " 请检查图片存储设置和图片是否存在");
				}
			} else {
				SetFieldValue(sn, 4);
				LogHelper.Customize(sn + " 未找到图片，设置不需上传图片");
			}
		}

		/// <summary>
		/// http上传文本和图片等
		/// </summary>
		/// <param name="url"></param>
		/// <param name="items"></param>
		private string Post<TItems>(string url, IEnumerable<TItems> items) {
			// Stays null when items is null or any step throws, and callers read that as no reply.
			string res = null;

			try {
				//data数据获取
				DateTime now = DateTime.Now;
				string ts = now.ToString("yyyyMMddHHmmss");

				if(items != null) {
					string sn = this.CreateSignature(now, Weighing.Json.ToJson(items, "正在发送请求"));
					ValdelinRequest rq = new ValdelinRequest() {
						pno = ApiAccount,
						tn = this.ApiToken,
						ts = ts.ToString(),
						sn = sn,
						dataItems = Weighing.Json.ToJson(items, "正在发送请求")
					};

					var rqJson = Weighing.Json.ToJson(rq, "正在发送请求");
					res = HttpHelper.PostText(url, rqJson, HttpContentType.app_json, null, null);

					//日志中禁止显示图片，图片用标识代替
					var picItems = items as IEnumerable<ElratroPictureData>;
					if(picItems != null) {
						HideBase64Photo(picItems);
						rq.dataItems = Weighing.Json.ToJson(items, "正在发送请求");
						rqJson = Weighing.Json.ToJson(rq, "正在发送请求");
					}

					// Only the text after the last slash is logged; for example, the default weigh
					// path logs postWeighing?v=1.
					LogHelper.Customize("接口:" + url?.Split('/').LastOrDefault()
						+ "\n请求:" + rqJson
						+ "\n相应结果：" + res);
				}
			} catch(Exception ex) {
				LogHelper.Error("上传信息时出错" + ex.Message);
			}

			return res;
		}

		/// <summary>
		/// 隐藏图片信息
		/// </summary>
		/// <param name="pics"></param>
		private void HideBase64Photo(IEnumerable<ElratroPictureData> pics) {
			if(pics != null && pics.Count() > 0) {
				foreach(var pic in pics){
					// A photo string of 50000 characters becomes a short note carrying 50000, and
					// a null photo leaves the count empty.
					pic.photo = string.Format("替换内容充图片：{0}个字符", pic.photo?.Length);
				}
			}
		}

		public string CreateSignature(DateTime time, string data) {
			// Md5Helper hashes the UTF-8 text of secret, time and data joined in key=value form.
			// The time is written with the default DateTime formatting of the current culture.
			return Md5Helper.GetMD5String(string.Format("secret={0}&ts={1}&data={2}", this.ApiSecret, time, data), Encoding.UTF8);
		}

		private BhwsrWeigh ToUploadData(weight_informationEntity weight) {
			BhwsrWeigh model = null;


			string sn = weight?.serial_number;

			// Exact comparison with the complete status; any other record yields null.
			if(weight?.data_status == weight_statusEnum.complete) {
				try {
					// The first eight characters of the serial form a path: serial ABCDEFGH01
					// gives ABCD/EF/GH/ABCDEFGH01. A serial shorter than eight characters throws
					// here, and the method then returns null.
					string day = sn.Substring(0, 4) + "/" + sn.Substring(4, 2) + "/" + sn.Substring(6, 2) + "/" + sn + "";

					// A blank station id on the record falls back to the configured one;
					// GetWeighPictures follows the same rule.
					string stationid = weight.stationid;
					if(string.IsNullOrWhiteSpace(stationid))
						stationid = opt.stationid;

					model = new BhwsrWeigh() {
						id = weight.id.Replace("-", string.Empty),
						ticketSn = weight.serial_number + "ZC",
						stationName = opt.StationName,
						clientTicketId = ApiClientTicketId,
						stationId = Weighing.BaseTypeExt.ToInt32(stationid),
						lorryNumber = weight.car_number,
						roughWeight = weight.gross_weight?.ToString(),
						tareWeight = weight.tare_weight?.ToString(),
						netWeight = weight.net_weight?.ToString(),
						roughTime = weight.gross_weight_time,
						addTime = weight.tare_weight_time ?? weight.gross_weight_time,
						photoLorryNumber = day + "-LorryNumber.jpg",
						photoFront = day + "-Front.jpg",
						photoGoods = day + "-Goods.jpg",
						photoBehind = day + "-Behind.jpg"
					};

				} catch(Exception ex) {
					LogHelper.Error("转换数据时出错" + ex.Message);
				}
			}

			return model;
		}

		/// <summary>
		/// Checks domain, account, secret and system code in that order and logs only the first one
		/// missing; the token is not checked.
		/// </summary>
		private bool CheckOption() {
			bool b = true;

			if(string.IsNullOrWhiteSpace(ApiDomain)) {
				b = false;
				LogHelper.Customize("请设置接口域名");
			} else if(string.IsNullOrWhiteSpace(ApiAccount)) {
				b = false;
				LogHelper.Customize("请设置用户名");
			} else if(string.IsNullOrWhiteSpace(ApiSecret)) {
				b = false;
				LogHelper.Customize("请设置安全秘钥");
			} else if(string.IsNullOrWhiteSpace(ApiClientTicketId)) {
				b = false;
				LogHelper.Customize("请设置系统编码");
			}

			return b;
		}

		private BwhWeighPictures GetWeighPictures(weight_informationEntity weight) {
			// The new object is returned even when the serial is blank, no files exist or reading
			// fails. A failure part way leaves the photos filled before it in place.
			var pics = new BwhWeighPictures();
			string sn = weight?.serial_number;

			if(string.IsNullOrWhiteSpace(sn) == false) {
				try {
					string day = sn.Substring(0, 4) + "/" + sn.Substring(4, 2) + "/" + sn.Substring(6, 2) + "/" + sn + "";
					var files = PictureManager.GetFileListBySerial(sn, this.opt.PicturePath);
					if(files != null && files.Count() > 0) {
						string stationid = weight.stationid;
						if(string.IsNullOrWhiteSpace(stationid))
							stationid = opt.stationid;

						// When a LorryNumber file exists, files whose names contain CarStart are
						// dropped.
						if(files.Any(o => o.Contains(PictureType.LorryNumber.ToString()))) {
							files = files.Where(o => o.Contains(PictureType.CarStart.ToString()) == false);
						}


						string fileName = null;
						string ticketSn = sn + "ZC";
						// Each slot takes the first file whose name contains the type name, so of
						// two Front files only the first in list order is sent.
						fileName = files.FirstOrDefault(o => o.Contains(PictureType.LorryNumber.ToString()));
						if(fileName != null) {
							pics.PhotoLorryNumber.ticketSn = ticketSn;
							pics.PhotoLorryNumber.stationId = stationid;
							pics.PhotoLorryNumber.photoName = day + "-LorryNumber.jpg";
							pics.PhotoLorryNumber.photo = KDImage.DecodeToBase64(fileName);
						}

						fileName = files.FirstOrDefault(o => o.Contains(PictureType.Front.ToString()));
						if(fileName != null) {
							pics.PhotoFront.ticketSn = ticketSn;
							pics.PhotoFront.stationId = stationid;
							pics.PhotoFront.photoName = day + "-Front.jpg";
							pics.PhotoFront.photo = KDImage.DecodeToBase64(fileName);
						}

						fileName = files.FirstOrDefault(o => o.Contains(PictureType.Behind.ToString()));
						if(fileName != null) {
							pics.PhotoBehind.ticketSn = ticketSn;
							pics.PhotoBehind.stationId = stationid;
							pics.PhotoBehind.photoName = day + "-Behind.jpg";
							pics.PhotoBehind.photo = KDImage.DecodeToBase64(fileName);
						}

						fileName = files.FirstOrDefault(o => o.Contains(PictureType.Goods.ToString()));
						if(fileName != null) {
							pics.PhotoGoods.ticketSn = ticketSn;
							pics.PhotoGoods.stationId = stationid;
							pics.PhotoGoods.photoName = day + "-Goods.jpg";
							pics.PhotoGoods.photo = KDImage.DecodeToBase64(fileName);
						}
					}
				} catch(Exception ex) {
					LogHelper.Error(sn + "获取图片出错" + ex.Message);
				}

			}

			return pics;
		}

		private int SetFieldValue(string sn, int uploadZcState2) {
			return wib.UpdateField(sn, "uploadZcState2", Weighing.BaseTypeExt.ToInt32(uploadZcState2));
		}

		private void ResetZcUploadState() {
			// Runs the error reset at most once every ten minutes across timer ticks.
			if((DateTime.Now - lastErrorUploadTime).TotalMinutes > 10) {
				lastErrorUploadTime = DateTime.Now;
				wib.ResetErrorZcUploadState();
			}

		}
	}
}
