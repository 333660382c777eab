/*
 * Envelope for specification records: code, msg and a List of CloudSpecModel, which, unlike the
 * goods envelope's sequence, callers can index or modify.
 */
using Weighing.BLL;
using System.Collections.Generic;

namespace Weighing.BLL
{
    public class CloudSpecListModel
    {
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

        private List<CloudSpecModel> _data;

        public List<CloudSpecModel> data
        {
            get { return _data; }
            set { _data = value; }
        }
         
    }
}
