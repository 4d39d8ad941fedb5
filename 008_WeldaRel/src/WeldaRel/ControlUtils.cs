/*
 * Removes every child control from a parent and disposes it, first calling Release on any child
 * whose type implements IGingerElement.
 */
using System.Windows.Forms;

using GingerCore;

namespace WeldaRel
{
    public static class ControlUtils
    {
        public static void DisposeChilds(Control parent)
        {
            int count = parent.Controls.Count;
            if (count == 0)
                return;

            // Walking from the last index down means RemoveAt(i) never shifts a child that is
            // still waiting to be visited.
            for (int i = count - 1; i >= 0; i--)
            {
                Control item = parent.Controls[i];
                parent.Controls.RemoveAt(i);

                if (ReflectionUtils.InterfaceImplemented(item.GetType(), typeof(IGingerElement)))
                    (item as IGingerElement).Release();

                item.Dispose();
            }
        }
    }
}
