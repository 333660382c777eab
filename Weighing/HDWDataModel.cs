/*
 * Holds one record of plate, lane, time, size, weight, speed, axle and image or video fields, all
 * as auto-properties with no logic.
 */
namespace Weighing
{
    public class HDWDataModel
    {
        /// <summary>
        /// The s names are strings and the n names are ints. An unset int reads as 0, which looks
        /// the same as a measured zero.
        /// </summary>
        public string sDetectCode { get; set; }
        /// <summary>
        /// Times stay text, and nothing here parses sDateTime or compares it with sExitTime.
        /// </summary>
        public string sDateTime { get; set; }
        public string sSiteCode { get; set; }
        public string sPlateName { get; set; }
        public int nPlateColor { get; set; }
        public string sHeadImage { get; set; }
        public string sTailImage { get; set; }
        public string sBodyImage { get; set; }
        public string sSideImage { get; set; }
        public string sTBodyImage { get; set; }
        public string sPlateImage { get; set; }
        public string sVideoFile { get; set; }
        public int nTotalAxle { get; set; }
        /// <summary>
        /// Each measured total sits beside a limit field, but no comparison is made here.
        /// </summary>
        public int nTotalWeight { get; set; }
        public int nLimitWeight { get; set; }
        public int nTotalWidth { get; set; }
        public int nLimitWidth { get; set; }
        public int nTotalHeight { get; set; }
        public int nLimitHeight { get; set; }
        public int nTotalLength { get; set; }
        public int nLimitLength { get; set; }
        public int nTotalSpeed { get; set; }
        public int nDetectLane { get; set; }
        public int nActualLane { get; set; }
        public string sLaneName { get; set; }
        public int nEnterChannel { get; set; }
        public int nCrossLane { get; set; }
        public int nDirection { get; set; }
        public int nEnterAspect { get; set; }
        public string sExitTime { get; set; }
        /// <summary>
        /// Per-axle values are text while nTotalAxle is an int, and nothing keeps them consistent.
        /// </summary>
        public string sAxleWeight { get; set; }
        public string sWheelbase { get; set; }
        public string sAxleSpeed { get; set; }
        public int nActualWeight { get; set; }
        public string sHighCode { get; set; }
        public string sExactCode { get; set; }
        public int nSiteType { get; set; }
        public string sUploadCode { get; set; }
        /// <summary>
        /// The seven Base64 fields pair with the seven image and video fields above, and nothing
        /// here keeps a pair in step.
        /// </summary>
        public string sBase64HeadData { get; set; }
        public string sBase64TailData { get; set; }
        public string sBase64BodyData { get; set; }
        public string sBase64SideData { get; set; }
        public string sBase64TBodyData { get; set; }
        public string sBase64PlateData { get; set; }
        public string sBase64VideoData { get; set; }
    }
}
