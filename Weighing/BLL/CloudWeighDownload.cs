/*
 * Envelope for a weighing-record download: code and msg, plus a single CloudWeighInfo in data
 * rather than a list of records.
 */
using Weighing.BLL;

namespace Weighing.BLL
{
    public class CloudWeighDownload
    {

        /// <summary>
        /// 编码 200 成功
        /// </summary>
        private int _code;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _msg;

        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        /// <summary>
        /// 返回的数据对象
        /// </summary>
        private CloudWeighInfo _data;

        public CloudWeighInfo data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
}
