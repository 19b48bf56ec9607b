/*
 * Exposes static entry points with BStr and Bool marshalling for callers across interop. They
 * choose a signing certificate, XAdES-sign an e-invoice, send invoice XML with optional attachment
 * files to a certificate-secured web service, and sign and send fiscal invoice or business premise
 * messages. Two static fields are shared by every send method and read at each call: _isTest from
 * TestMode and _exportDir from SetExportDir. Results and most errors come back through out strings
 * rather than exceptions.
 */
using System;
using System.ServiceModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using ERacunLib.PsERacunImport;
using DavBlagLib;

namespace SignDll
{
    public class SignLib
    {


        private static X509Certificate2 GetCertificate(string serialnumber)
        {

            // Removes every non-hex character and then upper-cases the rest, so "0a:1b 2c" becomes
            // "0A1B2C". A null serial throws here, because Regex.Replace rejects null input.
            Regex reg = new Regex("[^a-fA-F0-9]");
            string strCertSN = reg.Replace(serialnumber, string.Empty).ToUpper();

            //if serialnmber is empty dislpay the cert store
            if (string.IsNullOrEmpty(strCertSN))
            {
                // take cert from certstore
                return CertStore.SelectCert();
            }
            // Returns null when no certificate in the store has this exact serial string.
            return CertStore.LoadCert(strCertSN);
        }

