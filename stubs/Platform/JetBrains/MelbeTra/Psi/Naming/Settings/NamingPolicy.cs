// Stand-in for the vendor platform's NamingPolicy: the rule by which the names of a kind of element are checked,
// the other rules that they may follow, and whether the naming inspection checks them.

namespace JetBrains.MelbeTra.Psi.Naming.Settings
{
  public class NamingPolicy
  {
    public NamingPolicy(NamingRule namingRule) { NamingRule = namingRule; }

    public NamingPolicy(System.Collections.Generic.IEnumerable<NamingRule> extraRules, NamingRule namingRule, bool enableInspection)
    {
      ExtraRules = System.Linq.Enumerable.ToArray(extraRules);
      NamingRule = namingRule;
      EnableInspection = enableInspection;
    }

    public NamingRule[] ExtraRules { get; } = System.Array.Empty<NamingRule>();
    public bool EnableInspection { get; } = true;

    public NamingRule NamingRule { get; }
  }
}
