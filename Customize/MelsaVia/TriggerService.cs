/*
 * Sends camera triggers for weighing transactions and retries them when no camera event arrives in
 * time. Trigger checks the request, gets a transaction from the registry and calls
 * SendAndRegister. SendAndRegister issues a fresh trigger id and tag, records them on the
 * transaction, then calls either the mock service or the real camera client depending on settings.
 * Every send arms a one-shot timer. When it fires, OnRetryTimer resends with the next attempt
 * number, unless an event has arrived, a newer trigger has replaced this one, or the attempt limit
 * is reached.
 */
using System;

namespace Customize.MelsaVia
{
    /// <summary>
    /// Outcome of one camera call, built only through the two factories, which turn a null body
    /// into an empty string.
    /// </summary>
    public class TriggerResult
    {
        public bool Accepted { get; private set; }
        public int StatusCode { get; private set; }
        public string Body { get; private set; }
        public string Error { get; private set; }

        public static TriggerResult Success(int statusCode, string body)
        {
            return new TriggerResult
            {
                Accepted = true,
                StatusCode = statusCode,
                Body = body ?? string.Empty,
                Error = null
            };
        }

        public static TriggerResult Failure(int statusCode, string body, string error)
        {
            return new TriggerResult
            {
                Accepted = false,
                StatusCode = statusCode,
                Body = body ?? string.Empty,
                Error = error
            };
        }
    }

    public class TriggerService
    {
        private readonly TransactionRegistry _registry;
        private readonly CameraClient _cameraClient;
        private readonly MockCameraService _mockCameraService;
        /// <summary>
        /// Settings come from a shared instance and are read at each use, so changes to mock mode,
        /// interval or attempt limit affect later sends and timers.
        /// </summary>
        private MelsaVia _settings = MelsaVia.Instance;

        public TriggerService(TransactionRegistry registry, CameraClient cameraClient, MockCameraService mockCameraService)
        {
            _registry = registry;
            _cameraClient = cameraClient;
            _mockCameraService = mockCameraService;
        }

        /// <summary>
        /// Shared by every instance. It starts from the current Unix seconds kept to 32 bits, so a
        /// new process does not restart ids at zero.
        /// </summary>
        private static long _seed = DateTimeOffset.UtcNow.ToUnixTimeSeconds() & 0xFFFFFFFFL;

        public TriggerResponse Trigger(TriggerRequest request)
        {
            if (request == null || string.IsNullOrWhiteSpace(request.OrderNum))
            {
                throw new ArgumentException("OrderNum 为必填");
            }

            if (!request.WeightFlag.HasValue)
            {
                throw new ArgumentException("WeightFlag 为必填");
            }

            // Each new call starts again at attempt 1, even when the registry hands back an
            // existing transaction.
            var tx = _registry.GetOrCreate(request);
            return SendAndRegister(tx, request.ChannelId, 1);
        }

        private TriggerResponse SendAndRegister(WeighingTransaction tx, string channelId, int attempt)
        {
            var triggerId = NextTriggerId();
            var tagId = BuildTagId(triggerId);
            // The trigger is registered before the camera is contacted, so the transaction already
            // holds the newest trigger id that pending timers compare against.
            _registry.RegisterTrigger(tx, triggerId, tagId, attempt);

            TriggerResult result;
            if (_settings.CameraMockEnabled)
            {
                _mockCameraService.Simulate(tx, triggerId, tagId);
                result = TriggerResult.Success(200, "mock");
            }
            else
            {
                result = _cameraClient.Trigger(channelId, triggerId, tagId);
            }

            Weighing.LogHelper.Customize("相机触发结果 orderNum=" + tx.OrderNum
                                        + " weightFlag=" + tx.WeightFlag
                                        + " triggerId=" + triggerId
                                        + " tagId=" + tagId
                                        + " attempt=" + attempt
                                        + " accepted=" + result.Accepted
                                        + " status=" + result.StatusCode);

            // A retry is armed whether or not the camera accepted. A rejected call is only resent
            // after the interval, not at once.
            ScheduleRetryIfNeeded(tx, channelId, attempt, triggerId);

            return new TriggerResponse
            {
                TriggerId = triggerId,
                OrderNum = tx.OrderNum,
                WeightFlag = tx.WeightFlag,
                Attempt = attempt,
                TagId = tagId,
                CameraAccepted = result.Accepted,
                CameraStatusCode = result.StatusCode,
                CameraMessage = result.Accepted ? string.Empty : (string.IsNullOrWhiteSpace(result.Error) ? result.Body : result.Error)
            };
        }

