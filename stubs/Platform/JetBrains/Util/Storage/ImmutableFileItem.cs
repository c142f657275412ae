// Stand-in for the vendor platform's ImmutableFileItem: a file's relative name and its content,
// read once; written into a folder, it replaces a file of other content there (moving the old one
// aside) and leaves a file of the same content alone.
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

    public ImmutableFileItem(RelativePath relativePath, ImmutableByteStream content) : this(relativePath, content.ReadAllBytes())
    {
    }

    public RelativePath RelativePath { get; }
    public byte[] Content { get; }
    public ImmutableByteStream FileContent => ImmutableByteStream.FromByteArray(System.Collections.Immutable.ImmutableArray.Create(Content));

    public ImmutableFileItem WithRelativePath(RelativePath relativePath) => new ImmutableFileItem(relativePath, Content);

    public ImmutableFileItem WithRelativePath(string relativePath) => WithRelativePath(RelativePath.Parse(relativePath));

    /// <summary>
    /// Writes the file under its relative path into the folder where a file there has other content
    /// (or none); the file it replaces is kept beside it with ".bak" added to its name.
    /// </summary>
    public void WriteToDirectoryIfDirtyWithMoveAside(FileSystemPath directory, ILogger logger = null)
    {
      var target = directory.Combine(RelativePath.FullPath);
      if (File.Exists(target.FullPath))
      {
        if (File.ReadAllBytes(target.FullPath).AsSpan().SequenceEqual(Content)) return;
        File.Move(target.FullPath, target.FullPath + ".bak", true);
      }
      Directory.CreateDirectory(Path.GetDirectoryName(target.FullPath)!);
      File.WriteAllBytes(target.FullPath, Content);
      logger?.Info($"Written {target}");
    }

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
