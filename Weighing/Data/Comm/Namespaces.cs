// Namespaces that first-commit files import but whose types live elsewhere; each holds one internal marker.
namespace Weighing.DB
{
    internal static class DataLayerNamespaceDB { }
}

namespace WeighingComm
{
    internal static class DataLayerNamespaceWeighingComm { }
}

namespace WeighingEntity
{
    internal static class DataLayerNamespaceWeighingEntity { }
}

namespace WeighingEntity.Comm
{
    internal static class DataLayerNamespaceWeighingEntityComm { }
}

namespace WeighingDB
{
    internal static class DataLayerNamespaceWeighingDB { }
}

namespace Weighing.DBUtility
{
    internal static class DataLayerNamespaceDBUtility { }
}

namespace Weighing.Util
{
    internal static class DataLayerNamespaceUtil { }
}

namespace Weighing.Entity.Models
{
    internal static class DataLayerNamespaceEntityModels { }
}

namespace Weighing.DbEntity
{
    internal static class DataLayerNamespaceDbEntity { }
}

namespace MiroTix.SqlSugar
{
    internal static class DataLayerNamespaceMiroTixSqlSugar { }
}
