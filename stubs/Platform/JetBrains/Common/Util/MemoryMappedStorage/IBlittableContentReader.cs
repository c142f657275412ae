// Stand-in for the vendor platform's memory-mapped storage: reads fixed-size values one after another.
namespace JetBrains.Common.Util.MemoryMappedStorage
{
  /// <summary>Reads fixed-size values one after another.</summary>
  public interface IBlittableContentReader
  {
    int ReadInt32();
  }
}
