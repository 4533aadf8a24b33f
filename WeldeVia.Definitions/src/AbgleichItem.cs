/*
 * Plain data holder that pairs five unsigned numbers and a string with an IKanzlei reference,
 * without any logic.
 */
namespace WeldeVia.Definitions
{
    public class AbgleichItem
    {
        public uint Indent1 { get; set; }
        public uint Indent2 { get; set; }
        public uint Indent3 { get; set; }
        public uint Indent4 { get; set; }
        public uint Indent5 { get; set; }

        public string Surrogate { get; set; }
        public IKanzlei Kanzlei { get; set; }
    }
}
