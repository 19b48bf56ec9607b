/*
 * Signs an XML string with an X.509 certificate, producing an enveloped XML signature that also
 * carries XAdES signed properties: a UTC signing time, a digest of the certificate, and its issuer
 * name and serial number. Sign and SignCustom each build a QualifyingProperties element and add it
 * to an XAdESSignedXml as a data object. They then reference both the whole document and the
 * SignedProperties element by Id, compute the signature, append it to the root and return the
 * document text. XAdESSignedXml overrides Id lookup so that the second reference can resolve
 * inside the added object, which is not yet part of the document.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;

namespace SignDll
{
    internal static class XaDESsign
    {
        /// <summary>
        /// The input must be well-formed XML with a root element, or LoadXml throws; the result is
        /// that document with the Signature element appended as the last child of its root.
        /// </summary>
        public static string Sign(string xml, X509Certificate2 certificate)
        {
            XmlDocument doc = new XmlDocument();
            // Whitespace is kept so the text that is digested here matches what a verifier reads
            // back from the returned string; dropped or reformatted whitespace would change the
            // document digest.
            doc.PreserveWhitespace = true;
            doc.LoadXml(xml);
            
            XAdESSignedXml signedXml = new XAdESSignedXml(doc);
            signedXml.Signature.Id = "";

            XmlElement signedPropsElement, qualPropsElement;
            // XAdES namespace for every xds element; the properties reference Type below is this
            // same namespace plus the SignedProperties fragment.
            const string uri = "http://uri.etsi.org/01903/v1.1.1#";

            // build SignedProperties as XmlElement
            qualPropsElement = doc.CreateElement("xds", "QualifyingProperties", uri);
            
            signedPropsElement = doc.CreateElement("xds", "SignedProperties", uri);
            // This Id must equal the fragment of the "#SignedProperties" reference, or that
            // reference finds no element when the signature is computed.
            signedPropsElement.SetAttribute("Id", "SignedProperties");
            XmlElement signedSigPropsElement = doc.CreateElement("xds","SignedSignatureProperties", uri);
            XmlElement signingTimeElement = doc.CreateElement("xds", "SigningTime", uri);
            // UtcNow is used so the literal Z suffix in the format matches the time's zone; the
            // format keeps millisecond precision.
            signingTimeElement.InnerText = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            signedSigPropsElement.AppendChild(signingTimeElement);

            XmlElement signingCertificateElement = doc.CreateElement("xds", "SigningCertificate", uri);
            XmlElement certElement = doc.CreateElement("xds","Cert", uri);
            XmlElement certDigestElement = doc.CreateElement("xds", "CertDigest", uri);
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            // The digest covers the certificate's DER bytes; SHA-1 gives 20 bytes, which Base64
            // turns into 28 characters.
            byte[] digest = sha1.ComputeHash(certificate.RawData);
            XmlElement digestMethodElement = doc.CreateElement("xds", "DigestMethod", uri);
            digestMethodElement.SetAttribute("Algorithm", "http://www.w3.org/2000/09/xmldsig#sha1");
            XmlElement digestValueElement = doc.CreateElement("xds", "DigestValue", uri);
            digestValueElement.InnerText = Convert.ToBase64String(digest);
            certDigestElement.AppendChild(digestMethodElement);
            certDigestElement.AppendChild(digestValueElement);
            certElement.AppendChild(certDigestElement);

            XmlElement issuerSerialElement = doc.CreateElement("xds", "IssuerSerial", uri);
            // The issuer name and serial elements use the xmldsig namespace even though their
            // parent is in the XAdES namespace.
            XmlElement issuerNameElement = doc.CreateElement("ds", "X509IssuerName", "http://www.w3.org/2000/09/xmldsig#");
            issuerNameElement.InnerText = certificate.IssuerName.Name;
            XmlElement serialNumberElement = doc.CreateElement("ds", "X509SerialNumber", "http://www.w3.org/2000/09/xmldsig#");
            serialNumberElement.InnerText = certificate.SerialNumber;
            issuerSerialElement.AppendChild(issuerNameElement);
            issuerSerialElement.AppendChild(serialNumberElement);
            certElement.AppendChild(issuerSerialElement);
            signingCertificateElement.AppendChild(certElement);
            signedSigPropsElement.AppendChild(signingCertificateElement);

            signedPropsElement.AppendChild(signedSigPropsElement);
            qualPropsElement.AppendChild(signedPropsElement);

            DataObject dataObj = new DataObject();
            // "." selects only the context node, so the object's data is a one-item list holding
            // QualifyingProperties.
            dataObj.Data = qualPropsElement.SelectNodes(".");
            // This calls the hiding AddObject of XAdESSignedXml because signedXml is typed as that
            // class, so the object is also recorded for Id lookup.
            signedXml.AddObject(dataObj);


            // The certificate needs an accessible private key; with none, the signing key is null
            // and ComputeSignature fails.
            signedXml.SigningKey = certificate.PrivateKey;
            KeyInfo keyInfo = new KeyInfo();
            // KeyInfo carries the certificate chain without its root certificate.
            KeyInfoX509Data kdata = new KeyInfoX509Data(certificate, X509IncludeOption.ExcludeRoot);
            keyInfo.AddClause(kdata);
            signedXml.KeyInfo = keyInfo;
            Reference dataReference = new Reference();
            dataReference.Type = "";
            // An empty URI selects the whole document that holds the signature.
            dataReference.Uri = "";
            dataReference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            // Transform order matters: the enveloped transform first removes the Signature
            // element, then exclusive canonicalization normalizes the rest, so appending the
            // signature later leaves this digest valid.
            dataReference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(dataReference);
            // The signed properties are signed too; GetIdElement finds their Id in the added object.
            Reference propertiesReference = new Reference("#SignedProperties");
            // Typing the reference with the SignedProperties namespace marks it as pointing at the
            // XAdES signed properties rather than at ordinary data.
            propertiesReference.Type = XAdESSignedXml.XadesSignaturePropertiesNamespace;
            propertiesReference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(propertiesReference);
            // Both references are digested here; the "#SignedProperties" one resolves through the
            // overridden GetIdElement, since the properties exist only in the added object at this
            // point.
            signedXml.ComputeSignature();
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // append our signature 
            doc.DocumentElement.AppendChild(doc.ImportNode(xmlDigitalSignature, true));

            // check signature
            signedXml.CheckSignature();
            // The returned text includes the appended signature.
            return doc.OuterXml;
        }

        /// <summary>
        /// This follows the same steps as Sign, except that the certificate digest and the
        /// document's reference digest are SHA-256.
        /// </summary>
        public static string SignCustom(string xml, X509Certificate2 certificate, string signaturePos)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(xml);

            XAdESSignedXml signedXml = new XAdESSignedXml(doc);
            signedXml.Signature.Id = "";

            XmlElement signedPropsElement, qualPropsElement;
            const string uri = "http://uri.etsi.org/01903/v1.1.1#";

            // build SignedProperties as XmlElement
            qualPropsElement = doc.CreateElement("xds", "QualifyingProperties", uri);

            signedPropsElement = doc.CreateElement("xds", "SignedProperties", uri);
            signedPropsElement.SetAttribute("Id", "SignedProperties");
            XmlElement signedSigPropsElement = doc.CreateElement("xds", "SignedSignatureProperties", uri);
            XmlElement signingTimeElement = doc.CreateElement("xds", "SigningTime", uri);
            signingTimeElement.InnerText = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            signedSigPropsElement.AppendChild(signingTimeElement);

            XmlElement signingCertificateElement = doc.CreateElement("xds", "SigningCertificate", uri);
            XmlElement certElement = doc.CreateElement("xds", "Cert", uri);
            XmlElement certDigestElement = doc.CreateElement("xds", "CertDigest", uri);
            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
            // SHA-256 gives 32 bytes, so the Base64 digest value is 44 characters instead of 28.
            byte[] digest = sha256.ComputeHash(certificate.RawData);
            XmlElement digestMethodElement = doc.CreateElement("xds", "DigestMethod", uri);
            // The Algorithm URI must name the same hash that produced the digest value, or a
            // verifier recomputing it gets a mismatch.
            digestMethodElement.SetAttribute("Algorithm", "http://www.w3.org/2001/04/xmlenc#sha256");
            XmlElement digestValueElement = doc.CreateElement("xds", "DigestValue", uri);
            digestValueElement.InnerText = Convert.ToBase64String(digest);
            certDigestElement.AppendChild(digestMethodElement);
            certDigestElement.AppendChild(digestValueElement);
            certElement.AppendChild(certDigestElement);

            XmlElement issuerSerialElement = doc.CreateElement("xds", "IssuerSerial", uri);
            XmlElement issuerNameElement = doc.CreateElement("ds", "X509IssuerName", "http://www.w3.org/2000/09/xmldsig#");
            issuerNameElement.InnerText = certificate.IssuerName.Name;
            XmlElement serialNumberElement = doc.CreateElement("ds", "X509SerialNumber", "http://www.w3.org/2000/09/xmldsig#");
            serialNumberElement.InnerText = certificate.SerialNumber;
            issuerSerialElement.AppendChild(issuerNameElement);
            issuerSerialElement.AppendChild(serialNumberElement);
            certElement.AppendChild(issuerSerialElement);
            signingCertificateElement.AppendChild(certElement);
            signedSigPropsElement.AppendChild(signingCertificateElement);

            signedPropsElement.AppendChild(signedSigPropsElement);
            qualPropsElement.AppendChild(signedPropsElement);

            DataObject dataObj = new DataObject();
            dataObj.Data = qualPropsElement.SelectNodes(".");
            signedXml.AddObject(dataObj);


            signedXml.SigningKey = certificate.PrivateKey;
            KeyInfo keyInfo = new KeyInfo();
            KeyInfoX509Data kdata = new KeyInfoX509Data(certificate, X509IncludeOption.ExcludeRoot);
            keyInfo.AddClause(kdata);
            signedXml.KeyInfo = keyInfo;
            Reference dataReference = new Reference();
            // Sets the document reference's digest explicitly; the properties reference below
            // keeps the library default digest method.
            dataReference.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
            dataReference.Type = "";
            dataReference.Uri = "";
            dataReference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            dataReference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(dataReference);
            // The signed properties are signed too; GetIdElement finds their Id in the added object.
            Reference propertiesReference = new Reference("#SignedProperties");
            propertiesReference.Type = XAdESSignedXml.XadesSignaturePropertiesNamespace;
            propertiesReference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(propertiesReference);
            signedXml.ComputeSignature();
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // append our signature 
            doc.DocumentElement.AppendChild(doc.ImportNode(xmlDigitalSignature, true));

            // check signature
            signedXml.CheckSignature();

            // Returns the signed document text, as in Sign.
            return doc.OuterXml;
        }

        internal sealed class XAdESSignedXml : SignedXml
        {
            /// <summary>
            /// Used as the Type of the reference to the signed properties.
            /// </summary>
            public const string XadesSignaturePropertiesNamespace = "http://uri.etsi.org/01903/v1.1.1#SignedProperties";
            /// <summary>
            /// Holds every object added through the hiding AddObject, in the order added, so
            /// GetIdElement can search them.
            /// </summary>
            private readonly List<DataObject> _dataObjects = new List<DataObject>();

            public XAdESSignedXml(XmlDocument document) : base(document) { }

            /// <summary>
            /// Searches in a fixed order and returns the first match: the document through the base
            /// lookup, then each recorded data object, then the KeyInfo XML; if no match is found
            /// it returns null.
            /// </summary>
            public override XmlElement GetIdElement(XmlDocument doc, string id)
            {
                // A null or empty Id never matches, so the lookup stops before any search.
                if (string.IsNullOrEmpty(id))
                {
                    return null;
                }

                XmlElement node = base.GetIdElement(doc, id);
                if (node != null)
                {
                    return node;
                }
                // Data objects are searched in insertion order; if two share an Id, the one added
                // first wins.
                foreach (DataObject dataObject in _dataObjects)
                {
                        XmlElement el = findNodeWithAttributeValueIn(dataObject.Data, "Id", id);
                        if (el != null)
                        {
                            return el;
                        }
                    }
                if (KeyInfo != null)
                {
                    // KeyInfo.GetXml builds its element on each call; the search covers that
                    // element and all its descendants.
                    XmlElement el = findNodeWithAttributeValueIn(KeyInfo.GetXml().SelectNodes("."), "Id", id);
                    if (el != null)
                    {
                        return el;
                    }
                }
                return null;
            }

            /// <summary>
            /// Hides rather than overrides the base method, so only calls made through an
            /// XAdESSignedXml-typed reference record the object.
            /// </summary>
            public new void AddObject(DataObject dataObject)
            {
                base.AddObject(dataObject);
                _dataObjects.Add(dataObject);
            }

    
            /// <summary>
            /// Depth-first, pre-order search over each node and its subtree, returning the first
            /// element whose attribute equals the value; an empty list yields null.
            /// </summary>
            public XmlElement findNodeWithAttributeValueIn(XmlNodeList nodeList, string attributeName, string value) {
            if (nodeList.Count == 0) {
                return null;
            }
            foreach (XmlNode node in nodeList) { 
            XmlElement e = findNodeWithAttributeValueIn(node, attributeName, value);
            if (e != null) {
                return e;
            }
        }
        return null;
    }

            private XmlElement findNodeWithAttributeValueIn(XmlNode node, string attributeName, string value) {
            string attributeValue = getAttributeValueInNodeOrNull(node, attributeName);
            // The comparison is ordinal and case-sensitive, so "signedproperties" would not match
            // "SignedProperties".
            if (attributeValue != null && attributeValue.Equals(value)) {
                return (XmlElement)node;
            }
            // If the node itself does not match, its children are searched before the caller moves
            // to the node's next sibling.
            return findNodeWithAttributeValueIn(node.ChildNodes, attributeName, value);
        }

        /// <summary>
        /// Returns null when the node has no attribute collection, as with text nodes, or lacks the
        /// named attribute.
        /// </summary>
        private string getAttributeValueInNodeOrNull(XmlNode node, string attributeName) {
            if (node.Attributes != null) {
                XmlAttribute attribute = node.Attributes[attributeName];
                if (attribute != null) {
                    return attribute.Value;
                }
            }
            return null;
        }
        }
    }
}
