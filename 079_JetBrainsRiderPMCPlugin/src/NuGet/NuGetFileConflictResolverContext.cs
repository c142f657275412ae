/*
 * Holds a resolver per async flow: Use installs one and returns a disposable that restores the
 * prior value, so nested scopes unwind in order; Current reads it.
 */
using System;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.ProjectModel.NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

public static class NuGetFileConflictResolverContext
{
    [CanBeNull] public static NuGetFileConflictResolver Current => Resolver.Value;

    [MustDisposeResource]
    public static IDisposable Use([NotNull] NuGetFileConflictResolver resolver)
    {
        var oldResolver = Resolver.Value;
        Resolver.Value = resolver;
        return Disposable.CreateAction(() => { Resolver.Value = oldResolver; });
    }

    /// <summary>
    /// AsyncLocal makes the value follow awaits into continuations.
    /// </summary>
    private static readonly AsyncLocal<NuGetFileConflictResolver> Resolver = new();
}
