using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;

using System.IO;

namespace BlagajneSample
{
    class ZOI
    {
        /// <summary>
        /// Joins args[0] to args[5] in order with no separator, so args needs at least six entries
        /// and any extra are ignored. Any failure inside the try is written to the console and
        /// thrown on to the caller.
        /// </summary>
        public static string Izracunaj(string[] args, X509Certificate2 certifikat)
        {

            string podatki = args[0] + args[1] + args[2] + args[3] + args[4] + args[5];

            try
            {
                // ASCII turns every non-ASCII character into '?' before signing, so such input
                // yields the same bytes as its '?' form.
                byte[] sourceBytes = Encoding.ASCII.GetBytes(podatki);

                RSACryptoServiceProvider rsaCSP = (RSACryptoServiceProvider)certifikat.PrivateKey;
                // Opens a second provider over the same key container as the certificate's key.
                // KeyNumber keeps Exchange and maps any other value to Signature.
                RSACryptoServiceProvider thePrivateKey = new RSACryptoServiceProvider(new CspParameters
                {
                    KeyContainerName = rsaCSP.CspKeyContainerInfo.KeyContainerName,
                    KeyNumber = rsaCSP.CspKeyContainerInfo.KeyNumber == KeyNumber.Exchange ? (int)KeyNumber.Exchange : (int)KeyNumber.Signature
                });
                byte[] signature = thePrivateKey.SignData(sourceBytes, CryptoConfig.MapNameToOID("SHA256"));
                // The result is the MD5 of the SHA-256 RSA signature bytes, not of the input text.
                return GetMd5Hash(MD5.Create(), signature);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                throw;
            }
        }

        private static string GetMd5Hash(MD5 md5Hash, byte[] input)
        {
            //Compute the hash of the input bytes
            byte[] data = md5Hash.ComputeHash(input);

            //Create a new Stringbuilder to collect the bytes
            //and create a string
            StringBuilder sBuilder = new StringBuilder();

            //Loop through each byte of the hashed data 
            //and format each one as a hexadecimal string
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" gives two lowercase, zero-padded hex digits per byte, e.g. 10 -> "0a", so
                // 16 MD5 bytes give 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            //Return the hexadecimal string
            return sBuilder.ToString();
        }
    }
}
