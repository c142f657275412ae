/*
 * Runs the install-package cmdlet for one project. ProcessRecordCoreAsync first resolves feeds,
 * the target project and prerelease permission, then sorts the Id argument into one of three
 * kinds: a plain package id, a packages.config file, or a .nupkg path or URL. A plain id with no
 * version goes to the operation service, which picks the version. The other cases build explicit
 * PackageIdentity values and install or preview them one at a time. All of these steps read and
 * write the shared processing Context, so they must run in the order ProcessRecordCoreAsync calls
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.Rider.PMC.Plugin.Model;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Rider.PMC.Plugin.Protocol;
using NuGet.Common;
using NuGet.Configuration;
using NuGet.ContentModel;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Packaging.Signing;
using NuGet.PackageManagement;
using NuGet.Protocol.Core.Types;
using NuGet.ProjectManagement;
using NuGet.ProjectManagement.Projects;
using NuGet.Resolver;
using NuGet.Versioning;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors
{
    /// <summary>
    /// Created on demand, once per solution, and usable from any thread. Per-call state lives in
    /// the ambient Context, not in fields.
    /// </summary>
    [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
    public class InstallPackageProcessor : RdCmdletProcessor<InstallPackageProcessingContext>
    {
        private readonly NuGetCmdletService myNuGetCmdletService;
        private readonly PMCNuGetSolutionManager myNuGetSolutionManager;
        private readonly CmdletNuGetOperationService myNuGetOperationService;
        private readonly NuGetHttpHelper myNuGetHttpHelper;

        public InstallPackageProcessor(NuGetCmdletService nuGetCmdletService, 
            PMCNuGetSolutionManager nuGetSolutionManager, 
            CmdletNuGetOperationService nuGetOperationService,
            NuGetHttpHelper nuGetHttpHelper)
        {
            myNuGetCmdletService = nuGetCmdletService;
            myNuGetSolutionManager = nuGetSolutionManager;
            myNuGetOperationService = nuGetOperationService;
            myNuGetHttpHelper = nuGetHttpHelper;
        }

        protected override async Task ProcessRecordCoreAsync()
        {
            myNuGetCmdletService.CheckSolutionState();
            
            // Feeds from the -Source argument. HandleInputId may replace them later when the Id is
            // a .nupkg path.
            Context.Feeds = await myNuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(Context.InputData.Source, Context.SelectedItemProvider, Session, Lifetime);
            
            Context.Project = await myNuGetCmdletService.GetSelectedProjectAsync(Context.InputData.ProjectName, Context.Operations, Context.SelectedItemProvider, Context.Lifetime);
            Context.AllowPrerelease = Context.InputData.IncludePrerelease;

            // HandleInputId must run before WarnIfParametersAreNotSupported and the branch below,
            // because it sets the ReadFrom* flags they read. HandleInputVersion raises
            // AllowPrerelease before the args object copies it.
            await HandleInputId();
            HandleInputVersion();
            WarnIfParametersAreNotSupported();
            
            var args = new CmdletNuGetOperationArgs()
            {
                AllowPrerelease = Context.AllowPrerelease,
                DependencyBehavior = Context.InputData.IgnoreDependencies ? DependencyBehavior.Ignore : Context.InputData.DependencyVersion.FromRd(),
                PrimaryFeeds = Context.Feeds,
                FileConflictAction = Context.InputData.FileConflictAction.FromRd()
            };
            
            // The operation service resolves the version only when no source gives one. Example:
            // "Install-Package Serilog" lands here, while "Install-Package Serilog -Version 2.0.0"
            // takes the explicit-identity path.
            if (!Context.ReadFromPackagesConfig && !Context.ReadFromDirectPackagePath && Context.SelectedVersion == null)
            {
                await InstallPackageByIdAsync(args);                
            }
            else
            {
                var packagesToInstall = await GetPackagesToInstall();
                // Null means the file could not be parsed or the .nupkg name gave no identity; the
                // error was already reported.
                if (packagesToInstall == null)
                {
                    Session.WriteMessage(RdMessageLevel.Info, "Could not determine packages to be installed.");
                    return;
                }
                
                await InstallPackagesAsync(packagesToInstall, args);                
            }
        }

        private async Task InstallPackageByIdAsync(CmdletNuGetOperationArgs args)
        {
            // With -WhatIf, the planned project actions are printed and nothing is installed.
            try
            {
                if (Context.InputData.WhatIf)
                {
                    var actions = await myNuGetOperationService.PreviewInstallPackageAsync(
                        Context.Project,
                        Context.InputData.Id,
                        args
                    );
                    
                    Session.WriteNuGetProjectActions(actions.ToArray());
                    return;
                }
                
                await myNuGetOperationService.InstallPackageAsync(Context.Project, Context.InputData.Id, args);
            }
            catch (InvalidOperationException e) when (e.InnerException is PackageAlreadyInstalledException)
            {
                Session.WriteMessage(RdMessageLevel.Info, e.Message);
            }
            catch (FatalProtocolException e)
            {
                Session.WriteMessage(RdMessageLevel.Debug, e.DisplayMessage());
                var errorMessage = $"Unable to find package '{Context.InputData.Id}' at source '{Context.InputData.Source}'.";
                Session.WriteMessage(RdMessageLevel.Error, errorMessage);
            }
            catch (SignatureException se)
            {
                Session.HandleSignatureException(se);
            }
            catch (Exception e)
            {
                Session.WriteMessage(RdMessageLevel.Error, e.DisplayMessage());
            }
        }
        
        private async Task InstallPackagesAsync(IEnumerable<PackageIdentity> packagesToInstall, CmdletNuGetOperationArgs args)
        {
            // The try wraps the whole loop, so the first failing package stops the installation of
            // those after it.
            try
            {
                foreach (var packageIdentity in packagesToInstall)
                {
                    if (Context.InputData.WhatIf)
                    {
                        var actions = await myNuGetOperationService.PreviewInstallPackageAsync(Context.Project, packageIdentity, args);
                        Session.WriteNuGetProjectActions(actions.ToArray());
                    }
                    else
                    {
                        await myNuGetOperationService.InstallPackageAsync(Context.Project, packageIdentity, args);
                    }
                }
            }
            catch (InvalidOperationException e) when (e.InnerException is PackageAlreadyInstalledException)
            {
                Session.WriteMessage(RdMessageLevel.Info, e.Message);
            }
            catch (SignatureException se)
            {
                Session.HandleSignatureException(se);
            }
            catch (Exception e)
            {
                Session.WriteMessage(RdMessageLevel.Error, e.DisplayMessage());
            }
        }
        
        [ItemCanBeNull]
        private async Task<IEnumerable<PackageIdentity>> GetPackagesToInstall()
        {
            IEnumerable<PackageIdentity> packagesToInstall = null;
            
            // The flags set by HandleInputId choose the source, with packages.config checked
            // first. The last case pairs the given id with the parsed -Version.
            if (Context.ReadFromPackagesConfig)
            {
                packagesToInstall = await CreatePackageIdentitiesFromPackagesConfig();
            }
            else if (Context.ReadFromDirectPackagePath)
            {
                var nupkgPackageIdentity = await CreatePackageIdentityFromNupkgPath();
                if (nupkgPackageIdentity != null)
                    packagesToInstall = new[] { nupkgPackageIdentity };
            }
            else
            {
                packagesToInstall = new[] { new PackageIdentity(Context.InputData.Id, Context.SelectedVersion) };
            }
            
            return packagesToInstall;
        }
        
        [ItemCanBeNull]
        private async Task<PackageIdentity> CreatePackageIdentityFromNupkgPath()
        {
            PackageIdentity identity = null;

            try
            {
                // For a URL, the identity comes from the last URL segment, and the file is
                // downloaded into the first feed. HandleInputId pointed that feed at NuGet's temp
                // folder, so the install can then resolve the package from there.
                if (Context.IsDirectPackagePathHttp)
                {
                    identity = ParsePackageIdentityFromNupkgPath(Context.InputData.Id, "/");
                    if (identity == null)
                        return null;
                    var globalSource = Context.Feeds.First().Url;
                    Directory.CreateDirectory(globalSource);
                    var targetFilePath = Path.Combine(globalSource, $"{identity}{PackagingCoreConstants.NupkgExtension}");
                    await myNuGetHttpHelper.DownloadPackageFromHttpSource(Context.InputData.Id, targetFilePath);
                }
                else
                {
                    // For a local file, the feed is the file's own folder, so only the name is
                    // parsed.
                    identity = ParsePackageIdentityFromNupkgPath(Path.GetFileName(Context.InputData.Id), @"\");
                }
                
            }
            catch (Exception e)
            {
                Session.WriteMessage(RdMessageLevel.Error, "Failed to parse package identities from file " + Context.InputData.Id + " with exception: " + e.Message);
            }
            
            return identity;
        }

        [CanBeNull]
        private PackageIdentity ParsePackageIdentityFromNupkgPath(string path, string divider)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
                
            var lastPath = path.Split(new[] { divider }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
            if (lastPath == null)
            {
                return null;
            }

            // Example: "Newtonsoft.Json.13.0.1.nupkg" becomes "Newtonsoft.Json.13.0.1" here, then
            // the parts Newtonsoft, Json, 13, 0 and 1.
            lastPath = lastPath.Replace(PackagingCoreConstants.NupkgExtension, "");
            var parts = lastPath.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                
            var idBuilder = new StringBuilder();
            var versionBuilder = new StringBuilder();
            foreach (var part in parts)
            {
                // A numeric first segment still goes to the id, since the id is empty at that
                // point. Once the version has started, a non-numeric part such as "0-beta" falls
                // through and is appended to the version.
                if (!int.TryParse(part, out _) || string.IsNullOrEmpty(idBuilder.ToString()))
                {
                    if (string.IsNullOrEmpty(versionBuilder.ToString()))
                    {
                        idBuilder.Append(part);
                        idBuilder.Append('.');
                        continue;
                    }
                }

                versionBuilder.Append(part);
                versionBuilder.Append('.');
            }

            // The trailing dots left by the builders are trimmed, which gives "13.0.1" and
            // "Newtonsoft.Json" in the example above.
            var versionString = versionBuilder.ToString().TrimEnd('.');
            var id = idBuilder.ToString().TrimEnd('.');
            var version = VersionUtility.ParseNuGetVersion(versionString);
            // A prerelease version in the file name turns on prerelease resolution for the
            // install.
            if (version.IsPrerelease)
            {
                Context.AllowPrerelease = true;
            }
                
            return new PackageIdentity(id, version);
        }
        
        [ItemCanBeNull]
        private async Task<IEnumerable<PackageIdentity>> CreatePackageIdentitiesFromPackagesConfig()
        {
            PackageIdentity[] identities = null;

            try
            {
                // An HTTP source is read through the helper. A local path is first made absolute
                // for the session, then loaded as XML.
                var packagesConfigReader = UriHelper.IsHttpSource(Context.InputData.Id)
                    ? await myNuGetHttpHelper.GetConfigReaderFromHttpSource(Context.InputData.Id)
                    : new PackagesConfigReader(global::NuGet.XmlUtility.LoadSafe(await Session.GetAbsolutePathAsync(Lifetime, Context.InputData.Id)));
                var packageReferences = packagesConfigReader.GetPackages();
                identities = packageReferences.Select(v => v.PackageIdentity).ToArray();
                // A single prerelease entry in the file enables prerelease for the whole install.
                if (identities.FirstOrDefault(i => i.Version.IsPrerelease) != null)
                {
                    Context.AllowPrerelease = true;
                }
            }
            catch (XmlException e)
            {
                Session.WriteMessage(RdMessageLevel.Error, "Failed to parse package identities from file " + Context.InputData.Id + " with exception: " + e.Message);
            }

            return identities;
        }
        
        private async Task HandleInputId()
        {
            if (string.IsNullOrEmpty(Context.InputData.Id))
            {
                return;
            }

            // The suffix check ignores case. An Id that ends in neither suffix is treated as a
            // plain package id.
            if (Context.InputData.Id.EndsWith(NuGetConstants.PackageReferenceFile, StringComparison.OrdinalIgnoreCase))
            {
                Context.ReadFromPackagesConfig = true;
            }
            else if (Context.InputData.Id.EndsWith(PackagingCoreConstants.NupkgExtension, StringComparison.OrdinalIgnoreCase))
            {
                Context.ReadFromDirectPackagePath = true;
                string globalSource;
                
                if (UriHelper.IsHttpSource(Context.InputData.Id))
                {
                    Context.IsDirectPackagePathHttp = true;
                    // A remote .nupkg is downloaded later into NuGet's temp folder, so that folder
                    // becomes the feed now.
                    globalSource = NuGetEnvironment.GetFolderPath(NuGetFolderPath.Temp);
                }
                else
                {
                    globalSource = Path.GetDirectoryName(await Session.GetAbsolutePathAsync(Lifetime, Context.InputData.Id));
                }
                
                // This replaces the feeds resolved from -Source, so only the .nupkg's folder
                // serves as the source.
                Context.Feeds = await myNuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(globalSource, Context.SelectedItemProvider, Session, Lifetime);
            }
        }
        
        private void HandleInputVersion()
        {
            if (string.IsNullOrEmpty(Context.InputData.Version)) 
            {
                return;
            }

            Context.SelectedVersion = VersionUtility.ParseNuGetVersion(Context.InputData.Version);
            // The |= keeps prerelease on if -IncludePrerelease already set it. A prerelease
            // -Version turns it on even without that switch.
            Context.AllowPrerelease |= Context.SelectedVersion.IsPrerelease;
        }

        private void WarnIfParametersAreNotSupported()
        {
            // The warning applies only when a source was given explicitly, or implied by a .nupkg
            // path.
            if (string.IsNullOrEmpty(Context.InputData.Source) && !Context.ReadFromDirectPackagePath)
            {
                return;
            }
            
            // For build-integrated projects the warning says the configured sources are used
            // instead of the given one.
            if (Context.Project is BuildIntegratedNuGetProject)
            {
                var projectName = myNuGetSolutionManager.GetUniqueNameOrName(Context.Project);
                var warn =
                    $"The '{nameof(Context.InputData.Source)}' parameter is not respected for the transitive package management based project(s) {projectName}. " +
                    "The enabled sources in your NuGet configuration will be used.";
                Session.WriteMessage(RdMessageLevel.Warning, warn);                
            }
        }
    }
}
