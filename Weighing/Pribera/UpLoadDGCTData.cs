/*
 * Posts JSON to the upload address read from CzUploadUrlFile and logs whether the code field in
 * the reply equals "0". One Axles overload sends the company id and the gantry number. The other
 * sends exit details taken from a weighing DataRow, and AxlesThread runs that overload on a
 * background thread. The class and its methods carry ArxOne.MrAdvice attributes for aspect
 * weaving.
 */
using System.Data;
using Weighing.Comm;
using System.Threading;
using NLog;
using ArxOne.MrAdvice.Annotation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Weighing.Pribera
{
    [Aop]
    public class UpLoadDGCTData : PostBase
    {
        private string uploadAddr;

        public UpLoadDGCTData()
        {
            // The address is read once at construction, so later option changes do not reach an
            // existing instance.
            uploadAddr = Options.CzUploadUrlFile;
           
        }
        #region 电子封签

        #region 获取电子封签包

        [ExecutionPoint]
        public void Axles()
        {
            string data = Json.ToJson(new
            {
                outId =Constant.ComInfoId,
                gantryNum = Options.Gantry
            }, Constant.DTGTTIME_FORMAT);
           
            string rs = Post(uploadAddr, data,true);
            // An empty reply only causes the request body to be logged; the post is not retried.
            if (!rs.IsEmpty())
            {
                JObject jo = (JObject)JsonConvert.DeserializeObject(rs);
                string code = jo[Constant.CODE].ToString();
                string message = jo["message"].ToString();
                // Any code other than "0" is logged as a failure; the code and message fields are
                // read before this check, so both must be present in the reply.
                if (code == ("0"))
                {
                    LogHelper.Debug("获取大楚车牌识别成功： {0}", message);
                }
                else
                {
                    LogHelper.Debug("获取大楚车牌识别信息失败： {0}", message);
                }
            }
            else
            {
                LogHelper.Debug("获取大楚车牌识别信息: {0}", data);
            }
            
        }

        [ExecutionPoint]
        public void Axles(DataRow dr)
        {

            string strData = dr[Constant.CAP_WEIGHINFO_LOGO].ToString();
            // The same fixed value is sent on every call.
            string useflag = "3";
            string endtime = dr[Constant.CAP_WEIGHINFO_TIME].ToString();
            // The CAP_WEIGHINFO_NO column is the value sent as plate.
            string plattime =dr[Constant.CAP_WEIGHINFO_NO].ToString();
            string plateType =dr[Constant.CAP_WEIGHINFO_PLATE].ToString();

            string data = Json.ToJson(new 
            {
                weighTaskId = strData,
                useflag=useflag,
                exitTime = endtime,
                plate = plattime,
                plateType = plateType
            }, Constant.DTGTTIME_FORMAT);
            string rs = Post(uploadAddr, data, true);
           
            if (!rs.IsEmpty())
            {
                JObject jo = (JObject)JsonConvert.DeserializeObject(rs);
                string code = jo[Constant.CODE].ToString();
                string message = jo["message"].ToString();
                if (code == ("0"))
                {
                    LogHelper.Debug("车辆信息上传成功： {0}", message);
                }
                else
                {
                    LogHelper.Debug("车辆信息上传失败： {0}", message);
                }
            }
            else
            {
                LogHelper.Debug("车辆信息上传失败： {0}", data);
            }
           
        }

        [ExecutionPoint]
        public void AxlesThread(DataRow dr)
        {
            Thread worker = new Thread(delegate()
            {
                Axles(dr);
            });
            // A background thread does not keep the process alive, and the caller returns before
            // the post completes, so the outcome is known only from the log.
            worker.IsBackground = true;
            worker.Start();
        }

        #endregion 获取电子封签包

        #endregion 电子封签
    }
}
