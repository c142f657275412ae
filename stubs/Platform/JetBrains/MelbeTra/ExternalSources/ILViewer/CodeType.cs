// Stand-in for the vendor platform's CodeType: the kind of code that the IL viewer shows.
namespace JetBrains.MelbeTra.ExternalSources.ILViewer
{
  public enum CodeType
  {
    Auto,
    IL,
    LowLevelCSharp,
    HighLevelCSharp,
    Ansi,
    Native,
    Throw
  }
}
