/*
 * Declares four named values with fixed integers 0 to 3.
 */
using System.Security.Cryptography.X509Certificates;
using DavBlagLib;

namespace DavBlagLib
{     
    public enum Sporocilo
    {
        Racun = 0,
        VKR = 1,
        PP = 2,
        Echo = 3
    }    
}
