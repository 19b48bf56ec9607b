/*
 * Searches the current user's personal certificate store for valid certificates from one fixed
 * issuer and returns the last one whose subject name contains the given id.
 */
using System.Security.Cryptography.X509Certificates;

namespace DavBlagLib
{
    class Certificate
    {
        //poisce izbran certifikat med uporabnikovimi po TaxID
        public static X509Certificate2 GetCert(string id)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            var certCollection = store.Certificates;
            // Passing true keeps only certificates that validate.
            var cert_CN = certCollection.Find(X509FindType.FindByIssuerDistinguishedName,
                                            "CN=Tax CA Test, O=state-institutions, C=SI",
                                            true);

            // If nothing matches, this empty certificate is returned instead of null.
            X509Certificate2 selectedCert = new X509Certificate2();

            foreach (X509Certificate2 x509 in cert_CN)
            {
                // certificate SerialNumberiz AISPP ne ujema
                if (x509.SubjectName.Name.IndexOf(id) > 0) selectedCert = x509;
            }
            return selectedCert;
        }
    }
}
