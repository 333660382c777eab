using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Weighing
{
    /// <summary>Date-time formats of the data written to the database.</summary>
    public static class Consts
    {
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const string DateTimeFormatMs = "yyyy-MM-dd HH:mm:ss.fff";
    }

    /// <summary>Date-time format of the platform clients.</summary>
    public static class Utility
    {
        public const string STANDARDTIMESTRING = "yyyy-MM-dd HH:mm:ss";
    }

    /// <summary>Date-time formats of the data written to the database.</summary>
    public static class ConstHelper
    {
        public const string DbTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const string DbFullTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
    }

    /// <summary>
    /// Table and column names of the goods data (preset goods table and price table). Only the
    /// names the schema fixes are given here.
    /// </summary>
    public static class S
    {
        /// <summary>Key column of the preset tables.</summary>
        public const string ID = "ID";
        /// <summary>Goods name column of the preset goods table.</summary>
        public const string 名称 = "Field1";
        /// <summary>The preset goods table (PresetType.AllGoods).</summary>
        public const string 预设物料表 = "PresetInfo3";
        /// <summary>The goods price table and its goods key.</summary>
        public const string 物料价格表 = "GoodsPrice";
        public const string GoodsId = "GoodsId";
        /// <summary>Key of the base price in a goods dictionary (GoodsPriceModel.Price).</summary>
        public const string 单价 = "Price";
        /// <summary>Prefix of the tier-price keys (Level1 … Level8).</summary>
        public const string 等级 = "Level";
        /// <summary>Goods by name from the preset goods table (only the columns the schema fixes).</summary>
        public const string 预设物料视图 = "select ID as Id, Field1 as goodsName from PresetInfo3 where Field1=@0";
    }

    /// <summary>The program's application settings (appSettings of the program's .config file).</summary>
    public static class ConfigHelper
    {
        /// <summary>The appSettings value of the key; null when it is missing.</summary>
        public static string Get(string key) => System.Configuration.ConfigurationManager.AppSettings[key];
    }

    /// <summary>Settings objects overlaid from an XML file in the program folder.</summary>
    public static class XmlConfigHelper
    {
        /// <summary>The file Load reads for T: &lt;program folder&gt;/&lt;type name&gt;.xml.</summary>
        public static string PathOf<T>() => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(T).Name + ".xml");

        /// <summary>
        /// A new T (its own constructor fills the defaults), with every writable property named by
        /// a child element of the file's root element set to that element's text. Without the file
        /// the new T is returned as it is; values that do not convert are skipped.
        /// </summary>
        public static T Load<T>()
        {
            var obj = (T)Activator.CreateInstance(typeof(T), true);
            var path = PathOf<T>();
            if (!File.Exists(path)) return obj;
            var root = System.Xml.Linq.XDocument.Load(path).Root;
            if (root == null) return obj;
            foreach (var element in root.Elements())
            {
                var prop = typeof(T).GetProperty(element.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
                if (prop == null || !prop.CanWrite) continue;
                try
                {
                    var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                    object value = type == typeof(string) ? element.Value
                        : System.ComponentModel.TypeDescriptor.GetConverter(type).ConvertFromInvariantString(element.Value);
                    prop.SetValue(obj, value, null);
                }
                catch (Exception)
                {
                    // a value that does not convert leaves the default
                }
            }
            return obj;
        }
    }

    /// <summary>Names shared by the data access code.</summary>
    public static class Variable
    {
        /// <summary>Prefix of the program's table names (none).</summary>
        public const string TABLE_PREFIX = "";
    }

    /// <summary>Keys of the value dictionary the formula calculation (WeightInfoHelper) reads.</summary>
    public static class FieldNames
    {
        /// <summary>The key of the direction sign of the calculation (see <see cref="SymbolicAbbreviation"/>).</summary>
        public const string Name_Flag = "flag";
    }

    /// <summary>
    /// Direction words of the formula calculation: the sign value in the dictionary and a field's
    /// FormulaLimit (a formula limited to one direction runs only in that direction).
    /// </summary>
    public static class SymbolicAbbreviation
    {
        public const string Add = "add";
        public const string Subtraction = "subtraction";
    }

    /// <summary>MIME types of HTTP bodies.</summary>
    public static class HttpContentType
    {
        public const string app_json = "application/json";
        public const string image_jpeg = "image/jpeg";
        public const string video_mpeg4 = "video/mp4";
    }

    /// <summary>Builds query conditions step by step for the data layer.</summary>
    public static class DynamicLinqHelper
    {
        /// <summary>A condition every row meets, to start a chain of <see cref="And{T}"/>.</summary>
        public static Expression<Func<T, bool>> True<T>() => x => true;

        /// <summary>A condition no row meets, to start a chain of <see cref="Or{T}"/>.</summary>
        public static Expression<Func<T, bool>> False<T>() => x => false;

        /// <summary>Both conditions, over one parameter (so the data layer can turn it into SQL); a leading "true" is dropped.</summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            if (IsConstant(left, true)) return right;
            return Combine(left, right, Expression.AndAlso);
        }

        /// <summary>Either condition; a leading "false" is dropped.</summary>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            if (IsConstant(left, false)) return right;
            return Combine(left, right, Expression.OrElse);
        }

        private static bool IsConstant<T>(Expression<Func<T, bool>> e, bool value)
        {
            return e.Body is ConstantExpression c && c.Value is bool b && b == value;
        }

        private static Expression<Func<T, bool>> Combine<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right, Func<Expression, Expression, BinaryExpression> op)
        {
            var p = left.Parameters[0];
            var rightBody = new ParameterReplacer(right.Parameters[0], p).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(op(left.Body, rightBody), p);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression from, to;
            public ParameterReplacer(ParameterExpression from, ParameterExpression to) { this.from = from; this.to = to; }
            protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : base.VisitParameter(node);
        }
    }

    /// <summary>Pictures fetched from elsewhere.</summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Downloads the picture at url and saves it as JPEG at fileName, scaled down (aspect kept)
        /// to fit maxWidth × maxHeight; smaller pictures keep their size. Errors are logged and
        /// leave no file.
        /// </summary>
        public static void MakeRemoteThumbnailImage(string url, string fileName, int maxWidth, int maxHeight)
        {
            try
            {
                byte[] data;
                using (var client = new WebClient())
                    data = client.DownloadData(url);
                using (var ms = new MemoryStream(data))
                using (var src = Image.FromStream(ms))
                {
                    double scale = Math.Min(1.0, Math.Min((double)maxWidth / src.Width, (double)maxHeight / src.Height));
                    int w = Math.Max(1, (int)Math.Round(src.Width * scale));
                    int h = Math.Max(1, (int)Math.Round(src.Height * scale));
                    var dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
                    if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                    using (var bmp = new Bitmap(w, h))
                    {
                        using (var g = Graphics.FromImage(bmp))
                        {
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            g.DrawImage(src, 0, 0, w, h);
                        }
                        bmp.Save(fileName, ImageFormat.Jpeg);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载图片失败：" + url, ex);
            }
        }
    }

    /// <summary>Number patterns in text.</summary>
    public static class RegExpHelper
    {
        /// <summary>The whole number the text starts with (leading blanks skipped), e.g. "6轴" gives 6; 0 when there is none.</summary>
        public static int MatchBeginInt(string text)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            var m = Regex.Match(text, @"^\s*(\d+)");
            return m.Success && int.TryParse(m.Groups[1].Value, out int r) ? r : 0;
        }
    }

    /// <summary>Copies between objects of different types.</summary>
    public static class ReflectionHelper
    {
        /// <summary>
        /// Copies every readable property of source to the writable property of the same name
        /// (case ignored) and a compatible type on target; with skipNull, null values leave the
        /// target's value as it is.
        /// </summary>
        public static void CopyProperties<TSource, TTarget>(TSource source, TTarget target, bool skipNull = false)
        {
            if (source == null || target == null) return;
            foreach (var sp in typeof(TSource).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var tp = typeof(TTarget).GetProperty(sp.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (tp == null || !tp.CanWrite || tp.GetIndexParameters().Length != 0) continue;
                var value = sp.GetValue(source, null);
                if (value == null)
                {
                    if (skipNull) continue;
                    if (tp.PropertyType.IsValueType && Nullable.GetUnderlyingType(tp.PropertyType) == null) continue;
                    tp.SetValue(target, null, null);
                    continue;
                }
                var type = Nullable.GetUnderlyingType(tp.PropertyType) ?? tp.PropertyType;
                if (type.IsInstanceOfType(value))
                {
                    tp.SetValue(target, value, null);
                    continue;
                }
                try
                {
                    tp.SetValue(target, type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture), null);
                }
                catch (Exception)
                {
                    // a value that does not convert is not copied
                }
            }
        }
    }
}

