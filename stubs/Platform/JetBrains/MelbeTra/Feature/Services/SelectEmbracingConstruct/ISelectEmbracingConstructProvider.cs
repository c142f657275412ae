// Stand-in for the vendor platform's ISelectEmbracingConstructProvider: a language's service that
// gives the construct selected at a range of a file, with the constructs around it.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.SelectEmbracingConstruct
{
  public interface ISelectEmbracingConstructProvider
  {
    ISelectedRange GetSelectedRange(IPsiSourceFile sourceFile, DocumentRange documentRange);
  }
}
