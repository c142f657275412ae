// Stand-in for the vendor platform's PerformanceThresholdSettingsAccessor: the entries of the
// performance thresholds' settings.
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.PerformanceThreshold.Settings
{
  public static class PerformanceThresholdSettingsAccessor
  {
    public static readonly Expression<Func<PerformanceThresholdSettings, IIndexedEntry<string, int>>> BuildPsiFileSizeThreshold = key => key.BuildPsiFileSizeThreshold;
  }
}
