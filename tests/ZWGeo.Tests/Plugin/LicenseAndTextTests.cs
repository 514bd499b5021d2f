/*
 * Checks that, with no licence code in the registry, the licence reports inactive, an unknown
 * state and a fixed text, and that texts come from the language pack, where the plugin's lookup
 * agrees with QUATEZO's and an unknown key gives null.
 */
using Xunit;

namespace ZWGeo.Tests.Plugin
{
    public class LicenseAndTextTests
    {
        [Fact]
        public void WithNoCodeInTheRegistry_TheLicenceIsNotActive()
        {
            using (new Drawing())
            {
                var lic = new ZWGeo_License();

                Assert.False(lic.IsActive());
                Assert.IsType<License.UnKnownState>(lic.GetState());
                Assert.Equal("License Expired unlimited license unknown", lic.ToString());
            }
        }

        [Fact]
        public void Texts_ComeFromTheLanguagePack_AndAMissingKeyGivesNull()
        {
            Assert.Equal("Licencja ZWGeo wygasła lub nie jest aktywna.", QUATEZO.QUATEZO_Txt.Get("IDS_QUATEZO_LicenseExpired"));
            Assert.Equal(QUATEZO.QUATEZO_Txt.Get("IDS_Point"), new ZWGeo_Txt().get("IDS_Point"));
            Assert.Null(ZWGeo_Txt.Get("IDS_NoSuchKey"));
        }
    }
}
