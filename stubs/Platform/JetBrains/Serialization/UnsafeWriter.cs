// Stand-in for the vendor platform's UnsafeWriter: appends values in a fixed binary layout
// (little-endian) to a growing buffer. UnsafeReader reads the same layout back.
using System;
using System.Text;

namespace JetBrains.Serialization
{
  public sealed class UnsafeWriter
  {
    [ThreadStatic] private static UnsafeWriter ourThreadLocal;

    private byte[] myBuffer = new byte[256];

    public int Count { get; private set; }

    public byte[] ToArray()
    {
      var result = new byte[Count];
      Buffer.BlockCopy(myBuffer, 0, result, 0, Count);
      return result;
    }

    public void Reset() => Count = 0;

    public static Cookie NewThreadLocalWriter()
    {
      var writer = ourThreadLocal ?? new UnsafeWriter();
      ourThreadLocal = null;
      writer.Reset();
      return new Cookie(writer);
    }

    private Span<byte> Alloc(int size)
    {
      if (Count + size > myBuffer.Length)
      {
        Array.Resize(ref myBuffer, Math.Max(myBuffer.Length * 2, Count + size));
      }
      var span = new Span<byte>(myBuffer, Count, size);
      Count += size;
      return span;
    }

    public void Write(bool value) => Alloc(1)[0] = value ? (byte)1 : (byte)0;
    public void Write(byte value) => Alloc(1)[0] = value;
    public void Write(sbyte value) => Alloc(1)[0] = (byte)value;
    public void Write(short value) => BitConverter.TryWriteBytes(Alloc(2), value);
    public void Write(ushort value) => BitConverter.TryWriteBytes(Alloc(2), value);
    public void Write(char value) => BitConverter.TryWriteBytes(Alloc(2), value);
    public void Write(int value) => BitConverter.TryWriteBytes(Alloc(4), value);
    public void Write(uint value) => BitConverter.TryWriteBytes(Alloc(4), value);
    public void Write(long value) => BitConverter.TryWriteBytes(Alloc(8), value);
    public void Write(ulong value) => BitConverter.TryWriteBytes(Alloc(8), value);
    public void Write(float value) => BitConverter.TryWriteBytes(Alloc(4), value);
    public void Write(double value) => BitConverter.TryWriteBytes(Alloc(8), value);
    public void Write(decimal value)
    {
      foreach (var part in decimal.GetBits(value)) Write(part);
    }
    public void Write(Guid value) => value.TryWriteBytes(Alloc(16));
    public void Write(DateTime value) => Write(value.ToBinary());
    public void Write(TimeSpan value) => Write(value.Ticks);
    public void Write(Uri value) => Write(value?.OriginalString);

    /// <summary>A null string is written as length -1.</summary>
    public void Write(string value)
    {
      if (value == null)
      {
        Write(-1);
        return;
      }
      // This stub writes the UTF-8 byte count and then the UTF-8 bytes. The platform's
      // UnsafeWriter instead writes the character count and then the UTF-16 characters, as
      // WriteStringContent does. For example, "é" is written here as length 2 followed by two
      // bytes, and by the platform as length 1 followed by two bytes.
      var bytes = Encoding.UTF8.GetBytes(value);
      Write(bytes.Length);
      bytes.CopyTo(Alloc(bytes.Length));
    }

    public void WriteNullable(string value) => Write(value);

    /// <summary>Writes the characters of the text (UTF-16), without its length.</summary>
    public void WriteStringContent(string value)
    {
      foreach (var c in value ?? "") Write(c);
    }
    public void WriteString(string value) => Write(value);

    public void Write(byte[] value)
    {
      if (value == null)
      {
        Write(-1);
        return;
      }
      Write(value.Length);
      value.CopyTo(Alloc(value.Length));
    }

    public void WriteRaw(byte[] data, int offset, int count)
    {
      new ReadOnlySpan<byte>(data, offset, count).CopyTo(Alloc(count));
    }

    public readonly struct Cookie : IDisposable
    {
      public Cookie(UnsafeWriter writer) { Writer = writer; }

      public UnsafeWriter Writer { get; }
      public int Count => Writer.Count;

      public void CopyTo(byte[] target) => Buffer.BlockCopy(Writer.myBuffer, 0, target, 0, Writer.Count);
      public byte[] CloneData() => Writer.ToArray();

      public void Dispose()
      {
        Writer.Reset();
        ourThreadLocal = Writer;
      }
    }
  }
}
