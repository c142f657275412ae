// Stand-in for the vendor platform's ExtendedDebugData: the debug data made for a type's or a file's sources.
namespace JetBrains.Metadata.Debug
{
  public sealed class ExtendedDebugData
  {
    public ExtendedDebugData(DebugData debugData) => DebugData = debugData;

    public DebugData DebugData { get; }
  }
}
