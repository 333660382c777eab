// Stand-in for SqlSugar (not served here), as far as built files need it: nine files import the namespace and use
// nothing from it (Sugar/DbContext.cs and Sugar/SugarHelper.cs, the only real users, have no caller and stay out
// of the build). No DbType is declared here: it would clash with System.Data.DbType where both are imported.
namespace SqlSugar
{
    internal static class NamespaceAnchor
    {
    }
}
