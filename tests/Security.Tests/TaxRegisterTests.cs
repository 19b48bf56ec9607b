/*
 * xUnit tests for DavBlagLib.TaxRegister against the FursStub fixture. They cover the ZOI and EOR
 * of an invoice, refusals and failures in returnInfo, premise registration, the TLS choice, and
 * SignTest run as a whole program. ExpectedZoi computes the protective code independently, and
 * SignLibTests reuses it.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DavBlagLib;
using Xunit;

namespace Security.Tests
{
    [Collection("FursStub")]
    public class TaxRegisterTests
    {
        readonly FursStubFixture furs;

        public TaxRegisterTests(FursStubFixture furs)
        {
            this.furs = furs;
            furs.Mark();
            // Test mode makes SOAP.Execute use DAVBLAG_URL, which the fixture points at the stub.
            TaxRegister.TestMode(true);
        }

        /// <summary>RSA-SHA256 over the invoice's six ZOI fields with the key from test.p12, then MD5 as hex.</summary>
        public static string ExpectedZoi()
        {
            // The six values are joined with no separator, in the order XMLData reads them, with
            // the time already in dd.MM.yyyy HH:mm:ss form.
            byte[] fields = Encoding.ASCII.GetBytes("12345678" + "05.01.2015 10:15:00" + "359" + "PROSTOR1" + "BLAG1" + "122.00");
            byte[] signature = TestFiles.Certificate().GetRSAPrivateKey().SignData(fields, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // Each MD5 byte becomes two lower-case hex digits, giving 32 characters.
            return string.Concat(MD5.Create().ComputeHash(signature).Select(b => b.ToString("x2")));
        }

        [Fact]
        public void DavBlagSendReturnsTheZoiAndTheEorOfFurs()
        {
            string data, returnCode, returnInfo;
            // The TLS setting is a process-wide static, so it is set here rather than left to the
            // order in which tests run.
            TaxRegister.UseTls10(false);
            TaxRegister.DavBlagSend(TestFiles.Invoice, TestFiles.TaxNumber, "", out data, out returnCode, out returnInfo);

            Assert.Equal(ExpectedZoi(), data);
            Assert.Equal("", returnInfo);
            furs.WaitForLog("invoice PROSTOR1-BLAG1-359", "zoi " + data, "eor " + returnCode);
            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
        }

        [Fact]
        public void DavBlagSendReturnsRefusalsAndFailuresInReturnInfo()
        {
            string data, returnCode, returnInfo;
            // The stub refuses this invoice with S005. returnInfo holds the code and message
            // separated by a space, and data and returnCode stay empty because no UniqueInvoiceID
            // came back.
            TaxRegister.DavBlagSend(TestFiles.ForeignInvoice, TestFiles.TaxNumber, "data", out data, out returnCode, out returnInfo);
            Assert.StartsWith("S005 ", returnInfo);
            Assert.Equal("", data);
            Assert.Equal("", returnCode);
            furs.WaitForLog("tax 87654321", "error S005");

            // An unknown tax number must also fail in-band: returnInfo is set and returnCode stays
            // empty.
            TaxRegister.DavBlagSend(TestFiles.Invoice, "99999999", "", out data, out returnCode, out returnInfo);
            Assert.NotEqual("", returnInfo);
            Assert.Equal("", returnCode);
        }

        [Fact]
        public void DavBlagSendPlaceRegistersThePremise()
        {
            string data, returnInfo;
            TaxRegister.UseTls10(true);
            TaxRegister.DavBlagSendPlace(TestFiles.Premise, TestFiles.TaxNumber, "", out data, out returnInfo);

            Assert.Equal("", returnInfo);
            Assert.Contains("<fu:BusinessPremiseResponse", data);
            // With TLS 1.0 chosen, the send leaves SecurityProtocol at Tls.
            Assert.Equal(SecurityProtocolType.Tls, ServicePointManager.SecurityProtocol);
            furs.WaitForLog("premise PROSTOR1 accepted");
        }

        [Fact]
        public void SignTestSendsItsInvoiceToFurs()
        {
            // SignTest runs under mono like the stub and inherits DAVBLAG_URL from this process,
            // so its invoice reaches the stub.
            using (var signTest = FursStubFixture.Start("SignTest.exe", ""))
            {
                // The test waits up to a minute and requires exit code zero.
                Assert.True(signTest.WaitForExit(60000));
                Assert.Equal(0, signTest.ExitCode);
            }
            furs.WaitForLog("invoice PROSTOR1-BLAG1-359", "eor ");
        }
    }
}
