// Stand-in for the analyzer worker's protocol model's RdCoords: a line and a column of a document.
namespace JetBrains.Roslyn.Host.Models
{
  public class RdCoords
  {
    public RdCoords(int line, int column)
    {
      Line = line;
      Column = column;
    }

    public int Line { get; }
    public int Column { get; }
    public override string ToString() => $"({Line}, {Column})";
  }
}
