using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// 此文件在后续使用时, 需要放在 接口端, proBll 中单独声明, 方便与接口端的数据交互
    /// </summary>
    public class CarImgList
    {
        public CarImgList()
        {
            // The list starts empty, so it is never null unless a caller or a deserializer sets it
            // to null.
            this.imageList = new List<ImageModel>();
        }
        public List<ImageModel> imageList { get; set; }
    }
}
