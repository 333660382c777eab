/*
 * Groups the four photos of one weighing (lorry number, front, goods, behind) into one object
 * whose Photos sequence is serialized as a single upload payload. Each slot starts as an empty
 * picture object that callers fill in place.
 */
using System.Collections.Generic;
using System.Linq;

namespace Customize.SYTARIX
{
    public class BwhWeighPictures
    {
        private ElratroPictureData _PhotoLorryNumber = new ElratroPictureData();
        private ElratroPictureData _PhotoBehind = new ElratroPictureData();
        private ElratroPictureData _PhotoFront = new ElratroPictureData();
        private ElratroPictureData _PhotoGoods = new ElratroPictureData();
        public BwhWeighPictures()
        {

        }
        public ElratroPictureData PhotoLorryNumber { get { return _PhotoLorryNumber; } private set { _PhotoLorryNumber = value; } }
        public ElratroPictureData PhotoBehind { get { return _PhotoBehind; } private set { _PhotoBehind = value; } }
        public ElratroPictureData PhotoFront { get { return _PhotoFront; } private set { _PhotoFront = value; } }
        public ElratroPictureData PhotoGoods { get { return _PhotoGoods; } private set { _PhotoGoods = value; } }
        public IEnumerable<ElratroPictureData> Photos
        {
            get
            {
                // Yields the slots in the fixed order lorry number, front, goods, behind, and
                // skips any slot that is null.
                return new List<ElratroPictureData>() { PhotoLorryNumber, PhotoFront, PhotoGoods, PhotoBehind }.Where(i => i != null);
            }
        }
    }
}
