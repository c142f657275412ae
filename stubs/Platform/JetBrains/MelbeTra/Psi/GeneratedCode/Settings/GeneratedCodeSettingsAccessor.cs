// Stand-in for the vendor platform's GeneratedCodeSettingsAccessor: the entries of GeneratedCodeSettingsKey.
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.GeneratedCode.Settings
{
  public static class GeneratedCodeSettingsAccessor
  {
    public static readonly Expression<Func<GeneratedCodeSettingsKey, IIndexedEntry<string, string>>> GeneratedFileMasks = key => key.GeneratedFileMasks;
    public static readonly Expression<Func<GeneratedCodeSettingsKey, IIndexedEntry<string, string>>> GeneratedCodeRegions = key => key.GeneratedCodeRegions;
  }
}
