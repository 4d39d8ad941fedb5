// Namespaces that chznak files import but from which they use no type.
namespace Ginger.Reports
{
}

namespace GingerCore.Generic
{
}

namespace GingerCore.GingerException
{
}
