// BitButtonTabLenta imports this namespace but uses nothing from it.
namespace DMTools2
{
}
