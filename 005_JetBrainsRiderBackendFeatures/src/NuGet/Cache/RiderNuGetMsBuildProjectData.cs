/*
 * Holds one MSBuild project's NuGet restore data: its package references, its package spec, a flag
 * for spec changes, a version store strategy, and a map of package ids to resolved versions.
 * Callers read the spec through a getter that returns a clone. PatchResolvedVersion uses the
 * resolved-version map to rewrite single package references.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.ProjectManagement;
using NuGet.ProjectModel;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.NuGet.Cache
{
    public class RiderNuGetMsBuildProjectData
    {
        private readonly List<BuildIntegratedPackageReference> myPackageReferences;

        private readonly PackageSpec myPackageSpec;

        public RiderNuGetMsBuildProjectData(List<BuildIntegratedPackageReference> packageReferences, PackageSpec packageSpec, bool hasChangesInPackageSpec, NuGetVersionStoreStrategy versionStoreStrategy, Dictionary<string, NuGetVersion> resolvedPackageVersions)
        {
            myPackageReferences = packageReferences;
            myPackageSpec = packageSpec;
            HasChangesInPackageSpec = hasChangesInPackageSpec;
            VersionStoreStrategy = versionStoreStrategy;
            ResolvedPackageVersions = resolvedPackageVersions;
        }

        [NotNull]
        public PackageSpec PackageSpec => myPackageSpec.Clone();

        [NotNull]
        public ICollection<BuildIntegratedPackageReference> PackageReferences => myPackageReferences;

        public bool HasChangesInPackageSpec { get; }

        public NuGetVersionStoreStrategy VersionStoreStrategy { get; }

        public Dictionary<string, NuGetVersion> ResolvedPackageVersions { get; }

        [CanBeNull]
        public PackageReference PatchResolvedVersion([CanBeNull] PackageReference reference)
        {
            if (reference == null)
                return null;
            // The id is matched using the dictionary's own key comparer; for example, Foo 1.0.0
            // with a map entry Foo→1.2.0 becomes a new reference for Foo 1.2.0 that keeps every
            // other field of the original.
            if (ResolvedPackageVersions.ContainsKey(reference.PackageIdentity.Id))
                return new PackageReference(new PackageIdentity(reference.PackageIdentity.Id, ResolvedPackageVersions[reference.PackageIdentity.Id]), reference.TargetFramework, reference.IsUserInstalled, reference.IsDevelopmentDependency, reference.RequireReinstallation, reference.AllowedVersions);
            // References with no entry in the map come back as the same instance.
            return reference;
        }
    }
}
