// Stand-in for the vendor platform's IUnsafeMarshaller: writes a value to an UnsafeWriter and reads it back.
namespace JetBrains.Serialization
{
  public interface IUnsafeMarshaller<T>
  {
    void Marshal(UnsafeWriter writer, T value);
    T Unmarshal(UnsafeReader reader);
  }
}
