// Stand-in for the vendor platform's IndexableStreamingSection: a section of fixed-size elements
// read by index straight from its mapped data.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.MemoryMappedStorage
{
  public abstract class IndexableStreamingSection<T> where T : struct
  {
    private readonly Lifetime myLifetime;
    private readonly IReadonlyMemoryMappedSectionData myData;

    protected IndexableStreamingSection(Lifetime lifetime, IReadonlyMemoryMappedSection section)
    {
      myLifetime = lifetime;
      myData = section.LoadSectionData(lifetime) ?? throw new ArgumentException("The section has no data", nameof(section));
    }

    public long Count => myData.Size / Unsafe.SizeOf<T>();

    public T this[int index]
    {
      get
      {
        var size = Unsafe.SizeOf<T>();
        using var viewLifetime = myLifetime.CreateNested();
        var view = myData.MapView(viewLifetime.Lifetime, (long)index * size, size);
        return ReadElement(new PointerReader(view.MappedPointer));
      }
    }

    protected abstract T ReadElement(IBlittableContentReader reader);

    private sealed class PointerReader : IBlittableContentReader
    {
      private IntPtr myPointer;

      public PointerReader(IntPtr pointer) => myPointer = pointer;

      public int ReadInt32()
      {
        var value = Marshal.ReadInt32(myPointer);
        myPointer += sizeof(int);
        return value;
      }
    }
  }
}
