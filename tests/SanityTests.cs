using Xunit;
namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    public class SanityTests
    {
        [Fact]
        public void ConfigIsRead()
        {
            Assert.EndsWith("TestData", Torrimex.Navsuite.DataCaching.DataCache.Instance.DataFolder);
            Assert.True(System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width > 0);
        }
    }
}
