// Stand-in for the vendor platform's NamingRule: the casing, prefix and suffix that a naming rule asks of names.

namespace JetBrains.MelbeTra.Psi.Naming.Settings
{
  public class NamingRule
  {
    public string Prefix { get; set; } = "";
    public string Suffix { get; set; } = "";
    public NamingStyleKinds NamingStyleKind { get; set; }
  }
}
