/*
 * xUnit tests for ERacunLib.ERacun: the XAdES signature that SignERacun adds to an invoice, its
 * in-band reporting of a missing certificate or bad XML, and how the send methods report failures
 * and choose the TLS version. TestFiles.CheckEnvelopedSignature verifies each signature. The XAdES
 * certificate fields are then compared with the test certificate. The send tests expect no service
 * to be reachable, so each send fails and the failure texts are compared between calls.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Xml;
using ERacunLib;
using Xunit;

namespace Security.Tests
{
    public class ERacunTests
    {
        /// <summary>
        /// Every test here uses this invoice; its invoice number is checked again after signing to
        /// show that the content is unchanged.
        /// </summary>
        const string Invoice = "<IzdaniRacunEnostavni><Racun Id=\"data\"><StevilkaRacuna>2014-01-00140</StevilkaRacuna></Racun></IzdaniRacunEnostavni>";

        [Fact]
        public void SignERacunAddsAnEnvelopedXadesSignature()
        {
            var cert = TestFiles.Certificate();
            string signed, zone = Environment.GetEnvironmentVariable("TZ");
            // Signed where local time is an hour ahead of UTC: SigningTime must still be UTC.
            Environment.SetEnvironmentVariable("TZ", "Europe/Ljubljana");
            // ClearCachedData makes TimeZoneInfo.Local read TZ again. The finally block restores
            // the previous value, and a null value unsets the variable, so later tests see the
            // original zone.
            TimeZoneInfo.ClearCachedData();
            try { ERacun.SignERacun(Invoice, out signed, cert.SerialNumber); }
            finally { Environment.SetEnvironmentVariable("TZ", zone); TimeZoneInfo.ClearCachedData(); }

            XmlDocument doc;
            XmlNamespaceManager ns = TestFiles.CheckEnvelopedSignature(signed, out doc);

            var certNode = doc.SelectSingleNode("//xds:QualifyingProperties//xds:Cert", ns);
            // The expected digest is SHA-1 over the certificate's raw DER bytes, in base64.
            Assert.Equal(Convert.ToBase64String(SHA1.Create().ComputeHash(cert.RawData)), certNode.SelectSingleNode("xds:CertDigest/xds:DigestValue", ns).InnerText);
            Assert.Equal(cert.IssuerName.Name, certNode.SelectSingleNode("xds:IssuerSerial/ds:X509IssuerName", ns).InnerText);
            Assert.Equal(cert.SerialNumber, certNode.SelectSingleNode("xds:IssuerSerial/ds:X509SerialNumber", ns).InnerText);
            Assert.Equal("2014-01-00140", doc.SelectSingleNode("/IzdaniRacunEnostavni/Racun/StevilkaRacuna").InnerText);
            // The value is read as UTC and must fall within one minute before now, so a
            // SigningTime written in local time would be an hour off and fail.
            DateTime signingTime = XmlConvert.ToDateTime(doc.SelectSingleNode("//xds:SigningTime", ns).InnerText, XmlDateTimeSerializationMode.Utc);
            Assert.InRange(DateTime.UtcNow - signingTime, TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void SignERacunReportsMissingCertificateAndBadXmlInBand()
        {
            string signed;
            ERacun.SignERacun(Invoice, out signed, "ffff");
            Assert.Equal("", signed);

            // The expected text is the parser's own message for the same unclosed element, so the
            // test does not depend on its wording.
            string message = Assert.Throws<XmlException>(() => new XmlDocument().LoadXml("<Racun>")).Message;
            ERacun.SignERacun("<Racun>", out signed, TestFiles.Certificate().SerialNumber);
            // Failures come back in the output string, prefixed with ERROR:, rather than as
            // exceptions.
            Assert.StartsWith("ERROR:" + message, signed);
        }

        [Fact]
        public void SendsWithNoServiceReachableReturnTheFailureInErrors()
        {
            string serial = TestFiles.Certificate().SerialNumber, guid, errors;
            ERacun.TestMode(true);
            // guid stays empty and errors holds the failure; that text is kept for comparison with
            // the zip case below.
            ERacun.PostaSlovenijePosljiUJP(Invoice, "2014-01-00140", out guid, serial, out errors);
            Assert.Equal("", guid);
            Assert.NotEqual("", errors);
            string channelError = errors;

            string missing = Path.Combine(TestFiles.Out, "missing.pdf");
            // The attachment list is comma-separated; a file that does not exist makes errors
            // contain its path.
            ERacun.PostaSlovenijePosljiZipUJP(Invoice, "eracun.xml," + missing, "2014-01-00140", out guid, serial, out errors);
            Assert.Equal("", guid);
            Assert.Contains(missing, errors);

            // A list without the invoice XML: its one attachment fits, and the send fails as above.
            ERacun.PostaSlovenijePosljiZipUJP(Invoice, TestFiles.Pdf, "2014-01-00140", out guid, serial, out errors);
            Assert.Equal(channelError, errors);
        }

        [Fact]
        public void UseTls10ChoosesTheProtocolOfTheNextSend()
        {
            string guid, errors;
            ERacun.UseTls10(true);
            // The call is expected to fail, since the serial is empty; only the process-wide
            // SecurityProtocol it leaves behind is checked.
            ERacun.PostaSlovenijePosljiUJP(Invoice, "2014-01-00140", out guid, "", out errors);
            Assert.Equal(SecurityProtocolType.Tls, ServicePointManager.SecurityProtocol);

            ERacun.UseTls10(false);
            ERacun.PostaSlovenijePosljiUJP(Invoice, "2014-01-00140", out guid, "", out errors);
            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
        }
    }
}
