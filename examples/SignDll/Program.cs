// Plays the COM host's part for SignDll.SignLib: calls it as the host would and prints what each
// call returns. Arguments: [serial number] [folder with SignTest's XML files] [export folder].
// SignLib's message boxes each wait for OK.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using SignDll;

namespace SignDllExample
{
    class Program
    {
        static void Main(string[] args)
        {
            string serial = args.Length > 0 ? args[0] : new X509Certificate2(StandInCertificate()).SerialNumber;
            string xml = args.Length > 1 ? args[1] : "XML";
            string export = args.Length > 2 ? args[2] : Environment.CurrentDirectory + Path.DirectorySeparatorChar;

            SignLib.TestMode(true);
            SignLib.SetExportDir(export);

            string selected;
            SignLib.SelectCert(out selected);
            Console.WriteLine("SelectCert: \"" + selected + "\"");

            string signed;
            SignLib.SignERacun(File.ReadAllText(Path.Combine(xml, "eRacun", "eracun.xml")), out signed, serial);
            Console.WriteLine("SignERacun: " + signed);

            string zoi, eor;
            SignLib.DavBlagSend(File.ReadAllText(Path.Combine(xml, "DavBlag", "2015-01-00359.xml")), serial, "", out zoi, out eor);
            Console.WriteLine("DavBlagSend: ZOI " + zoi + ", EOR " + eor);

            string premise;
            SignLib.DavBlagSendPlace(File.ReadAllText(Path.Combine(xml, "DavBlag", "PROSTOR 1.xml")), serial, "", out premise);
            Console.WriteLine("DavBlagSendPlace: \"" + premise + "\", " + export + "DavBlagResult-Place.xml: " + File.ReadAllText(export + "DavBlagResult-Place.xml"));

            string guid;
            SignLib.PostaSlovenijePosljiUJP(signed, "2014-01-00140", out guid, serial);
            Console.WriteLine("PostaSlovenijePosljiUJP: " + guid);
        }

        // stubs/out/test.pem, which stubs/certs.sh writes, in a folder above this program's.
        static string StandInCertificate()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); ; dir = dir.Parent)
            {
                string pem = Path.Combine(dir.FullName, "stubs", "out", "test.pem");
                if (File.Exists(pem))
                    return pem;
            }
        }
    }
}
