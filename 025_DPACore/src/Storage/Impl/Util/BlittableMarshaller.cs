using System.Runtime.InteropServices;
using JetBrains.Serialization;

namespace DPA.Core.Storage.Impl.Util
{
  /// <summary>
  /// Stores a record of fixed layout (the structs of Storage.Dal) as its bytes, as they lie in
  /// memory.
  /// </summary>
  public sealed class BlittableMarshaller<T> : IUnsafeMarshaller<T> where T : unmanaged
  {
    public static readonly BlittableMarshaller<T> Instance = new BlittableMarshaller<T>();

    public void Marshal(UnsafeWriter writer, T value)
    {
      var bytes = MemoryMarshal.AsBytes(new System.ReadOnlySpan<T>(in value)).ToArray();
      writer.Write(bytes);
    }

    public T Unmarshal(UnsafeReader reader) => MemoryMarshal.Read<T>(reader.ReadByteArray());
  }
}
