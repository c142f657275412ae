// Stand-in for the vendor platform's ITypeMember: a member of a type.

namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeMember : IClrDeclaredElement
  {
    /// <summary>The type that declares the member.</summary>
    ITypeElement ContainingType { get; }

    /// <summary>Where the member can be used from (the stand-in code model reads no modifiers: everywhere).</summary>
    AccessibilityDomain AccessibilityDomain => new AccessibilityDomain(AccessibilityDomain.AccessibilityDomainType.PUBLIC);

    /// <summary>The member's access rights (the stand-in code model reads no modifiers: public).</summary>
    AccessRights GetAccessRights() => AccessRights.PUBLIC;
  }
}
