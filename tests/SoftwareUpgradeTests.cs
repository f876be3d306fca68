using System;
using System.IO;
using System.Text;
using OpenMcdf;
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
            Assert.True(InstallHelper.CanInstallNSImageMsi(2, 1, 30));
            Assert.True(InstallHelper.CanInstallNSImageMsi(3, 0, 0));
            Assert.False(InstallHelper.CanInstallNSImageMsi(2, 1, 29));
            Assert.True(InstallHelper.CanInstallNSUpgradeMsi(2, 2, 0));
            Assert.False(InstallHelper.CanInstallNSUpgradeMsi(3, 0, 0));
            Assert.False(InstallHelper.CanInstallNSUpgradeMsi(2, 0, 99));
            Assert.True(InstallHelper.IsNSUpgradeNewerThanNSImage(2, 1, 31, 2, 1, 30));
            Assert.False(InstallHelper.IsNSUpgradeNewerThanNSImage(2, 1, 30, 2, 1, 30));

            Environment.SetEnvironmentVariable("RUNTIMEOEMREV", null);
            Assert.True(InstallHelper.CanInstallNSUpgradeMsi(1, 0, 0));
        }

        [Fact]
        public void InstallerVersionIsReadFromTheSubjectOfItsSummaryInformation()
        {
            string msi = Path.Combine(Path.GetTempPath(), "NSUpgrade.msi");
            byte[] text = Encoding.ASCII.GetBytes("Navsuite Upgrade 2.3.45\0");
            using (BinaryWriter writer = new BinaryWriter(new MemoryStream()))
            using (RootStorage root = RootStorage.Create(msi))
            using (CfbStream stream = root.CreateStream("\u0005SummaryInformation"))
            {
                // Header, one section at 48 holding the Subject (id 3) at 16: type VT_LPSTR, size, text.
                writer.Write(0xFFFE);
                writer.Write(new byte[20]);
                writer.Write(1);
                writer.Write(new byte[16]);
                writer.Write(48);
                writer.Write(24 + text.Length);
                writer.Write(1);
                writer.Write(3);
                writer.Write(16);
                writer.Write(0x1E);
                writer.Write(text.Length);
                writer.Write(text);
                ((MemoryStream)writer.BaseStream).WriteTo(stream);
            }
            int major, minor, build;
            MSIVersionRetriever.GetMsiVersionFromSubjectSummaryInfo(msi, out major, out minor, out build);
            Assert.Equal(new[] { 2, 3, 45 }, new[] { major, minor, build });

            File.WriteAllText(msi, "not an installer");
            MSIVersionRetriever.GetMsiVersionFromSubjectSummaryInfo(msi, out major, out minor, out build);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { major, minor, build });
        }
    }
}
