// Stand-in for the vendor platform's IClassMemberDeclaration: the declaration of a member of a type,
// with the attributes in its source.
using JetBrains.MelbeTra.Psi.CSharp.Tree;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IClassMemberDeclaration : IDeclaration
  {
    /// <summary>Adds the attribute to the declaration's source, after the anchor (first when there is none).</summary>
    IAttribute AddAttributeAfter(IAttribute attribute, IAttribute anchor);
  }
}
