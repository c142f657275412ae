// Stand-in for the vendor platform's BreadcrumbsProvider: the declarations around an offset of a file, outermost first, each as a crumb of its name (from the file's syntax tree: none in the stand-in's files, which have no trees).
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.Breadcrumbs
{
  [SolutionComponent]
  public class BreadcrumbsProvider
  {
    public void CollectBreadcrumbs(IPsiSourceFile sourceFile, DocumentOffset offset, List<CrumbModel> result)
    {
      var file = sourceFile.GetPrimaryPsiFile();
      if (file == null) return;
      foreach (var declaration in file.Descendants<IDeclaration>().Where(d => d.GetDocumentRange().TextRange.Contains(offset.Offset) && d.DeclaredElement != null))
        result.Add(new CrumbModel(declaration.DeclaredElement.ShortName, declaration.GetDocumentRange().StartOffset.Offset));
    }
  }
}
