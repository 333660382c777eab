/*
 * Keeps one shared, case-insensitive dictionary of UI text for the current language code. It loads
 * the system .resx file for that code from Languages/SysLang, then overlays the custom file from
 * Languages/CustomLang. Lookups return the translation or a fallback. The form and menu overloads
 * write translations into control Text using "FormName.ControlName" keys. Edits to the custom file
 * are written back, and the dictionary is reloaded when an entry is removed. The Instance field
 * runs the constructor at type initialisation, so the SysLang folder must exist by then.
 */
namespace Weighing
{
    using Weighing;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// 多界面文本管理
    /// </summary>
    public class MultiLanguage
    {
        /// <summary>
        /// Creating the instance loads the language files immediately; Directory.GetFiles throws if
        /// the Languages/SysLang folder is missing.
        /// </summary>
        public static readonly MultiLanguage Instance = new MultiLanguage();
        private readonly Dictionary<string, string> 多语言 = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string multang_LangDir = @"Languages/SysLang/";

        public string LangDir { get => multang_LangDir; set => multang_LangDir = value; }

        /// <summary>
        /// 语言代码
        /// </summary>
        private string multang_LangCode = "zh-CN";
        /// <summary>
        /// 语言代码
        /// </summary>
        public string LangCode
        {
            get => multang_LangCode;
            set
            {
                // A blank value is ignored and keeps the current language. Any other value is
                // stored first and then triggers a full reload.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    this.multang_LangCode = value;
                    this.LoadSysLang();
                }
            }
        }

        /// <summary>
        /// 当前为默认语言（zh-CN）
        /// </summary>
        public bool IsDefaultLang => string.Equals(LangCode, "zh-CN", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// 重新装载当前语言的系统与自定义文本
        /// </summary>
        public void Refresh() => LoadSysLang();

        /// <summary>
        /// 自定义语言
        /// </summary>
        public string CustLangFile => @"Languages/CustomLang/" + this.LangCode + ".resx";

        /// <summary>
        /// 私有构造方法
        /// </summary>
        private MultiLanguage()
        {
            LoadSysLang();// 初始化时装载系统基本语言
        }

        /// <summary>
        /// 获取支持的所有语言
        /// </summary>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<string, string>> GetLangList()
        {
            // Uses LangDir, while loading uses a fixed folder; changing LangDir affects only this
            // list. Each file name must be a valid culture name, or CultureInfo throws while the
            // sequence is being enumerated.
            foreach (string file in Directory.GetFiles(LangDir, "*.resx"))
            {
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(Path.GetFileNameWithoutExtension(file));
                // Yields the culture name and its display name, e.g. "zh-CN" for zh-CN.resx.
                yield return new KeyValuePair<string, string>(culture.Name, culture.DisplayName);
                for (int j = 1; j < 9; j++)
                {
                    System.Globalization.CultureInfo sub = culture.Parent;
                    if (sub != null)
                    {
                        culture = sub;
                    }
                }
            }
        }

        /// <summary>
        /// 根据关键字转换成目标语言文本
        /// </summary>
        /// <param name="key">语言关键字</param>
        /// <param name="defVal">默认文本</param>
        /// <returns>置换后的文本</returns>
        public string Trans(string key, string defVal = null)
        {
            // Dictionary.TryGetValue throws on a null key.
            this.多语言.TryGetValue(key, out string rt);
            // Precedence is translation, then defVal, then the key itself. Trans("Save") with no
            // entry and no default returns "Save".
            return rt ?? defVal ?? key;
        }

        /// <summary>
        /// 根据关键字转换成目标语言文本
        /// 优先获取带前缀的关键字
        /// </summary>
        /// <param name="prefix">前缀</param>
        /// <param name="key">关键字</param>
        /// <param name="defVal">默认文本</param>
        /// <returns>置换后的文本</returns>
        public string TransWithPrefix(string prefix, string key, string defVal = "")
        {
            // The result starts as the key. A blank defVal replaces it with that blank value, and
            // a non-blank defVal leaves the key in place.
            string rt = key;
            if (string.IsNullOrWhiteSpace(defVal))
            {
                rt = defVal;
            }
            if (!string.IsNullOrWhiteSpace(key))
            {
                // Example: prefix "Main" and key "Save" try "Main.Save" first, then "Save", and
                // fall back to "Save" if the text found is empty.
                string fullKey = prefix + "." + key;
                if (this.多语言.ContainsKey(fullKey))
                {
                    rt = this.多语言[fullKey];
                }
                else if (this.多语言.ContainsKey(key))
                {
                    rt = this.多语言[key];
                }
                if (string.IsNullOrEmpty(rt))
                {
                    rt = key;
                }
            }
            return rt;
        }

        /// <summary>
        /// 根据界面将该界面所有的文本置换成目标语言文件
        /// 获取语言关键字格式：界面名.控件名
        /// </summary>
        /// <param name="ctlType">界面名</param>
        /// <param name="ctl">界面对象</param>
        /// <param name="selfIncluded">是否包含界面自己</param>
        public void Trans(string ctlType, Control ctl, bool selfIncluded = true)
        {
            if (ctl == null)
            {
                return;
            }
            // Menus and tool strips are routed to the ToolStrip overload, which uses ctlType as
            // the key prefix.
            if (ctl is ToolStrip ts)
            {
                this.Trans(ts, ctlType);
            }
            else
            {
                // The form's own text uses the bare ctlType as its key, e.g. "MainForm".
                if (selfIncluded && this.多语言.Keys.Contains(ctlType))
                {
                    ctl.Text = this.多语言[ctlType];
                }
                string keys;
                foreach (Control c in ControlExt.SubControls(ctl, false))
                {
                    keys = ctlType + "." + c.Name;
                    this.多语言.TryGetValue(keys, out string langText);
                    // A missing or blank translation leaves the control's design-time text
                    // unchanged.
                    if (!string.IsNullOrWhiteSpace(langText))
                    {
                        c.Text = langText;
                    }
                }
            }
        }

        /// <summary>
        /// 批量置换菜单目标
        /// 获取语言关键字格式：界面名.菜单项名
        /// </summary>
        /// <param name="ts">菜单项对象</param>
        /// <param name="prefix">界面名称</param>
        public void Trans(ToolStrip ts, string prefix)
        {
            // Nothing happens unless the strip has items and a non-blank prefix is given.
            if (ts != null && ts.Items?.Count > 0 && !string.IsNullOrWhiteSpace(prefix))
            {
                foreach (var item in ControlExt.SubMenuItems(ts))
                {
                    var key = prefix + "." + item.Name;
                    this.多语言.TryGetValue(key, out string val);
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        item.Text = val;
                    }
                }
            }
        }

