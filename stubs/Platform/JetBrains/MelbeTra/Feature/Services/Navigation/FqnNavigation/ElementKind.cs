// Stand-in for the vendor platform's ElementKind: what a fully qualified name names (a method is a member of that name).

namespace JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation
{
  public enum ElementKind
  {
    Undefined,
    Type,
    Member,
    Method
  }
}
