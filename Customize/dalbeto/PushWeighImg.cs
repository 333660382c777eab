/*
 * Carries a set of images for a weigh bill, together with the local business ID and source that
 * identify it. Every field is stored exactly as assigned.
 */
using System.Collections.Generic;

namespace Customize.dalbeto
{
    public class PushWeighImg
    {
        private string _thirdWeighId;
        private string _source;
        /// <summary>
        /// Held by reference and null by default. Nothing here counts the entries, so the caller
        /// keeps the list within the five-image cap named in its summary.
        /// </summary>
        private List<WeighImg> _weighImgs;

        public PushWeighImg()
        {
        }


        /// <summary>
        /// 磅单编号、本地业务ID和来源三个参数必传一个，其余两个不传，此三个参数均为图片方向的磅单唯一标志，三个参数同时传时，本地业务ID优先级最高，磅单编号优先级次之。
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


        /// <summary>
        /// 图片集合，最多5张
        /// </summary>

        public List<WeighImg> weighImgs
        {
            get
            {
                return _weighImgs;
            }

            set
            {
                _weighImgs = value;
            }
        }
    }
}
