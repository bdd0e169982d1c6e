/*
 * Checks that after a missing config file is loaded, XMLHelper answers queries with empty results
 * rather than throwing: an empty value, a zero count and no elements.
 */
using LEDDisplayManagement.Helpers;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class XMLHelperTests
    {
        [Fact]
        public void MissingConfigFile_ReadsAsEmpty()
        {
            XMLHelper helper = new XMLHelper();
            helper.LoadXmlFileInAppPath("NoSuchConfig.xml");

            Assert.Equal(string.Empty, helper.GetXmlElementValue("/Configurations/ErrorStatusInterval", "value"));
            Assert.Equal(0, helper.GetXmlElementCount("/Configurations/*"));
            Assert.Empty(helper.GetXmlElements("/Configurations/*"));
        }
    }
}
