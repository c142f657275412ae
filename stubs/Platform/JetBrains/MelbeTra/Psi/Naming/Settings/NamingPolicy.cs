// Stand-in for the vendor platform's NamingPolicy: the rule by which the names of a kind of element are checked.

namespace JetBrains.MelbeTra.Psi.Naming.Settings
{
  public class NamingPolicy
  {
    public NamingPolicy(NamingRule namingRule) { NamingRule = namingRule; }

    public NamingRule NamingRule { get; }
  }
}
