// Stand-in for ArxOne.MrAdvice (NuGet "MrAdvice", not served here): the advice interface, its context and the
// weaver's ExecutionPoint marker. No weaving happens at build time, so advices run only when code builds a
// MethodAdviceContext and calls Advise itself.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ArxOne.MrAdvice.Advice
{
    /// <summary>Marker for all advices.</summary>
    public interface IAdvice
    {
    }

    /// <summary>An advice run around a method call.</summary>
    public interface IMethodAdvice : IAdvice
    {
        void Advise(MethodAdviceContext context);
    }

    /// <summary>The call being advised: target, method, arguments and return value.</summary>
    public class MethodAdviceContext
    {
        private readonly object[] _arguments;

        public MethodAdviceContext(object target, MethodBase targetMethod, object[] arguments)
        {
            Target = target;
            TargetMethod = targetMethod ?? throw new ArgumentNullException(nameof(targetMethod));
            _arguments = arguments ?? new object[0];
        }

        public object Target { get; }

        public MethodBase TargetMethod { get; }

        public Type TargetType => TargetMethod.DeclaringType;

        public string TargetName => TargetMethod.Name;

        public IList<object> Arguments => _arguments;

        public bool HasReturnValue => TargetMethod is MethodInfo mi && mi.ReturnType != typeof(void);

        public object ReturnValue { get; set; }

        /// <summary>Runs the advised method with the current arguments and keeps its return value.</summary>
        public void Proceed()
        {
            try
            {
                var value = TargetMethod.Invoke(TargetMethod.IsStatic ? null : Target, _arguments);
                if (HasReturnValue)
                {
                    ReturnValue = value;
                }
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}

namespace ArxOne.MrAdvice.Annotation
{
    /// <summary>Set by the weaver on the inner method that holds the original body of an advised method.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ExecutionPointAttribute : Attribute
    {
    }
}

namespace ArxOne.MrAdvice.Aspect
{
    // The code imports this namespace but uses nothing from it; the type only keeps the namespace in place.
    internal static class NamespaceAnchor
    {
    }
}
