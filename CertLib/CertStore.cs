/*
 * Looks up certificates in the current user's personal store. One method lets the user pick a
 * certificate from a dialog, and the other matches a serial number. Each method opens the store,
 * reads it and closes it, and returns null when nothing is chosen or matched.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.ComponentModel;

namespace CertLib
{
    static class CertStore
    {
        public static X509Certificate2 SelectCert()
        {
            X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection certs = store.Certificates;
            // Only certificates valid at the current local time are offered. Passing false also
            // keeps certificates whose chains do not verify.
            X509Certificate2Collection filtered = certs.Find(X509FindType.FindByTimeValid, DateTime.Now, false);

            X509Certificate2Collection foundCert =
            X509Certificate2UI.SelectFromCollection(
            filtered,
            "e-račun", // dialog title
            "Izberi certifikat za podpisati e-Račun", // your message to the user
            X509SelectionFlag.SingleSelection); // there could be only one

            store.Close();

            // A cancelled dialog yields an empty collection, so the caller gets null.
            return foundCert.Count > 0 ? foundCert[0] : null;
        }

        public static X509Certificate2 LoadCert(string serialNumber)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            X509Certificate2 certificate = null;

            foreach (var cert in store.Certificates)
            {
                // This is an exact string match, so the serial must be uppercase hex with no
                // separators, the form GetCertificate produces.
                if (cert.SerialNumber == serialNumber)
                {
                    certificate = cert;
                    break;
                }
            }

            store.Close();

            return certificate;
        }
    }
}
