/*
 * Checks two request handlers. ZensaNexHelper's test page is an HTML form that sends a myValue
 * field back to testpage with GET. VisionCalHelper parses comma-separated byte packets, answers
 * bad packets with an error string and throws on non-numeric input.
 */
using System;
using LEDDisplayManagement.Helpers;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class HttpRequestHandlingTests
    {
        [Fact]
        public void TestPage_IsAFormSendingMyValueBackToTestPage()
        {
            string page = ZensaNexHelper.GetTestPage();

            Assert.Contains("action='testpage' method='get'", page);
            Assert.Contains("name='myValue'", page);
            Assert.EndsWith("</html>", page);
        }

        // Packets: signature F1 FF F2 (241,255,242), command, length (whole packet), data, checksum (byte sum).
        [Theory]
        [InlineData("241,255,243,50,6,27", "ERROR: Invalid Signature")]
        [InlineData("241,255,242,50,6,27", "ERROR: Invalid Checksum")]
        [InlineData("241,255,242,32,7,1", "ERROR: Received data could not be parsed")]
        public void RIData_BadPacketsAreAnsweredWithTheirError(string request, string answer)
        {
            // The first packet has 243 as its third signature byte. In the third, the length byte
            // says 7 but only six bytes arrive.
            Assert.Equal(answer, VisionCalHelper.HandleRequest(request));
        }

        [Fact]
        public void RIData_NonNumericRequest_Throws()
        {
            // Parsing "abc" as a number throws FormatException, and HandleRequest lets it through
            // instead of returning an error string.
            Assert.Throws<FormatException>(() => VisionCalHelper.HandleRequest("241,abc"));
        }
    }
}
