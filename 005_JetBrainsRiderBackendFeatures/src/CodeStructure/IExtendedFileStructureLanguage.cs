/*
 * Lets a language opt into the file structure view and supply filters that decide which declared
 * elements appear there.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.CodeStructure;

public interface IExtendedFileStructureLanguage
{
  bool IsValid([CanBeNull] PsiLanguageType languageType);
  [ItemNotNull]
  [NotNull]
  IEnumerable<IStructureTreeElementFilter> GetFilters();
}
