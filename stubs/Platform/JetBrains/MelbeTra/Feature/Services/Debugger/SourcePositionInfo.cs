// Stand-in for the vendor platform's SourcePositionInfo: a line of a source file.
namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public sealed record SourcePositionInfo(string File, int Line);
}
