/*
 * Signs invoice XML with a certificate looked up by serial number and sends invoices, alone or
 * with file attachments, to a web service, through static entry points whose parameters are
 * marshalled as BSTR and Bool for unmanaged callers. TestMode and UseTls10 set static flags that
 * CreateWSInstancePS reads on every send, so they must be called before the send they should
 * affect. Results and failures come back through out strings rather than thrown exceptions.
 */
using CertLib;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Xml.Serialization;
using ERacunLib.PsERacunImport;


namespace ERacunLib
{
public class ERacun
{
    /// <summary>
    /// Default false, so sends go to the production endpoint until TestMode(true) is called.
    /// </summary>
    private static bool _isTest = false;
    /// <summary>
    /// CreateWSInstancePS copies this into ServicePointManager.SecurityProtocol, which is
    /// process-wide, so it also affects every other HTTP connection the host process opens.
    /// </summary>
    private static bool _usetls10 = false;
    private static string _exportDir = "";

    public static void TestMode([MarshalAs(UnmanagedType.Bool)] bool testmode)
    {
        _isTest = testmode;
    }

    public static void UseTls10([MarshalAs(UnmanagedType.Bool)] bool  usetls10) 
    {  
       _usetls10 = usetls10;   
    }

    public static void SetExportDir([MarshalAs(UnmanagedType.BStr)] string  exportdir)
    {
        _exportDir = exportdir;   
    }

    /// <summary>
    /// signedxml ends up in one of three forms: empty when the certificate lookup returns null, the
    /// signed document on success, or "ERROR:" followed by the message, two newlines and the stack
    /// trace when lookup or signing throws. Callers tell the cases apart by that prefix.
    /// </summary>
    public static void SignERacun([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] out string signedxml, [MarshalAs(UnmanagedType.BStr)] string serialnumber)
    {
        signedxml = "";
        try
        {
            X509Certificate2 cer = Certificates.GetCertificate(serialnumber);
            if (cer == null)
            {
                signedxml = "";
            }
            else
            {
                signedxml = XaDESsign.Sign(xml, cer);
            }
        }
        catch (Exception e)
        {
            signedxml = "ERROR:" + e.Message + Environment.NewLine + Environment.NewLine + e.StackTrace;
        }
    }

   

    /// <summary>
    /// Builds a new client on each call. The transport is HTTPS with no transport credential, and
    /// each message is authenticated with the client certificate that the caller assigns before the
    /// first operation.
    /// </summary>
    internal static ServiceClient CreateWSInstancePS(bool test)
    {
        System.Net.ServicePointManager.SecurityProtocol = _usetls10 ? System.Net.SecurityProtocolType.Tls : System.Net.SecurityProtocolType.Tls12;
        WSHttpBinding binding = new WSHttpBinding();
        binding.Security.Mode = SecurityMode.TransportWithMessageCredential;
        binding.Security.Message.ClientCredentialType = MessageCredentialType.Certificate;
        binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;

        if (test)
        {
            return new ServiceClient(binding, new EndpointAddress("https://tsteracun.posta.si/ERacunService/Service.svc"));
        }
        else
        {
            return new ServiceClient(binding, new EndpointAddress("https://eracun.posta.si/ERacunService/Service.svc"));
        }
    }

