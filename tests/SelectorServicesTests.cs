/*
 * Checks AppLimitController.GetInvalidApplications with the applications of three panes.
 * Surveillance, Media and CameraApp are refused while Charts is not, a single pane refuses
 * nothing, and nothing outside the given candidate list is returned.
 */
using System;
using System.Collections;
using System.Linq;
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

            // Sorted by enum value so that the order of the result does not matter.
            Assert.Equal(new[] { ApplicationType.Surveillance, ApplicationType.CameraApp, ApplicationType.Media },
                AppLimitController.GetInvalidApplications(panes, all).OrderBy(a => a).ToArray());
            Assert.Empty(AppLimitController.GetInvalidApplications(new ApplicationType?[] { ApplicationType.Charts }, all));
            Assert.Empty(AppLimitController.GetInvalidApplications(panes, new ArrayList { ApplicationType.Charts, ApplicationType.Fishing }));
        }
    }
}
