// Stand-in for the vendor platform's UnsafeMarshallers: marshallers of plain values for persistent maps.
using System;
using JetBrains.Serialization;

namespace JetBrains.Util.PersistentMap
{
  public static class UnsafeMarshallers
  {
    public static readonly IUnsafeMarshaller<string> UnicodeStringMarshaller = new Marshaller<string>((w, v) => w.Write(v), r => r.ReadString());
    public static readonly IUnsafeMarshaller<long> LongMarshaller = new Marshaller<long>((w, v) => w.Write(v), r => r.ReadLong());
    public static readonly IUnsafeMarshaller<FileSystemPath> FileSystemPathCorrectCaseMarshaller = new Marshaller<FileSystemPath>((w, v) => w.Write(v.FullPath), r => FileSystemPath.Parse(r.ReadString()));
    public static readonly IUnsafeMarshaller<byte[]> ByteArrayMarshaller = new Marshaller<byte[]>((w, v) => w.Write(v), r => r.ReadByteArray());

    /// <summary>An array as its length and then each element.</summary>
    public static IUnsafeMarshaller<T[]> GetArrayMarshaller<T>(Func<UnsafeReader, T> unmarshal, Action<UnsafeWriter, T> marshal) =>
      new Marshaller<T[]>(
        (writer, values) =>
        {
          writer.Write(values.Length);
          foreach (var value in values)
            marshal(writer, value);
        },
        reader =>
        {
          var values = new T[reader.ReadInt()];
          for (var i = 0; i < values.Length; i++)
            values[i] = unmarshal(reader);
          return values;
        });

    private sealed class Marshaller<T> : IUnsafeMarshaller<T>
    {
      private readonly Action<UnsafeWriter, T> myMarshal;
      private readonly Func<UnsafeReader, T> myUnmarshal;

      public Marshaller(Action<UnsafeWriter, T> marshal, Func<UnsafeReader, T> unmarshal)
      {
        myMarshal = marshal;
        myUnmarshal = unmarshal;
      }

      public void Marshal(UnsafeWriter writer, T value) => myMarshal(writer, value);
      public T Unmarshal(UnsafeReader reader) => myUnmarshal(reader);
    }
  }
}
