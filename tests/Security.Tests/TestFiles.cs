using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Xunit;

// The jobs keep their settings in process-wide statics, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>The files that stubs/certs.sh writes; its certificate is in the CurrentUser My store.</summary>
    static class TestFiles
    {
        public static readonly string Root = FindRoot();
        public static readonly string Out = Path.Combine(Root, "stubs", "out");
        public static readonly string P12 = Path.Combine(Out, "test.p12");
        public const string Password = "test1234";
        public const string TaxNumber = "12345678";

        public static readonly string Invoice = File.ReadAllText(Path.Combine(Root, "SignTest", "XML", "DavBlag", "2015-01-00359.xml"));
        /// <summary>The invoice with a tax number that is not the certificate's.</summary>
        public static readonly string ForeignInvoice = Invoice.Replace("<fu:TaxNumber>12345678</fu:TaxNumber>", "<fu:TaxNumber>87654321</fu:TaxNumber>");
        public static readonly string Premise = File.ReadAllText(Path.Combine(Root, "SignTest", "XML", "DavBlag", "PROSTOR 1.xml"));
        /// <summary>SignTest's PDF attachment of its eRačun.</summary>
        public static readonly string Pdf = Path.Combine(Root, "SignTest", "XML", "eRacun", "2014-01-00140.pdf");

        public static X509Certificate2 Certificate()
        {
            return new X509Certificate2(P12, Password, X509KeyStorageFlags.Exportable);
        }

        /// <summary>Asserts that the signature on the root element holds and signs the XAdES SignedProperties; the prefixes ds and xds (XAdES) are set.</summary>
        public static XmlNamespaceManager CheckEnvelopedSignature(string signed, out XmlDocument doc)
        {
            doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(signed);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            ns.AddNamespace("xds", "http://uri.etsi.org/01903/v1.1.1#");
            var signedXml = new SignedXml(doc);
            signedXml.LoadXml((XmlElement)doc.DocumentElement.SelectSingleNode("ds:Signature", ns));
            Assert.True(signedXml.CheckSignature());
            string id = ((XmlElement)doc.SelectSingleNode("//xds:SignedProperties", ns)).GetAttribute("Id");
            Assert.NotNull(doc.SelectSingleNode("//ds:SignedInfo/ds:Reference[@URI='#" + id + "' and @Type='http://uri.etsi.org/01903/v1.1.1#SignedProperties']", ns));
            return ns;
        }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Security.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
