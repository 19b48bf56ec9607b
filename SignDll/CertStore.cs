/*
 * Finds a certificate in the current user's personal store, either through a single-selection
 * dialog that lists only certificates valid at the time of the call, or by exact match on the
 * serial-number string.
 */
using System;
using System.Security.Cryptography.X509Certificates;


namespace SignDll
{
    internal static class CertStore
    {
        public static X509Certificate2 SelectCert()
        {
            X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection fcollection = X509Certificate2UI.SelectFromCollection(store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false), "e-račun", "Izberi certifikat za podpisati e-Račun", X509SelectionFlag.SingleSelection);
            store.Close();
            // If the user cancels, the collection is empty and this indexer throws.
            return fcollection[0];
        }

        public static X509Certificate2 LoadCert(string serialNumber)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2 cert = null;
            foreach (var c in store.Certificates)
            {
                // The comparison is exact and case-sensitive, the first match wins, and null means
                // nothing matched.
                if (c.SerialNumber == serialNumber)
                {
                    cert = c;
                    break;
                }
            }
            store.Close();
            return cert;
        }
    }
}