        /// <summary>
        /// 更新系统语言文件
        /// </summary>
        /// <param name="newDic">替换列表</param>
        /// <param name="prefix">关键字前缀</param>
        [System.Diagnostics.Conditional("DEBUG")]
        public void Update(IEnumerable<KeyValuePair<string, string>> newDic, string prefix = null)
        {
            if (newDic != null && newDic.Count() > 0)
            {
                // Always targets the SysLang file for the current code. The in-memory dictionary
                // is not reloaded, so new text appears only after the next load. Calls compile
                // away in builds without DEBUG.
                var tarFile = @"Languages/SysLang/" + this.multang_LangCode + ".resx";
                var dic = LoadUpdateResxDic(tarFile);
                foreach (var item in newDic)
                {
                    var key = item.Key?.Trim();
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        var value = item.Value;
                        if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value))
                        {
                            // A key equal to the prefix is the form title and stays bare; every
                            // other key gets "prefix." in front.
                            if (!string.IsNullOrWhiteSpace(prefix) && key != prefix)
                            {
                                key = prefix + "." + key;
                            }
                            // Entries with a blank key or value are skipped; the last duplicate
                            // key wins.
                            dic[key] = value;
                        }
                    }
                }
                WriteResxDic(dic, tarFile);
            }
        }

        /// <summary>
        /// 更新自定义语言文件
        /// </summary>
        /// <param name="key">关键字</param>
        /// <param name="text">目标语言</param>
        /// <param name="prefix">界面名称</param>
        public void UpdateCustLang(string key, string text, string prefix = null)
        {
            if (!string.IsNullOrWhiteSpace(key))
            {
                // Wraps the single pair so it goes through the same prefixing and removal rules as
                // the bulk overload.
                var dic = new Dictionary<string, string> { 
                    { key ,text},
                };
                this.UpdateCustLang(dic, prefix);
            }
        }

        /// <summary>
        /// 更新自定义语言文件
        /// </summary>
        /// <param name="newDic">对象集合</param>
        /// <param name="prefix">关键字前缀</param>
        public void UpdateCustLang(IEnumerable<KeyValuePair<string, string>> newDic, string prefix = null)
        {
            if (newDic != null && newDic.Count() > 0)
            {
                var tarFile = this.CustLangFile;
                // Loading with nullOnError set returns null for an unreadable file.
                var dic = LoadUpdateResxDic(tarFile, true);
                // A file that cannot be read is left as it is, not overwritten by the new entries.
                if (dic == null)
                {
                    return;
                }
                var flag = false;

                foreach (var item in newDic)
                {
                    var key = item.Key?.Trim();
                    var val = item.Value;
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        // Unlike Update, the prefix is added to every key, including one equal to
                        // the prefix.
                        if (!string.IsNullOrWhiteSpace(prefix))
                        {
                            key = prefix + "." + key;
                        }
                        // An empty value removes the custom entry. Removal needs a full reload
                        // below so the system text replaces the custom text still held in memory.
                        if (string.IsNullOrEmpty(val))
                        {
                            dic.Remove(key);
                            flag = true;
                        }
                        else
                        {
                            // A non-empty value updates the memory and the file at once, so no
                            // reload is needed.
                            this.多语言[key] = val;
                            dic[key] = val;
                        }
                    }
                }
                WriteResxDic(dic, tarFile);
                if (flag)
                {
                    this.LoadSysLang();
                }
            }
        }

        /// <summary>
        /// 导入自定义语言
        /// </summary>
        /// <param name="json"></param>
        public void Import(string json)
        {
            try
            {
                // Expects a flat JSON object of string pairs. Keys are used without a prefix, and
                // any error is only logged.
                var dic = Json.ToObject<Dictionary<string, string>>(json);
                if (dic != null && dic.Count() > 0)
                {
                    this.UpdateCustLang(dic);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("导入语言转换错误" + ex.Message);
            }
        }

        /// <summary>
        /// 导出自定义语言
        /// </summary>
        /// <returns></returns>
        public string Export()
        {
            var tarFile = this.CustLangFile;
            // A missing custom file gives an empty dictionary, so an empty JSON object is
            // exported.
            var dic = LoadUpdateResxDic(tarFile);
            if (dic == null)
            {
                return null;
            }
            return Json.ToJson(dic, "true");
        }

        /// <summary>
        /// 特定语言-系统语言
        /// 加载目标语言
        /// </summary>
        private void LoadSysLang()
        {
            var files = Directory.GetFiles(@"Languages/SysLang/", "*.resx");
            // Matching is by file-name suffix, so a code of "CN" would also match zh-CN.resx.
            string loadFile = files.FirstOrDefault(p => p.EndsWith(LangCode + ".resx"));
            if (string.IsNullOrWhiteSpace(loadFile))
            {
                // When no file matches, the previous texts stay loaded even though LangCode has
                // already changed.
                return;
            }
            // Clears first so keys from the previous language do not linger.
            this.多语言.Clear();
            foreach (var item in LoadUpdateResxDic(loadFile))
            {
                this.多语言[item.Key] = item.Value;
            }
            // Custom entries load last and override system entries with the same key.
            this.LoadCustLang();
        }

        /// <summary>
        /// 特定语言-自定义语言
        /// 加载目标语言
        /// </summary>
        private void LoadCustLang()
        {
            string loadFile = Path.GetFullPath(this.CustLangFile);
            if (File.Exists(loadFile))
            {
                // The custom path is resolved against the current working directory.
                var dic = LoadUpdateResxDic(loadFile);
                foreach (var key in dic.Keys)
                {
                    this.多语言[key] = dic[key];
                }
            }
        }
        /// <summary>
        /// 从文件加载键值对
        /// </summary>
        /// <param name="resxfile">资源文件</param>
        /// <returns>键值对</returns>
        static Dictionary<string, string> LoadUpdateResxDic(string resxfile, bool nullOnError = false)
        {
            // A missing file yields an empty case-insensitive dictionary, and so does a read
            // error unless nullOnError is set, which gives null.
            Dictionary<string, string> dic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (File.Exists(resxfile))
                {
                    ResXResourceReader reader = new ResXResourceReader(resxfile);
                    // With data nodes enabled, each entry arrives as a ResXDataNode whose value is
                    // resolved and turned into text.
                    reader.UseResXDataNodes = true;
                    ResXDataNode node;
                    foreach (var rd in reader)
                    {
                        node = ((System.Collections.DictionaryEntry)rd).Value as ResXDataNode;
                        if (!string.IsNullOrEmpty(node.Name))
                        {
                            // A repeated name keeps its last value.
                            dic[node.Name] = node.GetValue((System.ComponentModel.Design.ITypeResolutionService)null).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // When nullOnError is not set, entries read before the failure are still returned.
                LogHelper.Error(ex.Message);
                if (nullOnError)
                {
                    return null;
                }
            }
            return dic;
        }

        /// <summary>
        /// 将键值对写入资源文件
        /// </summary>
        /// <param name="dic">键值对</param>
        /// <param name="resxfile">资源文件</param>
        private static void WriteResxDic(Dictionary<string, string> dic, string resxfile)
        {
            if (dic?.Count > 0)
            {
                // ResXResourceWriter replaces the whole file with only the entries in the
                // dictionary.
                using (ResXResourceWriter writer = new ResXResourceWriter(resxfile))
                {
                    var keys = dic.Keys.ToList();
                    // Keys are sorted so the written file has a stable order across saves.
                    keys.Sort();
                    foreach (var key in keys)
                    {
                        writer.AddResource(key, dic[key]);
                    }
                    writer.Generate();
                }
            }
            else if (dic != null && File.Exists(resxfile))
            {
                // No custom text left: the file goes, so removing the last one takes effect.
                File.Delete(resxfile);
            }
        }
    }
}
