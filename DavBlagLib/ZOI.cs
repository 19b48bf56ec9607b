using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace DavBlagLib
{
    /// <summary>
    /// Builds the receipt protective code: RSA-SHA256 signature over the joined fields, then MD5 of
    /// that signature as lowercase hex.
    /// </summary>
    class ZOI
    {
        // izračun ZOI category 1 po AISPP specifikacijah
        //args[] sestavljeni po standardu podatki sporočila ki gredo v ZOI element
        public static string Izracunaj(string[] args, X509Certificate2 certifikat)
        {
            //sestavljenka niza iz podatkov ki so v AISPP standardizirani za ZOI izračun
            string podatki = args[0];//seqNum
            // Fields are joined with no separator in this fixed order, and the signature covers
            // exactly this string, so changing the order changes the code.
            podatki += args[1];//DT-Sent
            podatki += args[2];//PayloadDigestValue
            podatki += args[3];//TaxID
            podatki += args[4];//IssuerSerial
            podatki += args[5];//SubjectSerial

            try
            {
                // ASCII turns any non-ASCII character into '?', so such input signs different
                // bytes than given.
                byte[] ZOI_bytes = Encoding.ASCII.GetBytes(podatki);

                // get the private key of the certificate
                var privateKeyProvider = (RSACryptoServiceProvider)certifikat.PrivateKey;
                // To sign a RSA in a hashing fashion, you will get the CSP container object and instantiate
                // another RSACryptoServiceProvider object using the CspParameters.
                var cspParams = new CspParameters();
                //get private key number and container from certificate
                cspParams.KeyContainerName = privateKeyProvider.CspKeyContainerInfo.KeyContainerName;
                // Maps the key usage to the CSP key number: Exchange stays, anything else is Signature.
                cspParams.KeyNumber = (privateKeyProvider.CspKeyContainerInfo.KeyNumber == KeyNumber.Exchange) ?
                                            (int)KeyNumber.Exchange : (int)KeyNumber.Signature;
                // Create a new instance of RSACryptoServiceProvider using the CspParameters; a key
                // with no named container (as on Mono) is used through the certificate's provider.
                var rsa = string.IsNullOrEmpty(cspParams.KeyContainerName) ? privateKeyProvider : new RSACryptoServiceProvider(cspParams);

                //Sign the new ZOI_bytes segment
                byte[] signed_data = rsa.SignData(ZOI_bytes, CryptoConfig.MapNameToOID("SHA256"));
                
                //MD5 Hash
                MD5 md5 = MD5.Create();

                // Compute the hash of the signed data.
                return GetMd5Hash(md5, signed_data);
            }
            catch (Exception)
            {
                // A failure reaches the caller as the exception, never in place of a hash.
                throw;
            }

        }
        static string GetMd5Hash(MD5 md5Hash, byte[] input)
        {
            //MD5 funkcija za dobitev hasha iz vhodnega polja
            // Compute the hash of the input bytes.
            byte[] data = md5Hash.ComputeHash(input);

            // Create a new Stringbuilder to collect the bytes 
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data  
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte gives two hex digits, so a 16-byte MD5 becomes 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }
}
