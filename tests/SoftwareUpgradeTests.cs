/*
 * Checks InstallHelper's install rules against the running version set in RUNTIMEOEMREV. Dispose
 * clears that process-wide variable.
 */
using System;
using Torrimex.Navsuite.MSIMetaData;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    public class SoftwareUpgradeTests : IDisposable
    {
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RUNTIMEOEMREV", null);
        }

        [Fact]
        public void InstallersGoOverTheRunningVersionByTheirKind()
        {
            Environment.SetEnvironmentVariable("RUNTIMEOEMREV", "v2.1.30");
            // At 2.1.30, an image installer may match or exceed the running version. An upgrade
            // installer must be newer yet keep major version 2, and the check of an upgrade over
            // an image is strict.
            Assert.True(InstallHelper.CanInstallNSImageMsi(2, 1, 30));
            Assert.True(InstallHelper.CanInstallNSImageMsi(3, 0, 0));
            Assert.False(InstallHelper.CanInstallNSImageMsi(2, 1, 29));
            Assert.True(InstallHelper.CanInstallNSUpgradeMsi(2, 2, 0));
            Assert.False(InstallHelper.CanInstallNSUpgradeMsi(3, 0, 0));
            Assert.False(InstallHelper.CanInstallNSUpgradeMsi(2, 0, 99));
            Assert.True(InstallHelper.IsNSUpgradeNewerThanNSImage(2, 1, 31, 2, 1, 30));
            Assert.False(InstallHelper.IsNSUpgradeNewerThanNSImage(2, 1, 30, 2, 1, 30));

            Environment.SetEnvironmentVariable("RUNTIMEOEMREV", null);
            // Without the variable set, an upgrade installer of 1.0.0 is allowed.
            Assert.True(InstallHelper.CanInstallNSUpgradeMsi(1, 0, 0));
        }
    }
}
