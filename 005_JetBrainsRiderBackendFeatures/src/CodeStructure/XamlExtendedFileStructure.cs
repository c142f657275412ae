/*
 * Registers XAML for extended file structure. IsValid accepts XamlLanguage and derived types, and
 * GetFilters adds no filters.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Xaml;

namespace JetBrains.Rider.Backend.Features.CodeStructure {

  [SolutionComponent]
  public class XamlExtendedFileStructure : IExtendedFileStructureLanguage
  {
    public bool IsValid(PsiLanguageType languageType) => languageType is XamlLanguage;

    public IEnumerable<IStructureTreeElementFilter> GetFilters() => Enumerable.Empty<IStructureTreeElementFilter>();
  }
}
