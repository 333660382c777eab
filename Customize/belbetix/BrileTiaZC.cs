/*
 * Uploads completed weighing records to a remote HTTP service, along with two pictures and one
 * video for each record. ReUpload first runs the throttled state reset in SynErrorZcUploadState,
 * then takes a batch of serial numbers from the shared bll singleton and passes each one to
 * UploadWeight. UploadWeight sends the media through GetPicUpload and GetVideoUpload. Those
 * methods save each returned URL into the record's memo38, memo39 and memo40 fields, so a later
 * attempt reuses them and does not upload again. UploadWeight then posts the record as JSON and
 * sets its upload state to 1 or 2. Online separately posts a heartbeat to LZZCOnlineApi.
 */
using RabbitMQ.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using Customize.Comm;

namespace Customize.belbetix
{
    [CustomizeKey("0A45A371-3DE5-11F1-8B01-D017C2D38ADF", "ralranex")]
    public class BrileTiaZC : Customizer
    {
        private IConnection conn;
        private IModel channel;

        // 上传开关
        private bool _LZZCUploadEnable = false;

		/// <summary>
		/// 启用上传
		/// </summary>
		[Option("LZZCUploadEnable")]
        public bool LZZCUploadEnable
        {
            get { return _LZZCUploadEnable; }
            set { _LZZCUploadEnable = value; }
        }

        private weight_informationBLL bll = weight_informationBLL.Instance;

        // 初始化地址
        private string _LZZCUrl = "http://203.0.113.10:55456/";
		/// <summary>
		/// Url
		/// </summary>
		[Option("LZZCUrl")]
        public string LZZCUrl
        {
            get { return _LZZCUrl; }
            set { _LZZCUrl = value; }
        }

		/// <summary>
		/// 地址
		/// </summary>
		private string _LZZCDBApi = "api/zcdb?key=YOUR_API_KEY";
		[Option("LZZCDBApi")]
        public string LZZCDBApi
        {
            get { return _LZZCDBApi; }
            set { _LZZCDBApi = value; }
        }

        // 初始化地址
        private string _LZZCImgApi = "api/upload?path=upload&key=YOUR_API_KEY";
		/// <summary>
		/// 图片上传地址
		/// </summary>
		[Option("LZZCImgApi")]
        public string LZZCImgApi
        {
            get { return _LZZCImgApi; }
            set { _LZZCImgApi = value; }
        }

		/// <summary>
		/// 初始化心跳
		/// </summary>
		private string _LZZCOnlineApi = "api/CheckStationOnline_LYL?key=YOUR_API_KEY";
		[Option("LZZCOnlineApi")]
        public string LZZCOnlineApi
        {
            get { return _LZZCOnlineApi; }
            set { _LZZCOnlineApi = value; }
        }

        /// <summary>
        /// Private, so the static Instance below is the only object of this type.
        /// </summary>
        private BrileTiaZC()
        {
            ReuploadEnable = true;
        }

        public static readonly BrileTiaZC Instance = new BrileTiaZC();

        /// <summary>
        /// Holds the three media URLs, seeded from memo38 to memo40, which a successful upload in
        /// an earlier attempt has already filled.
        /// </summary>
        public class PicData
        {
            public string carimage { get; set; }
            public string vehicleImage { get; set; }
            public string vehiclevidio { get; set; }
		}

        /// <summary>
        /// JSON body posted to LZZCUrl + LZZCDBApi; the property names are the field names sent on
        /// the wire.
        /// </summary>
        public class RequestData
        {
            public string checkId { get; set; }
            public string dwid { get; set; }
            public string carvehicleId { get; set; }
			public string stationId { get; set; }
			public int axleSum { get; set; }
			public string platecolor { get; set; }
			public Decimal totalWeight { get; set; }
			public Decimal overLimitedRate { get; set; }
			public string checkTime { get; set; }
			public int rdbz { get; set; }
			public int overLimited { get; set; }
			public string drivernum { get; set; }
			public string daolunum { get; set; }
			public string congyenum { get; set; }

            public string carimage { get; set; }
            public string vehicleImage { get; set; }
            public string vehiclevidio { get; set; }
			public string Sian { get; set; }
		}



		/// <summary>
		/// Reply to the record upload; ret "0" or "3" counts as accepted.
		/// </summary>
		public class InfoResponseMsg
		{
			public string ret { get; set; }
			public string url { get; set; }
			public string error { get; set; }
		}

		/// <summary>
		/// Reply to the media uploads and the heartbeat; res "0" means the file was stored, and url
		/// gives its location.
		/// </summary>
		public class ResponseMsg
		{
			public string res { get; set; }
			public string url { get; set; }
			public string error { get; set; }

		}