        /// <summary>
        /// 触发超时后重触发一次（间隔 CameraRetryIntervalMs）
        /// 重试期间若已有事件到达则取消
        /// </summary>
        private void ScheduleRetryIfNeeded(WeighingTransaction tx, string channelId, int attempt, long triggerId)
        {
            var intervalMs = _settings.CameraRetryIntervalMs;
            System.Threading.Timer timer = null;
            // Due time is the interval and the period is Infinite, so the callback runs once and
            // then disposes the timer through the captured local.
            timer = new System.Threading.Timer(_ =>
            {
                OnRetryTimer(tx, channelId, attempt, triggerId);
                if (timer != null)
                {
                    timer.Dispose();
                }
            }, null, intervalMs, System.Threading.Timeout.Infinite);
        }

        private void OnRetryTimer(WeighingTransaction tx, string channelId, int attempt, long triggerId)
        {
            if (tx.EventReceived)
            {
                return;
            }

            // A newer send has replaced this trigger, and the newer send's own timer handles the
            // follow-up.
            if (tx.TriggerId != triggerId)
            {
                return;
            }

            var maxAttempts = _settings.CameraMaxAttempts;
            // With a limit of 3, timers for attempts 1 and 2 resend, and the timer for attempt 3
            // marks the camera as failed and lets the weighing pass.
            if (attempt >= maxAttempts)
            {
                tx.MarkCameraFailed("相机触发超时限制，已重试 " + attempt + " 次，放行");
                Weighing.LogHelper.Error("相机触发超时限制，已重试 " + attempt + " 次，达到最大重试次数，本次放行 orderNum=" + tx.OrderNum + " weightFlag=" + tx.WeightFlag + " triggerId=" + triggerId);
                return;
            }

            Weighing.LogHelper.Error("相机未在" + _settings.CameraRetryIntervalMs + "ms内回调，重发触发 orderNum=" + tx.OrderNum + " weightFlag=" + tx.WeightFlag + " attempt=" + (attempt + 1));
            // This runs on a timer thread, so exceptions are logged here instead of being thrown.
            try
            {
                SendAndRegister(tx, channelId, attempt + 1);
            }
            catch (Exception ex)
            {
                Weighing.LogHelper.Error("重发触发失败 orderNum=" + tx.OrderNum + " weightFlag=" + tx.WeightFlag + " err=" + ex);
            }
        }

        private static long NextTriggerId()
        {
            // Masking wraps ids into 0 to 0xFFFFFFFF, so the increment after 0xFFFFFFFF yields 0.
            return System.Threading.Interlocked.Increment(ref _seed) & 0xFFFFFFFFL;
        }

        private static string BuildTagId(long triggerId)
        {
            // For example, id 100 is 2*36+28, which gives digits "2" and "S" and the tag "T2S".
            return "T" + ToBase36(triggerId & 0xFFFFFFFFL);
        }

        private static string ToBase36(long value)
        {
            // The loop would produce nothing for zero. Negative values cannot reach here because
            // the caller masks them.
            if (value == 0)
            {
                return "0";
            }

            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            var result = string.Empty;
            while (value > 0)
            {
                // Digits come out least significant first, so each new one is prepended.
                result = chars[(int)(value % 36)] + result;
                value /= 36;
            }

            return result;
        }
    }
}
