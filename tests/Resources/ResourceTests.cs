using System;
using System.Reflection;
using System.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Xunit;

namespace Tests.Resources
{
    // The resource data behind the strongly typed resource classes, read through their own
    // properties under the manifest names they ask for.
    public class ResourceTests
    {
        [Fact]
        public void StringsOfPart004()
        {
            Assert.Equal("Command text add global variable list", Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.CommandText_AddGlobalVariableList);
            Assert.Equal("General string no group information", string.Format(ErrorLists.GeneralString_No, "group information"));
        }

        [Fact]
        public void ImagesOfPart004()
        {
            using (var bitmap = Images.Plus)
            using (var icon = Images.TwinCAT_XAE_Safety)
            {
                Assert.Equal(16, bitmap.Width);
                Assert.Equal(32, icon.Width);
            }
        }
    }
}
