// Stand-in for the vendor platform's DocumentBindingUtil: the documents of a file of the solution:
// bound to the file, changed by lines, and read anew from disk.
using System.Linq;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Util;

namespace JetBrains.DocumentModel.Impl
{
  public static class DocumentBindingUtil
  {
    public static IDocument BindDocument(VirtualFileSystemPath location, ISolution solution, Lifetime lifetime) =>
      solution.GetComponent<DocumentManager>().GetOrCreateDocument(location);

    /// <summary>Makes the change in the document's lines; throws a conflict where they differ from the change's old ones.</summary>
    public static void ChangeDocument(ISolution solution, IDocument document, SimpleTextDiff diff)
    {
      var lines = document.GetText().Split('\n');
      ((RiderDocument)document).SetText(string.Join("\n", diff.Apply(lines.Select(l => l.TrimEnd('\r')).ToList())));
    }

    /// <summary>Reads the documents of the file anew from disk.</summary>
    public static void SyncDocumentsWithFiles(ISolution solution, VirtualFileSystemPath location)
    {
      foreach (var document in solution.GetComponent<DocumentManager>().GetDocuments(location).OfType<RiderDocument>())
        if (location.ExistsFile) document.SetText(System.IO.File.ReadAllText(location.FileAccessPath));
    }
  }
}
