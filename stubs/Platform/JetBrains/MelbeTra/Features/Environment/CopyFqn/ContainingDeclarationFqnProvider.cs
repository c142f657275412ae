// Stand-in for the vendor platform's ContainingDeclarationFqnProvider: the declared elements of a
// data context and the elements that contain them (member, type, containing types, namespace), from
// which their qualified names are made.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.Environment.CopyFqn
{
  [SolutionComponent]
  public class ContainingDeclarationFqnProvider
  {
    public bool IsApplicable(IDataContext context) => GetDeclaredElements(context).Any();

    public IEnumerable<IDeclaredElement> GetDeclaredElements(IDataContext context) =>
      context.GetData(PsiDataConstants.DECLARED_ELEMENTS) ?? (IEnumerable<IDeclaredElement>)new IDeclaredElement[0];

    /// <summary>The first element and those that contain it, innermost first, up to its namespace.</summary>
    public IList<IDeclaredElement> GetParentElements(IEnumerable<IDeclaredElement> elements)
    {
      var result = new List<IDeclaredElement>();
      for (var element = elements.FirstOrDefault(); element != null; element = Container(element))
      {
        result.Add(element);
        if (element is INamespace) break;
      }
      return result;
    }

    private static IDeclaredElement Container(IDeclaredElement element) => element switch
    {
      ITypeElement typeElement => (IDeclaredElement)typeElement.GetContainingType() ?? typeElement.GetContainingNamespace(),
      _ => element.GetDeclarations().OfType<ITypeMemberDeclaration>().Select(declaration => declaration.GetContainingTypeDeclaration()?.DeclaredElement)
        .FirstOrDefault(container => container != null)
    };

    /// <summary>The name of the element as its qualified name shows it: a namespace's whole name, another element's own.</summary>
    public static string PresentQualified(IDeclaredElement element) => element is INamespace ns ? ns.QualifiedName : element.ShortName;
  }
}
