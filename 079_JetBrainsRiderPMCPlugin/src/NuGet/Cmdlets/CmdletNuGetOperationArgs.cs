/*
 * Carries one cmdlet call's NuGet resolution and feed options into CmdletNuGetOperationService,
 * whose CreateContexts turns them into a resolution context and a feed context.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel.NuGet.Configs;
using NuGet.PackageManagement;
using NuGet.ProjectManagement;
using NuGet.Resolver;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets;

public class CmdletNuGetOperationArgs
{
    public bool AllowPrerelease { get; init; }

    public DependencyBehavior? DependencyBehavior { get; init; }

    public bool IncludeUnlisted { get; init; }

    public VersionConstraints VersionConstraints { get; init; }

    /// <summary>
    /// When null, the service uses every enabled feed of the effective NuGet config instead.
    /// </summary>
    [CanBeNull]
    public NuGetFeed[] PrimaryFeeds { get; init; }

    [CanBeNull]
    public NuGetFeed[] SecondaryFeeds { get; init; }

    public FileConflictAction? FileConflictAction { get; init; }
}
