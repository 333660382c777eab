using System;
using System.Collections.Generic;

namespace Customize.RaltaRel
{
    partial class RaltaRel
    {
        #region 定义返回体

        /// <summary>
        /// 响应类型
        /// </summary>
        public class Response
        {
            /// <summary>
            /// 状态码（200：成功）
            /// </summary>
            public int Code { get; set; }

            /// <summary>
            /// 返回信息
            /// </summary>
            public string Msg { get; set; }
        }

        /// <summary>
        /// Http获取Token请求返回
        /// </summary>
        public class TokenResponse : Response
        {
            /// <summary>
            /// Token
            /// </summary>
            public string Token { get; set; }
        }

        /// <summary>
        /// Http上传文件请求返回
        /// </summary>
        private sealed partial class UploadFileResponse : Response
        {
            /// <summary>
            /// The value is read only through ReturnData(), which supplies the remote file path.
            /// </summary>
            private string _ReturnData;
        }

        #endregion

        #region 定义输入参数
        /// <summary>
        /// 定义WEB API返回结果.
        /// </summary>
        public class Token
        {
            private string _Token;
            /// <summary>
            /// The initial expiry matters only once Code is set, because a null or blank Code
            /// already forces a new request.
            /// </summary>
            private DateTime _Expire = DateTime.Now.AddMinutes(29);

            /// <summary>
            /// 授权的KEY.
            /// </summary>
            public string Code
            {
                get => _Token;
                set
                {
                    // The expiry is pushed forward only when the value actually changes. Storing
                    // the same token again keeps the old expiry, and storing null also sets a new
                    // expiry.
                    if (value != _Token)
                    {
                        _Token = value;
                        // Each new token is treated as valid for 29 minutes from when it is
                        // stored. For example, a token set at 10:00 is renewed on the first call
                        // after 10:29.
                        ExpireTime = DateTime.Now.AddMinutes(29);
                    }
                }
            }

            /// <summary>
            /// 到期时间.
            /// </summary>
            public DateTime ExpireTime { get => _Expire; set => _Expire = value; }

        }

        /// <summary>
        /// 计量实体.
        /// </summary>
        public class WeighDto
        {
            /// <summary>
            /// Serialized as equipmentNo; every record carries "jyzh" unless it is set otherwise.
            /// </summary>
            private string _deviceId = "jyzh";

            /// <summary>
            /// 磅站设备编号
            /// </summary>
            public string equipmentNo
            {
                get { return _deviceId; }
                set { _deviceId = value; }
            }

            /// <summary>
            /// 称量单流水号
            /// </summary>
            public string poundsSingle { get; set; }

            /// <summary>
            /// 业务类型
            /// </summary>
            public int businessType { get; set; }

            /// <summary>
            /// 车牌号
            /// </summary>
            public string licensePlate { get; set; }

            /// <summary>
            /// 业务日期
            /// </summary>
            public DateTime businessDate { get; set; }

            /// <summary>
            /// 发货单位
            /// </summary>
            public string consigner { get; set; }

            /// <summary>
            /// 收货单位
            /// </summary>
            public string receivingParty { get; set; }

            /// <summary>
            /// 物料名称
            /// </summary>
            public string materialName { get; set; }

            /// <summary>
            /// 单价
            /// </summary>
            public decimal? price { get; set; }

            /// <summary>
            /// 毛重
            /// </summary>
            public decimal? roughWeight { get; set; }

            /// <summary>
            /// 皮重
            /// </summary>
            public decimal? tareWeight { get; set; }

            /// <summary>
            /// 净重
            /// </summary>
            public decimal? suttleWeight { get; set; }

            /// <summary>
            /// 扣重
            /// </summary>
            public decimal? deductWeight { get; set; }

            /// <summary>
            /// 实重
            /// </summary>
            public decimal? practicalWeight { get; set; }

            /// <summary>
            /// 计量单位
            /// </summary>
            public string unit { get; set; }

            /// <summary>
            /// 备注
            /// </summary>
            public string remarks { get; set; }

            /// <summary>
            /// 图片列表
            /// </summary>
            public List<WeighImgDto> weighImgDtoList { get; set; }
        }

        /// <summary>
        /// 计量附件实体.
        /// </summary>
        public class WeighImgDto
        {
            /// <summary>
            /// 图片存储的路径.
            /// </summary>
            public string path { get; set; }

            /// <summary>
            /// 图片类型(10:车身图、30:车头图)
            /// </summary>
            public int? imgType { get; set; }
        }

        /// <summary>
        /// 车辆头像.
        /// </summary>
        public class VehiclePortrait
        {
            /// <summary>
            /// Serialized as deviceId; this defaults to the same "jyzh" as WeighDto.
            /// </summary>
            private string _deviceId = "jyzh";
            private string _License;
            private List<string> _Images;
            private string _Video;
            private DateTime _Weighing;


            /// <summary>
            /// 磅站设备编号
            /// </summary>
            public string deviceId { get => _deviceId; set => _deviceId = value; }

            /// <summary>
            /// 车牌号
            /// </summary>
            public string licencePlate { get => _License; set => _License = value; }

            /// <summary>
            /// 图片
            /// </summary>
            public List<string> imgSrc { get => _Images; set => _Images = value; }

            /// <summary>
            /// 视频
            /// </summary>
            public string videoSrc { get => _Video; set => _Video = value; }

            /// <summary>
            /// 计量时间
            /// </summary>
            public DateTime weighDate { get => _Weighing; set => _Weighing = value; }
        }
        #endregion

    }
}
