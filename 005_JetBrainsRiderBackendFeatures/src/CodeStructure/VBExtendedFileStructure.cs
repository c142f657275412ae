/*
 * Registers Visual Basic for extended file structure. IsValid accepts VBLanguage and any type
 * derived from it, and GetFilters supplies no structure-tree filters.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.Xaml;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  [SolutionComponent]
  public class VBExtendedFileStructure : IExtendedFileStructureLanguage
  {
    public bool IsValid(PsiLanguageType languageType) => languageType is VBLanguage;

    public IEnumerable<IStructureTreeElementFilter> GetFilters() => Enumerable.Empty<IStructureTreeElementFilter>();
  }
}
