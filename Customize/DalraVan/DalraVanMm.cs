/*
 * Defines the request and response shapes for adding material entries: the request carries comp,
 * token and a list of MmInfo items, and the response carries an int code and a msg string. Both
 * are plain get/set property bags with public parameterless constructors.
 */
using System.Collections.Generic;

namespace Customize.DalraVan
{
    public class AddMmRequest
    {
        private string _comp;
        private string _token;
        private List<MmInfo> _data;
        public AddMmRequest() { }

        public string comp
        {
            get => _comp;
            set => _comp = value;
        }
        public string token
        {
            get => _token;
            set => _token = value;
        }
        /// <summary>
        /// Stays null until a caller assigns a list; nothing in this class creates one.
        /// </summary>
        public List<MmInfo> data
        {
            get => _data;
            set => _data = value;
        }
    }

    public class AddMmResponse
    {
        private int _code;
        private string _msg;
        public AddMmResponse() { }

        public int code
        {
            get => _code;
            set => _code = value;
        }
        public string msg
        {
            get => _msg;
            set => _msg = value;
        }
    }
}
