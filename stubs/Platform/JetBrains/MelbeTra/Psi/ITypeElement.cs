// Stand-in for the vendor IDE's code model: a type declared in code, with its members.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeElement : IClrDeclaredElement, IAttributesSet
  {
    /// <summary>The instances of the attributes of the type (the code model reads no attributes here, so none).</summary>
    IList<IAttributeInstance> IAttributesSet.GetAttributeInstances(JetBrains.Metadata.Reader.API.IClrTypeName clrName, AttributesSource attributesSource) =>
      System.Array.Empty<IAttributeInstance>();

    IEnumerable<IDeclaredElement> GetMembers();
    JetBrains.Metadata.Reader.API.IClrTypeName GetClrName();
    INamespace GetContainingNamespace();
    bool IsDescendantOf(ITypeElement other);
    IEnumerable<IProperty> Properties => System.Linq.Enumerable.OfType<IProperty>(GetMembers());
    IEnumerable<IMethod> Methods => System.Linq.Enumerable.OfType<IMethod>(GetMembers());
  }
}
