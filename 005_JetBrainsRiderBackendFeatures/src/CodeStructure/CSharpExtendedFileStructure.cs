/*
 * Solution component that accepts only C# for the extended file structure and contributes no
 * filters.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  [SolutionComponent]
  public class CSharpExtendedFileStructure : IExtendedFileStructureLanguage
  {
    public bool IsValid(PsiLanguageType languageType)
    {
      return languageType is CSharpLanguage;
    }

    public IEnumerable<IStructureTreeElementFilter> GetFilters()
    {
      // With no filters, ExtendedTreeBuilder attaches every unmatched goto root to the root.
      return Enumerable.Empty<IStructureTreeElementFilter>();
    }
  }
}
