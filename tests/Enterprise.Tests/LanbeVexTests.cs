/*
 * Drives a TabsContainer shown in a form through one scenario. Controls are added to the main and
 * left areas, and close requests on main tabs go to the TabClosing handler. Then a left tab is
 * removed, and showing a left control must raise TabActivating for that control alone.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LanbeVex;
using Xunit;

namespace Enterprise.Tests
{
    public class LanbeVexTests
    {
        [Fact]
        public void TabsAreAddedPerAreaAndClosingAsksTheOwner()
        {
            using (var form = new Form())
            {
                var tabs = new TabsContainer { Dock = DockStyle.Fill };
                form.Controls.Add(tabs);
                form.Show();
                var first = new TextBox();
                var second = new TextBox();
                var side = new Label();
                tabs.AddControl(first, DMDockDirection.main, "Первая");
                tabs.AddControl(second, DMDockDirection.main, "Вторая");
                tabs.AddControl(side, DMDockDirection.left, "Слева");
                tabs.AddControl(new Label(), DMDockDirection.none, "Никуда");
                Assert.Equal(new Control[] { first, second }, tabs.ContainerMain.GetOwnedControls());
                Assert.Single(tabs.ContainerLeft.GetOwnedControls());

                tabs.TabClosing += (s, e) => e.Result = e.Control != first;
                // Walking from the last index down keeps the indexes still to visit valid if a tab
                // leaves the list during the loop. The handler refuses only for first, so only
                // second goes.
                for (int i = tabs.ContainerMain.Count - 1; i >= 0; i--)
                {
                    tabs.ContainerMain[i].RaiseCloseEvent();
                }
                Application.DoEvents();
                Assert.Equal(new Control[] { first }, tabs.ContainerMain.GetOwnedControls());

                Assert.True(tabs.RemoveControl(side));
                Assert.Equal(0, tabs.ContainerLeft.HostedControlsCount);
                // Removing a control that is no longer hosted returns false.
                Assert.False(tabs.RemoveControl(side));

                var activated = new List<Control>();
                tabs.TabActivating += (s, e) => activated.Add(e.Control);
                var notes = new Label();
                tabs.AddControl(notes, DMDockDirection.left, "Заметки");
                tabs.AddControl(new Label(), DMDockDirection.left, "Журнал");
                // Adding the two labels may raise activations of its own, so the list is emptied
                // to keep only what ShowControl raises.
                activated.Clear();
                Assert.True(tabs.ContainerLeft.ShowControl(notes));
                Assert.Equal(new Control[] { notes }, activated);
            }
        }
    }
}
