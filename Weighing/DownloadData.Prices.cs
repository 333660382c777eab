/*
 * Downloads price lists from the platform into CustGoodsInfo rows, and also handles a paged
 * transport record download, an acknowledgement post and a driver download thread. Each price
 * download builds a URL from platformUrl, posts station parameters along with the value of ddv(),
 * and parses a result in which code 0 means success. It then upserts one row per list item, keyed
 * by party id, variety id and effect time. The flags dco and dcn are set while the consigner and
 * consignee downloads run and are cleared in finally blocks; the launcher methods skip starting a
 * thread while the matching flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    public partial class DownloadData : SyraLixBase
    {
        /// <summary>
        /// Downloads consigner prices and, for each returned item, either updates the price of the
        /// matching row or inserts a new one. Rows match on Field1 = consignerId, Field3 =
        /// varietyId and Field9 = effectTime, so the same consigner and variety with a different
        /// effect time become separate rows.
        /// </summary>
        private void dgy()
        {
            try
            {
                // Marks the download as running; dgz checks this flag before starting a thread.
                // The finally block clears it on every exit, including the early returns.
                dco = true;

                try
                {
                    // When ddv() returns an empty value, GetToken is called first; the Post below
                    // reads ddv() again after that call.
                    if (ddv().IsEmpty())
                    {
                        GetToken();
                    }

                    // The URL joins platformUrl, with all trailing slashes removed, and an
                    // endpoint path through a format string; every request in this file uses the
                    // same pattern.
                    string url = string.Format(az.adi(-715250393), platformUrl.TrimEnd('/'), az.adi(-715246675));
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param[az.adi(-715139363)] = dak;
                    string rsult = Post(url, ddv(), param, false, false);
                    // An empty response ends the run without any log entry; the finally block
                    // still resets dco.
                    if (string.IsNullOrEmpty(rsult))
                    {
                        return;
                    }

                    var requst = Newtonsoft.Json.JsonConvert.DeserializeObject<ConsignerPriceResult>(rsult);
                    // Code 0 is the only success path; if data is null, reading its list throws
                    // and control goes to the inner catch.
                    if (requst.code == 0)
                    {
                        if (requst.data.list.Any() == false)
                        {
                            errorLogger.Trace(az.adi(-715246693));
                            return;
                        }

                        DownSignList downSignList = new DownSignList();
                        foreach (var ticket in requst.data.list)
                        {
                            var goods = CustGoodsInfoBLL.Instance.Get(m => m.Field1 == ticket.consignerId && m.Field3 == ticket.varietyId && m.Field9 == ticket.effectTime);
                            // For an existing row only the price in Field7 is replaced; names, the
                            // inspection value and the timestamp keep their stored values.
                            if (goods != null)
                            {
                                goods.Field7 = ticket.price;
                                CustGoodsInfoBLL.Instance.Save(goods, goods.ID);
                            }
                            else
                            {
                                // Names are looked up only to fill a new row; when the consigner
                                // or variety is not found, the row is still inserted with empty
                                // names and an inspection value of 0, stored as "0".
                                var consigner = consigneeBll.Get(m => m.Field1 == ticket.consignerId);
                                var consignerPrice = goodsBll.Get(m => m.ID == ticket.varietyId.ToInt32());

                                string consignerName = string.Empty;
                                string consignerPriceName = string.Empty;
                                decimal varietyInspection = 0;

                                if (consigner != null)
                                {
                                    consignerName = consigner.Field2;
                                }

                                if (consignerPrice != null)
                                {
                                    consignerPriceName = consignerPrice.Field2;
                                    varietyInspection = consignerPrice.Field4.ToDecimal();
                                }

                                var goods1 = new CustGoodsInfoEntity();
                                goods1.Field1 = ticket.consignerId;
                                goods1.Field2 = consignerName;
                                goods1.Field3 = ticket.varietyId;
                                goods1.Field4 = consignerPriceName;
                                goods1.Field5 = az.adi(-715246774);
                                goods1.Field6 = string.Empty;
                                goods1.Field7 = ticket.price;
                                goods1.Field8 = varietyInspection.ToString();
                                goods1.Field9 = ticket.effectTime;
                                goods1.Field10 = az.adi(-715140615);
                                goods1.Field11 = az.adi(-715246777);
                                goods1.Field12 = DateTime.Now.ToString(az.adi(-715159029));
                                // A null key is passed to Save for an insert, whereas updates
                                // above pass the existing ID.
                                CustGoodsInfoBLL.Instance.Save(goods1, null);
                            }
                        }

                        dco = false;
                    }
                    else
                    {
                        // A non-zero code calls GetToken and then logs the platform's message, the
                        // same recovery the catch below uses.
                        GetToken();
                        errorLogger.Trace(az.adi(-715245785) + requst.msg);
                    }
                }
                catch (Exception e)
                {
                    // Failures in the request, parsing or saving land here: GetToken is called and
                    // only the exception message is logged.
                    GetToken();
                    errorLogger.Trace(az.adi(-715245796) + e.Message);
                }
            }
            catch (Exception e)
            {

                // Reached only if code outside the inner try throws, such as GetToken or the
                // logger inside the inner catch; the full exception text is logged.
                LogHelper.Error(az.adi(-715245839) + e.ToString());
            }
            finally
            {
                dco = false;
            }
        }

        /// <summary>
        /// Starts the consigner price thread unless dco is set; background threads do not keep the
        /// process alive on exit.
        /// </summary>
        private void dgz()
        {
            try
            {
                if (dco)
                {
                    return;
                }

                new Thread(ConsignerPriceThread) { IsBackground = true }.Start();
            }
            catch (Exception e)
            {

                LogHelper.Error(az.adi(-715246762) + e.ToString());
            }

        }

        /// <summary>
        /// Downloads consignee prices, sending AuthorizeKey as well, and upserts one row per item
        /// keyed by consigneeId, varietyId and effectTime. Unlike dgy, it rewrites every field of
        /// an existing row, skips items whose consignee or variety cannot be resolved, and reports
        /// saved items back to the platform.
        /// </summary>
        private void dha()
        {
            try
            {
                // 是否在下载运输单
                dcn = true;

                try
                {
                    if (ddv().IsEmpty())
                    {
                        GetToken();
                    }

                    string url = string.Format(az.adi(-715250393), platformUrl.TrimEnd('/'), dbv);
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param[az.adi(-715139363)] = dak;
                    param[az.adi(-715137945)] = AuthorizeKey;
                    string rsult = Post(url, ddv(), param, false, false);
                    if (string.IsNullOrEmpty(rsult))
                    {
                        return;
                    }

                    // The raw response goes to the download log before parsing, so it is kept even
                    // when parsing fails.
                    downloadLogger.Trace(az.adi(-715246845) + rsult);
                    var requst = Json.ToObject<CustGoodsPriceResult>(rsult);
                    if (requst.code == 0)
                    {
                        if (!requst.data.list.Any())
                        {
                            errorLogger.Trace(az.adi(-715246874));
                            return;
                        }

                        var downSignList = new DownSignList();
                        foreach (var ticket in requst.data.list)
                        {
                            var goods = CustGoodsInfoBLL.Instance.Get(m => m.Field1 == ticket.consigneeId && m.Field3 == ticket.varietyId && m.Field9 == ticket.effectTime);
                            // ID 0 marks a new row: Save receives goods.ID, and the ID > 0 test
                            // below separates updates from inserts.
                            if (goods == null)
                            {
                                goods = new CustGoodsInfoEntity();
                                goods.ID = 0;
                            }

                            var consigneeName = string.Empty;
                            var consigneePriceName = string.Empty;
                            decimal varietyInspection = 0;

                            // The consignee is looked up by a first key and, if that finds
                            // nothing, by a second key after a debug line, so either lookup can
                            // supply the name.
                            var consigner = consigneeBll.GetModel(az.adi(-715141544), ticket.consigneeId);
                            if (consigner != null)
                            {
                                consigneeName = consigner.Field2;
                            }
                            else
                            {
                                LogHelper.Debug(az.adi(-715246883) + ticket.consigneeId + az.adi(-715246932), Array.Empty<object>());
                                consigner = consigneeBll.GetModel(az.adi(-715130823), ticket.consigneeId);
                                if (consigner != null)
                                {
                                    consigneeName = consigner.Field2;
                                }
                            }

                            var consignerPrice = goodsBll.GetModel(az.adi(-715141544), ticket.varietyId);
                            if (consignerPrice != null)
                            {
                                consigneePriceName = consignerPrice.Field2;
                                varietyInspection = consignerPrice.Field4.ToDecimal();
                            }

                            // An item is saved only when both a consignee name and a variety name
                            // were found; otherwise one debug line names the missing id and the
                            // item is skipped, so it is not acknowledged either.
                            if (consigneeName.IsEmpty())
                            {
                                LogHelper.Debug(az.adi(-715246955) + ticket.consigneeId, Array.Empty<object>());
                            }
                            else if (consigneePriceName.IsEmpty())
                            {
                                LogHelper.Debug(az.adi(-715246990) + ticket.varietyId, Array.Empty<object>());
                            }
                            else
                            {
                                goods.Field1 = ticket.consigneeId;
                                goods.Field2 = consigneeName;
                                goods.Field3 = ticket.varietyId;
                                goods.Field4 = consigneePriceName;
                                goods.Field5 = az.adi(-715246774);
                                goods.Field6 = string.Empty;
                                goods.Field7 = ticket.price;
                                goods.Field8 = varietyInspection.ToString();
                                goods.Field9 = ticket.effectTime;
                                // The unit comes from the first enabled weighbridge and is null
                                // when there is none.
                                goods.Field10 = BLL.WeighbridgeSettingBLL.Instance.FirstEnableBridge?.unit;
                                goods.Field11 = az.adi(-715246777);
                                goods.Field12 = DateTime.Now.ToString(az.adi(-715159029));
                                // Only updates of existing rows get the Field13 marker and the
                                // Field14 timestamp; new rows leave them as constructed.
                                if (goods.ID > 0)
                                {
                                    goods.Field13 = az.adi(-715247013);
                                    goods.Field14 = DateTime.Now.ToString(az.adi(-715159029));
                                }

                                goods.SyncVersion = ticket.syncVersion;
                                // An item is acknowledged only when Save returns a positive value.
                                // For example, three items with one unresolved consignee yield at
                                // most two acknowledgements.
                                if (CustGoodsInfoBLL.Instance.Save(goods, goods.ID) > 0)
                                {
                                    downSignList.downSign.Add(new DownSignModel()
                                    {
                                        id = ticket.id.ToInt32(),
                                        isDownload = 1
                                    });
                                }
                            }
                        }

                        // Acknowledgements go out once per run as a single JSON body carrying
                        // AuthorizeKey and the station value dak. They are sent on a separate
                        // background thread, so this method does not wait for the reply.
                        if (downSignList.downSign.Count > 0)
                        {
                            downSignList.authorizeKey = AuthorizeKey;
                            downSignList.stationId = dak;
                            var signParam = Newtonsoft.Json.JsonConvert.SerializeObject(downSignList);
                            new Thread(() =>
                            {
                                SendMessageSignNew(signParam);
                            })
                            { IsBackground = true }.Start();
                        }

                        dcn = false;
                    }
                    else
                    {
                        GetToken();
                        errorLogger.Trace(az.adi(-715247062) + requst.msg);
                    }
                }
                catch (Exception e)
                {
                    GetToken();
                    errorLogger.Trace(az.adi(-715247089) + e.Message);
                }
            }
            catch (Exception e)
            {

                LogHelper.Error(az.adi(-715244052) + e.ToString());
            }
            finally
            {
                dcn = false;
            }
        }

        /// <summary>
        /// Downloads consignee prices incrementally and applies the same upsert as dha, with three
        /// differences: the consignee is looked up with only the first key, Field10 takes a fixed
        /// value instead of the weighbridge unit, and saved items are not acknowledged. It shares
        /// the dcn flag with dha, so dhc treats either one as a running consignee download.
        /// </summary>
        private void dhb()
        {
            try
            {
                dcn = true;

                try
                {
                    string url = string.Format(az.adi(-715250393), platformUrl.TrimEnd('/'), dbw);
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param[az.adi(-715139363)] = dak;
                    // The value from GetSyncVersion is sent in place of AuthorizeKey; unlike dha,
                    // no ddv() emptiness check comes before this request.
                    param[az.adi(-715247339)] = CustGoodsInfoBLL.Instance.GetSyncVersion();
                    string rsult = Post(url, ddv(), param, false, false);
                    if (string.IsNullOrEmpty(rsult))
                    {
                        return;
                    }

                    downloadLogger.Trace(az.adi(-715246845) + rsult);
                    var requst = Json.ToObject<CustGoodsPriceResult>(rsult);
                    if (requst.code == 0)
                    {
                        if (!requst.data.list.Any())
                        {
                            errorLogger.Trace(az.adi(-715246874));
                            return;
                        }

                        var downSignList = new DownSignList();
                        foreach (var ticket in requst.data.list)
                        {
                            var goods = CustGoodsInfoBLL.Instance.Get(m => m.Field1 == ticket.consigneeId && m.Field3 == ticket.varietyId && m.Field9 == ticket.effectTime);
                            if (goods == null)
                            {
                                goods = new CustGoodsInfoEntity();
                                goods.ID = 0;
                            }

                            var consigneeName = string.Empty;
                            var consigneePriceName = string.Empty;
                            decimal varietyInspection = 0;

                            var consigner = consigneeBll.GetModel(az.adi(-715141544), ticket.consigneeId);
                            if (consigner != null)
                            {
                                consigneeName = consigner.Field2;
                            }

                            var consignerPrice = goodsBll.GetModel(az.adi(-715141544), ticket.varietyId);
                            if (consignerPrice != null)
                            {
                                consigneePriceName = consignerPrice.Field2;
                                varietyInspection = consignerPrice.Field4.ToDecimal();
                            }

                            if (consigneeName.IsEmpty())
                            {
                                LogHelper.Debug(az.adi(-715244095), new object[] { consigneeName });
                            }
                            else if (consigneePriceName.IsEmpty())
                            {
                                LogHelper.Debug(az.adi(-715244116), new object[] { consigneePriceName });
                            }
                            else
                            {
                                goods.Field1 = ticket.consigneeId;
                                goods.Field2 = consigneeName;
                                goods.Field3 = ticket.varietyId;
                                goods.Field4 = consigneePriceName;
                                goods.Field5 = az.adi(-715246774);
                                goods.Field6 = string.Empty;
                                goods.Field7 = ticket.price;
                                goods.Field8 = varietyInspection.ToString();
                                goods.Field9 = ticket.effectTime;
                                goods.Field10 = az.adi(-715140615);
                                goods.Field11 = az.adi(-715246777);
                                goods.Field12 = DateTime.Now.ToString(az.adi(-715159029));
                                if (goods.ID > 0)
                                {
                                    goods.Field13 = az.adi(-715247013);
                                    goods.Field14 = DateTime.Now.ToString(az.adi(-715159029));
                                }

                                goods.SyncVersion = ticket.syncVersion;
                                CustGoodsInfoBLL.Instance.Save(goods, goods.ID);
                            }
                        }

                        dcn = false;
                    }
                    else
                    {
                        GetToken();
                        errorLogger.Trace(az.adi(-715247062) + requst.msg);
                    }
                }
                catch (Exception e)
                {
                    GetToken();
                    errorLogger.Trace(az.adi(-715247089) + e.Message);
                }
            }
            catch (Exception e)
            {

                LogHelper.Error(az.adi(-715244052) + e.ToString());
            }
            finally
            {
                dcn = false;
            }
        }

        /// <summary>
        /// Starts the consignee price thread unless dcn has been set by dha or dhb.
        /// </summary>
        private void dhc()
        {
            try
            {
                if (dcn)
                {
                    return;
                }

                new Thread(ConsigneePriceThread) { IsBackground = true }.Start();
            }
            catch (Exception e)
            {

                LogHelper.Error(az.adi(-715244149) + e.ToString());
            }

        }

        /// <summary>
        /// Requests the page of transport records numbered pageIndex for this station and passes a
        /// non-empty result to the ddv overload that takes the parsed response. It sets no running
        /// flag, so callers decide how often pages are requested.
        /// </summary>
        private void dei(string pageIndex)
        {
            try
            {
                if (ddv().IsEmpty())
                {
                    errorLogger.Trace(az.adi(-715244180));
                    GetToken();
                }

                var url = string.Format(az.adi(-715250393), platformUrl.TrimEnd('/'), dbk);
                Dictionary<string, object> param = new Dictionary<string, object>();
                param[az.adi(-715137977)] = pageIndex;
                param[az.adi(-715139363)] = dak;
                param[az.adi(-715137945)] = AuthorizeKey;
                String rsult = this.Post(url, this.ddv(), param, false, false);
                // The logged copy drops the AuthorizeKey entry so the key does not appear in the
                // debug line; the request itself still carries it.
                var logParam = new Dictionary<string, object>(param);
                logParam.Remove(az.adi(-715137945));
                LogHelper.Debug(az.adi(-715244197) + url + az.adi(-715244232) + Json.ToJson(logParam, az.adi(-715159029)) + az.adi(-715244235) + rsult, Array.Empty<object>());
                // The request and response are logged before this check, so an empty response
                // still leaves a record of what was asked.
                if (string.IsNullOrEmpty(rsult))
                {
                    errorLogger.Trace(az.adi(-715244282) + rsult);
                    return;
                }

                var requst = Newtonsoft.Json.JsonConvert.DeserializeObject<ConsigneeTransRecordDownLoad>(rsult);
                // Any non-zero code calls GetToken, logs the whole raw response and stops without
                // processing data.
                if (requst.code != 0)
                {
                    GetToken();
                    errorLogger.Trace(az.adi(-715244313) + rsult);
                    return;
                }

                // Zero records counts as normal and returns quietly; a null data list would throw
                // and reach the catch below.
                if (requst.data.Count > 0)
                {
                    LogHelper.Download(az.adi(-715244348) + pageIndex + az.adi(-715244359) + dak + az.adi(-715157030) + rsult, Array.Empty<object>());
                    LogHelper.Trace(string.Format(az.adi(-715244403), requst.data.Count));
                    ddv(requst);
                }
            }
            catch (Exception e)
            {
                // Unlike the price downloads, this method has a single catch, which calls GetToken
                // and logs the full exception text.
                GetToken();
                errorLogger.Trace(az.adi(-715244424) + e.ToString());
            }

        }

        /// <summary>
        /// Posts an already serialized body to the dcc endpoint and logs the URL with the raw
        /// reply. Failures only log the message, so the caller receives no result either way.
        /// </summary>
        private void dej(string param)
        {
            try
            {
                var url = string.Format(az.adi(-715250393), platformUrl.TrimEnd('/'), dcc);
                String rsult = this.Post(url, this.ddv(), param, true);
                LogHelper.Download(url + az.adi(-715243586) + rsult, Array.Empty<object>());
            }
            catch (Exception e)
            {
                errorLogger.Trace(az.adi(-715243623) + e.Message);
            }

        }

        /// <summary>
        /// Starts DriverDownLoad on a new background thread on every call, without the running-flag
        /// check that dgz and dhc use.
        /// </summary>
        private void dhe()
        {
            new Thread(DriverDownLoad) { IsBackground = true }.Start();
        }
    }
}
