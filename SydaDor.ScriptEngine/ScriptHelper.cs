/*
 * Hosts a V8 JavaScript engine built once at construction, with every discovered IFunction type
 * registered as a script global under its class name. Execute runs a JS file first, then evaluates
 * the given expression in the same engine.
 */
using SydaDor.Plugin;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;
using System;
using System.IO;
using Weighing;

namespace SydaDor.ScriptEngine
{
    public class ScriptHelper : IScript
    {
        private V8ScriptEngine v8Engine;

        /// <summary>
        /// Used when Execute gets an empty file argument.
        /// </summary>
        private string jsFile = "./test.js";

        public ScriptHelper()
        {
            this.Init();
        }


        #region Private Methods

        /// <summary>
        /// 初始化脚手架
        /// </summary>
        private void Init()
        {
            if (null == v8Engine)
            {
                v8Engine = new V8ScriptEngine();
                // Lets scripts load documents from the file system.
                v8Engine.DocumentSettings.AccessFlags = DocumentAccessFlags.EnableFileLoading;
                // Gives scripts access to all members of host objects.
                v8Engine.DefaultAccess = ScriptAccess.Full;
                var dic = AssemblyHelper.Instance.Load<IFunction>();
                foreach (var item in dic)
                {
                    // Each registered type needs a public parameterless constructor.
                    var instance = (IFunction)Activator.CreateInstance(item.Value);
                    // The simple type name becomes the script global, so a script calls
                    // Formula.GetPrice(...).
                    v8Engine.AddHostObject(item.Value.Name, instance);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// 执行脚本
        /// </summary>
        /// <param name="script"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public string Execute(string script, string file)
        {
            // 执行结果
            string result = string.Empty;
            try
            {
                file = file.IsEmpty() ? jsFile : file;
                // A missing file throws into the catch, so the caller gets an empty string.
                if (!File.Exists(file))
                {
                    throw new Exception("js文件不存在,请检查");
                }
                if (!file.IsEmpty())
                {
                    // The file is compiled and run on every call, and its globals persist in the
                    // shared engine.
                    var helloworld = v8Engine.CompileDocument(file);
                    v8Engine.Execute(helloworld);
                }
                result = v8Engine.Evaluate(script).ToString();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed.
                LogHelper.Error("执行脚本出错:{0}", ex);
            }
            return result;
        }
        #endregion
    }
}