    /// <summary>
    /// On failure errors holds only the exception message, and guid is empty unless the invoice was
    /// already sent. An empty serial number leaves the channel without a client certificate.
    /// </summary>
    public static void PostaSlovenijePosljiUJP([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] string naziv, [MarshalAs(UnmanagedType.BStr)] out string guid, [MarshalAs(UnmanagedType.BStr)] string serialnumber, [MarshalAs(UnmanagedType.BStr)] out string errors)
    {
        X509Certificate2 cer = null;
        
        if (!string.IsNullOrEmpty(serialnumber))
        {
            cer = CertLib.Certificates.GetCertificate(serialnumber);
        }
        
        // The certificate lookup above and this client creation sit outside the try, so exceptions
        // from them reach the caller instead of being written to errors.
        ServiceClient ws = CreateWSInstancePS(_isTest);

        guid = "";
        errors = "";
        try
        {
            // Must be assigned before the first operation call, because the channel is opened with
            // these credentials on first use.
            ws.ClientCredentials.ClientCertificate.Certificate = cer;

            ERacunObj erObj = new ERacunObj();
            erObj.ERacunXmlNaziv = naziv;
            erObj.ERacunXml = xml;
            guid = ws.PosljiNaUJP(erObj);

            ws.VrniStatusUJP(guid);
            ws.Close();
        }
        catch (Exception err)
        {
            errors = err.Message;
        }
    }

    /// <summary>
    /// filelist is a comma-separated list of paths, split without trimming. For example, with naziv
    /// "INV1" and filelist "a.pdf,INV1.eracun.xml,b.png", two attachments are sent: a.pdf with Tip
    /// "pdf" and b.png with Tip "png".
    /// </summary>
    public static void PostaSlovenijePosljiZipUJP([MarshalAs(UnmanagedType.BStr)] string xml, [MarshalAs(UnmanagedType.BStr)] string filelist, [MarshalAs(UnmanagedType.BStr)] string naziv, [MarshalAs(UnmanagedType.BStr)] out string guid, [MarshalAs(UnmanagedType.BStr)] string serialnumber, [MarshalAs(UnmanagedType.BStr)] out string errors)
    {
        X509Certificate2 cer = null;

        if (!string.IsNullOrEmpty(serialnumber))
        {
            cer = CertLib.Certificates.GetCertificate(serialnumber);
        }

        ServiceClient ws = CreateWSInstancePS(_isTest);

        guid = "";
        errors = "";
        try
        {
            ws.ClientCredentials.ClientCertificate.Certificate = cer;

            ERacunObj erObj = new ERacunObj();
            erObj.ERacunXmlNaziv = naziv;
            erObj.ERacunXml = xml;

            string[] files = filelist.Split(',');
            // Entries naming the invoice XML itself are skipped; the array is cut to the attachments.
            Priloga[] priloge = new Priloga[files.Length];
            int i = 0;
            foreach (string file in files)
            {
                if ((Path.GetFileName(file) != naziv + ".eracun.xml") && Path.GetFileName(file) != "eracun.xml")
                {
                    Priloga priloga = new Priloga();
                    priloga.Naziv = Path.GetFileName(file);
                    // All dots are removed from the extension, so "doc.tar.gz" gives "gz" and a
                    // file without an extension gives an empty Tip.
                    priloga.Tip = Path.GetExtension(file).Replace(".", "");
                    priloga.Opis = "Priloga " + priloga.Tip;
                    // Reads the whole file into memory. A missing or unreadable path throws, the
                    // catch fills errors, and nothing is sent.
                    priloga.Vsebina = File.ReadAllBytes(file);
                    priloge[i] = priloga;
                    i++;
                }
            }
            Array.Resize(ref priloge, i);  //izključimo xml
            erObj.Priloge = priloge;
            
            guid = ws.PosljiNaUJP(erObj);

            ws.VrniStatusUJP(guid);
            ws.Close();
        }
        catch (Exception err)
        {
            errors = err.Message;
        }

    }


    /// <summary>
    /// Uses the parameterless constructor, so the binding and endpoint come from application
    /// configuration rather than from CreateWSInstancePS. Any exception yields null.
    /// </summary>
    private static StatusUjp PsVrniStatusUJP(string guid)
    {
        ServiceClient ws = new ServiceClient();
        StatusUjp stat;
        try
        {
            stat = ws.VrniStatusUJP(guid);
            ws.Close();
        }
        catch (Exception)
        {
            return null;
        }

        return stat;
    }

}
}
