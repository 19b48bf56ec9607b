// Stand-in for FURS's fiscal verification server (blagajne.fu.gov.si), which cannot be reached
// from here. It answers InvoiceRequest, BusinessPremiseRequest and EchoRequest in FURS's SOAP form
// after checking the request's XML signature and that its tax number is the signing certificate's.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace FursStub
{
    class Program
    {
        const string Fu = "http://www.fu.gov.si/";

        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:8090/v1/cash_registers/");
            listener.Start();
            Console.WriteLine("FursStub listening on " + string.Join(" ", listener.Prefixes));
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string request = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string line;
                byte[] answer = Encoding.UTF8.GetBytes(Answer(request, out line));
                Console.WriteLine(line);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        static string Answer(string soap, out string line)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("fu", Fu);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            ns.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement request;
            try
            {
                doc.LoadXml(soap);
                request = (XmlElement)doc.SelectSingleNode("/soapenv:Envelope/soapenv:Body/*", ns);
            }
            catch (XmlException)
            {
                request = null;
            }
            string kind = request == null ? "?" : request.LocalName;
            if (kind == "EchoRequest" && request.NamespaceURI == Fu)
            {
                line = kind + " " + request.InnerText;
                return Envelope("<fu:EchoResponse xmlns:fu=\"" + Fu + "\">" + System.Security.SecurityElement.Escape(request.InnerText) + "</fu:EchoResponse>");
            }
            string body = kind == "InvoiceRequest" ? "fu:Invoice" : kind == "BusinessPremiseRequest" ? "fu:BusinessPremise" : null;
            // Only the presence of fu:Invoice or fu:BusinessPremise under a request in the fu
            // namespace is checked here, so a body that breaks FURS's schema in other ways still
            // passes, whereas the real server checks the whole message against its schema before
            // giving S001.
            XmlNode data = body == null || request.NamespaceURI != Fu ? null : request.SelectSingleNode(body, ns);
            if (data == null)
            {
                line = kind + " error S001";
                return Envelope(Error("S001", "Sporočilo ni v skladu s shemo"));
            }

            string taxNumber = Text(data, "fu:TaxNumber", ns);
            string identifier = kind == "InvoiceRequest"
                ? "invoice " + Text(data, "fu:InvoiceIdentifier/fu:BusinessPremiseID", ns) + "-" + Text(data, "fu:InvoiceIdentifier/fu:ElectronicDeviceID", ns) + "-" + Text(data, "fu:InvoiceIdentifier/fu:InvoiceNumber", ns) + " zoi " + Text(data, "fu:ProtectedID", ns)
                : "premise " + Text(data, "fu:BusinessPremiseID", ns);
            line = kind + " tax " + taxNumber + " " + identifier;
            string response = kind.Replace("Request", "Response");

            X509Certificate2 certificate = Signer(request, ns);
            if (certificate == null)
            {
                line += " error S003";
                return Envelope(Response(response, Error("S003", "Neveljaven podpis sporočila")));
            }
            if (taxNumber == "" || !certificate.Subject.Contains(taxNumber))
            {
                line += " error S005";
                return Envelope(Response(response, Error("S005", "Davčna številka sporočila ni davčna številka iz certifikata")));
            }
            string content = "";
            if (kind == "InvoiceRequest")
            {
                string eor = Guid.NewGuid().ToString();
                line += " eor " + eor;
                content = "<fu:UniqueInvoiceID>" + eor + "</fu:UniqueInvoiceID>";
            }
            else
            {
                line += " accepted";
            }
            return Envelope(Response(response, content));
        }

        // The certificate in the signature's KeyInfo when the signature over the request holds, else null.
        static X509Certificate2 Signer(XmlElement request, XmlNamespaceManager ns)
        {
            var signature = (XmlElement)request.SelectSingleNode("ds:Signature", ns);
            var certificate = (XmlElement)request.SelectSingleNode("ds:Signature/ds:KeyInfo/ds:X509Data/ds:X509Certificate", ns);
            if (signature == null || certificate == null)
                return null;
            var signedXml = new SignedXml(request.OwnerDocument);
            signedXml.LoadXml(signature);
            var cert = new X509Certificate2(Convert.FromBase64String(certificate.InnerText));
            bool referencesRequest = signedXml.SignedInfo.References.Count == 1
                && ((Reference)signedXml.SignedInfo.References[0]).Uri == "#" + request.GetAttribute("Id");
            // CheckSignature with verifySignatureOnly set to true checks the signature alone and
            // not the certificate's chain or dates, so a self-signed certificate such as the one
            // from stubs/certs.sh is accepted; FURS accepts only certificates it has issued.
            return referencesRequest && signedXml.CheckSignature(cert, true) ? cert : null;
        }

        static string Text(XmlNode node, string path, XmlNamespaceManager ns)
        {
            XmlNode found = node.SelectSingleNode(path, ns);
            return found == null ? "" : found.InnerText;
        }

        static string Header()
        {
            return "<fu:Header><fu:MessageID>" + Guid.NewGuid() + "</fu:MessageID><fu:DateTime>" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "</fu:DateTime></fu:Header>";
        }

        static string Response(string name, string content)
        {
            // The response element carries Id="data" but no signature, whereas FURS signs its
            // responses.
            return "<fu:" + name + " xmlns:fu=\"" + Fu + "\" Id=\"data\">" + Header() + content + "</fu:" + name + ">";
        }

        static string Error(string code, string message)
        {
            return "<fu:Error xmlns:fu=\"" + Fu + "\"><fu:ErrorCode>" + code + "</fu:ErrorCode><fu:ErrorMessage>" + message + "</fu:ErrorMessage></fu:Error>";
        }

        static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>" + body + "</soapenv:Body></soapenv:Envelope>";
        }
    }
}
