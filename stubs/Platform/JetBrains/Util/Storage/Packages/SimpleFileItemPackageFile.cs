// Stand-in for the vendor platform's SimpleFileItemPackageFile: a file of the build, under its
// relative path, as a file of a package that NuGet's package builder writes.
using System;
using System.IO;
using System.Runtime.Versioning;
using NuGet.Frameworks;
using NuGet.Packaging;

namespace JetBrains.Util.Storage.Packages
{
  public sealed class SimpleFileItemPackageFile : IPackageFile
  {
    private readonly ImmutableFileItem myFile;

    public SimpleFileItemPackageFile(ImmutableFileItem file) => myFile = file;

    public string Path => myFile.RelativePath.FullPath;
    public string EffectivePath => Path;
    public FrameworkName TargetFramework => null;
    public NuGetFramework NuGetFramework => null;
    public DateTimeOffset LastWriteTime => DateTimeOffset.UtcNow;

    public Stream GetStream() => new MemoryStream(myFile.Content, false);
  }
}
