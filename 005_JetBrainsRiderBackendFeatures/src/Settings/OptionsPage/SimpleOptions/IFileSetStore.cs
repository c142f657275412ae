using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Settings;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions;

/// <summary>
/// Store storing a set of files with all the pith relative to provided root
/// </summary>
public interface IFileSetStore
{
  /// <summary>
  /// Never returns null.
  /// </summary>
  [NotNull]
  IEnumerable<string> EnumerateIndexes();
  void Add([NotNull] string index);
  void Remove([NotNull] string index);
}
