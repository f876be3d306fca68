using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    public class SelectorServicesTests
    {
        [Fact]
        public void ApplicationsOfTheOtherPanesAndTheSharedVideoInputAreRefused()
        {
            ICollection all = Enum.GetValues(typeof(ApplicationType));
            ApplicationType?[] panes = { ApplicationType.Charts, ApplicationType.Surveillance, ApplicationType.Media };

            Assert.Equal(new[] { ApplicationType.Surveillance, ApplicationType.CameraApp, ApplicationType.Media },
                AppLimitController.GetInvalidApplications(panes, all).OrderBy(a => a).ToArray());
            Assert.Empty(AppLimitController.GetInvalidApplications(new ApplicationType?[] { ApplicationType.Charts }, all));
            Assert.Empty(AppLimitController.GetInvalidApplications(panes, new ArrayList { ApplicationType.Charts, ApplicationType.Fishing }));
        }

        [Fact]
        public void ChannelSnapshotListsTheChannelsTheFilterMatches()
        {
            Navsuite.ChannelManager.ChannelManager.Instance.SetValue("Const.Draft", 1.5);
            Navsuite.ChannelManager.ChannelManager.Instance.SetValue("Nav.Speed", 7);

            string snapshot = Navsuite.ChannelManager.ChannelManager.Instance.GetSnapshot(new Regex(@"^const\.d", RegexOptions.IgnoreCase));
            Assert.Matches(@"^Const\.Draft = 1\.5 \(\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\)\r?\n$", snapshot);
        }
    }
}
