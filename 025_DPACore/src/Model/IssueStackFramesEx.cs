using System.Collections.Generic;
using System.Text;
using DPA.Core.Model;

namespace DPA.Core.Model
{
  public static class IssueStackFramesEx
  {
    /// <summary>
    /// Appends the frames of an issue's stack, one a line, innermost first: only the user code ones
    /// when asked, the selected one marked, each with its source position when asked.
    /// </summary>
    public static StringBuilder AppendIssueStackFrames(this StringBuilder builder, IEnumerable<StackFrame> frames,
      StackFrame selectedFrame, bool userCodeOnly, bool withSourcePosition = false)
    {
      foreach (var frame in frames)
      {
        if (userCodeOnly && !frame.IsUserCode) continue;
        builder.Append(frame == selectedFrame ? "> " : "  ").Append(frame.Method?.NameParts.Fqn ?? "?");
        if (withSourcePosition && frame.SequencePoint is { } point)
          builder.Append(" in ").Append(point.Document?.Url).Append(':').Append(point.Position.StartLine);
        builder.AppendLine();
      }
      return builder;
    }
  }
}
