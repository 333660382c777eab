/*
 * Holds the values pulled from one camera event: trigger and tag ids, check time, person count,
 * confidence, images, image number, notification type and raw text. Every property has a private
 * setter and is set only in the constructor, so an instance does not change after it is built. The
 * numeric fields are nullable so that missing values stay null instead of zero, and ImageInfoList
 * stays an untyped object.
 */
namespace Customize.MelsaVia
{
    public class ParsedEvent
    {
        public ParsedEvent(
            long? triggerId,
            string tagId,
            string checkTime,
            int? personCount,
            int? confidence,
            object imageInfoList,
            int? imageNum,
            int? notificationType,
            string rawJson)
        {
            TriggerId = triggerId;
            TagId = tagId;
            CheckTime = checkTime;
            PersonCount = personCount;
            Confidence = confidence;
            ImageInfoList = imageInfoList;
            ImageNum = imageNum;
            NotificationType = notificationType;
            RawJson = rawJson;
        }

        public long? TriggerId { get; private set; }
        public string TagId { get; private set; }
        public string CheckTime { get; private set; }
        public int? PersonCount { get; private set; }
        public int? Confidence { get; private set; }
        public object ImageInfoList { get; private set; }
        public int? ImageNum { get; private set; }
        public int? NotificationType { get; private set; }
        public string RawJson { get; private set; }
    }
}
