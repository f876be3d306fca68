/*
 * Opens the network-module version form through the service key while NetworkModuleStandIn answers
 * from its default modules file. It checks that each of the three modules is listed exactly once,
 * both at first and after Refresh. The form's buttons are clicked directly, and the Return click
 * in finally closes the form even when an assert fails.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Dialog.NetworkModuleVersion;
using Torrimex.Navsuite.Stubs;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// The network-module version form as the host's service key opens it, finding the modules of the
    /// stand-in (stubs/NetworkModules.txt) on the loopback network.
    /// </summary>
    public class NetworkModuleDiscoveryTests
    {
        /// <summary>
        /// One line per module, written as the list shows it with the item's sub-items joined by
        /// spaces, in sorted order.
        /// </summary>
        private static readonly string[] Modules =
        {
            "127.0.0.2 Radar 2.1.7 1.4",
            "127.0.0.3 Sounder 1.9.2 1.3",
            "127.0.0.4 SimNet 3.0.1 1.4",
        };

        [Fact]
        public void ServiceKeyListsEachModuleOnce_AndRefreshListsThemAgain()
        {
            using (new NetworkModuleStandIn(NetworkModuleStandIn.DefaultModulesFile))
            {
                Assert.True(new ServiceKeys().ProcessKey(ServiceKeys.ServiceKey));
                Form form = Application.OpenForms.OfType<TemporaryNetworkModuleVersionForm>().Single();
                var list = (ListView)form.Controls["lstNetworkDevices"];
                try
                {
                    Assert.Equal(Modules, RowsFound(list));

                    ((Button)form.Controls["btnRefresh"]).PerformClick();
                    // Refresh empties the list at once; the modules return only as the answers
                    // come in.
                    Assert.Empty(list.Items);
                    Assert.Equal(Modules, RowsFound(list));
                }
                finally
                {
                    ((Button)form.Controls["btnReturn"]).PerformClick();
                }
                Assert.True(form.IsDisposed);
            }
        }

        /// <summary>
        /// The rows listed once the answers to the three discoveries have come in (at most 5 s).
        /// </summary>
        private static string[] RowsFound(ListView list)
        {
            Stopwatch watch = Stopwatch.StartNew();
            long settled = long.MaxValue;
            // Once the count reaches three, the loop keeps pumping for 300 ms more, so any late
            // duplicate is still counted. For example, three items at 1200 ms end the wait at 1500
            // ms, unless 5000 ms pass first.
            while (watch.ElapsedMilliseconds < 5000 && watch.ElapsedMilliseconds < settled)
            {
                Application.DoEvents();
                if (list.Items.Count >= Modules.Length && settled == long.MaxValue)
                {
                    settled = watch.ElapsedMilliseconds + 300;
                }
            }
            // The rows are sorted, so the order in which answers arrived does not matter.
            return list.Items.Cast<ListViewItem>()
                .Select(item => string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)))
                .OrderBy(row => row).ToArray();
        }
    }
}
