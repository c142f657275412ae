// Stand-in for the vendor platform's helpers of file headers: the range of a file's existing header, the comment block before its code (found in its syntax tree: the stand-in's files have none, so no header is found).
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup.FileHeader
{
  [SolutionComponent]
  public class FileHeaderUtils
  {
    public DocumentRange GetExistingFileHeaderRange(IPsiSourceFile sourceFile) => DocumentRange.InvalidRange;
  }
}
