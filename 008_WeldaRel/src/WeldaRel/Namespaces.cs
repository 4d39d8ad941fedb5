// Namespaces that WeldaRel files import but from which they use no type.
namespace Ginger.LegacyImports
{
}

namespace Ginger.UserControls
{
}

namespace GingerGlobals
{
}

namespace GingerCore.DataFormatters
{
}

namespace GingerCore.DataSource
{
}

namespace GingerCore.Environments
{
}

namespace GingerCore.General
{
}

namespace GingerCore.Grids
{
}

namespace GingerCore.Helpers
{
}

namespace GingerCore.Reporting
{
}

namespace GingerCore.Settings
{
}

namespace GingerCore.Utils
{
}

namespace WeldaRel.DataSourceEditor
{
}

namespace WeldaRel.Helpers
{
}

namespace WeldaRel.Welcome.AnimatedElements
{
}
