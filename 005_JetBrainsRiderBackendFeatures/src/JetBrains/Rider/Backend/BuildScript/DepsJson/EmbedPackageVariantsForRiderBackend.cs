using System;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Metadata.AssemblyAttributeData;
using JetBrains.Application.BuildScript.Application.Metadata.Dependencies;
using JetBrains.Application.BuildScript.Application.Packaging;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Generator;
using JetBrains.Application.BuildScript.NuGetHelpers;
using JetBrains.Application.BuildScript.References;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.BuildScript.Storage;
using JetBrains.Application.BuildScript.Strategy;
using JetBrains.Application.Parts;
using JetBrains.Build;
using JetBrains.Build.Artifacts;
using JetBrains.Build.ExternalFiles;
using JetBrains.Build.Mutable;
using JetBrains.Build.Running;
using JetBrains.Lifetimes;
using JetBrains.Platform.VisualStudioServices;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.Util.Storage.Packages;
using NuGet.Frameworks;

namespace JetBrains.Rider.Backend.BuildScript.DepsJson
{
    /// <summary>
    /// This one allows us to embed multiple variants into Backend to make H64 functional. 
    /// </summary>
    public class EmbedPackageVariantsForRiderBackend
    {
        /// <summary>
        /// Pinned identities in the form "Id.Version", parsed once; adding a variant here makes it
        /// downloaded, signed and emitted by the step below.
        /// </summary>
        public static readonly ImmutableArray<JetPackageIdentity> PackageVariantsForRiderBackend = 
            new[]
            {
                "System.Management.8.0.0",
            }.Select(JetPackageIdentity.Parse).ToImmutableArray();

        [BuildStep]
        public static async Task<(SubplatformFileForPackagingFast[] NativePeFilesWithSpecialSigningNeeds, FileFromPackageVariantsForRiderBackend[] AddedFiles)> Run(AllAssembliesOnEverything allass, Lifetime lifetime, [NotNull] IJetNugetPackageManager nugetter, [NotNull] IBuildTaskHost tasker, ILogger logger)
        {
            // The step only does work when the subplatform owning this class is built from
            // sources; otherwise it yields two empty arrays and downloads nothing.
            var subplatform = allass.FindSubplatformByClass<EmbedPackageVariantsForRiderBackend>() as SubplatformOnSources;
            if (subplatform == null)
                return (Array.Empty<SubplatformFileForPackagingFast>(), Array.Empty<FileFromPackageVariantsForRiderBackend>());

            // Downloads or restores every pinned package in one call, reporting progress under
            // this title; the result order follows the list above.
            var packages = await nugetter.GetPackagesWithProgressAsync(lifetime, PackageVariantsForRiderBackend, "Embed Package Variants For Rider.Backend", tasker, logger);

            // Entries are filtered for compatibility with net6.0, so a later target framework in
            // the package is never picked; the newest compatible one wins.
            var tfxNet60 = JetNugetTargetFramework.Custom(new FrameworkName (FrameworkConstants.CommonFrameworks.Net60.Framework, FrameworkConstants.CommonFrameworks.Net60.Version));

            // FileFromNugetPackageEx.GetFiles() here is useless because it searches for fixed paths like "obj" and "runtimes" etc.
            // all of Nuget files can be extracted just if they are claimed as contents and have relative paths
            // NOTE: netstandard support is tricky in this case, because only some types are at the pinned version,
            // other types are forwarded from a newer version from another package, and this drags also other assemblies.
            // If this is the case, then explicitly pick enough dlls to make the redirecty chain settle at the pinned version.
            var files = 
                packages.SelectMany(nupkg => nupkg.GetEntries(null, JetNugetFilterFlags.TargetFrameworksCompatibleForAssemblyReferences, tfxNet60)
                    .Select(ne => FileFromNugetPackage<IHaveJetNugetPackage>.CreateFromNuget(nupkg, ref ne)
                        .WithAnotherPath(_ => NugetApplicationPackageConvention.Const.Folder.PackagesFolder / nupkg.Identity.Id / nupkg.Identity.Version.ToString() / ne.Paths.PartPath)))
                    .ToArray();

            // Each downloaded file is registered under the subplatform's name with the
            // native-PE-with-special-signing role, so every file of the package goes through that
            // signing path, including managed ones.
            var nativePeFilesWithSpecialSigningNeeds = files.Select(file => new SubplatformFileForPackagingFast(subplatform.Name, file.FileBody, PackageFileRole.NativePeFileWithSpecialSigningNeeds)).ToArray();

            // Both arrays are built from the same files array, so they have equal length and
            // index-aligned entries.
            return (
                nativePeFilesWithSpecialSigningNeeds,
                files.Select(file => new FileFromPackageVariantsForRiderBackend(file)).ToArray()
            );
        }

        /// <summary>
        /// Each record wraps one file taken from a package, with its path already rewritten under
        /// the packages folder as Id/Version/relative path.
        /// </summary>
        [BuildArtifact(Cardinality.ExactlyOne)]
        public record FileFromPackageVariantsForRiderBackend([NotNull] FileFromNugetPackage<IHaveJetNugetPackage> FileFromNugetPackage);
    }
}
