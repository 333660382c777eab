/*
 * Wraps each method it is attached to through MrAdvice. It logs the arguments, the elapsed
 * milliseconds and any return value around the real call, and it logs and then rethrows any
 * exception.
 */
using ArxOne.MrAdvice.Advice;
using System;
using System.Diagnostics;
using Newtonsoft.Json.Linq;

namespace Weighing
{
    [Serializable]
    public class ExecuteAttribute : Attribute, IMethodAdvice
    {
        /// <summary>
        ///  计时器
        /// </summary>
        [NonSerialized]
        private Stopwatch _watch;
        
        /// <summary>
        /// 方法实现前执行
        /// </summary>
        /// <param name="context"></param>
        public void Advise(MethodAdviceContext context)
        {
            var methodName = "";
            try
            {
                methodName = context.TargetType.FullName + "." + context.TargetName;
                if (context.Arguments.Count > 0)
                {
                    LogHelper.Aop($"debug.{methodName}.arg:{Json.ToJson(context.Arguments,"")}");
                }
                _watch = Stopwatch.StartNew();
                // Proceed runs the target method. If it throws, the timing and return logs are
                // skipped, and the catch logs with whatever methodName was built so far before
                // rethrowing with the original stack.
                context.Proceed();
                LogHelper.Aop(string.Format("debug.{0}.feedback:执行时{1}毫秒",
                    methodName, _watch.ElapsedMilliseconds));
                if (context.HasReturnValue)
                {
                    LogHelper.Aop($"debug.{methodName}.return:{Json.ToJson(context.ReturnValue, "")}");
                }
               
            }
            catch (Exception e)
            {
                LogHelper.Error("执行程序异常.{0}", methodName, e);
                throw;
            }
        }

    }
}
