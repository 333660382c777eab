/*
 * Turns an AI event POST body into a ParsedEvent by reading fields from the root object and from
 * the nested extendData object, with several fallback locations per field. Parse is the entry
 * point. ResolveInferData and ResolveInferDataFromResultData pick one inference dictionary out of
 * inferDataList, ResultData or infer_result. FlattenImageItems turns nested arrays into a flat
 * list of dictionaries for both the inference lookup and image extraction. The static
 * ExtractBase64Image and NormalizeBase64 choose the longest plain base64 image from an image list;
 * the code expects JSON objects as Dictionary<string, object> and arrays as object[].
 */
using System;
using System.Collections.Generic;
using Weighing;

namespace Customize.MelsaVia
{
    /// <summary>
    /// Parses AI POST body into a <see cref="ParsedEvent"/>.
    /// triggerId and tagId are read from the root first, then from extendData.data;
    /// inference values, images and person count are read from extendData.
    /// </summary>
    public class EventParser
    {

        public EventParser() { }

        public ParsedEvent Parse(string rawJson)
        {
            Dictionary<string, object> root;
            // Parse errors are rethrown as ArgumentException with the original as inner exception,
            // and a null root gets the same type, so callers catch one exception type for bad
            // input.
            try { root = JsonHelper.ParseObject(rawJson); }
            catch (Exception ex) { throw new ArgumentException("invalid JSON: " + ex.Message, ex); }
            if (root == null) throw new ArgumentException("invalid JSON: root null");

            var extend = JsonHelper.GetObject(root, "extendData");
            // extendData.data is used only as the fallback source for triggerId and tagId.
            var data   = extend == null ? null : JsonHelper.GetObject(extend, "data");


            // The root value wins; extendData.data is consulted only when the root lookup converts
            // to null.
            var triggerId = JsonHelper.ToLong(JsonHelper.Get(root, "triggerId"))
                          ?? JsonHelper.ToLong(JsonHelper.Get(data, "triggerId"));

            // ReadNonEmptyString turns whitespace-only values into null so the ?? falls through: a
            // root tagId of " " with a data tagId of "T1" gives "T1".
            var tagId = ReadNonEmptyString(JsonHelper.Get(root, "tagId"))
                     ?? ReadNonEmptyString(JsonHelper.Get(data, "tagId"));

            var infer = ResolveInferData(extend);
            // personCount and Name_plate come from the chosen inference item first, then directly
            // from extendData when the item lacks them or no item was found.
            var personCountValue = infer == null ? null : JsonHelper.Get(infer, "personCount");
            if (personCountValue == null && extend != null)
                personCountValue = JsonHelper.Get(extend, "personCount");
            var namePlateValue = infer == null ? null : JsonHelper.Get(infer, "Name_plate");
            if (namePlateValue == null && extend != null)
                namePlateValue = JsonHelper.Get(extend, "Name_plate");
            // Check_time is read only from the inference item and is passed, together with the
            // root eventTime, to TimeUtils.ResolveCheckTime, which produces the final check time.
            var checkTimeStr = infer == null ? null : JsonHelper.GetString(infer, "Check_time", null);
            var topTime = JsonHelper.GetLong(root, "eventTime");
            var checkTime = TimeUtils.ResolveCheckTime(checkTimeStr, topTime);

            // Images come from imageInfoList, or from stream_frame when imageInfoList is absent.
            var imageInfoValue = extend == null ? null : JsonHelper.Get(extend, "imageInfoList");
            if (imageInfoValue == null && extend != null)
                imageInfoValue = JsonHelper.Get(extend, "stream_frame");

            // This is a second count, separate from personCountValue, and both reach ParsedEvent.
            // It is read from extendData.personCount; if that is absent but images exist, it is
            // derived from them: an array of 3 gives 3, and any single non-array value gives 1.
            int? personCount;
            if (extend != null)
                personCount = JsonHelper.GetInt(extend, "personCount");
            else
                personCount = null;
            if (!personCount.HasValue && imageInfoValue != null)
            {
                var arr = imageInfoValue as object[];
                personCount = arr != null ? arr.Length : 1;
            }

            var notificationType = JsonHelper.GetInt(root, "notificationType");
            return new ParsedEvent(triggerId, tagId, checkTime, JsonHelper.ToInt(personCountValue),
                JsonHelper.ToInt(namePlateValue), imageInfoValue, personCount, notificationType, rawJson);
        }

