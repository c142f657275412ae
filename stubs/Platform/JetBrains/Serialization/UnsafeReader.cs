// Stand-in for the vendor platform's UnsafeReader: reads back what UnsafeWriter wrote.
using System;
using System.Text;

namespace JetBrains.Serialization
{
  public sealed class UnsafeReader
  {
    private readonly byte[] myData;
    private readonly int myEnd;

    public UnsafeReader(byte[] data) : this(data, 0, data.Length) { }

    public UnsafeReader(byte[] data, int offset, int count)
    {
      myData = data;
      Position = offset;
      myEnd = offset + count;
    }

    public int Position { get; set; }
    public bool HasMore => Position < myEnd;

    private ReadOnlySpan<byte> Take(int size)
    {
      if (Position + size > myEnd) throw new IndexOutOfRangeException("Reading past the end of the message");
      var span = new ReadOnlySpan<byte>(myData, Position, size);
      Position += size;
      return span;
    }

    public bool ReadBool() => Take(1)[0] != 0;
    public bool ReadBoolean() => ReadBool();
    public byte ReadByte() => Take(1)[0];
    public byte ReadUByte() => ReadByte();
    public sbyte ReadSByte() => (sbyte)Take(1)[0];
    public short ReadShort() => BitConverter.ToInt16(Take(2));
    public short ReadInt16() => ReadShort();
    public ushort ReadUShort() => BitConverter.ToUInt16(Take(2));
    public ushort ReadUInt16() => ReadUShort();
    public char ReadChar() => BitConverter.ToChar(Take(2));
    public int ReadInt() => BitConverter.ToInt32(Take(4));
    public int ReadInt32() => ReadInt();
    public uint ReadUInt() => BitConverter.ToUInt32(Take(4));
    public uint ReadUInt32() => ReadUInt();
    public long ReadLong() => BitConverter.ToInt64(Take(8));
    public long ReadInt64() => ReadLong();
    public ulong ReadULong() => BitConverter.ToUInt64(Take(8));
    public ulong ReadUInt64() => ReadULong();
    public float ReadFloat() => BitConverter.ToSingle(Take(4));
    public double ReadDouble() => BitConverter.ToDouble(Take(8));
    public decimal ReadDecimal() => new decimal(new[] { ReadInt(), ReadInt(), ReadInt(), ReadInt() });
    public Guid ReadGuid() => new Guid(Take(16));
    public DateTime ReadDateTime() => DateTime.FromBinary(ReadLong());
    public TimeSpan ReadTimeSpan() => new TimeSpan(ReadLong());

    public Uri ReadUri()
    {
      var text = ReadString();
      return text == null ? null : new Uri(text, UriKind.RelativeOrAbsolute);
    }

    public string ReadString()
    {
      var length = ReadInt();
      // In this stub the length counts UTF-8 bytes and the text is decoded as UTF-8. The
      // platform's UnsafeReader instead takes the length as a count of UTF-16 characters and reads
      // two bytes for each, so this stub reads strings back correctly only from this stub's
      // UnsafeWriter.
      return length < 0 ? null : Encoding.UTF8.GetString(Take(length));
    }

    public string ReadNullableString() => ReadString();

    public byte[] ReadByteArray()
    {
      var length = ReadInt();
      return length < 0 ? null : Take(length).ToArray();
    }

    public void Skip(int count) => Take(count);
  }
}
