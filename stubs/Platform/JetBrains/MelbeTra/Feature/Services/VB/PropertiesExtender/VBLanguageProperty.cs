// Stand-in for the vendor platform's VBLanguageProperty: the Visual Basic language level that a
// project's inspections settings choose, kept for the project's file while the backend runs (the
// stand-in has no settings layer of a project).
using System.Collections.Concurrent;
using JetBrains.MelbeTra.Psi.VB.Impl;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.VB.PropertiesExtender
{
  public static class VBLanguageProperty
  {
    private static readonly ConcurrentDictionary<VirtualFileSystemPath, MelbeTraSettingsVBLanguageLevel> ourLevels = new();

    public static MelbeTraSettingsVBLanguageLevel GetVBLanguageProperty(IProject project) =>
      ourLevels.TryGetValue(project.ProjectFileLocation, out var level) ? level : MelbeTraSettingsVBLanguageLevel.Default;

    public static void SetVBLanguageProperty(IProject project, MelbeTraSettingsVBLanguageLevel level) => ourLevels[project.ProjectFileLocation] = level;
  }
}
