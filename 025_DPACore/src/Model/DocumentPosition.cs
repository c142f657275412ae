using System;

namespace DPA.Core.Model
{
  /// <summary>
  /// A range of a source document, in lines and columns: 16 bytes, as the stored sequence point
  /// lays it out.
  /// </summary>
  public readonly struct DocumentPosition : IEquatable<DocumentPosition>
  {
    public readonly int StartLine;
    public readonly int StartColumn;
    public readonly int EndLine;
    public readonly int EndColumn;

    public DocumentPosition(int startLine, int startColumn, int endLine, int endColumn)
    {
      StartLine = startLine;
      StartColumn = startColumn;
      EndLine = endLine;
      EndColumn = endColumn;
    }

    public bool Equals(DocumentPosition other) =>
      StartLine == other.StartLine && StartColumn == other.StartColumn && EndLine == other.EndLine && EndColumn == other.EndColumn;

    public override bool Equals(object obj) => obj is DocumentPosition other && Equals(other);
    public override int GetHashCode() => HashCode.Combine(StartLine, StartColumn, EndLine, EndColumn);
    public override string ToString() => $"({StartLine},{StartColumn})-({EndLine},{EndColumn})";
  }
}
