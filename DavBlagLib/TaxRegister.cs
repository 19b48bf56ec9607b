using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace DavBlagLib
{
    /// <summary>
    /// Entry points for the COM host: invoices and business premises verified by FURS. Settings are
    /// process-wide statics; errors come back in-band in returnInfo.
    /// </summary>
    public class TaxRegister
    {
        private static bool _isTest = false;
        private static bool _usetls10 = false;

        public static void TestMode([MarshalAs(UnmanagedType.Bool)] bool testmode)
        {
            _isTest = testmode;
        }

        public static void UseTls10([MarshalAs(UnmanagedType.Bool)] bool usetls10)
        {
            _usetls10 = usetls10;
        }

        /// <summary>
        /// data is the ZOI and returnCode the EOR. When FURS answers with an error, or on an
        /// exception, both are empty and returnInfo holds the error.
        /// </summary>
        public static void DavBlagSend([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] string taxnumber, [MarshalAs(UnmanagedType.BStr)] string signuri, [MarshalAs(UnmanagedType.BStr)] out string data, [MarshalAs(UnmanagedType.BStr)] out string returnCode, [MarshalAs(UnmanagedType.BStr)] out string returnInfo)
        {
            data = "";
            returnCode = "";
            try
            {
                string zoi;
                SOAP soap = Poslji(Sporocilo.Racun, xml, taxnumber, signuri, out zoi);
                XmlNode eor = soap.soapResultXml.GetElementsByTagName("UniqueInvoiceID", XMLData.FuNamespace)[0];
                returnInfo = Napaka(soap);
                if (eor != null)
                {
                    data = zoi;
                    returnCode = eor.InnerText;
                }
            }
            catch (Exception e)
            {
                returnInfo = e.Message;
            }
        }

        /// <summary>
        /// data is FURS's answer as XML text; returnInfo holds FURS's error or an exception's message.
        /// </summary>
        public static void DavBlagSendPlace([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] string taxnumber, [MarshalAs(UnmanagedType.BStr)] string signuri, [MarshalAs(UnmanagedType.BStr)] out string data, [MarshalAs(UnmanagedType.BStr)] out string returnInfo)
        {
            data = "";
            try
            {
                string zoi;
                SOAP soap = Poslji(Sporocilo.PP, xml, taxnumber, signuri, out zoi);
                data = soap.soapResult;
                returnInfo = Napaka(soap);
            }
            catch (Exception e)
            {
                returnInfo = e.Message;
            }
        }

        private static SOAP Poslji(Sporocilo sporocilo, string xml, string taxnumber, string signuri, out string zoi)
        {
            X509Certificate2 cert = Certificate.GetCert(taxnumber);
            if (signuri == "")
            {
                signuri = "data";
            }

            XMLData xmldata = new XMLData(sporocilo, xml, signuri, "", cert);
            xmldata.IzvediPodpis(null);
            zoi = xmldata.zoi;

            ServicePointManager.SecurityProtocol = _usetls10 ? SecurityProtocolType.Tls : SecurityProtocolType.Tls12;
            SOAP soap = new SOAP(sporocilo, xmldata.xmlSignedDoc);
            soap.Execute(null, _isTest);
            return soap;
        }

        // FURS's ErrorCode and ErrorMessage, or "" when the answer holds no error.
        private static string Napaka(SOAP soap)
        {
            XmlNode code = soap.soapResultXml.GetElementsByTagName("ErrorCode", XMLData.FuNamespace)[0];
            XmlNode message = soap.soapResultXml.GetElementsByTagName("ErrorMessage", XMLData.FuNamespace)[0];
            return code == null ? "" : code.InnerText + " " + (message == null ? "" : message.InnerText);
        }
    }
}
