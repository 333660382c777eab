namespace SydaDor.Plugin
{
    /// <summary>
    /// Marker for classes whose methods formulas may call. ScriptHelper registers every public class
    /// implementing it, once, as a global named after the type (Formula.GetPrice(...)).
    /// </summary>
    public interface IFunction
    {
    }
}
