/*
 * Enumerates the available project archives; both the sequence and each item are declared
 * non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
  public interface IProjectArchiveLoader
  {
    [NotNull, ItemNotNull]
    IEnumerable<IProjectArchive> LoadArchives();
  }
}
