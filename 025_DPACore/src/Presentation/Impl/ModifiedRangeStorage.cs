using System.Collections.Generic;
using DPA.Core.Model.Id;

namespace DPA.Core.Presentation.Impl
{
  /// <summary>The documents' line ranges edited since the issues were found, by document, so that the issues on them can be told outdated.</summary>
  public class ModifiedRangeStorage
  {
    private readonly Dictionary<DocumentId, List<(int StartLine, int EndLine)>> myRanges = new Dictionary<DocumentId, List<(int, int)>>();

    public void AddRange(DocumentId document, int startLine, int endLine)
    {
      lock (myRanges)
      {
        if (!myRanges.TryGetValue(document, out var ranges)) myRanges[document] = ranges = new List<(int, int)>();
        ranges.Add((startLine, endLine));
      }
    }

    public bool IsModified(DocumentId document, int line)
    {
      lock (myRanges)
        return myRanges.TryGetValue(document, out var ranges) && ranges.Exists(range => range.StartLine <= line && line <= range.EndLine);
    }
  }
}