namespace Weighing.Comm
{
    /// <summary>Unix time stamps.</summary>
    public static class DateTimeHelper
    {
        /// <summary>Now as Unix time: milliseconds (default) or seconds.</summary>
        public static long GetUnixTimestamp(bool millisecond = true)
        {
            return millisecond ? DateTimeOffset.Now.ToUnixTimeMilliseconds() : DateTimeOffset.Now.ToUnixTimeSeconds();
        }

        /// <summary>Local time of a Unix time in milliseconds.</summary>
        public static DateTime FromUnixTimeMilliseconds(long milliseconds)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).LocalDateTime;
        }

        /// <summary>Unix time in milliseconds of a local time.</summary>
        public static long ToMillisecondTimestamp(DateTime time)
        {
            return new DateTimeOffset(time.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(time, DateTimeKind.Local) : time).ToUnixTimeMilliseconds();
        }

        /// <summary>Unix time in seconds of a local time.</summary>
        public static long ConvertDateTimeInt(DateTime time)
        {
            return ToMillisecondTimestamp(time) / 1000;
        }
    }

    /// <summary>Kinds of network port.</summary>
    public enum PortTypeEnum
    {
        TCP,
        UDP
    }

    /// <summary>Network checks.</summary>
    public class NetHelper
    {
        public static NetHelper Instance { get; } = new NetHelper();

        private NetHelper() { }

        /// <summary>True when a local listener (TCP) or socket (UDP) already holds the port.</summary>
        public bool PortIsUse(int port, PortTypeEnum type)
        {
            try
            {
                var props = IPGlobalProperties.GetIPGlobalProperties();
                var endpoints = type == PortTypeEnum.TCP ? props.GetActiveTcpListeners() : props.GetActiveUdpListeners();
                if (endpoints.Any(e => e.Port == port)) return true;
            }
            catch (Exception)
            {
                // the listener table is not readable here; fall back to trying the port
            }
            try
            {
                if (type == PortTypeEnum.TCP)
                {
                    var l = new TcpListener(IPAddress.Any, port);
                    l.Start();
                    l.Stop();
                }
                else
                {
                    using (new UdpClient(port)) { }
                }
                return false;
            }
            catch (SocketException)
            {
                return true;
            }
        }
    }
}

namespace Weighing.BLL.Payment
{
    /// <summary>Extension form of the payment EnumHelper.</summary>
    public static class PaymentEnumExt
    {
        /// <summary>The value as number text, "" for 0 (see EnumHelper.GetValue).</summary>
        public static string GetValue(this System.Enum value) => EnumHelper.GetValue(value);
    }
}

namespace Weighing
{
    /// <summary>Settings of the platform clients that keep theirs outside the database.</summary>
    public static class GKConfigFileHelper
    {
        /// <summary>Section of Weighing.ini that holds these settings.</summary>
        public const string Section = "GKConfig";

        /// <summary>The value of the key in section [GKConfig] of Weighing.ini; null when it is missing.</summary>
        public static string GetKeyValue(string key)
        {
            return new IniFile(GlobalVar.IniPath).ReadString(Section, key);
        }
    }
}
