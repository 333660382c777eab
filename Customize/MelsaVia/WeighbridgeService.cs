/*
 * Coordinates a weighbridge's camera check and its release signals. BeforeSaving validates a
 * request, installs a fresh release state for a second weighing, and then fires the camera
 * trigger. Camera callbacks and manual Release calls complete that state, and WaitForRelease
 * blocks on it until it completes or times out. Car-pass notices take a separate path: they are
 * validated, saved as JSON files, and then signal per-car-number waiters through Monitor. Both
 * waiter dictionaries are shared across threads, and entries older than 30 minutes are pruned on
 * each lookup.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Weighing;

namespace Customize.MelsaVia
{
    public class WeighbridgeService
    {
        /// <summary>
        /// Used as the timeout for both release waits and car-pass waits whenever a caller passes
        /// zero or a negative value, and by the WaitForRelease overloads that take no timeout.
        /// </summary>
        public const int DefaultReleaseTimeoutMs = 30000;

        /// <summary>
        /// Keyed by WeighingTransaction.BuildKey, for example "A1:2". An entry is created by
        /// whichever runs first among BeforeSaving, the camera callback, Release and
        /// WaitForRelease. It is removed after a successful wait or once it is 30 minutes old.
        /// </summary>
        private readonly ConcurrentDictionary<string, WaitForReleaseState> _releaseWaiters = new ConcurrentDictionary<string, WaitForReleaseState>();
        /// <summary>
        /// Keyed by the normalized car number. An entry lives until ResetCarRelease removes it or
        /// the 30-minute expiry drops it.
        /// </summary>
        private readonly ConcurrentDictionary<string, CarPassWaitState> _carPassWaiters = new ConcurrentDictionary<string, CarPassWaitState>();
        private readonly TriggerService _triggerService;
        private readonly EventProcessingService _processingService;
        private readonly TransactionRegistry _registry;

        public WeighbridgeService(TriggerService triggerService, EventProcessingService processingService, TransactionRegistry registry)
        {
            _triggerService = triggerService;
            _processingService = processingService;
            _registry = registry;
            // Until a caller sets IsFirst to false, the parameterless BeforeSaving sends flag 1
            // and the parameterless WaitForRelease returns at once.
            IsFirst = true;
        }

        /// <summary>
        /// These properties feed only the parameterless BeforeSaving and WaitForRelease. Because
        /// they live on the instance, those overloads describe one weighing at a time per instance.
        /// </summary>
        public bool IsFirst { get; set; }
        public string OrderNum { get; set; }
        public string CarNum { get; set; }
        public string Driver { get; set; }
        public string ChannelId { get; set; }

        /// <summary>
        /// The first weighing sends flag 1 and every later one sends 2, so IsFirst must be set
        /// before calling.
        /// </summary>
        public TriggerResponse BeforeSaving()
        {
            // Example: with IsFirst false and OrderNum "A1", the request carries flag 2 and takes
            // the second-weighing path below.
            var request = new TriggerRequest
            {
                OrderNum = OrderNum,
                WeightFlag = IsFirst ? 1 : 2,
                CarNum = CarNum,
                Driver = Driver,
                ChannelId = ChannelId
            };
            return BeforeSaving(request);
        }

        public TriggerResponse BeforeSaving(TriggerRequest request)
        {
            // Each check throws ArgumentException before anything else runs, so an invalid request
            // never creates release state or fires the trigger.
            if (request == null || string.IsNullOrWhiteSpace(request.OrderNum))
            {
                throw new ArgumentException("OrderNum 为必填");
            }

            if (!request.WeightFlag.HasValue)
            {
                throw new ArgumentException("WeightFlag 为必填");
            }

            if (request.WeightFlag.Value != 1 && request.WeightFlag.Value != 2)
            {
                throw new ArgumentException("WeightFlag 必须为 1 或 2");
            }

            // A fresh release state replaces any earlier one before the trigger, so a completion
            // left from a previous second weighing cannot release this one.
            if (request.WeightFlag.Value == 2)
            {
                PrepareSecondWeighRelease(request.OrderNum, request.WeightFlag.Value);
            }

            // The trigger fires only after the release state has been replaced, so a camera event
            // for this trigger completes the new state.
            var response = _triggerService.Trigger(request);
            LogHelper.Customize("称重校验触发 orderNum=" + request.OrderNum
                                      + " weightFlag=" + request.WeightFlag.Value
                                      + " triggerId=" + response.TriggerId
                                      + " tagId=" + response.TagId
                                      + " accepted=" + response.CameraAccepted);
            return response;
        }

        public ParsedEvent HandleEventCallback(string rawJson)
        {
            // A null result from the processing service ends the callback with null, and no
            // release is signalled.
            var evt = _processingService.HandleRawEvent(rawJson);
            if (evt == null)
            {
                return null;
            }

            // The trigger id is tried first and the tag id is the fallback, so an event whose
            // trigger id matches no transaction can still be matched by its tag.
            var tx = _registry.FindByTriggerId(evt.TriggerId) ?? _registry.FindByTagId(evt.TagId);
            // Events for a first weighing, or events that match no transaction, are only returned.
            if (tx != null && tx.WeightFlag == 2)
            {
                // Completes the release state (creating it if missing), so a waiter on this
                // second weighing is released, as by Release.
                GetReleaseState(tx.OrderNum, tx.WeightFlag).Completion.TrySetResult(true);
                LogHelper.Customize("相机事件已匹配第二次称重释放条件，已通知称重放行 orderNum=" + tx.OrderNum);
            }

            return evt;
        }

        public bool Release(string orderNum, int? weightFlag, string message)
        {
            // The blank check comes before the flag check, so a blank order number throws even
            // when the flag would have made this return false.
            if (string.IsNullOrWhiteSpace(orderNum))
            {
                throw new ArgumentException("OrderNum 为必填");
            }

            // A missing flag counts as the second weighing; only flag 2 has a release to signal.
            var flag = weightFlag.HasValue ? weightFlag.Value : 2;
            if (flag != 2)
            {
                LogHelper.Error("只有第二次称重需要相机匹配放行 weightFlag=" + flag + " orderNum=" + orderNum);
                return false;
            }

            // The message is stored before completion so that a waiter woken by TrySetResult finds
            // it when it logs. A repeated release still overwrites the message.
            var state = GetReleaseState(orderNum, flag);
            state.Message = message;
            // TrySetResult returns false when the state was already completed. The call still
            // returns true, so a repeated release is not reported as an error.
            var completed = state.Completion.TrySetResult(true);
            LogHelper.Customize("恒远手动放行通知 orderNum=" + orderNum
                                  + " weightFlag=" + flag
                                  + " message=" + (message ?? string.Empty)
                                  + " completed=" + (!completed));
            return true;
        }

        /// <summary>
        /// Validates a pass notice and persists it, but does not wake any waiter; HandleCarPass
        /// adds that signal. For example, passFlag 2 or a null lane throws ArgumentException.
        /// </summary>
        public void ReportPass(string carNumber, int? lane, int? passFlag, string requestTime)
        {
            if (string.IsNullOrWhiteSpace(carNumber))
            {
                throw new ArgumentException("CarNumber 为必填");
            }

            if (!lane.HasValue)
            {
                throw new ArgumentException("Lane 为必填");
            }

            if (!passFlag.HasValue)
            {
                throw new ArgumentException("PassFlag 为必填");
            }

            if (passFlag.Value != 0 && passFlag.Value != 1)
            {
                throw new ArgumentException("PassFlag 只能为 1 或 0");
            }

            if (string.IsNullOrWhiteSpace(requestTime))
            {
                throw new ArgumentException("RequestTime 为必填");
            }

            // The exact 17-digit form is required, for example 20240131235959123; other layouts
            // are rejected.
            if (!DateTime.TryParseExact(requestTime, "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedTime))
            {
                throw new ArgumentException("RequestTime 格式必须为 yyyyMMddHHmmssfff");
            }

            // Formatting the parsed value with the same pattern gives the 17-digit string that is
            // then logged and saved.
            var normalizedRequestTime = parsedTime.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            LogHelper.Customize("过车数据通知 carNumber=" + carNumber
                                  + " lane=" + lane.Value
                                  + " passFlag=" + passFlag.Value
                                  + " requestTime=" + normalizedRequestTime);

            SaveReceivedInfo(carNumber, lane.Value, passFlag.Value, normalizedRequestTime);
        }

        /// <summary>
        /// Failures are only logged, so a pass notice still counts as handled when its file cannot
        /// be written.
        /// </summary>
        private void SaveReceivedInfo(string carNumber, int lane, int passFlag, string requestTime)
        {
            try
            {
                // Files are grouped in one subfolder per local date of receipt, taken from
                // DateTime.Now rather than from RequestTime.
                var dir = Path.Combine(MelsaVia.Instance.StorageDir, "过车信息", DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                Directory.CreateDirectory(dir);
                var payload = new Dictionary<string, object>
                {
                    ["carNumber"] = carNumber,
                    ["lane"] = lane,
                    ["passFlag"] = passFlag,
                    ["requestTime"] = requestTime,
                    ["receivedAt"] = TimeUtils.NowCheckTime()
                };
                // A random eight-character suffix keeps two notices in the same second from
                // overwriting each other.
                var file = Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".json");
                // UTF8Encoding(false) writes the JSON without a byte-order mark.
                File.WriteAllText(file, JsonHelper.Serialize(payload), new UTF8Encoding(false));
                LogHelper.Customize("过车信息已保存 file=" + Path.GetFullPath(file));
            }
            catch (Exception ex)
            {
                LogHelper.Error("保存过车信息失败 " + ex);
            }
        }

        /// <summary>
        /// Validation and saving happen first through ReportPass, so a rejected notice throws
        /// before any waiter state is created or changed.
        /// </summary>
        public void HandleCarPass(string carNumber, int lane, int passFlag, string requestTime)
        {
            ReportPass(carNumber, lane, passFlag, requestTime);

            // The state is keyed by the trimmed, upper-cased car number, so " ab1 " and "AB1"
            // share one waiter.
            var state = GetCarPassState(carNumber);
            lock (state.Sync)
            {
                state.Done = true;
                // A new notice clears Consumed; Done stays set, so later waits return at once
                // until ResetCarRelease removes the state.
                state.Consumed = false;
                state.PassFlag = passFlag;
                // Flag 1 and flag 0 store different messages; CarPassResult.From later receives
                // both the flag and the message.
                state.Message = passFlag == 1 ? "过车放行" : "过车未知";
                // Wakes every thread blocked in WaitForCarPassResult on this car number. Each
                // woken thread rechecks Done under the lock.
                System.Threading.Monitor.PulseAll(state.Sync);
            }

            LogHelper.Customize("过车放行通知 carNumber=" + carNumber
                                  + " passFlag=" + passFlag);
        }

        public bool WaitForReleaseByCarNumber(string carNumber, int timeoutMs)
        {
            // Reduces the full car-pass result to its Released flag.
            return WaitForCarPassResult(carNumber, timeoutMs).Released;
        }

        public CarPassResult WaitForCarPassResult(string carNumber, int timeoutMs)
        {
            if (string.IsNullOrWhiteSpace(carNumber))
            {
                throw new ArgumentException("CarNumber 为必填");
            }

            // Zero or a negative timeout means the 30-second default.
            if (timeoutMs <= 0)
            {
                timeoutMs = DefaultReleaseTimeoutMs;
            }

            // GetCarPassState creates the state when it is missing, so a wait may begin before any
            // notice arrives; the notice then finds and pulses this same instance.
            var state = GetCarPassState(carNumber);
            // The deadline is fixed once, so a spurious or early wake-up only waits the time that
            // is left, not the full timeout again.
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (state.Sync)
            {
                // If a notice already set Done, the loop is skipped and the stored result is
                // returned without waiting. Consumed is not checked here.
                while (!state.Done)
                {
                    // The cast truncates, so under 1 ms remaining counts as timed out.
                    var remainingMs = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                    if (remainingMs <= 0)
                    {
                        LogHelper.Error("等待过车通知超时 carNumber=" + carNumber + " timeoutMs=" + timeoutMs);
                        return CarPassResult.Timeout();
                    }

                    // Monitor.Wait releases the lock while blocked, which lets HandleCarPass take
                    // it, set Done and pulse.
                    System.Threading.Monitor.Wait(state.Sync, remainingMs);
                }

                // The result is built while the lock is still held, so PassFlag and Message come
                // from the same notice that set Done.
                var result = CarPassResult.From(state.PassFlag, state.Message);
                LogHelper.Customize("过车放行等待完成 carNumber=" + carNumber
                                      + " passFlag=" + state.PassFlag
                                      + " released=" + result.Released);
                return result;
            }
        }

        public void ConsumeCarPassResult(string carNumber)
        {
            if (string.IsNullOrWhiteSpace(carNumber))
            {
                return;
            }

            CarPassWaitState state;
            // Looks up the state without creating one, so calling this for an unknown car number
            // has no effect.
            if (!_carPassWaiters.TryGetValue(NormalizeCarNumber(carNumber), out state))
            {
                return;
            }

            lock (state.Sync)
            {
                state.Consumed = true;
            }
        }

        public bool HasCameraEvent(string orderNum, int weightFlag)
        {
            if (string.IsNullOrWhiteSpace(orderNum))
            {
                return false;
            }

            // A blank order number or an unknown transaction both give false.
            var tx = _registry.FindByOrderNumAndWeightFlag(orderNum, weightFlag);
            return tx != null && tx.EventReceived;
        }

        public void ResetTransaction(string orderNum, int weightFlag)
        {
            if (string.IsNullOrWhiteSpace(orderNum))
            {
                return;
            }

            // Only event and LES fields are cleared. The trigger id, tag id and attempt stay, and
            // the release and car-pass states are left untouched.
            var tx = _registry.FindByOrderNumAndWeightFlag(orderNum, weightFlag);
            if (tx == null)
            {
                return;
            }

            tx.ResetForNewCycle();
            LogHelper.Customize("状态重置 orderNum=" + orderNum + " weightFlag=" + weightFlag);
        }

        public TransactionStatus GetTransactionStatus(string orderNum, int weightFlag)
        {
            // When the order number is blank or no transaction is found, the status is returned
            // with its defaults, so Exists keeps its initial value.
            var result = new TransactionStatus();
            if (string.IsNullOrWhiteSpace(orderNum))
            {
                return result;
            }

            var tx = _registry.FindByOrderNumAndWeightFlag(orderNum, weightFlag);
            if (tx == null)
            {
                return result;
            }

            result.Exists = true;
            // Each property takes the transaction's lock separately, so the copied fields may come
            // from different moments. Snapshot reads all fields under one lock.
            result.Attempt = tx.Attempt;
            result.EventReceived = tx.EventReceived;
            result.LesStatus = tx.LesStatus;
            result.LesMessage = tx.LesMessage;
            result.CameraFailed = tx.CameraFailed;
            result.CameraFailReason = tx.CameraFailReason;
            return result;
        }

        public bool RetryLes(string orderNum, int weightFlag)
        {
            return _processingService.RetryLes(orderNum, weightFlag);
        }

        public void ResetCarRelease(string carNumber)
        {
            if (string.IsNullOrWhiteSpace(carNumber))
            {
                return;
            }

            var key = NormalizeCarNumber(carNumber);
            CarPassWaitState removed;
            // A thread already waiting keeps the removed instance and is not woken. A later notice
            // or wait creates a new state.
            if (_carPassWaiters.TryRemove(key, out removed))
            {
                LogHelper.Customize("过车放行状态已重置 carNumber=" + carNumber);
            }
        }

        private CarPassWaitState GetCarPassState(string carNumber)
        {
            // Every lookup first scans the whole dictionary, so the cost of a lookup grows with
            // the number of car numbers held.
            CleanupExpiredCarPassStates();

            var key = NormalizeCarNumber(carNumber);
            CarPassWaitState existing;
            if (_carPassWaiters.TryGetValue(key, out existing))
            {
                return existing;
            }

            var created = new CarPassWaitState();
            // GetOrAdd resolves a race between two callers, so both get the same instance and the
            // one created here may be discarded.
            return _carPassWaiters.GetOrAdd(key, created);
        }

        private void CleanupExpiredCarPassStates()
        {
            // States older than 30 minutes from creation are dropped on each lookup, even while a
            // waiter still holds one.
            var expireBefore = DateTime.UtcNow.AddMinutes(-30);
            foreach (var item in _carPassWaiters)
            {
                if (item.Value.CreatedAt < expireBefore)
                {
                    CarPassWaitState removed;
                    _carPassWaiters.TryRemove(item.Key, out removed);
                }
            }
        }

        private static string NormalizeCarNumber(string carNumber)
        {
            // Null becomes an empty string; the public callers reject blank input before they get
            // here.
            return carNumber == null ? string.Empty : carNumber.Trim().ToUpperInvariant();
        }

        public bool WaitForRelease()
        {
            return WaitForRelease(DefaultReleaseTimeoutMs);
        }

        public bool WaitForRelease(int timeoutMs)
        {
            // The first weighing never waits for release.
            if (IsFirst)
            {
                return true;
            }

            // Uses the instance OrderNum with flag 2, matching what the parameterless BeforeSaving
            // sent when IsFirst was false.
            return WaitForRelease(OrderNum, 2, timeoutMs);
        }

        public bool WaitForRelease(string orderNum, int weightFlag)
        {
            return WaitForRelease(orderNum, weightFlag, DefaultReleaseTimeoutMs);
        }

        public bool WaitForRelease(string orderNum, int weightFlag, int timeoutMs)
        {
            if (string.IsNullOrWhiteSpace(orderNum))
            {
                throw new ArgumentException("OrderNum 为必填");
            }

            // Any flag other than 2 returns true at once, without creating state or checking the
            // timeout.
            if (weightFlag != 2)
            {
                return true;
            }

            if (timeoutMs <= 0)
            {
                timeoutMs = DefaultReleaseTimeoutMs;
            }

            var state = GetReleaseState(orderNum, weightFlag);
            // Blocks the calling thread until Release completes the state or the timeout passes.
            var released = state.Completion.Task.Wait(timeoutMs);
            if (released)
            {
                LogHelper.Customize("第二次称重已收到放行条件 orderNum=" + orderNum + " weightFlag=" + weightFlag + " message=" + (state.Message ?? string.Empty));
                // Removed only on success, so after a timeout the same state can still be released
                // and picked up by a later wait.
                RemoveReleaseState(orderNum, weightFlag);
            }
            else
            {
                LogHelper.Error("第二次称重等待放行超时 orderNum=" + orderNum + " weightFlag=" + weightFlag + " timeoutMs=" + timeoutMs);
            }

            return released;
        }

        private WaitForReleaseState GetReleaseState(string orderNum, int weightFlag)
        {
            // Creating the state on lookup lets a release arrive before the wait: the later wait
            // finds an already completed task and returns true at once.
            CleanupExpiredReleaseStates();

            var key = WeighingTransaction.BuildKey(orderNum, weightFlag);
            WaitForReleaseState existing;
            if (_releaseWaiters.TryGetValue(key, out existing))
            {
                return existing;
            }

            var created = new WaitForReleaseState();
            return _releaseWaiters.GetOrAdd(key, created);
        }

        private void PrepareSecondWeighRelease(string orderNum, int weightFlag)
        {
            var key = WeighingTransaction.BuildKey(orderNum, weightFlag);
            WaitForReleaseState existing;
            // An existing state that is already completed is only logged here; the overwrite below
            // happens either way.
            if (_releaseWaiters.TryGetValue(key, out existing) && existing.Completion.Task.IsCompleted)
            {
                LogHelper.Error("清理过期第二次称重放行状态 orderNum=" + orderNum);
            }

            // Plain overwrite: a thread already waiting on the old state is not woken by a release
            // of the new one.
            _releaseWaiters[key] = new WaitForReleaseState();
        }

        private void RemoveReleaseState(string orderNum, int weightFlag)
        {
            var key = WeighingTransaction.BuildKey(orderNum, weightFlag);
            WaitForReleaseState removed;
            // Only the entry under this key is removed. If BeforeSaving has already replaced it,
            // that newer state is the one removed.
            _releaseWaiters.TryRemove(key, out removed);
        }

        private void CleanupExpiredReleaseStates()
        {
            // Uses the same 30-minute rule as the car-pass cleanup, measured from each state's
            // CreatedAt.
            var expireBefore = DateTime.UtcNow.AddMinutes(-30);
            foreach (var item in _releaseWaiters)
            {
                if (item.Value.CreatedAt < expireBefore)
                {
                    WaitForReleaseState removed;
                    _releaseWaiters.TryRemove(item.Key, out removed);
                }
            }
        }

        /// <summary>
        /// Completion can complete only once, CreatedAt drives the expiry, and Message holds the
        /// text of the latest Release.
        /// </summary>
        private sealed class WaitForReleaseState
        {
            public readonly TaskCompletionSource<bool> Completion = new TaskCompletionSource<bool>();
            public readonly DateTime CreatedAt = DateTime.UtcNow;
            public string Message;
        }

        /// <summary>
        /// Done, Consumed, PassFlag and Message are read and written under Sync.
        /// </summary>
        private sealed class CarPassWaitState
        {
            public readonly object Sync = new object();
            public readonly DateTime CreatedAt = DateTime.UtcNow;
            public bool Done;
            public bool Consumed;
            public int PassFlag;
            public string Message;
        }
    }
}