        /// <summary>
        /// Given the parsed extendData object, return the preferred inference item (as a dict):
        /// an item of type 4 first, then the first item carrying a person count, then the first item.
        /// </summary>
        private static Dictionary<string, object> ResolveInferData(Dictionary<string, object> data)
        {
            // A null extendData yields no inference item, so Parse falls back to extendData
            // fields, which are also null.
            if (data == null) return null;

            var infers = JsonHelper.Get(data, "inferDataList") ?? JsonHelper.Get(data, "ResultData");
            // With no inference list, the item comes from an infer_result object directly on
            // extendData.
            if (infers == null)
                return JsonHelper.GetObject(data, "infer_result") ?? ResolveInferDataFromResultData(data);

            var inferList = new List<Dictionary<string, object>>();
            // A single object is treated as a one-entry list. Array elements that are not objects
            // are dropped, and any other value type leaves the list empty, so the result is null.
            if (infers is Dictionary<string, object> obj)
            {
                inferList.Add(obj);
            }
            else if (infers is object[] arr)
            {
                foreach (var x in arr)
                    if (x is Dictionary<string, object> item) inferList.Add(item);
            }

            Dictionary<string, object> first = null;
            Dictionary<string, object> firstWithPersonCount = null;
            foreach (var source in inferList)
            {
                // Each entry yields its infer_result object or, failing that, an item from its own
                // ResultData; entries yielding nothing are skipped and never count as first.
                var item = JsonHelper.GetObject(source, "infer_result") ?? ResolveInferDataFromResultData(source);
                if (item == null)
                    continue;

                if (first == null)
                    first = item;

                var typeValue = JsonHelper.GetInt(source, "type");
                // The type is read from the outer entry, not from the item, and the first type-4
                // entry returns at once: for [A(type 1, has personCount), B(type 4)] the result is
                // B's item.
                if (typeValue.HasValue && typeValue.Value == 4)
                    return item;

                if (firstWithPersonCount == null && JsonHelper.Get(item, "personCount") != null)
                    firstWithPersonCount = item;
            }
            // Without a type-4 entry, the first item that has a personCount value wins; otherwise
            // the first item found is used, or null when there is none.
            return firstWithPersonCount ?? first;
        }

        /// <summary>
        /// Flattens ResultData, whether an object or nested arrays, and returns the first
        /// dictionary with personCount, else the first dictionary, else null.
        /// </summary>
        private static Dictionary<string, object> ResolveInferDataFromResultData(Dictionary<string, object> root)
        {
            Dictionary<string, object> first = null;
            var resultData = JsonHelper.Get(root, "ResultData");
            if (resultData == null)
                return null;

            foreach (var item in FlattenImageItems(resultData))
            {
                if (first == null)
                    first = item;
                if (JsonHelper.Get(item, "personCount") != null)
                    return item;
            }
            return first;
        }

        private static string ReadNonEmptyString(object value)
        {
            var text = JsonHelper.AsString(value);
            return string.IsNullOrWhiteSpace(text) ? null : text;
        }

        /// <summary>
        /// Extract the longest base64 image data from the imageInfoList.
        /// Items use imageData with a method value, or imageUrl; only method 0 items are taken.
        /// </summary>
        public static string ExtractBase64Image(object imageInfoList)
        {
            string best = null;
            // bestLength starts at -1, so the first non-empty candidate is always taken.
            int bestLength = -1;
            foreach (var map in FlattenImageItems(imageInfoList))
            {
                var imageData = JsonHelper.GetString(map, "imageData", null);
                var methodValue = JsonHelper.GetInt(map, "method");
                if (string.IsNullOrEmpty(imageData))
                {
                    imageData = JsonHelper.GetString(map, "imageUrl", null);
                    // The imageUrl fallback forces method to 0, so it is accepted whatever method
                    // the item declares; it then goes through NormalizeBase64 like imageData.
                    if (!string.IsNullOrEmpty(imageData)) methodValue = 0;
                }
                if (string.IsNullOrEmpty(imageData))
                    continue;
                // A missing method counts as standard; only an explicit non-zero method skips the
                // item.
                if (methodValue.HasValue && methodValue.Value != 0)
                {
                    LogHelper.Customize("imageInfoList non-standard image skipped method " + methodValue.Value + " value");
                    continue;
                }

                var candidate = NormalizeBase64(imageData);
                if (string.IsNullOrEmpty(candidate))
                    continue;
                // The strict comparison keeps the earlier of equal-length candidates: lengths 10,
                // 20, 20 pick the first 20.
                if (candidate.Length > bestLength)
                {
                    best = candidate;
                    bestLength = candidate.Length;
                }
            }
            if (best == null)
                LogHelper.Error("imageInfoList no standard image contains imageData base64");
            return best;
        }

        /// <summary>
        /// Trims the value; for a "data:" prefix it drops everything up to the first comma, so
        /// "data:image/jpeg;base64,AAAA" gives "AAAA", while a "data:" string without a comma is
        /// kept whole. A blank or empty result becomes null.
        /// </summary>
        public static string NormalizeBase64(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            var text = value.Trim();
            if (text.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                var comma = text.IndexOf(",", StringComparison.OrdinalIgnoreCase);
                if (comma >= 0)
                    text = text.Substring(comma + 1);
            }

            return text.Length == 0 ? null : text;
        }

        private static List<Dictionary<string, object>> FlattenImageItems(object node)
        {
            var list = new List<Dictionary<string, object>>();
            FlattenImageItems(node, list);
            return list;
        }

        /// <summary>
        /// Dictionaries are added as they are without looking inside them, and arrays are walked
        /// depth-first in order; strings, numbers and null are ignored, so [[a],[b,"x"]] gives
        /// [a,b].
        /// </summary>
        private static void FlattenImageItems(object node, List<Dictionary<string, object>> output)
        {
            if (node == null)
                return;

            if (node is Dictionary<string, object> map)
            {
                output.Add(map);
                return;
            }

            if (node is object[] arr)
            {
                foreach (var item in arr)
                    FlattenImageItems(item, output);
            }
        }
    }
}
