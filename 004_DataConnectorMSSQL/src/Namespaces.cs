// Namespaces that the part's files import but from which they use no type.
namespace GingerCore.Helpers
{
}
