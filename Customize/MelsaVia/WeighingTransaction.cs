/*
 * Tracks one weighing through its cycle: the camera trigger, the camera event or camera failure,
 * and the LES submission with its result. Each mutator updates fields and the update time together
 * under a lock. The Mark and Prepare methods return false when an earlier state change has already
 * settled the outcome, which lets concurrent callers tell which of them went first.
 * ResetForNewCycle and first-attempt trigger updates clear the cycle fields, and Snapshot copies
 * everything into a dictionary under a single lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Customize.MelsaVia
{
    /// <summary>
    /// State of one weighing, keyed by order number and weight flag. All mutable fields are guarded
    /// by _sync.
    /// </summary>
    public class WeighingTransaction
    {
        private readonly object _sync = new object();
        private readonly string _key;
        private readonly string _orderNum;
        private readonly int _weightFlag;
        private readonly string _carNum;
        private readonly string _driver;
        private readonly DateTime _createdAtUtc = DateTime.UtcNow;

        /// <summary>
        /// Everything from here down changes after construction. The fields above are fixed when
        /// the weighing is created.
        /// </summary>
        private long _triggerId;
        private string _tagId;
        private int _attempt;
        private bool _eventReceived;
        private bool _lesSubmitted;
        /// <summary>
        /// The values used in this class are waiting, submitted, notification_received,
        /// invalid_event, success and failed_retryable.
        /// </summary>
        private string _lesStatus = "waiting";
        private string _lesMessage = string.Empty;
        private string _checkTime;
        private int? _personCount;
        private int? _confidence;
        private object _imageInfoList;
        private string _rawEvent;
        private bool _cameraFailed;
        private string _cameraFailReason = string.Empty;

        /// <summary>
        /// Every mutating method refreshes this value. The creation time never changes after
        /// construction.
        /// </summary>
        private DateTime _updatedAtUtc = DateTime.UtcNow;

        public WeighingTransaction(string orderNum, int weightFlag, string carNum, string driver)
        {
            // The key is built once from the constructor arguments, so it always matches OrderNum
            // and WeightFlag.
            _key = BuildKey(orderNum, weightFlag);
            _orderNum = orderNum;
            _weightFlag = weightFlag;
            _carNum = carNum;
            _driver = driver;
        }

        /// <summary>
        /// Example: order "A1" with flag 2 gives "A1:2".
        /// </summary>
        public static string BuildKey(string orderNum, int weightFlag)
        {
            return orderNum + ":" + weightFlag.ToString(CultureInfo.InvariantCulture);
        }

        public string Key { get { return _key; } }
        public string OrderNum { get { return _orderNum; } }
        public int WeightFlag { get { return _weightFlag; } }
        public string CarNum { get { return _carNum; } }
        public string Driver { get { return _driver; } }

        /// <summary>
        /// Each getter takes the lock on its own. Reading several properties one after another can
        /// therefore mix values from different updates.
        /// </summary>
        public long TriggerId { get { lock (_sync) { return _triggerId; } } }
        public string TagId { get { lock (_sync) { return _tagId; } } }
        public int Attempt { get { lock (_sync) { return _attempt; } } }
        public bool EventReceived { get { lock (_sync) { return _eventReceived; } } }
        public bool LesSubmitted { get { lock (_sync) { return _lesSubmitted; } } }
        public string LesStatus { get { lock (_sync) { return _lesStatus; } } }
        public string LesMessage { get { lock (_sync) { return _lesMessage; } } }
        public bool CameraFailed { get { lock (_sync) { return _cameraFailed; } } }
        public string CameraFailReason { get { lock (_sync) { return _cameraFailReason; } } }

        public string CheckTime { get { lock (_sync) { return _checkTime; } } }
        public int? PersonCount { get { lock (_sync) { return _personCount; } } }
        public int? Confidence { get { lock (_sync) { return _confidence; } } }
        public object ImageInfoList { get { lock (_sync) { return _imageInfoList; } } }
        public string RawEvent { get { lock (_sync) { return _rawEvent; } } }

        /// <summary>
        /// Example: attempt 1 replaces the trigger id and tag and clears the event and LES fields,
        /// while attempt 2 replaces only the trigger id, tag and attempt.
        /// </summary>
        public void UpdateTrigger(long newTriggerId, string newTagId, int newAttempt)
        {
            lock (_sync)
            {
                _triggerId = newTriggerId;
                _tagId = newTagId;
                _attempt = newAttempt;
                // Only the first attempt clears event and result fields; a retry keeps any event
                // data already recorded.
                if (newAttempt <= 1)
                {
                    ResetEventFields();
                }

                _updatedAtUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// The trigger id, tag id and attempt survive, so a camera event for the current trigger
        /// can still be matched after the reset.
        /// </summary>
        public void ResetForNewCycle()
        {
            lock (_sync)
            {
                ResetEventFields();
                _updatedAtUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Callers must already hold _sync. Trigger fields, the key and the creation time are left
        /// as they are.
        /// </summary>
        private void ResetEventFields()
        {
            _eventReceived = false;
            _lesSubmitted = false;
            _lesStatus = "waiting";
            _lesMessage = string.Empty;
            _checkTime = null;
            _personCount = null;
            _confidence = null;
            _imageInfoList = null;
            _rawEvent = null;
            _cameraFailed = false;
            _cameraFailReason = string.Empty;
        }

        /// <summary>
        /// Event details are overwritten by every event, but only the first event returns true, so
        /// a caller can tell the first event from duplicates.
        /// </summary>
        public bool MarkEventReceived(ParsedEvent evt)
        {
            lock (_sync)
            {
                // These fields are written before the duplicate check, so a later duplicate event
                // replaces the stored check time, images and raw JSON.
                _checkTime = evt.CheckTime;
                _personCount = evt.PersonCount;
                _confidence = evt.Confidence;
                _imageInfoList = evt.ImageInfoList;
                _rawEvent = evt.RawJson;
                _updatedAtUtc = DateTime.UtcNow;

                if (_eventReceived)
                {
                    return false;
                }

                _eventReceived = true;
                return true;
            }
        }

        /// <summary>
        /// Repeated failures before any event keep returning true, and each one overwrites the
        /// reason; a null reason becomes an empty string.
        /// </summary>
        public bool MarkCameraFailed(string reason)
        {
            lock (_sync)
            {
                // Once an event has arrived the camera is never marked failed, even if a retry
                // timer fires afterwards.
                if (_eventReceived)
                {
                    return false;
                }

                _cameraFailed = true;
                _cameraFailReason = reason ?? string.Empty;
                _updatedAtUtc = DateTime.UtcNow;
                return true;
            }
        }

        /// <summary>
        /// Returns true only for the first caller, so one submission per cycle wins.
        /// </summary>
        public bool MarkLesSubmitted()
        {
            // This is the only path that sets the status to submitted without requiring a failed
            // status first.
            lock (_sync)
            {
                if (_lesSubmitted)
                {
                    return false;
                }

                _lesSubmitted = true;
                _lesStatus = "submitted";
                _updatedAtUtc = DateTime.UtcNow;
                return true;
            }
        }

        /// <summary>
        /// Records a notification reason. Once a submission has been made, the call is ignored and
        /// the LES status stays as it was.
        /// </summary>
        public void MarkHistoryNotification(string reason)
        {
            lock (_sync)
            {
                // A result from a submission already made is not overwritten by a notice or an
                // invalid event.
                if (_lesSubmitted)
                {
                    return;
                }

                _lesStatus = "notification_received";
                _lesMessage = reason ?? string.Empty;
                _updatedAtUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Only a retryable failure may be resubmitted. The status becomes submitted at once, so a
        /// second concurrent retry gets false.
        /// </summary>
        public bool PrepareLesRetry()
        {
            // Example: a status of success, or waiting, returns false and changes nothing. Only
            // failed_retryable moves to submitted, and it also clears the earlier message.
            lock (_sync)
            {
                if (!string.Equals(_lesStatus, "failed_retryable", StringComparison.Ordinal))
                {
                    return false;
                }

                _lesSubmitted = true;
                _lesStatus = "submitted";
                _lesMessage = string.Empty;
                _updatedAtUtc = DateTime.UtcNow;
                return true;
            }
        }

        /// <summary>
        /// Like MarkHistoryNotification, this only changes the status while nothing has been
        /// submitted yet.
        /// </summary>
        public void MarkInvalidEvent(string reason)
        {
            lock (_sync)
            {
                if (_lesSubmitted)
                {
                    return;
                }

                _lesStatus = "invalid_event";
                _lesMessage = reason ?? string.Empty;
                _updatedAtUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Unlike the other Mark methods, this one has no guard and always overwrites the status.
        /// Skipped is checked before Success, so a result with both flags set is recorded as
        /// notification_received.
        /// </summary>
        public void UpdateLesResult(LesCheckResult result)
        {
            lock (_sync)
            {
                if (result.Skipped)
                {
                    _lesStatus = "notification_received";
                }
                else if (result.Success)
                {
                    _lesStatus = "success";
                }
                else
                {
                    _lesStatus = "failed_retryable";
                }

                // Error text takes precedence; otherwise Msg is turned into a string.
                _lesMessage = string.IsNullOrWhiteSpace(result.Error)
                    ? Convert.ToString(result.Msg, CultureInfo.InvariantCulture)
                    : result.Error;
                _updatedAtUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Reading every field under one lock gives a consistent picture. The image list is reduced
        /// to a count, the raw event to a presence flag, and the timestamps are written in
        /// round-trip "O" format.
        /// </summary>
        public Dictionary<string, object> Snapshot()
        {
            lock (_sync)
            {
                return new Dictionary<string, object>
                {
                    ["key"] = _key,
                    ["orderNum"] = _orderNum,
                    ["weightFlag"] = _weightFlag,
                    ["carNum"] = _carNum,
                    ["driver"] = _driver,
                    ["triggerId"] = _triggerId,
                    ["tagId"] = _tagId,
                    ["attempt"] = _attempt,
                    ["eventReceived"] = _eventReceived,
                    ["lesSubmitted"] = _lesSubmitted,
                    ["lesStatus"] = _lesStatus,
                    ["lesMessage"] = _lesMessage,
                    ["cameraFailed"] = _cameraFailed,
                    ["cameraFailReason"] = _cameraFailReason,
                    ["checkTime"] = _checkTime,
                    ["personCount"] = _personCount,
                    ["confidence"] = _confidence,
                    ["imageInfoCount"] = CountItems(_imageInfoList),
                    ["hasRawEvent"] = !string.IsNullOrWhiteSpace(_rawEvent),
                    ["createdAtUtc"] = _createdAtUtc.ToString("O", CultureInfo.InvariantCulture),
                    ["updatedAtUtc"] = _updatedAtUtc.ToString("O", CultureInfo.InvariantCulture)
                };
            }
        }

        private static int CountItems(object imageInfoList)
        {
            if (imageInfoList == null)
            {
                return 0;
            }

            // An array gives its length; any other non-null value counts as one item.
            var list = imageInfoList as object[];
            // Only an object array reports its length. For example, three images in an object[]
            // count as 3, while a List holding three items counts as 1.
            if (list != null)
            {
                return list.Length;
            }

            return 1;
        }
    }
}
