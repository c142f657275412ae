// Stand-in for the vendor platform's INamingPolicyProvider: the naming rules of a language in a file.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Naming.Settings
{
  public interface INamingPolicyProvider
  {
    NamingPolicy GetPolicy(NamedElementKinds kind);
    NamingPolicy GetPolicy(IDeclaredElement element);
  }
}
