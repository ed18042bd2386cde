// Namespaces that first-commit `using` lines name and that hold none of our types: a namespace
// exists only through a type, so each gets an empty internal placeholder.

namespace CDMSServer.CDMSManager
{
    internal static class NamespacePlaceholder { }
}

namespace CDMSCommon
{
    internal static class NamespacePlaceholder { }
}

namespace MELNOVO.CDMS.WcfService
{
    internal static class NamespacePlaceholder { }
}

namespace MELNOVO.CDMS.DBOperation
{
    internal static class NamespacePlaceholder { }
}

namespace MELNOVO.ExtensionMethod
{
    internal static class NamespacePlaceholder { }
}

namespace MELNOVO.CDMS.Common.Exceptions
{
    internal static class NamespacePlaceholder { }
}
