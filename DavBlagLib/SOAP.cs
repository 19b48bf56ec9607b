/*
 * Wraps a signed request element in a SOAP 1.1 envelope, posts it to the FURS cash-register
 * service and keeps the reply. The constructor only stores the message kind and the signed
 * document. Execute must be called before soapResult and soapResultXml hold an answer. The message
 * kind chooses the SOAPAction header, and the test flag chooses the address.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace DavBlagLib
{
    /// <summary>
    /// Sends a signed FURS request in a SOAP 1.1 envelope and keeps the answer as text and as XML.
    /// </summary>
    public class SOAP
    {
        private const string TestUrl = "https://blagajne-test.fu.gov.si:9002/v1/cash_registers";
        private const string ProductionUrl = "https://blagajne.fu.gov.si:9003/v1/cash_registers";

        private readonly Sporocilo sporocilo;
        private readonly XmlDocument xmlSignedDoc;

        public string soapResult = "";
        public XmlDocument soapResultXml = new XmlDocument();

        public SOAP(Sporocilo sporocilo, XmlDocument xmlSignedDoc)
        {
            this.sporocilo = sporocilo;
            this.xmlSignedDoc = xmlSignedDoc;
        }

        public void Execute(TextWriter log, bool test)
        {
            // DAVBLAG_URL, when set, replaces the test address; production is never redirected.
            string url = test ? (Environment.GetEnvironmentVariable("DAVBLAG_URL") ?? TestUrl) : ProductionUrl;
            // Premise registration (PP) is sent as /invoices/register and Echo as /echo; every
            // other kind, invoices included, is sent as /invoices. The value goes only in the
            // SOAPAction header and the log, never in the URL.
            string action = sporocilo == Sporocilo.PP ? "/invoices/register" : sporocilo == Sporocilo.Echo ? "/echo" : "/invoices";
            // Only the document element's OuterXml is embedded, so any XML declaration of the
            // signed document is dropped; the text is encoded as UTF-8 to match the charset in
            // ContentType.
            byte[] envelope = Encoding.UTF8.GetBytes(
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>"
                + xmlSignedDoc.DocumentElement.OuterXml
                + "</soapenv:Body></soapenv:Envelope>");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", action);
            // The request stream is disposed before GetResponse is called, which completes the
            // request body.
            using (Stream body = request.GetRequestStream())
            {
                body.Write(envelope, 0, envelope.Length);
            }

            WebResponse response;
            // A WebException without a Response, such as a failed connection, is not caught and
            // reaches the caller.
            try
            {
                response = request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                // A SOAP fault comes with an HTTP error status; its body is the answer.
                response = e.Response;
            }
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                soapResult = reader.ReadToEnd();
            }
            response.Close();
            // LoadXml throws when the body is not well-formed XML; soapResult already holds the
            // text by then.
            soapResultXml.LoadXml(soapResult);

            // TaxRegister passes null here, so nothing is logged on that path.
            if (log != null)
            {
                log.WriteLine(action + " " + url + ": " + soapResult);
            }
        }
    }
}
