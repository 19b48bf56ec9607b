/*
 * xUnit tests for CertLib.Certificates: importing a PKCS#12 file into the CurrentUser My store,
 * the picker's in-band failure, and certificate lookup by serial number.
 */
using System.Security.Cryptography.X509Certificates;
using CertLib;
using Xunit;

namespace Security.Tests
{
    public class CertLibTests
    {
        [Fact]
        public void AddCertificateImportsThePkcs12AndReturnsItsSerial()
        {
            string serial;
            Certificates.AddCertificate(TestFiles.P12, TestFiles.Password, out serial);

            Assert.Equal(TestFiles.Certificate().SerialNumber, serial);
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            Assert.Single(store.Certificates.Find(X509FindType.FindBySerialNumber, serial, false));
            store.Close();

            // A wrong password gives an empty serial instead of an exception.
            Certificates.AddCertificate(TestFiles.P12, "wrong", out serial);
            Assert.Equal("", serial);
        }

        [Fact]
        public void SelectCertGivesEmptySerialWhenThePickerCannotOpen()
        {
            string serial;
            // When no picker can open, the serial comes back empty.
            Certificates.SelectCert(out serial);
            Assert.Equal("", serial);
        }

        [Fact]
        public void GetCertificateLoadsBySerialInAnyHexForm()
        {
            // Colons, spaces, dashes and lower case are all accepted; an unknown serial gives
            // null.
            Assert.Equal("0A1B2C3D4E5F", Certificates.GetCertificate("0a:1b:2c 3d-4e5f").SerialNumber);
            Assert.Null(Certificates.GetCertificate("ffff"));
        }
    }
}
