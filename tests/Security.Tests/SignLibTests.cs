/*
 * xUnit tests for SignDll.SignLib against the FursStub fixture. They cover XAdES signing, the
 * tax-register sends with their answers saved in the export folder, and the in-band failures of
 * the certificate picker and the postal sends. The constructor marks the stub's log, turns on test
 * mode and sets the export folder before each test, so WaitForLog sees only that test's requests.
 * Calls that show message boxes run inside AnsweringMessageBoxes so they do not wait for a click.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using SignDll;
using Xunit;

namespace Security.Tests
{
    [Collection("FursStub")]
    public class SignLibTests
    {
        readonly FursStubFixture furs;
        /// <summary>
        /// The path ends with a separator because file names are appended by plain concatenation,
        /// as in export + "DavBlagResult-Place.xml".
        /// </summary>
        readonly string export = Path.Combine(TestFiles.Out, "export") + Path.DirectorySeparatorChar;
        readonly string serial = TestFiles.Certificate().SerialNumber;

        public SignLibTests(FursStubFixture furs)
        {
            this.furs = furs;
            furs.Mark();
            Directory.CreateDirectory(export);
            SignLib.TestMode(true);
            AnsweringMessageBoxes(() => SignLib.SetExportDir(export));
        }

        /// <summary>Runs the call with a timer on this thread that closes each message box it shows.</summary>
        static void AnsweringMessageBoxes(Action call)
        {
            // A WinForms timer ticks through this thread's message loop, which a modal message box
            // keeps running, so the tick can close the box while call is still blocked in it.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Boxes are found by their type name; ToList takes a copy first, because
                    // closing a form changes Application.OpenForms.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        box.Close();
                };
                timer.Start();
                call();
            }
        }

        [Fact]
        public void SignERacunAddsSignDllsXadesSignature()
        {
            var cert = TestFiles.Certificate();
            string signed;
            // A lower-case serial must still find the certificate.
            SignLib.SignERacun("<Racun Id=\"data\"><Znesek>122.00</Znesek></Racun>", out signed, serial.ToLower());

            XmlDocument doc;
            XmlNamespaceManager ns = TestFiles.CheckEnvelopedSignature(signed, out doc);
            Assert.Equal(Convert.ToBase64String(SHA1.Create().ComputeHash(cert.RawData)), doc.SelectSingleNode("//xds:CertDigest/xds:DigestValue", ns).InnerText);

            // An unknown serial gives an empty string.
            SignLib.SignERacun("<Racun/>", out signed, "ffff");
            Assert.Equal("", signed);
        }

        [Fact]
        public void DavBlagSendReturnsZoiAndEorAndSavesTheAnswer()
        {
            // Both are initialised because the compiler cannot see that the lambda has run and
            // assigned them.
            string zoi = null, eor = null;
            AnsweringMessageBoxes(() => SignLib.DavBlagSend(TestFiles.Invoice, serial, "", out zoi, out eor));

            // The ZOI is recomputed independently from the invoice fields and the test key.
            Assert.Equal(TaxRegisterTests.ExpectedZoi(), zoi);
            // The stub's line for this request must show the same ZOI and EOR, so the returned EOR
            // is the one the stub issued.
            furs.WaitForLog("zoi " + zoi, "eor " + eor);
            var answer = new XmlDocument();
            // The raw answer is saved as DavBlagResult-DocID.xml, and its UniqueInvoiceID must
            // equal the returned EOR.
            answer.Load(export + "DavBlagResult-DocID.xml");
            Assert.Equal(eor, answer.GetElementsByTagName("UniqueInvoiceID", "http://www.fu.gov.si/")[0].InnerText);

            AnsweringMessageBoxes(() => SignLib.DavBlagSend(TestFiles.ForeignInvoice, serial, "data", out zoi, out eor));
            Assert.Equal("", zoi);
            Assert.NotEqual("", eor);
            // When the stub refuses the call, zoi is empty and eor holds a non-empty text that is
            // not a GUID.
            Assert.False(Guid.TryParse(eor, out _));
            furs.WaitForLog("tax 87654321", "error S005");
        }

        [Fact]
        public void DavBlagSendPlaceSavesTheAnswer()
        {
            string premiseid;
            // The old file is deleted first, so the assertion reads the file this call wrote.
            File.Delete(export + "DavBlagResult-Place.xml");
            SignLib.DavBlagSendPlace(TestFiles.Premise, serial, "", out premiseid);

            Assert.Contains("<fu:BusinessPremiseResponse", File.ReadAllText(export + "DavBlagResult-Place.xml"));
            furs.WaitForLog("premise PROSTOR1 accepted");
        }

        [Fact]
        public void PickerAndPostaSlovenijeFailuresComeBackInBand()
        {
            string selected, guid;
            SignLib.SelectCert(out selected);
            // The picker cannot open here, so the result is empty.
            Assert.Equal("", selected);

            SignLib.PostaSlovenijePosljiUJP("<Racun/>", "2014-01-00140", out guid, serial);
            // The failure comes back in guid as a text that is not a GUID.
            Assert.NotEqual("", guid);
            Assert.False(Guid.TryParse(guid, out _));

            // A list without the invoice XML: its one attachment fits, and the send fails as above.
            string zipGuid;
            SignLib.PostaSlovenijePosljiZipUJP("<Racun/>", TestFiles.Pdf, "2014-01-00140", out zipGuid, serial);
            Assert.Equal(guid, zipGuid);
        }
    }
}
