/*
 * Set of strings that can be enumerated and filled through SetValues from a sequence.
 */
using System.Collections.Generic;
using JetBrains.Application.Settings;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions;

public interface IStringSetStore
{
  IEnumerable<string> EnumerateIndexes();
  void SetValues(IEnumerable<string> items);
}
