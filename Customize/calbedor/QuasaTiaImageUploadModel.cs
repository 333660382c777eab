/*
 * Holds one image-upload request for a vehicle: the plate number, a local path to the
 * high-definition image, and sixteen string slots for snapshots grouped by weighing step. Every
 * member is a plain field with a get/set property and no validation, so callers fill whichever
 * slots apply and the rest stay null.
 */
namespace Customize.calbedor
{
    /// <summary>
    /// 图片上传-请求对象
    /// </summary>
    public class QuasaTiaImageUploadModel
    {
        private string _carNumber;        // 车牌号
        private string _imagePath;        // 上传图片本地路径 path（高清）

        /// <summary>第一次称重（上磅）抓拍的4张图</summary>
        private string _grossImg1;
        /// <summary>
        /// Slots 2 to 4 belong to the same first-weighing group as grossImg1; the summary above is
        /// attached to _grossImg1 only but covers all four.
        /// </summary>
        private string _grossImg2;
        private string _grossImg3;
        private string _grossImg4;

        /// <summary>第二次称重（下磅完成）抓拍的4张图</summary>
        private string _grossImg5;
        /// <summary>
        /// grossImg5 to grossImg8 hold the second weighing, so the gross prefix alone does not tell
        /// which step an image came from; the index range 1–4 or 5–8 does.
        /// </summary>
        private string _grossImg6;
        private string _grossImg7;
        private string _grossImg8;

        /// <summary>第三次称重（再上磅，上磅图片，上传时从磅抓拍系统获取）</summary>
        private string _tareImg1;
        /// <summary>
        /// The tare slots restart their numbering at 1, so tareImg1 to tareImg4 are the on-scale
        /// images of the third weighing and tareImg5 to tareImg8 its off-scale images.
        /// </summary>
        private string _tareImg2;
        private string _tareImg3;
        private string _tareImg4;

        /// <summary>第三次称重（再上磅，下磅图片，上传时从磅抓拍系统获取）</summary>
        private string _tareImg5;
        private string _tareImg6;
        private string _tareImg7;
        private string _tareImg8;


        /// <summary>
        /// Leaves every field null; this is the only constructor, so the object starts empty and is
        /// filled through the setters.
        /// </summary>
        public QuasaTiaImageUploadModel()
        {
        }

        /// <summary>
        /// 正确的车牌号，没车牌为“未登记车辆”
        /// </summary>
        public string carNumber
        {
            get { return _carNumber; }
            set { _carNumber = value; }
        }

        /// <summary>
        /// 上传图片本地路径
        /// </summary>
        public string imagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; }
        }

        /// <summary>
        /// This and each following image accessor read and write only their matching private field,
        /// with no check on path format or emptiness.
        /// </summary>
        public string grossImg1
        {
            get { return _grossImg1; }
            set { _grossImg1 = value; }
        }

        public string grossImg2
        {
            get { return _grossImg2; }
            set { _grossImg2 = value; }
        }

        public string grossImg3
        {
            get { return _grossImg3; }
            set { _grossImg3 = value; }
        }

        public string grossImg4
        {
            get { return _grossImg4; }
            set { _grossImg4 = value; }
        }

        public string grossImg5
        {
            get { return _grossImg5; }
            set { _grossImg5 = value; }
        }

        public string grossImg6
        {
            get { return _grossImg6; }
            set { _grossImg6 = value; }
        }

        public string grossImg7
        {
            get { return _grossImg7; }
            set { _grossImg7 = value; }
        }

        public string grossImg8
        {
            get { return _grossImg8; }
            set { _grossImg8 = value; }
        }

        public string tareImg1
        {
            get { return _tareImg1; }
            set { _tareImg1 = value; }
        }

        public string tareImg2
        {
            get { return _tareImg2; }
            set { _tareImg2 = value; }
        }

        public string tareImg3
        {
            get { return _tareImg3; }
            set { _tareImg3 = value; }
        }

        public string tareImg4
        {
            get { return _tareImg4; }
            set { _tareImg4 = value; }
        }

        public string tareImg5
        {
            get { return _tareImg5; }
            set { _tareImg5 = value; }
        }

        public string tareImg6
        {
            get { return _tareImg6; }
            set { _tareImg6 = value; }
        }

        public string tareImg7
        {
            get { return _tareImg7; }
            set { _tareImg7 = value; }
        }

        public string tareImg8
        {
            get { return _tareImg8; }
            set { _tareImg8 = value; }
        }
    }
}
