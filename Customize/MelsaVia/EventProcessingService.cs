/*
 * Handles AI event POST bodies: parses each with EventParser, finds the matching
 * WeighingTransaction in TransactionRegistry, stores the raw body through StorageService and may
 * hand the transaction to LesClient on a background task. HandleRawEvent runs a fixed sequence of
 * checks (no match, history notification, already submitted, missing data, lost claim) and stops
 * at the first that applies. Only a true return from MarkLesSubmitted starts SubmitToLes. RetryLes
 * reuses SubmitToLes for a manual resubmission after PrepareLesRetry. SubmitToLes records its
 * outcome, including exceptions, on the transaction through UpdateLesResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Weighing;

namespace Customize.MelsaVia
{
    /// <summary>
    /// Processing pipeline for AI event messages.
    ///
    /// 1. Parse the POST body.
    /// 2. Locate the original transaction: triggerId first, then tagId.
    /// 3. Save the raw message and write Customize diagnostics.
    /// 4. Claim the transaction for LES, then submit asynchronously.
    /// </summary>
    public class EventProcessingService
    {
        private readonly EventParser _parser;
        private readonly TransactionRegistry _registry;
        private readonly StorageService _storage;
        private readonly LesClient _lesClient;

        public EventProcessingService(EventParser eventParser, TransactionRegistry registry,
            StorageService storageService, LesClient lesClient)
        {
            _parser = eventParser;
            _registry = registry;
            _storage = storageService;
            _lesClient = lesClient;
        }

        /// <summary>
        /// Handle a raw AI event POST body.
        /// Does not throw when the registry has no match; returns the parsed event.
        /// </summary>
        public ParsedEvent HandleRawEvent(string rawBody)
        {
            // An empty body throws, while a parse failure returns null and a missing transaction
            // returns the parsed event, so callers must tell three outcomes apart.
            if (string.IsNullOrWhiteSpace(rawBody))
                throw new ArgumentException("empty body");

            ParsedEvent parsed;
            try { parsed = _parser.Parse(rawBody); }
            catch (Exception ex)
            {
                // Unparseable bodies are still saved, with null keys, so the raw message is kept.
                _storage.SaveRawEvent(null, null, null, rawBody, false);
                LogHelper.Error("AI event parse failed: " + ex.Message);
                return null;
            }

            // The triggerId lookup comes first; tagId is tried only when it finds nothing.
            var transaction = _registry.FindByTriggerId(parsed.TriggerId);
            if (transaction == null)
                transaction = _registry.FindByTagId(parsed.TagId);

            if (transaction == null)
            {
                // Unmatched events are saved with their triggerId, and the parsed event is
                // returned instead of null.
                _storage.SaveRawEvent(null, null, parsed.TriggerId, rawBody, false);
                LogHelper.Error("AI event no matching transaction"
                    + " triggerId " + parsed.TriggerId + " tagId " + parsed.TagId
                    + " (event arrived before original Weighing registration, or tagId missing)");
                return parsed;
            }

            // MarkEventReceived runs before the history, duplicate and validity checks, so it sees
            // every matched event, including ones skipped later; its negated result is passed to
            // SaveRawEvent.
            bool firstEvent = transaction.MarkEventReceived(parsed);
            _storage.SaveRawEvent(transaction.OrderNum, transaction.WeightFlag, parsed.TriggerId, rawBody, !firstEvent);

            LogHelper.Customize("AI event matched"
                + " orderNum " + transaction.OrderNum + " weightFlag " + transaction.WeightFlag
                + " triggerId " + parsed.TriggerId + " tagId " + parsed.TagId
                + " checkTime " + parsed.CheckTime + " personCount " + parsed.PersonCount
                + " confidence " + parsed.Confidence + " firstEvent " + (!firstEvent));

            // Events with NotificationType 1 are marked as history and never reach LES, even when
            // LES was not yet submitted.
            if(parsed.NotificationType!=null && parsed.NotificationType == 1)
            {//历史 Event
                transaction.MarkHistoryNotification("NotificationType 1");
                LogHelper.Customize("AI history Event, skip LES"
                    + " orderNum " + transaction.OrderNum + " weightFlag " + transaction.WeightFlag);
                return parsed;
            }

            // The claim that counts is MarkLesSubmitted below; this check alone does not stop two
            // threads reaching that point.
            if (transaction.LesSubmitted)
            {
                LogHelper.Customize("LES already submitted, skip duplicate event"
                    + " orderNum " + transaction.OrderNum + " weightFlag " + transaction.WeightFlag);
                return parsed;
            }
            // A missing PersonCount or empty CheckTime marks the event invalid without claiming,
            // so a later valid event for the same transaction can still submit.
            if (parsed.PersonCount == null || string.IsNullOrEmpty( parsed.CheckTime ))
            {
                transaction.MarkInvalidEvent("PersonCount or CheckTime missing");
                LogHelper.Error("AI event invalid, skip LES"
                    + " orderNum " + transaction.OrderNum + " weightFlag " + transaction.WeightFlag);
                return parsed;
            }
            // Only a true return continues; on false the event is logged and dropped.
            if (!transaction.MarkLesSubmitted())
            {
                LogHelper.Customize("LES another thread already claimed, skip"
                    + " orderNum " + transaction.OrderNum + " weightFlag " + transaction.WeightFlag);
                return parsed;
            }

            // async — don't block the response on the LES submission
            System.Threading.Tasks.Task.Factory.StartNew(() => SubmitToLes(transaction));
            return parsed;
        }

        /// <summary>
        /// 用 orderNum + weightFlag 定位原交易并重提 LES。
        /// </summary>
        public bool RetryLes(string orderNum, int weightFlag)
        {
            // A blank orderNum, an unknown transaction or a refused PrepareLesRetry all return
            // false without logging.
            if (string.IsNullOrWhiteSpace(orderNum))
                return false;

            var transaction = _registry.FindByOrderNumAndWeightFlag(orderNum, weightFlag);
            if (transaction == null)
            {
                return false;
            }

            if (!transaction.PrepareLesRetry())
                return false;

            // True means the task was started, not that LES accepted it; the LES outcome reaches
            // the transaction later through UpdateLesResult. The catch covers only a failure to
            // start the task.
            try
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => SubmitToLes(transaction));
                LogHelper.Customize("LES manual retry submitted orderNum " + orderNum + " weightFlag " + weightFlag);
                return true;
            }
            catch (Exception ex)
            {
                transaction.UpdateLesResult(LesCheckResult.Fail(ex.Message, string.Empty));
                LogHelper.Error("LES manual retry submit failed orderNum " + orderNum
                    + " weightFlag " + weightFlag + " ex " + ex);
                return false;
            }
        }

        /// <summary>Assemble the LES check payload and submit it.</summary>
        private void SubmitToLes(WeighingTransaction transaction)
        {
            try
            {
                var formData = new Dictionary<string, object>();
                formData["orderNum"]  = transaction.OrderNum;
                formData["weightFlag"] = transaction.WeightFlag;
                formData["carNum"]    = transaction.CarNum;
                formData["driver"]    = transaction.Driver;
                formData["checkTime"]  = transaction.CheckTime;
                formData["personCount"]= transaction.PersonCount;
                // Confidence is formatted with the invariant culture, so 0.85 is sent as "0.85"
                // whatever the machine locale; a null confidence stays null.
                formData["confidence"] = transaction.Confidence == null ? null : transaction.Confidence.Value.ToString(CultureInfo.InvariantCulture);

                // Images go to Submit separately from the form fields.
                var result = _lesClient.Submit(formData, transaction.ImageInfoList);
                // The result is stored on the transaction whether it reports success, skip or
                // failure.
                transaction.UpdateLesResult(result);

                LogHelper.Customize("LES result"
                    + " orderNum " + transaction.OrderNum + " weightFlag " + transaction.WeightFlag
                    + " code " + result.Success + " skipped " + result.Skipped
                    + " msg " + (string.IsNullOrWhiteSpace(result.Error) ? result.Msg : result.Error));
            }
            catch (Exception ex)
            {
                // Any exception, including one from Submit, is stored as a Fail result, so the
                // claimed transaction receives a failure result instead of none.
                transaction.UpdateLesResult(LesCheckResult.Fail(ex.Message, string.Empty));
                LogHelper.Error("LES exception"
                    + " orderNum " + transaction.OrderNum + " weightFlag " + transaction.WeightFlag
                    + " ex " + ex);
            }
        }
    }
}
