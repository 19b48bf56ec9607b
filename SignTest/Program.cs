using System;
using DavBlagLib;
using ERacunLib;
using System.IO;
using CertLib;

namespace SignTest
{
    class Program
    {
        static void Main(string[] args)
        {
            string response = "";
            bool addCertificateTest = false; // dodajanje certifikata v pool
            bool ERRunTest = false; // pošiljanje v UJP eSledenja (korak 1 in korak 2)
            bool ERRunStatusTest = false; // Preverjanje statusa eRačuna (korak 3)
            bool DeliveryNoteTest = true; // Pošiljanje otkupnega lista/potrdila o prejemu
            bool DeliveryServiceNoteTest = false; // Pošiljanje potrdila o prejemu storitev/del
            string taxNumber = "12345678"; // davčna številka v certifikatu
            string esled = "ESLED_ID";

            // Test mode has to be switched on for both ERacun and TaxRegister before any send, so
            // that every call below goes to the test endpoints.
            ERacun.TestMode(true); // Uporabimo test mode, testni URL-ji
            TaxRegister.TestMode(true);

            // Dodajanje certifikata v pool
            if (addCertificateTest)
            {
                string pkcsFilePath = "C:\\Users\\testuser\\Google Drive\\Temp\\certificate.p12";
                string pkcsPassword = "PKCS_PASSWORD";
                string serialNumber = null;
                // serialNumber is an out parameter; the next line swaps a null for an empty string.
                Certificates.AddCertificate(pkcsFilePath, pkcsPassword, out serialNumber);
                serialNumber = ((serialNumber == null) ? "" : serialNumber);
            }

            // Test za slanje eRačuna v eSledenje
            if (ERRunTest)
            {
                StreamReader simpleReader = new StreamReader("XML\\eRacun\\eracun.xml");
                String testXML = simpleReader.ReadToEnd();
                simpleReader.Close();

                ERacun.SignERacun(testXML, out response, esled);
                // The signed response is written to the same path that is later handed to the zip
                // upload, so this write has to happen before PostaSlovenijePosljiZipUJP.
                File.WriteAllText("XML\\\\eRacun\\\\2014-01-00140.eracun.xml", response);
                string kodaERacuna1 = ""; // ni važno
                string sifraERacuna1 = ""; // ni važno

                // The second argument is one comma-separated list of file paths, the signed XML
                // and its PDF, and both files must exist.
                ERacun.PostaSlovenijePosljiZipUJP(response, "XML\\\\eRacun\\\\2014-01-00140.eracun.xml,XML\\\\eRacun\\\\2014-01-00140.pdf", "2014-01-00140", out kodaERacuna1, esled, out sifraERacuna1);
                kodaERacuna1 = kodaERacuna1.Trim();
            }

            // test za preverjanje statusa eRačuna
            if (ERRunStatusTest)
            {
                string uri = "";
                string esledSifra = "";
                File.WriteAllText("C:\\zoi.txt", esledSifra);
            }

            // Testiranje potrdila o prejemu blaga/blagajniški zapis
            if (DeliveryNoteTest)
            {
                StreamReader simpleReader = new StreamReader("XML\\DavBlag\\2015-01-00359.xml");
                String testXML = simpleReader.ReadToEnd();
                simpleReader.Close();

                // Passing false turns TLS 1.0 off for the DavBlag send that follows, so this call
                // must come before DavBlagSend.
                TaxRegister.UseTls10(false);
                
                string data, returnCode, returnInfo;
                TaxRegister.DavBlagSend(testXML, taxNumber, "", out data, out returnCode, out returnInfo);
            }

            // Testiranje potrdila o prejemu storitev/del
            if (DeliveryServiceNoteTest)
            {
                StreamReader simpleReader = new StreamReader("XML\\DavBlag\\PROSTOR 1.xml");
                String testXML = simpleReader.ReadToEnd();
                simpleReader.Close();

                // DavBlagSendPlace returns no return code, only data and returnInfo.
                string data, returnInfo;
                TaxRegister.DavBlagSendPlace(testXML, taxNumber, "", out data, out returnInfo);
            }
        }
    }
}
