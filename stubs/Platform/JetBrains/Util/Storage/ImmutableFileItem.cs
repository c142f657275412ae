// Stand-in for the vendor platform's ImmutableFileItem: a file's relative name and its content,
// read once.
using System;
using System.IO;

namespace JetBrains.Util.Storage
{
  public sealed class ImmutableFileItem
  {
    public ImmutableFileItem(RelativePath relativePath, byte[] content)
    {
      RelativePath = relativePath;
      Content = content;
    }

    public RelativePath RelativePath { get; }
    public byte[] Content { get; }

    public static ImmutableFileItem CreateFromDisk(FileSystemPath path) =>
      new ImmutableFileItem(RelativePath.Parse(path.Name), path.ReadAllBytes());

    public static ImmutableFileItem CreateFromStream(RelativePath relativePath, Action<Stream> write)
    {
      using var stream = new MemoryStream();
      write(stream);
      return new ImmutableFileItem(relativePath, stream.ToArray());
    }

    public override string ToString() => RelativePath.FullPath;
  }
}
