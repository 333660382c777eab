/*
 * Plain data classes for a remote weighing service. They cover a request carrying station, ticket,
 * data flag, station serial number and a data-set string; a reply with code, message, success flag
 * and data; a photo record; and a token with an expiry time.
 */
using System;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;
using Weighing.BLL;
namespace Customize.renmerix
{
    public class ValdelinRequest
    {
        /// <summary>
        /// Initialized to an empty string, so it is never null unless set to null explicitly.
        /// </summary>
        public string ve { get; set; } = string.Empty;
        /// <summary>
        /// 小过磅站id
        /// </summary>
        public string pno { get; set; }
        /// <summary>
        /// 过磅单id
        /// </summary>
        public string tn { get; set; }
        /// <summary>
        /// 数据标识
        /// </summary>
        public string ts { get; set; }
        /// <summary>
        /// 磅站sn
        /// </summary>
        public string sn { get; set; }
        /// <summary>
        /// 数据集
        /// </summary>
        public string dataItems { get; set; }
    }

    public class ValdelinResponse
    {
        /// <summary>
        /// Unlike the other reply types in this program, code is a string here and success is a
        /// separate flag.
        /// </summary>
        private string _code;
        private string _msg;
        private bool _success;
        private object _data;

        public string code { get => _code; set => _code = value; }
        public string msg { get => _msg; set => _msg = value; }
        public bool success { get => _success; set => _success = value; }
        public object data { get => _data; set => _data = value; }
    }

    public class ElratroPictureData
    {
        /// <summary>
        /// completed, photo, photoName, ticketSn and stationId pair a photo with its ticket and
        /// station.
        /// </summary>
        private bool _completed;
        private string _photo;
        private string _photoName;
        private string _ticketSn;
        private string _stationId;

        public bool completed { get => _completed; set => _completed = value; }
        public string photo { get => _photo; set => _photo = value; }
        public string photoName { get => _photoName; set => _photoName = value; }
        public string ticketSn { get => _ticketSn; set => _ticketSn = value; }
        public string stationId { get => _stationId; set => _stationId = value; }
    }

    public class ElratroToken
    {
        private string _code;
        /// <summary>
        /// Pairs the token code with ExpireTime so callers can compare that time with the clock
        /// before reusing the token.
        /// </summary>
        private DateTime _expireTime;

        public string Code { get => _code; set => _code = value; }
        public DateTime ExpireTime { get => _expireTime; set => _expireTime = value; }
    }
}
