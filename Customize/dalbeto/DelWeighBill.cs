/*
 * Holds the two keys of a weigh bill to delete: a local business ID and a source. Both are plain
 * strings stored exactly as assigned, with no validation, and both start as null.
 */
namespace Customize.dalbeto
{
    public class DelWeighBill
    {
        private string _thirdWeighId;
        private string _source;

        public DelWeighBill()
        {
        }


        /// <summary>
        /// 本地业务ID
        /// </summary>

        public string thirdWeighId
        {
            get
            {
                return _thirdWeighId;
            }

            set
            {
                _thirdWeighId = value;
            }
        }


        /// <summary>
        /// 称重来源
        /// </summary>

        public string source
        {
            get
            {
                return _source;
            }

            set
            {
                _source = value;
            }
        }
    }
}
