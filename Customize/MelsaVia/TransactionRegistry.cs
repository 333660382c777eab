/*
 * Keeps weighing transactions in memory, keyed by order number plus weight flag, in thread-safe
 * maps. Two side maps point from trigger id and from tag id back to that key. GetOrCreate adds a
 * transaction, RegisterTrigger links ids to it, and each Find method resolves through the key to
 * the main map. Nothing is removed here.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Customize.MelsaVia
{
    public class TransactionRegistry
    {
        private readonly ConcurrentDictionary<string, WeighingTransaction> _transactions = new ConcurrentDictionary<string, WeighingTransaction>();
        private readonly ConcurrentDictionary<long, string> _triggerToKey = new ConcurrentDictionary<long, string>();
        private readonly ConcurrentDictionary<string, string> _tagToKey = new ConcurrentDictionary<string, string>();

        public WeighingTransaction GetOrCreate(TriggerRequest request)
        {
            // WeightFlag must be set, because .Value throws on null.
            var key = WeighingTransaction.BuildKey(request.OrderNum, request.WeightFlag.Value);
            // A new transaction is constructed on every call, but an existing entry wins and the
            // new one is discarded, so concurrent callers all get the same stored instance.
            return _transactions.GetOrAdd(
                key,
                new WeighingTransaction(request.OrderNum, request.WeightFlag.Value, request.CarNum, request.Driver));
        }

        public void RegisterTrigger(WeighingTransaction transaction, long triggerId, string tagId, int attempt)
        {
            transaction.UpdateTrigger(triggerId, tagId, attempt);
            // A retry adds a new trigger id and the old ids stay mapped, so events for any attempt
            // still resolve. Reusing a trigger id repoints it to the latest transaction.
            _triggerToKey[triggerId] = transaction.Key;
            // Blank tags are not indexed, and FindByTagId rejects them in the same way.
            if (!string.IsNullOrWhiteSpace(tagId))
            {
                _tagToKey[tagId] = transaction.Key;
            }
        }

        public WeighingTransaction FindByTriggerId(long? triggerId)
        {
            if (!triggerId.HasValue)
            {
                return null;
            }

            string key;
            // A trigger id with no mapping, or whose key has no entry in the main map, gives null.
            if (!_triggerToKey.TryGetValue(triggerId.Value, out key))
            {
                return null;
            }

            return GetByKey(key);
        }

        public WeighingTransaction FindByTagId(string tagId)
        {
            if (string.IsNullOrWhiteSpace(tagId))
            {
                return null;
            }

            string key;
            if (!_tagToKey.TryGetValue(tagId, out key))
            {
                return null;
            }

            return GetByKey(key);
        }

        public WeighingTransaction FindByOrderNumAndWeightFlag(string orderNum, int? weightFlag)
        {
            if (string.IsNullOrWhiteSpace(orderNum) || !weightFlag.HasValue)
            {
                return null;
            }

            return GetByKey(WeighingTransaction.BuildKey(orderNum, weightFlag.Value));
        }

        public ICollection<WeighingTransaction> All()
        {
            // Reading Values gives a snapshot that does not change as transactions are added
            // later.
            return _transactions.Values;
        }

        private WeighingTransaction GetByKey(string key)
        {
            WeighingTransaction transaction;
            // Also guards against a null key.
            if (key == null || !_transactions.TryGetValue(key, out transaction))
            {
                return null;
            }

            return transaction;
        }
    }
}
