// Stand-in for the vendor platform's memory-mapped storage: reads a streaming section's data one
// value after another while its writer may still be appending to it.
using System;
using System.Runtime.InteropServices;
using System.Text;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.MemoryMappedStorage
{
  public sealed class StreamingSectionContentReader : IStreamContentReader
  {
    private readonly Lifetime myLifetime;
    private readonly IReadonlyMemoryMappedSectionData myData;
    private LifetimeDefinition myViewLifetime;
    private IReadonlyMemoryMappedView myView;

    public StreamingSectionContentReader(Lifetime lifetime, IReadonlyMemoryMappedSection section)
    {
      myLifetime = lifetime;
      myData = section.LoadSectionData(lifetime);
    }

    /// <summary>Where the next value starts in the section's data.</summary>
    public long Position { get; private set; }

    /// <summary>The writer has written data past the position.</summary>
    public bool HasData => Position < myData.Size;

    private IntPtr Take(int size)
    {
      if (myView == null || Position < myView.Position || Position + size > myView.Position + myView.Size)
      {
        var available = myData.Size - Position;
        if (available < size) throw new InvalidOperationException($"The section ends {size - available} bytes before the value read");
        myViewLifetime?.Terminate();
        myViewLifetime = myLifetime.CreateNested();
        myView = myData.MapView(myViewLifetime.Lifetime, Position, available);
      }
      var pointer = myView.MappedPointer + (int)(Position - myView.Position);
      Position += size;
      return pointer;
    }

    public unsafe T ReadUnaligned<T>() where T : unmanaged => System.Runtime.CompilerServices.Unsafe.ReadUnaligned<T>((void*)Take(sizeof(T)));

    public string ReadUnicodeStringUntilNullOrEnd(int maxBytes)
    {
      var text = new StringBuilder();
      for (var read = 0; read + 2 <= maxBytes; read += 2)
      {
        var c = (char)Marshal.ReadInt16(Take(2));
        if (c == '\0') break;
        text.Append(c);
      }
      return text.ToString();
    }

    public string ReadAnsiStringUntilNullOrEnd(int maxBytes)
    {
      var text = new StringBuilder();
      for (var read = 0; read < maxBytes; read++)
      {
        var c = (char)Marshal.ReadByte(Take(1));
        if (c == '\0') break;
        text.Append(c);
      }
      return text.ToString();
    }
  }
}
