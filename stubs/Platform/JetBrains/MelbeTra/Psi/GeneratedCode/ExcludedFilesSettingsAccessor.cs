// Stand-in for the vendor platform's ExcludedFilesSettingsAccessor: the entries of ExcludedFilesSettingsKey.
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.GeneratedCode
{
  public static class ExcludedFilesSettingsAccessor
  {
    public static readonly Expression<Func<ExcludedFilesSettingsKey, IIndexedEntry<string, string>>> GeneratedFilesAndFolders = key => key.GeneratedFilesAndFolders;
  }
}
