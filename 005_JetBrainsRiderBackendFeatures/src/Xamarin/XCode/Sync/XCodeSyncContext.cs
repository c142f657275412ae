/*
 * Holds what the jobs of one sync share: the project and framework, its Apple info, the known
 * Objective-C types, the generator and output, and a table of user types keyed by CLI type name.
 * Jobs read that table through GetUserType and record each type they generate through SetUserType,
 * so a job that runs later in the same session sees types that an earlier one wrote.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.CodeGeneration;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>
  /// What the jobs of one sync work with: the project and framework that are mirrored, its Apple
  /// info, the known Objective-C types, the user types written so far and the code generator.
  /// </summary>
  public class XCodeSyncContext
  {
    /// <summary>
    /// Stored as given, not copied: SetUserType writes into the caller's dictionary, which
    /// therefore holds the entries after the sync.
    /// </summary>
    private readonly Dictionary<CliTypeName, NSObjectUserType> myUserTypes;

    public XCodeSyncContext([NotNull] IProject project, [NotNull] TargetFrameworkId targetFramework, [NotNull] AppleProjectInfo info,
      [NotNull] NSObjectTypeContainer typeContainer, [NotNull] Dictionary<CliTypeName, NSObjectUserType> userTypes,
      [NotNull] ISourceFileGenerator generator, [NotNull] XCodeOutput output)
    {
      Project = project;
      TargetFramework = targetFramework;
      Info = info;
      TypeContainer = typeContainer;
      myUserTypes = userTypes;
      Generator = generator;
      Output = output;
    }

    [NotNull] public IProject Project { get; }
    /// <summary>
    /// Asked of the project on each read; the session opens its transaction on this solution.
    /// </summary>
    [NotNull] public ISolution Solution => Project.GetSolution();
    [NotNull] public TargetFrameworkId TargetFramework { get; }
    [NotNull] public AppleProjectInfo Info { get; }
    [NotNull] public NSObjectTypeContainer TypeContainer { get; }
    [NotNull] public ISourceFileGenerator Generator { get; }
    [NotNull] public XCodeOutput Output { get; }

    /// <summary>
    /// Null when no type of that name was passed in or set.
    /// </summary>
    [CanBeNull] public NSObjectUserType GetUserType(CliTypeName cliType) => myUserTypes.TryGetValue(cliType, out var type) ? type : null;

    /// <summary>
    /// Keyed by the type's CLI name, so setting a type again replaces the earlier entry.
    /// </summary>
    public void SetUserType([NotNull] NSObjectUserType type) => myUserTypes[type.Type.CliType] = type;
  }
}
