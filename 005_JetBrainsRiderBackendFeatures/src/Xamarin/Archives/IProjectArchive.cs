/*
 * Describes one produced project archive: its location, name, platform and extension, and its
 * optional icons. It also gives its source project id and guid, its solution name and path, and
 * its comment, version and creation date.
 */
using System;
using JetBrains.Annotations;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
  public interface IProjectArchive
  {
    [NotNull]
    FileSystemPath Root { get; }

    [NotNull]
    string Name { get; }

    [NotNull]
    string Platform { get; }

    [NotNull]
    string Extension { get; }

    [CanBeNull]
    IconId SmallPackageIcon { get; }

    [CanBeNull]
    IconId LargePackageIcon { get; }

    [NotNull]
    string ProjectId { get; }

    [NotNull]
    string SolutionName { get; }

    [NotNull]
    FileSystemPath SolutionPath { get; }

    [NotNull]
    string Comment { get; }

    [NotNull]
    string Version { get; }

    DateTime CreationDate { get; }
    
    Guid ProjectGuid { get; }
  }
}
