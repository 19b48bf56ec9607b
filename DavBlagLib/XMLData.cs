using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace DavBlagLib
{
    /// <summary>
    /// A FURS request prepared for sending: an invoice gets its protective code (ZOI) in
    /// fu:ProtectedID, then the element whose Id is the sign URI gets an enveloped signature.
    /// </summary>
    public class XMLData
    {
        public const string FuNamespace = "http://www.fu.gov.si/";

        private readonly Sporocilo sporocilo;
        private readonly string signuri;
        private readonly string zar;
        private readonly X509Certificate2 certifikat;

        public string zoi = "";
        public XmlDocument xmlSignedDoc = new XmlDocument();

        public XMLData(Sporocilo sporocilo, string xml, string signuri, string zar, X509Certificate2 certifikat)
        {
            this.sporocilo = sporocilo;
            this.signuri = signuri;
            this.zar = zar;
            this.certifikat = certifikat;
            // Whitespace is kept, so the signed text is the text that is sent.
            xmlSignedDoc.PreserveWhitespace = true;
            xmlSignedDoc.LoadXml(xml);
        }

        public void IzvediPodpis(TextWriter log)
        {
            if (sporocilo == Sporocilo.Racun)
            {
                XmlNamespaceManager ns = new XmlNamespaceManager(xmlSignedDoc.NameTable);
                ns.AddNamespace("fu", FuNamespace);
                XmlNode racun = xmlSignedDoc.SelectSingleNode("//fu:Invoice", ns);

                // ZOI over TaxNumber, IssueDateTime (dd.MM.yyyy HH:mm:ss), InvoiceNumber,
                // BusinessPremiseID, ElectronicDeviceID and InvoiceAmount, unless the caller holds it.
                zoi = string.IsNullOrEmpty(zar) ? ZOI.Izracunaj(new string[] {
                    racun.SelectSingleNode("fu:TaxNumber", ns).InnerText,
                    XmlConvert.ToDateTime(racun.SelectSingleNode("fu:IssueDateTime", ns).InnerText, XmlDateTimeSerializationMode.Unspecified).ToString("dd'.'MM'.'yyyy HH':'mm':'ss"),
                    racun.SelectSingleNode("fu:InvoiceIdentifier/fu:InvoiceNumber", ns).InnerText,
                    racun.SelectSingleNode("fu:InvoiceIdentifier/fu:BusinessPremiseID", ns).InnerText,
                    racun.SelectSingleNode("fu:InvoiceIdentifier/fu:ElectronicDeviceID", ns).InnerText,
                    racun.SelectSingleNode("fu:InvoiceAmount", ns).InnerText }, certifikat) : zar;
                racun.SelectSingleNode("fu:ProtectedID", ns).InnerText = zoi;
            }

            SignedXml signedXml = new SignedXml(xmlSignedDoc);
            signedXml.SigningKey = certifikat.GetRSAPrivateKey();
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            // Exclusive C14N keeps the signature valid once the element is put in a SOAP envelope.
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;

            Reference reference = new Reference("#" + signuri);
            reference.DigestMethod = SignedXml.XmlDsigSHA256Url;
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(reference);

            signedXml.KeyInfo = new KeyInfo();
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certifikat));
            signedXml.ComputeSignature();

            XmlElement podpisan = signedXml.GetIdElement(xmlSignedDoc, signuri);
            podpisan.AppendChild(xmlSignedDoc.ImportNode(signedXml.GetXml(), true));

            if (log != null)
            {
                log.WriteLine("Podpisano: " + sporocilo + " #" + signuri + (zoi == "" ? "" : ", ZOI " + zoi));
            }
        }
    }
}
