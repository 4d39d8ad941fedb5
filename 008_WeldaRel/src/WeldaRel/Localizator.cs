/*
 * Declares an empty public class with no members.
 */
using DataServices;
using GingerCore;

namespace WeldaRel
{
    public class  Localizator
    {
    }
}
