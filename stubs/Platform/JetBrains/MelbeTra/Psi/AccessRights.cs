// Stand-in for the vendor platform's AccessRights: the access that a declaration's modifiers give.
namespace JetBrains.MelbeTra.Psi
{
  public enum AccessRights
  {
    PUBLIC,
    INTERNAL,
    PROTECTED,
    PROTECTED_OR_INTERNAL,
    PROTECTED_AND_INTERNAL,
    PRIVATE,
    NONE
  }
}
