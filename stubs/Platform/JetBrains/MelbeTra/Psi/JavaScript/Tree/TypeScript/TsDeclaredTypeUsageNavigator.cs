// Stand-in for the vendor platform's navigator from a TypeScript reference name to the type usage it is the module name of (its parent).

namespace JetBrains.MelbeTra.Psi.JavaScript.Tree.TypeScript
{
  public static class TsDeclaredTypeUsageNavigator
  {
    public static ITsDeclaredTypeUsage GetByModuleName(ITsReferenceName name) =>
      name?.Parent is ITsDeclaredTypeUsage usage && usage.ModuleName == name ? usage : null;
  }
}
