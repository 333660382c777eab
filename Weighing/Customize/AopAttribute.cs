using System;

namespace Weighing
{
    /// <summary>
    /// Class-level advice marker of the BLL and upload classes. The advice it named was woven in
    /// after the build (ArxOne.MrAdvice, not available); here it is an inert marker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class AopAttribute : Attribute
    {
    }
}
