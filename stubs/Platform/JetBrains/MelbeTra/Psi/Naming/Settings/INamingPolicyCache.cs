// Stand-in for the vendor platform's INamingPolicyCache: the naming rules of each language and file.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Naming.Settings
{
  public interface INamingPolicyCache
  {
    INamingPolicyProvider Get(KnownLanguage language, IPsiSourceFile sourceFile);
  }
}
