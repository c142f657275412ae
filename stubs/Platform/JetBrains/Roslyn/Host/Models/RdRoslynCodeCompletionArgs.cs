// Stand-in for the analyzer worker's protocol model's RdRoslynCodeCompletionArgs: where completion is
// asked: the project, the file, the caret and the characters around it.
namespace JetBrains.Roslyn.Host.Models
{
  public class RdRoslynCodeCompletionArgs
  {
    public RdRoslynCodeCompletionArgs(RdProjectTargetFramework project, string filePath, RdCoords caretPosition, char? nextSymbol, char? previousSymbol)
    {
      Project = project;
      FilePath = filePath;
      CaretPosition = caretPosition;
      NextSymbol = nextSymbol;
      PreviousSymbol = previousSymbol;
    }

    public RdProjectTargetFramework Project { get; }
    public string FilePath { get; }
    public RdCoords CaretPosition { get; }
    public char? NextSymbol { get; }
    public char? PreviousSymbol { get; }
  }
}
