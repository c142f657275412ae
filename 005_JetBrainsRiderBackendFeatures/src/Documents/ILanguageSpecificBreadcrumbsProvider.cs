/*
 * Declares a contract for per-language providers that return breadcrumb models for a given offset
 * in a source file.
 */
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
namespace JetBrains.Rider.Backend.Features.Documents
{
  public interface ILanguageSpecificBreadCrumbsProvider
  {
    IEnumerable<CrumbModel> CollectBreadCrumbs(IPsiSourceFile sourceFile, DocumentOffset documentOffset);
  }
}
