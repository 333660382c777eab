/*
 * Envelope holding a numeric code, a message and a sequence of CloudGoodsModel records, with
 * lower-case property names matching the keys of the reply it is filled from.
 */
using System.Collections.Generic;
using NLog;
using Newtonsoft.Json;

namespace Weighing.BLL
{
    public class CloudGoodsListModel
    {
        private int _code;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _message;

        /// <summary>
        /// Exposes the _message field under the name msg.
        /// </summary>
        public string msg
        {
            get { return _message; }
            set { _message = value; }
        }

        private IEnumerable<CloudGoodsModel> _goodList;

        public IEnumerable<CloudGoodsModel> data
        {
            get { return _goodList; }
            set { _goodList = value; }
        }

    }
}
