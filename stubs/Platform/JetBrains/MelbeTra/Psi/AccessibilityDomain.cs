// Stand-in for the vendor platform's AccessibilityDomain: where a member can be used from.
namespace JetBrains.MelbeTra.Psi
{
  public sealed class AccessibilityDomain
  {
    public enum AccessibilityDomainType
    {
      PUBLIC,
      INTERNAL,
      PROTECTED_OR_INTERNAL,
      PROTECTED,
      PROTECTED_AND_INTERNAL,
      PRIVATE,
      NONE
    }

    public AccessibilityDomain(AccessibilityDomainType domainType) { DomainType = domainType; }

    public AccessibilityDomainType DomainType { get; }
  }
}
