// Stand-in for the vendor platform's NamedElementKinds: the kinds of named elements that naming rules are set for.

namespace JetBrains.MelbeTra.Psi.Naming.Settings
{
  public enum NamedElementKinds
  {
    All,
    Locals,
    Parameters,
    TypesAndNamespaces,
    Method,
    Property,
    PrivateInstanceFields
  }
}
