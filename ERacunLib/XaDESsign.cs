/*
 * Produces an enveloped XML signature carrying XAdES qualifying properties. The signature records
 * the signing time in UTC, a digest of the signing certificate, and the certificate's issuer and
 * serial number, all wrapped in a ds:Object. Two references are signed: the whole document, and
 * the SignedProperties element inside that object. Sign uses SHA-1 for the certificate digest and
 * sets no digest method on the references. SignCustom uses SHA-256 for the certificate digest and
 * the document reference, and otherwise builds the same structure. XAdESSignedXml extends
 * SignedXml so that "#SignedProperties" can be resolved, because that element lives only in the
 * added object and not in the document.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace ERacunLib
{
    /// <summary>
    /// The methods here are called with a certificate that must carry an accessible private key,
    /// since it becomes the signing key.
    /// </summary>
    static class XaDESsign
    {

        public static string Sign(string xml, X509Certificate2 certificate)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Whitespace is part of the canonical content digested by the whole-document
            // reference, so it must be kept exactly as received.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(xml);

            XmlElement xadesObject;
            XAdESSignedXml sxml = new XAdESSignedXml(xmlDoc);

            sxml.Signature.Id = "";

            XmlElement qualifyingProperties;

            #region XAdES object

            // Must stay in step with XadesSignaturePropertiesNamespace, which appends
            // "#SignedProperties" to this URI for the reference Type.
            string NamespaceURI = "http://uri.etsi.org/01903/v1.1.1#";
            qualifyingProperties = xmlDoc.CreateElement("xds", "QualifyingProperties", NamespaceURI);

            xadesObject = xmlDoc.CreateElement("xds", "SignedProperties", NamespaceURI);
            // This value must equal the fragment in the "#SignedProperties" reference, because
            // GetIdElement matches it against the Id attribute by exact string comparison.
            xadesObject.SetAttribute("Id", "SignedProperties");

            XmlElement signedSignatureProperties = xmlDoc.CreateElement("xds", "SignedSignatureProperties", NamespaceURI);
            XmlElement signingTime = xmlDoc.CreateElement("xds", "SigningTime", NamespaceURI);

            // The T and Z are written literally, giving values such as "...T14:05:09.123Z", with
            // millisecond precision in UTC.
            signingTime.InnerText = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            signedSignatureProperties.AppendChild(signingTime);

            XmlElement signingCertificate = xmlDoc.CreateElement("xds", "SigningCertificate", NamespaceURI);

            XmlElement cert = xmlDoc.CreateElement("xds", "Cert", NamespaceURI);
            XmlElement certDigest = xmlDoc.CreateElement("xds", "CertDigest", NamespaceURI);

            SHA1 sha1 = new SHA1CryptoServiceProvider();
            // Hashes the DER bytes of the certificate. The Algorithm attribute set below must name
            // the same hash, or a verifier will recompute a different digest.
            byte[] hash = sha1.ComputeHash(certificate.RawData);

            XmlElement digestMethod = xmlDoc.CreateElement("xds", "DigestMethod", NamespaceURI);
            digestMethod.SetAttribute("Algorithm", SignedXml.XmlDsigSHA1Url);

            XmlElement digestValue = xmlDoc.CreateElement("xds", "DigestValue", NamespaceURI);
            digestValue.InnerText = Convert.ToBase64String(hash);

            certDigest.AppendChild(digestMethod);
            certDigest.AppendChild(digestValue);
            cert.AppendChild(certDigest);

            XmlElement issuerSerial = xmlDoc.CreateElement("xds", "IssuerSerial", NamespaceURI);
            // The issuer name and serial number use the ds namespace even though their parent is
            // an xds element. SerialNumber is the hex string that .NET reports for the
            // certificate.
            XmlElement X509IssuerName = xmlDoc.CreateElement("ds", "X509IssuerName", SignedXml.XmlDsigNamespaceUrl);
            X509IssuerName.InnerText = certificate.IssuerName.Name;
            XmlElement X509SerialNumber = xmlDoc.CreateElement("ds", "X509SerialNumber", SignedXml.XmlDsigNamespaceUrl);
            X509SerialNumber.InnerText = certificate.SerialNumber;
            issuerSerial.AppendChild(X509IssuerName);
            issuerSerial.AppendChild(X509SerialNumber);
            cert.AppendChild(issuerSerial);
            signingCertificate.AppendChild(cert);
            signedSignatureProperties.AppendChild(signingCertificate);
            xadesObject.AppendChild(signedSignatureProperties);
            qualifyingProperties.AppendChild(xadesObject);


            System.Security.Cryptography.Xml.DataObject dataObject = new System.Security.Cryptography.Xml.DataObject();
            // DataObject.Data takes a node list, so SelectNodes(".") wraps the single
            // QualifyingProperties element, which was created by xmlDoc but never inserted into
            // it.
            dataObject.Data = qualifyingProperties.SelectNodes(".");
            // Resolves to XAdESSignedXml.AddObject, which hides the base method and records the
            // object for GetIdElement. A call made through a SignedXml-typed variable would skip
            // that recording.
            sxml.AddObject(dataObject);
            #endregion
            sxml.SigningKey = certificate.PrivateKey;

            KeyInfo keyInfo = new KeyInfo();
            // Embeds the certificate chain without the root certificate.
            KeyInfoX509Data x509Data = new KeyInfoX509Data(certificate, X509IncludeOption.ExcludeRoot);

            keyInfo.AddClause(x509Data);

            sxml.KeyInfo = keyInfo;

            Reference reference = new Reference();
            reference.Type = "";
            // An empty Uri references the whole document. The enveloped transform strips the
            // Signature element before digesting, so appending the signature afterwards does not
            // change the digest.
            reference.Uri = "";

            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigExcC14NTransform());

            sxml.AddReference(reference);
            // The signed properties are signed too; GetIdElement finds their Id in the added object.
            Reference signedProperties = new Reference("#SignedProperties");
            signedProperties.Type = XAdESSignedXml.XadesSignaturePropertiesNamespace;
            signedProperties.AddTransform(new XmlDsigExcC14NTransform());
            sxml.AddReference(signedProperties);

            // Digests both references; the second one reaches the SignedProperties element through
            // the overridden GetIdElement.
            sxml.ComputeSignature();
            XmlElement signature = sxml.GetXml();
            // GetXml returns an element owned by another document, so it must be imported before
            // it is appended as the root's last child.
            xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(signature, true));

            sxml.CheckSignature();
            
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Differs from Sign only in the SHA-256 certificate digest and the SHA-256 whole-document
        /// reference. The SignedProperties reference below sets no digest method, so it keeps the
        /// library default.
        /// </summary>
        public static string SignCustom(string xml, X509Certificate2 certificate, string signaturePos)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(xml);

            XmlElement xadesObject;
            XAdESSignedXml sxml = new XAdESSignedXml(xmlDoc);

            sxml.Signature.Id = "";

            XmlElement qualifyingProperties;

            #region XAdES object

            string NamespaceURI = "http://uri.etsi.org/01903/v1.1.1#";
            qualifyingProperties = xmlDoc.CreateElement("xds", "QualifyingProperties", NamespaceURI);

            xadesObject = xmlDoc.CreateElement("xds", "SignedProperties", NamespaceURI);
            xadesObject.SetAttribute("Id", "SignedProperties");

            XmlElement signedSignatureProperties = xmlDoc.CreateElement("xds", "SignedSignatureProperties", NamespaceURI);
            XmlElement signingTime = xmlDoc.CreateElement("xds", "SigningTime", NamespaceURI);

            signingTime.InnerText = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            signedSignatureProperties.AppendChild(signingTime);

            XmlElement signingCertificate = xmlDoc.CreateElement("xds", "SigningCertificate", NamespaceURI);

            XmlElement cert = xmlDoc.CreateElement("xds", "Cert", NamespaceURI);
            XmlElement certDigest = xmlDoc.CreateElement("xds", "CertDigest", NamespaceURI);


            // Hashes the same raw certificate bytes as Sign, but with SHA-256. The DigestMethod
            // written below must name SHA-256 to match.
            SHA256 sha256 = new SHA256CryptoServiceProvider();
            byte[] hash = sha256.ComputeHash(certificate.RawData);

            XmlElement digestMethod = xmlDoc.CreateElement("xds", "DigestMethod", NamespaceURI);
            digestMethod.SetAttribute("Algorithm", SignedXml.XmlDsigSHA256Url);


            XmlElement digestValue = xmlDoc.CreateElement("xds", "DigestValue", NamespaceURI);
            digestValue.InnerText = Convert.ToBase64String(hash);

            certDigest.AppendChild(digestMethod);
            certDigest.AppendChild(digestValue);
            cert.AppendChild(certDigest);

            XmlElement issuerSerial = xmlDoc.CreateElement("xds", "IssuerSerial", NamespaceURI);
            XmlElement X509IssuerName = xmlDoc.CreateElement("ds", "X509IssuerName", SignedXml.XmlDsigNamespaceUrl);
            X509IssuerName.InnerText = certificate.IssuerName.Name;
            XmlElement X509SerialNumber = xmlDoc.CreateElement("ds", "X509SerialNumber", SignedXml.XmlDsigNamespaceUrl);
            X509SerialNumber.InnerText = certificate.SerialNumber;
            issuerSerial.AppendChild(X509IssuerName);
            issuerSerial.AppendChild(X509SerialNumber);
            cert.AppendChild(issuerSerial);
            signingCertificate.AppendChild(cert);
            signedSignatureProperties.AppendChild(signingCertificate);
            xadesObject.AppendChild(signedSignatureProperties);
            qualifyingProperties.AppendChild(xadesObject);


            System.Security.Cryptography.Xml.DataObject dataObject = new System.Security.Cryptography.Xml.DataObject();
            dataObject.Data = qualifyingProperties.SelectNodes(".");
            sxml.AddObject(dataObject);

            #endregion
            sxml.SigningKey = certificate.PrivateKey;

            KeyInfo keyInfo = new KeyInfo();
            KeyInfoX509Data x509Data = new KeyInfoX509Data(certificate, X509IncludeOption.ExcludeRoot);

            keyInfo.AddClause(x509Data);

            sxml.KeyInfo = keyInfo;

            Reference reference = new Reference();
            reference.DigestMethod = SignedXml.XmlDsigSHA256Url;
            reference.Type = "";
            reference.Uri = "";

            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigExcC14NTransform());
            
            sxml.AddReference(reference);
            // The signed properties are signed too; GetIdElement finds their Id in the added object.
            Reference signedProperties = new Reference("#SignedProperties");
            signedProperties.Type = XAdESSignedXml.XadesSignaturePropertiesNamespace;
            signedProperties.AddTransform(new XmlDsigExcC14NTransform());
            sxml.AddReference(signedProperties);

            sxml.ComputeSignature();
            XmlElement signature = sxml.GetXml();
            xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(signature, true));

            sxml.CheckSignature();

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Extends SignedXml with Id lookup inside objects added through its own AddObject and
        /// inside KeyInfo.
        /// </summary>
        internal sealed class XAdESSignedXml : System.Security.Cryptography.Xml.SignedXml
        {
            public const string XadesSignaturePropertiesNamespace = "http://uri.etsi.org/01903/v1.1.1#SignedProperties";

            /// <summary>
            /// Holds every object passed to this class's AddObject, in order, so GetIdElement can
            /// search them.
            /// </summary>
            private readonly List<System.Security.Cryptography.Xml.DataObject> _dataObjects = new List<System.Security.Cryptography.Xml.DataObject>();

            public XAdESSignedXml(XmlDocument document) : base(document)
            {
            }

            /// <summary>
            /// The lookup order is: an empty id returns null, then the base lookup in the document,
            /// then each recorded data object in insertion order, then the KeyInfo XML. The first
            /// match wins.
            /// </summary>
            public override XmlElement GetIdElement(XmlDocument doc, string id)
            {
                if (string.IsNullOrEmpty(id))
                    return null;

                //Had to override default way of retreiving xml:id fields in base class SignedXml.GetIdElement
                XmlElement idElement = base.GetIdElement(doc, id);
                if (idElement != null)
                    return idElement;

                foreach (System.Security.Cryptography.Xml.DataObject dataObject in _dataObjects)
                {
                    XmlElement elem = findNodeWithAttributeValueIn(dataObject.Data, "Id", id);
                    if (elem != null)
                        return elem;
                }
                if (this.KeyInfo != null)
                {
                    // KeyInfo.GetXml builds a fresh element on each call, so the search runs over
                    // a copy of the KeyInfo content.
                    XmlElement keyElem = findNodeWithAttributeValueIn(this.KeyInfo.GetXml().SelectNodes("."), "Id", id);
                    if (keyElem != null) return keyElem;
                }
                return null;
            }

            /// <summary>
            /// The base method is not virtual, so this one hides it instead of overriding it.
            /// </summary>
            public void AddObject(System.Security.Cryptography.Xml.DataObject dataObject)
            {
                base.AddObject(dataObject);
                _dataObjects.Add(dataObject);
            }

            /// <summary>
            /// Searches depth-first in pre-order, so with duplicate Id values the first one in
            /// document order is returned.
            /// </summary>
            public System.Xml.XmlElement findNodeWithAttributeValueIn(System.Xml.XmlNodeList nodeList, string attributeName, string value)
            {
                if (nodeList.Count == 0)
                    return null;
                foreach (System.Xml.XmlNode currentNode in nodeList)
                {
                    System.Xml.XmlElement elem = findNodeWithAttributeValueIn(currentNode, attributeName, value);
                    if (elem != null)
                        return elem;
                }
                return null;
            }

            private System.Xml.XmlElement findNodeWithAttributeValueIn(System.Xml.XmlNode node, string attributeName, string value)
            {
                System.String candidateValue = getAttributeValueInNodeOrNull(node, attributeName);
                // The comparison is ordinal and case-sensitive. Only nodes that expose an
                // attribute collection can match, which is what makes the cast to XmlElement hold.
                if (candidateValue != null && candidateValue.Equals(value))
                    return (System.Xml.XmlElement)node;
                return findNodeWithAttributeValueIn(node.ChildNodes, attributeName, value);
            }

            private System.String getAttributeValueInNodeOrNull(System.Xml.XmlNode node, System.String attributeName)
            {
                if (node.Attributes != null)
                {
                    System.Xml.XmlAttribute id = node.Attributes[attributeName];
                    if (id != null) return id.Value;
                }
                return null;
            }

        }
    }
}