		public class OnlineRequsetData
		{
			public string dwid { get; set; }
			public string qqtime { get; set; }
		}

		/// <summary>
		///  数据补传
		/// </summary>
		public override void ReUpload()
        {
            try
            {
                // When uploading is off, nothing runs, not even the state reset.
                if (LZZCUploadEnable)
                {
                    // Runs before the query, so any states it resets are visible to
                    // GetZcUploadSerialNumbers in the same pass.
                    SynErrorZcUploadState();
                    IEnumerable<string> list = bll.GetZcUploadSerialNumbers(10, true, false);

                    if (list != null && list.Count() > 0)
                    {
                        LogHelper.Customize($"获取上传数据【BrileTiaZC上传】:{list?.Count()}条记录");
                        // Records go one after another on this thread; UploadWeight catches its
                        // own exceptions, so one failing record does not stop the rest.
                        foreach (string sn in list)
                        {
                            UploadWeight(sn);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("检索上传数据出错：" + ex.Message);
            }
        }

        /// <summary>
        /// Every path past the status check ends in SetZcUploadState: 1 when the service accepts
        /// the record, 2 for missing media, a rejected or unparsable reply, or any exception.
        /// </summary>
        public void UploadWeight(string sn)
        {
            try
            {
                weight_informationEntity e = bll.GetModelByNo(sn);

                // Only completed records are sent, the ones ReUpload selects. A null record also
                // fails this comparison and returns without changing the upload state.
                if (e?.data_status != weight_statusEnum.complete) //如果是作废表里的记录 则不上传
                {
                    return;
				}
				
				// Media already uploaded in an earlier attempt are taken from the record, so only
				// the missing ones are sent again.
				PicData picInfo = new PicData();
				picInfo.carimage = e.memo38;
				picInfo.vehicleImage = e.memo39;
				picInfo.vehiclevidio = e.memo40;


				//获取图片信息
				var PictureList = PictureManager.GetPicturesBySerialNumber(e.serial_number);

				foreach (string pic in PictureList)
				{
					// Paths containing "SCENE_" supply carimage and paths containing "VEHICLE_"
					// supply vehicleImage; other files are skipped. When an upload fails, the slot
					// stays empty, so the next file of the same kind is tried.
					if (pic.Contains("SCENE_"))
					{
						if (picInfo.carimage.IsNullOrEmpty())
						{
							FileInfo fsi = new FileInfo(pic);
							if (fsi != null)
							{
								byte[] photo = KDImage.DecodeToBytes(pic);

								// The name sent keeps the file name but forces a .jpg extension,
								// e.g. "x.dat" becomes "x.jpg".
								picInfo.carimage = GetPicUpload(photo, Path.ChangeExtension(fsi.Name, ".jpg"), sn, "memo38");
							}
						}
					}
					else if(pic.Contains("VEHICLE_"))
					{
						if (picInfo.vehicleImage.IsNullOrEmpty())
						{
							FileInfo fsi = new FileInfo(pic);
							if (fsi != null)
							{
								byte[] photo = KDImage.DecodeToBytes(pic);

								picInfo.vehicleImage = GetPicUpload(photo, Path.ChangeExtension(fsi.Name, ".jpg"), sn, "memo39");
							}
						}
					}
					// Stops scanning as soon as both picture slots hold a URL.
					if (!string.IsNullOrEmpty(picInfo.carimage) && !string.IsNullOrEmpty(picInfo.vehicleImage))
					{
						break;
					}
				}

				//获取视频信息
				var VieoList = VideoManager.GetVideoBySerialNumber(e.serial_number);

				// Uses the first video whose upload succeeds; the check at the top also stops the
				// loop when memo40 already held a URL.
				foreach (string pic in VieoList)
				{
					FileInfo fsi = new FileInfo(pic);
					if (fsi != null)
					{
						if (!picInfo.vehiclevidio.IsNullOrEmpty())
						{
							break;
						}

						// The whole file is read into memory before its size is checked; 8388608
						// is 8 × 1024 × 1024 bytes, and files of that size or larger are never
						// sent.
						byte[] photo = File.ReadAllBytes(pic);
						//8兆
						if (photo.Length< 8388608)
						{
							picInfo.vehiclevidio = GetVideoUpload(photo, fsi.Name, sn, "memo40");
						}
					}
				}


				//图片和视频都获取之后再上传
				if (!picInfo.carimage.IsNullOrEmpty()
					&& !picInfo.vehicleImage.IsNullOrEmpty()
					&& !picInfo.vehiclevidio.IsNullOrEmpty()
					)
                {
					// The axle count comes from the first character of memo2 only, e.g. "62" gives
					// 6; a non-digit leaves 0.
					int axleSum = 0;

					if (!string.IsNullOrEmpty(e.memo2))
					{
						int.TryParse(e.memo2.Substring(0,1), out axleSum);
					}

					int isRd = 0;
					// TryParse sets the output to 0 on failure, so an empty or non-numeric memo3,
					// memo4 or memo5 is sent as 0.
					int.TryParse(e.memo3, out isRd);
					int isTrans = 0;
					int.TryParse(e.memo4, out isTrans);

					decimal overLimit = 0.0M;

					decimal.TryParse(e.memo5, out overLimit);

					// A null gross_weight is sent as 0, and the three driver-related numbers are
					// always sent as empty strings.
					RequestData requestData = new RequestData()
					{
						checkId = e.serial_number,
						dwid = opt.stationid,
						carvehicleId = e.car_number,
						stationId = opt.StationSite,
						axleSum = axleSum,
						platecolor = e.memo1,
						totalWeight = e.gross_weight ?? 0M,
						overLimitedRate = overLimit,
						checkTime = e.weighing_time,
						rdbz = isRd,
						overLimited = isTrans,
						drivernum = string.Empty,
						daolunum = string.Empty,
						congyenum = string.Empty,
						carimage = picInfo.carimage,
						vehicleImage = picInfo.vehicleImage,
						vehiclevidio = picInfo.vehiclevidio,
					};

					string content = Json.ToJson(requestData, "yyyy-MM-dd HH:mm:ss");

					LogHelper.Customize("开始上传数据,流水号：" + sn);
					string url = LZZCUrl + LZZCDBApi;

					string recData = HttpHelper.PostText(url, content, "application/json");
					// HideQuery keeps the query string out of the log, but the request body and
					// reply are logged in full.
					LogHelper.Customize(string.Format("调用BrileTiaZC上传流水数据接口url:{0},para:{1},return:{2}", HideQuery(url), content, recData));

					// A null result is marked as failed below; an exception from the post or from
					// parsing falls through to the catch, which also sets state 2.
					InfoResponseMsg response = Json.ToObject<InfoResponseMsg>(recData);


					if (response != null)
					{
						// Any other ret value marks the record as failed and logs the service's
						// error text.
						if (response.ret == ("0") || response.ret == ("3"))
						{
							bll.SetZcUploadState(sn, 1);
							LogHelper.Customize("第三方软件处理正常,流水号：" + sn);
						}
						else
						{
							bll.SetZcUploadState(sn, 2);
							LogHelper.Customize("第三方软件处理有异常，异常：" + sn + "=" + response.error);
						}
					}
					else
					{
						bll.SetZcUploadState(sn, 2);
						LogHelper.Customize($"{sn}上传信息解析异常");
					}
				}
                else
                {
                    // Media that did upload stay saved in memo38 to memo40, so the next attempt
                    // only needs the missing ones.
                    bll.SetZcUploadState(sn, 2);
                    LogHelper.Customize("缺少图片或者视频，系统置为上传失败的状态，待下次上传。流水号：" + sn);
                }
            }
            catch (Exception ex)
            {
                bll.SetZcUploadState(sn, 2);
                LogHelper.Error(string.Format("该次上传记录【{0}】发生异常,异常信息：{1}", sn, ex));
            }
        }

		/// <summary>
		/// 上传照片
		/// </summary>
		/// <param name="img"></param>
		/// <param name="path"></param>
		/// <param name="sn"></param>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public string GetPicUpload(byte[] img, string path, string sn, string fieldName)
		{
			// Stays empty unless the service replies with res "0"; an empty result tells
			// UploadWeight to try the next file.
			string memo = string.Empty;
			if (img != null)
			{
				// The station site is prefixed to the file name, e.g. site "S01" with
				// "SCENE_1.jpg" gives "S01SCENE_1.jpg".
				string picName = this.opt.StationSite + path;

				string tem_url = LZZCUrl + LZZCImgApi;

				var fileList = new List<HttpHelper.FormDataFile>();
				HttpHelper.FormDataFile fsi = new HttpHelper.FormDataFile();
				fsi.ParamName = "image";
				fsi.FileName = picName;
				fsi.Data = img;
				fsi.ContentType = "multipart/form-data;charset=\"utf-8\"";
				fileList.Add(fsi);

				LogHelper.Customize(string.Format("开始上传图片,流水号：{0} ,图片名：{1}, 图片大小{2}", sn, picName, img?.Length));

				// Any exception from the post or from parsing the reply is logged here and leaves
				// the result empty.
				try
				{
					string data = HttpHelper.PostFormDataCore(tem_url, null, fileList, null, null, 100000);
					LogHelper.Customize("调用BrileTiaZC上传照片接口url:" + HideQuery(tem_url) + " return:" + data);
					if (!string.IsNullOrWhiteSpace(data))
					{
						ResponseMsg response = Json.ToObject<ResponseMsg>(data);

						if (response.res == ("0"))
						{
							memo = response.url;
							// Saving the URL into the record is what lets a later UploadWeight
							// call skip uploading this picture again.
							weight_informationBLL.Instance.UpdateField(sn, fieldName, response.url);
						}
					}
				}
				catch (Exception ex)
				{
					LogHelper.Error("上传图片出现异常：" + ex.Message);

				}
			}



			return memo;
		}

		/// <summary>
		/// 上传视频
		/// </summary>
		/// <param name="video"></param>
		/// <param name="path"></param>
		/// <param name="sn"></param>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public string GetVideoUpload(byte[] video, string path, string sn, string fieldName)
		{
			
			string memo = string.Empty;
			try
			{
				// Unlike pictures, the video keeps its plain file name with no station prefix; it
				// is sent under the "video" field to the same LZZCImgApi endpoint.
				string picName = path;

				string tem_url = LZZCUrl + LZZCImgApi;

				var fileList = new List<HttpHelper.FormDataFile>();
				HttpHelper.FormDataFile fsi = new HttpHelper.FormDataFile();
				fsi.ParamName = "video";
				fsi.FileName = picName;
				fsi.Data = video;
				fsi.ContentType = "multipart/form-data;charset=\"utf-8\"";
				fileList.Add(fsi);

				LogHelper.Customize(string.Format("开始上传视频,视频名：{0} ,视频大小{1}",fsi.FileName, video?.Length));

				string data = HttpHelper.PostFormDataCore(tem_url, null, fileList, null, null, 100000);
				LogHelper.Customize("调用BrileTiaZC上传照片接口url:" + HideQuery(tem_url) + " return:" + data);

				// The whole body runs inside the try, so a failed post or parse only logs an error
				// and returns an empty string.
				ResponseMsg response = Json.ToObject<ResponseMsg>(data);

				if (!string.IsNullOrWhiteSpace(data))
				{
					if (response.res == ("0"))
					{
						memo = response.url;
						weight_informationBLL.Instance.UpdateField(sn, fieldName, response.url);
					}
				}
			}
			catch (Exception ex)
			{
				LogHelper.Error("上传视频出现异常：" + ex.Message);

			}

			return memo;
		}

		/// <summary>
		/// 心跳
		/// </summary>
		public void Online()
		{
			// There is no try/catch here, so exceptions from the post or from parsing reach the
			// caller.
			LogHelper.Customize("开始上传心跳");
			string tem_url = LZZCUrl + LZZCOnlineApi;

			OnlineRequsetData requestData = new OnlineRequsetData
			{
				dwid = opt.stationid,
				qqtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
			};

			string content = Json.ToJson(requestData, "yyyy-MM-dd HH:mm:ss");

			string recData = HttpHelper.PostText(tem_url, content, "application/json");

			LogHelper.Customize(string.Format("调用BrileTiaZC上传在线信息接口url:{0}, para:{1} return:{2}", HideQuery(tem_url), content, recData));

			ResponseMsg response = Json.ToObject<ResponseMsg>(recData);
			// Success means only that the reply parsed to an object; its res value is not checked.
			if (response != null)
			{
				LogHelper.Customize("上传BrileTiaZC在线信息成功");
			}
			else
			{
				LogHelper.Customize("上传BrileTiaZC在线信息失败");
			}

		}

		/// <summary>
		/// 同步彤上传状态
		/// </summary>
		private void SynErrorZcUploadState()
		{
			// Throttled through the inherited LastReUploadTime: a call 240 seconds after the last
			// reset does nothing, while one 301 seconds after runs the reset and restarts the
			// clock.
			if ((DateTime.Now - LastReUploadTime).TotalSeconds > 300)
			{
				int count = bll.ResetErrorZcUploadState();
				if (count > 0)
				{
					LogHelper.Customize($"连州治超共同步{count}条状态数据");
				}
				LastReUploadTime = DateTime.Now;
			}
		}

		/// <summary>
		/// 去掉地址中的查询参数（含密钥），用于日志
		/// </summary>
		private static string HideQuery(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return url;
			}
			// Returns everything before the first '?', e.g. "a/b?c=d" gives "a/b"; a URL without
			// '?' is returned unchanged.
			int index = url.IndexOf('?');
			return index < 0 ? url : url.Substring(0, index);
		}


		#region 服务检测
		/// <summary>
		/// Adds no cleanup of its own and only defers to the base class.
		/// </summary>
		public override void Dispose()
        {
            base.Dispose();
        }
		#endregion



	}
}
