namespace SydaDor.Plugin
{
    /// <summary>
    /// A script engine: runs the script file (its definitions) and then evaluates the expression.
    /// </summary>
    public interface IScript
    {
        string Execute(string script, string file);
    }
}
