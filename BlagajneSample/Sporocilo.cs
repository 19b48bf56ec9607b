/*
 * Lists four values of Sporocilo: Racun, VKR, PP and Echo.
 */
using System.Security.Cryptography.X509Certificates;

namespace BlagajneSample
{
    public enum Sporocilo
    {
        Racun,
        VKR,
        PP,
        Echo
    }
}
