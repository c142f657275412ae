// Stand-in for the coverage core's information about a region of source code that coverage data
// is mapped to: the file and its lines (1-based, both included).
namespace JetBrains.dotCover.Workspace.Contract.SourceCodeMapping
{
  public sealed class SourceCodeInfo
  {
    public SourceCodeInfo(string filePath, int startLine, int endLine)
    {
      FilePath = filePath;
      StartLine = startLine;
      EndLine = endLine;
    }

    public string FilePath { get; }
    public int StartLine { get; }
    public int EndLine { get; }

    public override string ToString() => $"{FilePath}:{StartLine}-{EndLine}";
  }
}
