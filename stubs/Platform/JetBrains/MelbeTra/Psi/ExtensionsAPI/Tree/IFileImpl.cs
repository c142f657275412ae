// Stand-in for the vendor platform's IFileImpl: the implementation side of a file's syntax tree.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree
{
  public interface IFileImpl : IFile
  {
    JetBrains.MelbeTra.Psi.Resolve.IReferenceProvider ReferenceProvider => null;

    /// <summary>Translates the file's ranges to its document's (a sandbox's file to its original's).</summary>
    JetBrains.MelbeTra.Psi.Files.IDocumentRangeTranslator DocumentRangeTranslator { get; set; }
  }
}
