/*
 * Decides whether a solution should be previewed as XAML by looking for signs of the listed SDKs.
 * It checks loose .noesis files, projects by name and referenced assemblies. Any single match is
 * enough.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Preview.Noesis;

public static class NoesisResolveUtil
{
  /// <summary>
  /// Matched both as a project name and as an assembly name.
  /// </summary>
  public const string NOESIS_SDK_UNITY = "Noesis.NoesisGUI";
  /// <summary>
  /// Matched only as a project name, never against assembly references.
  /// </summary>
  public const string NOESIS_SDK_UE = "NoesisGUI";
  public const string NOESIS_SDK_MANAGED_NUGET = "Noesis.GUI";
  /// <summary>
  /// Like NOESIS_SDK_MANAGED_NUGET, checked only against referenced assembly names, ignoring case.
  /// </summary>
  public const string NOESIS_EXTENSIONS = "Noesis.GUI.Extensions";

  public static PreviewPlatformKind PreviewPlatformKindBySolution([NotNull] ISolution solution)
  {
    // 1. Check if .noesis file exists in solution directory
    var noesisSolution = solution.SolutionFile == null && solution.SolutionDirectory.GetChildFiles("*.noesis").Any();


    // 2. Check if Noesis.GUI project exists in solution
    var guiProject = solution.GetProjectsByName(NOESIS_SDK_UNITY).Any();

    var guiUnrealProject = solution.GetProjectsByName(NOESIS_SDK_UE).Any();

    // 3. Check if Noesis.GUI dependency exists in solution
    var assemblyReferences = solution.GetAllAssemblies()
      .Any(a => string.Equals(a.AssemblyName.Name, NOESIS_SDK_MANAGED_NUGET, StringComparison.OrdinalIgnoreCase)
                || string.Equals(a.AssemblyName.Name, NOESIS_SDK_UNITY, StringComparison.OrdinalIgnoreCase)
                || string.Equals(a.AssemblyName.Name, NOESIS_EXTENSIONS, StringComparison.OrdinalIgnoreCase));

    // The checks are ORed. For example, a folder opened without a solution file but containing
    // a.noesis yields Xaml even with no matching projects.
    if (noesisSolution || guiProject || guiUnrealProject || assemblyReferences)
      return PreviewPlatformKind.Xaml;

    return PreviewPlatformKind.Unknown;
  }
}
