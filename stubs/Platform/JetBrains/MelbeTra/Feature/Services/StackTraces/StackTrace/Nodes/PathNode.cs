// Stand-in for the vendor platform's PathNode: the path of a source file in a stack trace, with the
// line (and column) that follow it; the resolver sets the file it names and the link to it.
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes
{
  public class PathNode : StackTraceNode
  {
    public PathNode(TextRange range, string text, int line, int column) : base(range)
    {
      Text = text;
      Line = line;
      Column = column;
    }

    /// <summary>The path as the stack trace writes it.</summary>
    public string Text { get; }
    public int Line { get; }
    public int Column { get; }

    /// <summary>The file that the path names, once resolved; null if none is found.</summary>
    public string Path { get; internal set; }
    public string Link { get; internal set; }
    public bool IsResolved { get; internal set; }

    public override void Accept(StackTraceVisitor visitor) => visitor.VisitResolvedPath(this);
  }
}
