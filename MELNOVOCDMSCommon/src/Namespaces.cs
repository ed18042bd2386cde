// Namespaces that `using` lines of this assembly name but that hold none of its types.
namespace MELNOVO.CDMS.Common.Forms
{
    internal class Placeholder { }
}

namespace MELNOVO.CDMS.WebService.Client
{
    internal class Placeholder { }
}
