/*
 * Script-callable host object whose one method returns the given name prefixed with "hello:".
 */
using Weighing;
using Weighing.BLL;

namespace SydaDor.ScriptEngine
{
    public class DemoScript : SydaDor.Plugin.IFunction
    {
        public string SayHello(string name)
        {
            return "hello:" + name;
        }

    }
}
