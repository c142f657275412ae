/*
 * Describes one Apple-platform project for the Xamarin features, with platform-specific details
 * supplied by subclasses. The base class holds the project and an optional target framework and
 * offers the name, resource folder prefix and Info.plist access. The bundle identifier comes from
 * the plist's CFBundleIdentifier, or otherwise from the ApplicationId project property. Subclasses
 * add the framework list, SDK root name and storyboard tag mapping.
 */
#nullable enable

using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.Parts;
using JetBrains.Application.Progress;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Daemon.UsageChecking;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Naming.Settings;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac;

public abstract class AppleProjectInfo
{
  [NotNull] protected readonly IProject Project;
  [CanBeNull] protected readonly TargetFrameworkId TargetFrameworkId;
  
  public string Name => Project.Name;
  
  public virtual string ResourcePrefix => "Resources";

  public abstract IReadOnlyCollection<string> KnownFrameworks { get; }
  
  public abstract string SDKRoot { get; }
  
  [CanBeNull]
  public virtual PFileDocument? GetInfoPlistDocument()
  {
    // FindInfoPList gives an empty path, not null, when the project has no Info.plist. The check
    // here makes that case return null instead of reading a file.
    VirtualFileSystemPath location = Project.FindInfoPList();
    if (location.IsNullOrEmpty())
      return null;
    return PFileDocument.ReadFile(location);
  }

  [CanBeNull]
  public string? GetBundleIdentifier() 
  {
    // The plist value wins. ApplicationId is read only when there is no plist or it lacks the key.
    var value = GetInfoPlistDocument()?.GetString("CFBundleIdentifier");
    if (value is not null)
      return value;

    // With a target framework, the property is read for that framework alone. Without one, the
    // single value requested across the project is used.
    if (TargetFrameworkId != null)
      return Project.GetRequestedProjectProperty(TargetFrameworkId, "ApplicationId");
    return Project.GetUniqueRequestedProjectProperty("ApplicationId");
  }
  
  [CanBeNull]
  public abstract string? GetTypeFromStoryboardTagName([NotNull] string tagName);

  protected AppleProjectInfo([NotNull] IProject project, [CanBeNull] TargetFrameworkId targetFrameworkId)
  {
    Project = project;
    TargetFrameworkId = targetFrameworkId;
  }
}
