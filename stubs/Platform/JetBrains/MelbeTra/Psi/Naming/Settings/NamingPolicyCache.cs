// Stand-in for the vendor platform's NamingPolicyCache: the naming rules of each language and file (no rule of the settings
// is read here: each kind gets a rule with no prefix or suffix).
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Naming.Settings
{
  [SolutionComponent]
  public class NamingPolicyCache : INamingPolicyCache, INamingPolicyProvider
  {
    private readonly NamingPolicy myPolicy = new(new NamingRule());

    public INamingPolicyProvider Get(KnownLanguage language, IPsiSourceFile sourceFile) => this;
    public NamingPolicy GetPolicy(NamedElementKinds kind) => myPolicy;
    public NamingPolicy GetPolicy(IDeclaredElement element) => myPolicy;
  }
}
