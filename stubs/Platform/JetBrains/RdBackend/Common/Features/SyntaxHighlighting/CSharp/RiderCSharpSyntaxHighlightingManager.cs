// Stand-in for the vendor platform's RiderCSharpSyntaxHighlightingManager: the syntax-highlighting
// processor of a C# file, chosen by the file's type.
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.SyntaxHighlighting.CSharp
{
  public class RiderCSharpSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingProcessor CreateProcessor(IPsiSourceFile sourceFile, IFile psiFile) =>
      GetProcessor(ProjectFileType.ByFileName(sourceFile.Name));

    protected virtual SyntaxHighlightingProcessor GetProcessor(ProjectFileType projectFileType) => new SyntaxHighlightingProcessor();
  }
}
