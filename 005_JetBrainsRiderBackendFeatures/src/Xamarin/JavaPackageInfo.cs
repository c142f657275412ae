/*
 * Immutable description of one Java package for an Android project: the framework it belongs to,
 * its identifier and the path of its archive file.
 */
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Xamarin;

public class JavaPackageInfo
{
  public JavaPackageInfo([NotNull] AndroidDotNetProjectFrameworkId frameworkId, [NotNull] string id, [NotNull] string archiveFilePath)
  {
    FrameworkId = frameworkId;
    Id = id;
    ArchiveFilePath = archiveFilePath;
  }

  [NotNull]
  public AndroidDotNetProjectFrameworkId FrameworkId { get; }

  [NotNull]
  public string Id { get; }

  [NotNull]
  public string ArchiveFilePath { get; }
}
