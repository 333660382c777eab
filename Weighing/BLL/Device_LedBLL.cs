/*
 * Manages LED screen definitions. When the table is empty it seeds two default screens, and it
 * turns each step's multi-line display text into a vertical stack of equal-height areas stored as
 * JSON. InitData fills the three shared text builders through UseStrings before the inserts read
 * them, so UseStrings must run first. GetStepInfo splits a step text into lines and gives each
 * line one area. Instance is created lazily behind a lock.
 */
using ArxOne.MrAdvice.Advice;
using Weighing.DB;
using Weighing.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Weighing.BLL
{
    public class Device_LedBLL : BaseDB<Device_LedEntity>, IConfigIO
    {
        private static Device_LedBLL instance = null;
        private static readonly object syncLocker = new object();

        private Device_LedBLL()
        {
        }
        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both passed the outer test from each building one.
        /// </summary>
        public static Device_LedBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncLocker)
                    {
                        if (instance == null)
                        {
                            instance = new Device_LedBLL();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 交通灯方式
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Device_LedEntity> GetTrafficLightLeds()
        {
            // Loads every screen and filters in memory, so each call reflects the whole table.
            return GetList().Where(e => e.IsTrafficLight);
        }

        public override string DeleteSql()
        {
            // Clears every screen row, not only the seeded ones.
            return "Delete From Device_Led";
        }

        /// <summary>
        /// Shared by both default screens; each builder holds one step's text, and UseStrings
        /// appends to them on every call.
        /// </summary>
        StringBuilder Str1 = new StringBuilder();
        StringBuilder Str2 = new StringBuilder();
        StringBuilder Str3 = new StringBuilder();

        /// <summary>
        ///      T8 LED一块屏幕 3个区域
        /// </summary>
        public int InsertT8()
        {
            // Seeds a disabled 96x48 screen addressed by IP and port; each StepNConfig is the JSON
            // of GetStepInfo for that step's text.
            Device_LedEntity model = new Device_LedEntity();
            model.F_ScrrenName = "T8-LED屏";
            model.F_Enable = false;
            model.F_Model = "T8-LED屏";
            model.F_IP = "192.168.0.100:5005";
            model.F_Width = 96;
            model.F_Height = 48;
            model.F_FontName = "黑体";
            model.F_FontSize = 9;
            model.F_Step1Text = Str1.ToString();
            model.F_Step2Text = Str2.ToString();
            model.F_Step3Text = Str3.ToString();
            model.IsCustomized = false;
            model.F_Step1Config = Json.ToJson(GetStepInfo(model, model.F_Step1Text), ConstHelper.DbTimeFormat);
            model.F_Step2Config = Json.ToJson(GetStepInfo(model, model.F_Step2Text), ConstHelper.DbTimeFormat);
            model.F_Step3Config = Json.ToJson(GetStepInfo(model, model.F_Step3Text), ConstHelper.DbTimeFormat);
            return db.Insert(model);
        }
        /// <summary>
        ///      KD8000 LED每个区域单独屏幕 共3块屏
        /// </summary>
        public int InsertKd8000()
        {
            // Same layout as InsertT8, but addressed over serial port COM1 at 9600 baud instead of
            // IP, and with no font name set.
            Device_LedEntity model = new Device_LedEntity();
            model.F_ScrrenName = "KD8000-LED屏";
            model.F_Enable = false;
            model.F_Model = "KD8000-LED屏";
            model.F_Width = 96;
            model.F_Height = 48;
            model.F_FontSize = 9;
            model.F_ComName = "COM1";
            model.F_BaudRate = "9600";
            model.F_Step1Text = Str1.ToString();
            model.F_Step2Text = Str2.ToString();
            model.F_Step3Text = Str3.ToString();
            model.IsCustomized = false;
            model.F_Step1Config = Json.ToJson(GetStepInfo(model, model.F_Step1Text), ConstHelper.DbTimeFormat);
            model.F_Step2Config = Json.ToJson(GetStepInfo(model, model.F_Step2Text), ConstHelper.DbTimeFormat);
            model.F_Step3Config = Json.ToJson(GetStepInfo(model, model.F_Step3Text), ConstHelper.DbTimeFormat);
            return db.Insert(model);
        }
        [Execute]
        public void InitData()
        {
            // Nothing is seeded without login dog info, because UseStrings reads its version type;
            // the texts are built before the empty check, so they are appended even when no insert
            // follows.
            if (UserLoginManager.CurrentDogInfo != null)
            {
                UseStrings();
                if (GetList().Count == 0)
                {
                    InsertT8();
                    InsertKd8000();
                }
            }
        }
        private void UseStrings()
        {
            // Single-version texts greet on entry and show gross weight at step 2; other versions
            // open with the weighing count and show tare instead. Brace tokens such as
            // {car_number} are stored literally in the text.
            if(UserLoginManager.CurrentDogInfo.dogVerType== DogVerType.Single)
            {
                Str1.AppendLine("欢迎光临");
                Str1.AppendLine("车牌号：{car_number}");
                Str1.AppendLine("车辆类型：{car_types}");
                Str1.AppendLine("{time}");
                Str2.AppendLine("欢迎光临");
                Str2.AppendLine("毛    重：{maozhong}");
                Str2.AppendLine("净    重：{jingzhong}");
                Str2.AppendLine("{time}");
                Str3.AppendLine("欢迎再来");
                Str3.AppendLine("实收金额：{total_price}");
                Str3.AppendLine("一路顺风");
                Str3.AppendLine("{time}");
            }
            else
            {
                Str1.AppendLine("历史过磅次数 {weigh_num}");
                Str1.AppendLine("车牌号：{car_number}");
                Str1.AppendLine("车辆类型：{car_types}");
                Str1.AppendLine("{time}");
                Str2.AppendLine("历史过磅次数 {weigh_num}");
                Str2.AppendLine("皮    重：{piz}");
                Str2.AppendLine("净    重：{jingzhong}");
                Str2.AppendLine("{time}");
                Str3.AppendLine("欢迎再来");
                Str3.AppendLine("实收金额：{total_price}");
                Str3.AppendLine("一路顺风");
                Str3.AppendLine("{time}");
            }
        }


        public List<AreaModel> GetStepInfo(Device_LedEntity model, string stepText)
        {
            // AppendLine ends every line with Environment.NewLine, so four appended lines split
            // into five entries, the last one empty; Split always yields at least one entry, so
            // cout is never zero.
            List<string> list = stepText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();
            AreaModel areaModel;
            int i;
            List<AreaModel> strInfo = new List<AreaModel>();
            i = 1;
            int width = model.F_Width;
            int height = model.F_Height;
            int fontSize = model.F_FontSize;
            int cout = list.Count;
            foreach (string item in list)
            {
                areaModel = new AreaModel();
                areaModel.AreaId = i;
                areaModel.FontSize = fontSize;
                areaModel.Width = width;
                // Integer division: for a 48-row screen and five entries, each area is 48/5 = 9
                // rows, placed at Y 0, 9, 18, 27 and 36.
                areaModel.Height = height / cout;
                areaModel.PointX = 0;
                areaModel.PointY = areaModel.Height * (i - 1);
                areaModel.AreaText = item;
                strInfo.Add(areaModel);
                i++;
            }
            return strInfo;
        }
        public int UpdateAreaConfig(int id, string areaJson)
        {
            // Only F_Step1Config is rewritten for the given row; the other step configs are left
            // as they are.
            string sql = "Update "+TableName+ " Set F_Step1Config=@areaJson Where Id=@id";
            return Execute(sql, new object[] { id, areaJson });
        }
    }
}