        /// <summary>
        /// Uses TLS for transport and a client certificate at message level. The caller must set
        /// ClientCredentials.ClientCertificate before making a call. The test flag selects the test
        /// endpoint or the production endpoint.
        /// </summary>
        internal static ServiceClient CreateWSInstancePS(bool test)
        {
            WSHttpBinding secureBinding = new WSHttpBinding();
            secureBinding.Security.Mode = SecurityMode.TransportWithMessageCredential;
            secureBinding.Security.Message.ClientCredentialType = MessageCredentialType.Certificate;
            secureBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;

            if (test)
                return new ServiceClient(secureBinding, new EndpointAddress("https://tsteracun.posta.si/ERacunService/Service.svc")); // test
            else
                return new ServiceClient(secureBinding, new EndpointAddress("https://eracun.posta.si/ERacunService/Service.svc"));  // produkcija
        }
        public static bool ValidateServerCertificate(
        object sender,
        X509Certificate certificate,
        X509Chain chain,
        SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server certificate only when there are no SSL policy errors, using the
            // RemoteCertificateValidationCallback signature.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Defaults to false, so the send methods use production endpoints until TestMode(true) is
        /// called.
        /// </summary>
        private static bool _isTest = false;
        public static void TestMode([MarshalAs(UnmanagedType.Bool)]bool testmode)
        {
            _isTest = testmode;
        }

        /// <summary>
        /// This is prefixed verbatim to the result file names, with no separator added, so it must
        /// end with a directory separator. When it is empty, the files land in the current
        /// directory.
        /// </summary>
        private static string _exportDir = "";
        public static void SetExportDir([MarshalAs(UnmanagedType.BStr)] string exportdir)
        {
            _exportDir = exportdir;
            MessageBox.Show("Export DIR=" + exportdir);
        }

        /// <summary>
        /// Any failure, including a cancelled dialog, gives an empty serial number instead of an
        /// exception.
        /// </summary>
        public static void SelectCert([MarshalAs(UnmanagedType.BStr)] out string serialnumber)
        {
            try
            {
                X509Certificate2 cert = CertStore.SelectCert();
                serialnumber = cert.SerialNumber;
            }
            catch (Exception)
            {
                serialnumber = "";
            }
        }

        /// <summary>
        /// Podpiše e-račun z izbranim certifiatem 
        /// </summary>
        /// <param name="xml">Nepodpisan XML</param>
        ///  <param name="signedxml">Podpisan XML</param>
        public static void SignERacun([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] out string signedxml, [MarshalAs(UnmanagedType.BStr)] string serialnumber)
        {
            // Assigned first so the out parameter is set on every path.
            signedxml = "";
            try
            {
                X509Certificate2 cert = GetCertificate(serialnumber);
                if (cert == null)
                {
                    // An empty result means no certificate matched. Errors are instead returned
                    // with an "ERROR:" prefix followed by the message and the stack trace.
                    signedxml = "";                    
                }
                else
                {
                    signedxml = XaDESsign.Sign(xml, cert);                
                }
            }
            catch (Exception ex)
            {
                signedxml = "ERROR:" + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace;
            }
        }


        public static void PostaSlovenijePosljiUJP([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] string naziv, [MarshalAs(UnmanagedType.BStr)] out string guid, [MarshalAs(UnmanagedType.BStr)] string serialnumber)
        {
            X509Certificate2 cert = null;

            // Unlike GetCertificate, the serial is not normalized here, so it must already match
            // the store's form exactly. Without a serial, cert stays null and is assigned as is.
            if (!string.IsNullOrEmpty(serialnumber))
            {
                cert = CertStore.LoadCert(serialnumber);
            }

            // Created outside the try, so failures here reach the caller instead of being returned
            // in guid.
            ServiceClient client = CreateWSInstancePS(_isTest);

            guid = "";
            try
            {
                client.ClientCredentials.ClientCertificate.Certificate = cert;

                ERacunObj racun = new ERacunObj();
                racun.ERacunXmlNaziv = naziv;
                racun.ERacunXml = xml;
                

                guid = client.PosljiNaUJP(racun);
                // The status result is discarded. If this call fails, guid already holds the send
                // id and the catch keeps it.
                client.VrniStatusUJP(guid);

                // Reached only on success; the client is not closed on the error path.
                client.Close();
            }
            catch (Exception ex)
            {
                // On failure guid holds the exception message, unless the invoice was already sent.
                if (string.IsNullOrEmpty(guid)) guid = ex.Message;
            }

        }
        public static void PostaSlovenijePosljiZipUJP([MarshalAs(UnmanagedType.BStr)] string xml,[MarshalAs(UnmanagedType.BStr)] string filelist, [MarshalAs(UnmanagedType.BStr)] string naziv, [MarshalAs(UnmanagedType.BStr)] out string guid, [MarshalAs(UnmanagedType.BStr)] string serialnumber)
        {
            X509Certificate2 cert = null;

            if (!string.IsNullOrEmpty(serialnumber))
            {
                cert = CertStore.LoadCert(serialnumber);
            }

            ServiceClient client = CreateWSInstancePS(_isTest);

            guid = "";
            try
            {
                client.ClientCredentials.ClientCertificate.Certificate = cert;

                ERacunObj racun = new ERacunObj();
                racun.ERacunXmlNaziv = naziv;
                racun.ERacunXml = xml;
                // Entries are not trimmed, so spaces around the commas become part of the paths.
                string[] files = filelist.Split(','); 
                      
                // Entries naming the invoice XML are skipped below; the array is then cut to the
                // attachments.
                Priloga[] priloge = new Priloga[files.Length];

                int count = 0;
                foreach (string f in files)
                {
                    // Matches by file name only and is case-sensitive. For example, with naziv
                    // "R1" and the list "C:\a\R1.eracun.xml,C:\a\p.pdf", only p.pdf is attached.
                    if (Path.GetFileName(f) != naziv + ".eracun.xml" && Path.GetFileName(f) != "eracun.xml")
                    {
                        Priloga priloga = new Priloga();
                        priloga.Naziv = Path.GetFileName(f);
                        // The extension without its dot, for example "pdf". A file with no
                        // extension gives an empty Tip and the description "Priloga ".
                        priloga.Tip = Path.GetExtension(f).Replace(".", "");
                        priloga.Opis = "Priloga " + priloga.Tip;
                        priloga.Vsebina = File.ReadAllBytes(f);
                        priloge[count] = priloga;
                        count++;
                    }
                }                
                // Shrinks the array to the filled slots; if every entry was skipped, the array has
                // zero length.
                Array.Resize(ref priloge, count);

                racun.Priloge = priloge;

                guid = client.PosljiNaUJP(racun);
                client.VrniStatusUJP(guid);

                client.Close();
            }
            catch (Exception ex)
            {
                // File read failures also end up here. Because no id exists yet in that case, guid
                // receives their message.
                if (string.IsNullOrEmpty(guid)) guid = ex.Message;
            }

        }

        private static StatusUjp PsVrniStatusUJP(string guid)
        {
            // The parameterless constructor takes its binding and endpoint from configuration, not
            // from CreateWSInstancePS. Any failure returns null.
            ServiceClient client = new ServiceClient();

            StatusUjp status;
            try
            {
                status = client.VrniStatusUJP(guid);
                client.Close();
            }
            catch (Exception)
            {
                return null;
            }

            return status;
        }

        public static void DavBlagSend([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] string serialnumber, [MarshalAs(UnmanagedType.BStr)] string signuri, [MarshalAs(UnmanagedType.BStr)] out string zoi, [MarshalAs(UnmanagedType.BStr)] out string eor)
        {

            try
            {
                MessageBox.Show("Starting...");
                // Signs, reads the ZOI, sends the SOAP message and extracts the EOR, showing a
                // blocking message box between stages. On any exception zoi becomes empty and eor
                // holds the message, so callers test zoi to tell success from failure.
                X509Certificate2 cert = GetCertificate(serialnumber);
                MessageBox.Show("Certificate selected");
                string zar = "";
                zoi = "";
                eor = "";

                // Only the empty string is replaced; a null signuri is passed on unchanged.
                if (signuri == "")
                {
                    signuri = "data";
                }

                XMLData nxmldata = new XMLData(Sporocilo.Racun, xml, signuri, zar, cert);
                nxmldata.IzvediPodpis(null);

                MessageBox.Show("Podpisano");
                zoi = nxmldata.zoi;
                SOAP nsoapdata = new SOAP(Sporocilo.Racun, nxmldata.xmlSignedDoc);
                nsoapdata.Execute(null, _isTest);
                MessageBox.Show("Poslano, odgovor: " + nsoapdata.soapResult);

                // Looks the element up by its qualified tag name, so the response must use the
                // "fu" prefix. If the element is absent, the indexer yields null and InnerText
                // throws, and the catch below handles it.
                XmlNode node = nsoapdata.soapResultXml.GetElementsByTagName("fu:UniqueInvoiceID")[0];
                eor = node.InnerText;
                // Runs after eor is set, so a failed save still clears zoi and overwrites eor with
                // the error message.
                nsoapdata.soapResultXml.Save(_exportDir + "DavBlagResult-DocID.xml");

            }
            catch (Exception ex)
            {
                zoi = "";
                eor = ex.Message;
            }

        }
        public static void DavBlagSendPlace([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] string serialnumber, [MarshalAs(UnmanagedType.BStr)] string signuri, [MarshalAs(UnmanagedType.BStr)] out string premiseid)
        {

            // Follows the same flow as DavBlagSend for a premise message, but without a try block,
            // so every failure propagates to the caller. The response is only written to the
            // export file.
            X509Certificate2 cert = GetCertificate(serialnumber);
            string zar = "";

            premiseid = "";
            if (signuri == "")
            {
                signuri = "data";
            }

            XMLData nxmldata = new XMLData(Sporocilo.PP, xml, signuri, zar, cert);
            nxmldata.IzvediPodpis(null);

            SOAP nsoapdata = new SOAP(Sporocilo.PP, nxmldata.xmlSignedDoc);
            nsoapdata.Execute(null, _isTest);

            nsoapdata.soapResultXml.Save(_exportDir + "DavBlagResult-Place.xml");

        }
    }

}
