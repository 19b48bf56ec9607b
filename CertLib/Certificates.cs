/*
 * Exposes certificate functions to unmanaged callers through stdcall exports that pass strings as
 * BSTRs, along with a managed lookup. GetCertificate cleans a serial number and sends it to
 * CertStore's dialog or to its serial lookup. The exports either import a password-protected
 * certificate file or run the selection dialog. Both hand back the certificate's serial number and
 * report any failure as an empty string.
 */
using RGiesecke.DllExport;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace CertLib
{
    public class Certificates
    {

        public static X509Certificate2 GetCertificate(string serialnumber)
        {
            // Remove all unwrated characters 
            var rgx = new System.Text.RegularExpressions.Regex("[^a-fA-F0-9]");
            // For example, "0a:1b 2c" becomes "0A1B2C", and input with no hex digits becomes
            // empty.
            String serialToFind = rgx.Replace(serialnumber, String.Empty).ToUpper();

            // If not serial number is found show the certificate selection dialog
            if (String.IsNullOrEmpty(serialToFind))
            {
                return CertStore.SelectCert();

            } else
            {
                return CertStore.LoadCert(serialToFind);
            }
        }

        [DllExport("addcert", CallingConvention = CallingConvention.StdCall)]
        public static void AddCertificate([MarshalAs(UnmanagedType.BStr)]string filename, [MarshalAs(UnmanagedType.BStr)]string password, [MarshalAs(UnmanagedType.BStr)]out string serialnumber)
        {
            try
            {
                // PersistKeySet keeps the private key stored after this object is released, so the
                // key stays usable once the certificate is in the store.
                X509Certificate2 cert = new X509Certificate2(filename, password, X509KeyStorageFlags.PersistKeySet);

                serialnumber = cert.SerialNumber;

                // Only the store name is given, so the current user's location is used.
                X509Store store = new X509Store(StoreName.My);
                store.Open(OpenFlags.ReadWrite);
                store.Add(cert);
            } catch
            {
                serialnumber = "";
            }
        }

        [DllExport("selectcert", CallingConvention = CallingConvention.StdCall)]
        public static void SelectCert([MarshalAs(UnmanagedType.BStr)]out string serialnumber)
        {
            try
            {
                X509Certificate2 cert = CertStore.SelectCert();
                // A cancelled dialog makes CertStore.SelectCert return null, so this access throws
                // and the catch returns an empty serial.
                serialnumber = cert.SerialNumber;
            } catch (Exception)
            {
                serialnumber = "";
            }
        }
    }
}
