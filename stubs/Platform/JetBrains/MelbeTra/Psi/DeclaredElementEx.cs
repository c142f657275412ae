// Stand-in for the vendor platform's helpers of declared elements. The compiled assemblies' documentation files are not read here, so elements have no XML documentation but that of their declarations.
// An element's declarations are those of an element that knows them (the stand-in's code model has no source declarations otherwise).
using System.Collections.Generic;
using System.Xml;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclarationsOwner
  {
    IList<IDeclaration> GetDeclarations();
  }

  public static class DeclaredElementEx
  {
    /// <summary>The language the element is presented in.</summary>
    public static PsiLanguageType GetPresentationLanguage(this IDeclaredElement element) => PresentationUtil.GetPresentationLanguage(element);

    /// <summary>Where the element's usages can be: the whole solution (the stand-in keeps no cache of domains).</summary>
    public static JetBrains.MelbeTra.Psi.Search.ISearchDomain GetSearchDomain(this IDeclaredElement element, bool useCache) =>
      JetBrains.MelbeTra.Psi.Search.SearchDomainFactory.Instance.CreateSearchDomain(element.GetPsiServices().Solution);

    /// <summary>The element as the value of a data context's declared elements.</summary>
    public static System.Collections.Generic.ICollection<IDeclaredElement> ToDeclaredElementsDataConstant(this IDeclaredElement element) =>
      new System.Collections.Generic.List<IDeclaredElement> { element };

    public static XmlNode GetXMLDoc(this IDeclaredElement element, bool inherit) => null;

    /// <summary>The member's name after its declaring type's full name.</summary>
    public static string GetFullQualifiedName(this ITypeMember member) =>
      (member.GetContainingType()?.GetClrName()?.FullName is { } type ? type + "." : "") + member.ShortName;

    public static IList<IDeclaration> GetDeclarations(this IDeclaredElement element) =>
      element is IDeclarationsOwner owner ? owner.GetDeclarations() : new IDeclaration[0];
  }
}
