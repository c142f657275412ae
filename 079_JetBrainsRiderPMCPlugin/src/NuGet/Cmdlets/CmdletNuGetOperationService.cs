/*
 * Runs Package Manager Console cmdlet requests to preview, install, update and uninstall NuGet
 * packages and to generate binding redirects, within the current cmdlet processing context. Each
 * public method builds a resolution context and a feed context from the cmdlet arguments, then
 * hands a lambda to one of two ExecuteNuGetOperationAsync overloads. Preview calls run against a
 * NuGetPackageManager built fresh for each call, and the other calls run against the lazily
 * resolved NuGetOperator. Both overloads scope logging, the file conflict resolver and any
 * subscriptions to a nested lifetime that they terminate when the operation ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.ProjectManagement;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet.Runtime;
using JetBrains.Rider.Backend.Features.NuGet.Operations;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.Protocol;
using NuGet;
using NuGet.Resolver;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class CmdletNuGetOperationService

{
	private readonly NuGetOperationContext nuGetOperationContext;

	/// <summary>
	/// Resolved only when an operator-based call reads .Value, so the operator is not created until
	/// a changing operation actually runs.
	/// </summary>
	private readonly ILazy<NuGetOperator> nuGetOperator;

	private readonly NuGetHost nuGetHost;

	private readonly NuGetConfigManager nuGetConfigManager;

	private readonly NuGetOptionsProvider nuGetOptionsProvider;

	/// <summary>
	/// Maps the project objects that cmdlets pass in to the real projects the operator needs, and
	/// supplies display names for them.
	/// </summary>
	private readonly PMCNuGetSolutionManager nuGetSolutionManager;

	private readonly RiderNuGetGenerateBindingRedirectsOperation generateBindingRedirectsOperation;

	public CmdletNuGetOperationService(
		NuGetOperationContext nuGetOperationContext,
		ILazy<NuGetOperator> nuGetOperator,
		NuGetHost nuGetHost,
		NuGetConfigManager nuGetConfigManager,
		NuGetOptionsProvider nuGetOptionsProvider,
		PMCNuGetSolutionManager nuGetSolutionManager,
		RiderNuGetGenerateBindingRedirectsOperation generateBindingRedirectsOperation) {
		this.nuGetOperationContext = nuGetOperationContext;
		this.nuGetOperator = nuGetOperator;
		this.nuGetHost = nuGetHost;
		this.nuGetConfigManager = nuGetConfigManager;
		this.nuGetOptionsProvider = nuGetOptionsProvider;
		this.nuGetSolutionManager = nuGetSolutionManager;
		this.generateBindingRedirectsOperation = generateBindingRedirectsOperation;
	}

	/// <summary>
	/// Every read builds a new manager from the effective config at that moment, so previews see
	/// the current feeds and settings; the patched compatibility instance replaces the default
	/// installation check.
	/// </summary>
	private NuGetPackageManager PackageManager => new NuGetPackageManager(
		nuGetOperationContext.ConfigManager.EffectiveConfig.Value.Valid.RepositoryProvider,
		nuGetOperationContext.ConfigManager.EffectiveConfig.Value.Valid.NativeSettings,
		nuGetOperationContext.SolutionManager,
		nuGetOperationContext.DeleteOnRestartManager) {
		InstallationCompatibility = NuGetPatchedInstallationCompatibility.Instance,
	};

	/// <summary>
	/// Previews only return the planned actions without applying them; the lambda forwards the
	/// nested lifetime so the manager can observe cancellation of the cmdlet.
	/// </summary>
	public async Task<IEnumerable<NuGetProjectAction>> PreviewInstallPackageAsync(NuGetProject project,
		string packageId, CmdletNuGetOperationArgs args) {
		var (resolutionContext, feedContext) = CreateContexts(args);

		return await ExecuteNuGetOperationAsync(
			(manager, lifetime) =>
				manager.PreviewInstallPackageAsync(project, packageId, resolutionContext,
					nuGetOperationContext.ProjectContext,
					feedContext.PrimaryFeeds, feedContext.SecondaryFeeds, lifetime),
			args.FileConflictAction, true);
	}

	public async Task<IEnumerable<NuGetProjectAction>> PreviewInstallPackageAsync(NuGetProject project,
		PackageIdentity package, CmdletNuGetOperationArgs args) {
		var (resolutionContext, feedContext) = CreateContexts(args);

		return await ExecuteNuGetOperationAsync(
			(manager, lifetime) =>
				manager.PreviewInstallPackageAsync(project, package, resolutionContext,
					nuGetOperationContext.ProjectContext,
					feedContext.PrimaryFeeds, feedContext.SecondaryFeeds, lifetime),
			args.FileConflictAction, true);
	}

	/// <summary>
	/// Uninstall needs no feeds or resolution settings, so no contexts are built and no conflict
	/// action is given.
	/// </summary>
	public async Task<IEnumerable<NuGetProjectAction>> PreviewUninstallPackageAsync(NuGetProject project,
		string packageId,
		UninstallationContext uninstallationContext) {
		return await ExecuteNuGetOperationAsync(
			(manager, lifetime) => manager.PreviewUninstallPackageAsync(project, packageId, uninstallationContext,
				nuGetOperationContext.ProjectContext, lifetime),
			null);
	}

	public async Task<IEnumerable<NuGetProjectAction>> PreviewUpdatePackagesAsync(
		IEnumerable<NuGetProject> projects, CmdletNuGetOperationArgs args) {
		var (resolutionContext, feedContext) = CreateContexts(args);

		return await ExecuteNuGetOperationAsync(
			(manager, lifetime) => manager.PreviewUpdatePackagesAsync(projects, resolutionContext,
				nuGetOperationContext.ProjectContext,
				feedContext.PrimaryFeeds, feedContext.SecondaryFeeds, lifetime),
			args.FileConflictAction, true);
	}

	public async Task<IEnumerable<NuGetProjectAction>> PreviewUpdatePackagesAsync(string packageId,
		IEnumerable<NuGetProject> projects, CmdletNuGetOperationArgs args) {
		var (resolutionContext, feedContext) = CreateContexts(args);

		return await ExecuteNuGetOperationAsync(
			(manager, lifetime) => manager.PreviewUpdatePackagesAsync(packageId, projects, resolutionContext,
				nuGetOperationContext.ProjectContext,
				feedContext.PrimaryFeeds, feedContext.SecondaryFeeds, lifetime),
			args.FileConflictAction, true);
	}

	public async Task<IEnumerable<NuGetProjectAction>> PreviewUpdatePackagesAsync(PackageIdentity package,
		IEnumerable<NuGetProject> projects, CmdletNuGetOperationArgs args) {
		var (resolutionContext, feedContext) = CreateContexts(args);

		return await ExecuteNuGetOperationAsync(
			(manager, lifetime) => manager.PreviewUpdatePackagesAsync(package, projects, resolutionContext,
				nuGetOperationContext.ProjectContext,
				feedContext.PrimaryFeeds, feedContext.SecondaryFeeds, lifetime),
			args.FileConflictAction, true);
	}

	/// <summary>
	/// The operator picks the latest version of packageId itself; the nested lifetime is ignored
	/// because the operator calls take none.
	/// </summary>
	public async Task InstallPackageAsync(NuGetProject project, string packageId,
		CmdletNuGetOperationArgs args) {
		var (resolutionContext, feedContext) = CreateContexts(args);

		await ExecuteNuGetOperationAsync(
			(op, _) =>
				op.InstallLatestAsync(nuGetSolutionManager.GetRealProject(project), packageId, resolutionContext,
					feedContext), args.FileConflictAction, true);
	}

	/// <summary>
	/// Installs exactly the given identity, while the packageId overload lets the operator choose
	/// the version.
	/// </summary>
	public async Task InstallPackageAsync(NuGetProject project, PackageIdentity package,
		CmdletNuGetOperationArgs args) {
		var (resolutionContext, feedContext) = CreateContexts(args);

		await ExecuteNuGetOperationAsync(
			(op, _) =>
				op.InstallAsync(nuGetSolutionManager.GetRealProject(project), package, resolutionContext,
					feedContext), args.FileConflictAction, true);
	}

	/// <summary>
	/// Updates every package in the single project, using the same argument-derived contexts as
	/// installs.
	/// </summary>
	public async Task UpdatePackagesAsync(NuGetProject project, CmdletNuGetOperationArgs args) {
		var (resolutionContext, feedContext) = CreateContexts(args);

		await ExecuteNuGetOperationAsync(
			(op, _) => op.UpdateAllInProjectAsync(nuGetSolutionManager.GetRealProject(project), resolutionContext,
				feedContext),
			args.FileConflictAction, true);
	}

	public async Task UninstallPackageAsync(NuGetProject project, string packageId,
		UninstallationContext uninstallationContext) {
		await ExecuteNuGetOperationAsync(
			(op, _) => op.UninstallAsync(nuGetSolutionManager.GetRealProject(project), packageId,
				uninstallationContext),
			null, true);
	}

	/// <summary>
	/// Computes the required redirects first and returns that same array afterwards, so callers get
	/// the list as it was before generation ran.
	/// </summary>
	public async Task<IEnumerable<AssemblyBinding>> GenerateBindingRedirectsAsync(NuGetProject project) {
		// Throws when the project cannot be mapped to a real project, before any work is done.
		var realProject = nuGetSolutionManager.GetRealProject(project) ?? throw new InvalidOperationException();
		var redirects = generateBindingRedirectsOperation
			.GetRequiredBindingRedirects(realProject)
			.ToArray();

		// With nothing to redirect, no operation is started and the empty array is returned.
		if (redirects.IsEmpty()) {
			return redirects;
		}

		// Runs as a solution-level custom operation with native log forwarding off, so the console
		// only receives what the operator itself reports.
		await ExecuteNuGetOperationAsync((op, _) => {
			return op.RunCustomOperation(NuGetOperationLevel.Solution,
				$"Generate Binding Redirects for '{nuGetSolutionManager.GetUniqueNameOrName(project)}'",
				NuGetNotificationContext.Generate,
				reporter => generateBindingRedirectsOperation.GenerateAsync(realProject, reporter, 1,
					NuGetNotificationMode.Full));
		}, null, isLoggingEnabled: false);

		return redirects;
	}

	/// <summary>
	/// A null dependencyBehavior falls back to the user's configured option, read at call time.
	/// </summary>
	private ResolutionContext CreateResolutionContext(bool allowPrerelease, DependencyBehavior? dependencyBehavior,
		bool includeUnlisted, VersionConstraints versionConstraints) {
		return NuGetResolutionContextFactory.Create(
			dependencyBehavior ?? nuGetOptionsProvider.DependencyBehavior.Value,
			allowPrerelease, includeUnlisted, versionConstraints);
	}

	/// <summary>
	/// Each null list falls back to the same enabled-feed list on its own: for example, primary
	/// feeds given with secondary null searches the given feeds first and all enabled feeds as
	/// secondary.
	/// </summary>
	private NuGetFeedContext CreateFeedContext([CanBeNull] NuGetFeed[] primaryFeeds = null,
		[CanBeNull] NuGetFeed[] secondaryFeeds = null) {
		return new NuGetFeedContext(nuGetConfigManager.EffectiveConfig.Value.Valid.RepositoryProvider,
			primaryFeeds ?? nuGetConfigManager.EffectiveConfig.Value.Valid.EnabledFeeds,
			secondaryFeeds ?? nuGetConfigManager.EffectiveConfig.Value.Valid.EnabledFeeds);
	}

	private (ResolutionContext, NuGetFeedContext) CreateContexts(CmdletNuGetOperationArgs args) {
		var resolutionContext = CreateResolutionContext(args.AllowPrerelease, args.DependencyBehavior,
			args.IncludeUnlisted, args.VersionConstraints);
		var feedContext = CreateFeedContext(args.PrimaryFeeds, args.SecondaryFeeds);
		return (resolutionContext, feedContext);
	}

	/// <summary>
	/// Operator overload: errors the operator reports through OperationExceptionSignal instead of
	/// throwing are captured and rethrown after cleanup, so the caller sees them as a failed call.
	/// </summary>
	private async Task<T> ExecuteNuGetOperationAsync<T>(
		Func<NuGetOperator, Lifetime, Task<T>> operation,
		FileConflictAction? conflictAction,
		bool isLoggingEnabled = true) {
		var currentProcessingContext = CmdletProcessingContextManager.GetCurrentOrThrow();
		// Log forwarding, the exception subscription and the conflict resolver are tied to this
		// nested lifetime, which also ends if the processing context's lifetime ends.
		var operationLifetimeDef = currentProcessingContext.Lifetime.CreateNested();
		// If the signal fires more than once, only the last exception is kept and rethrown.
		Exception operationException = null;
		T result;

		try {
			if (isLoggingEnabled) {
				StartLogging(currentProcessingContext.Operations, operationLifetimeDef.Lifetime);
			}

			// Subscribed before the operation starts so that no error reported during it is
			// missed.
			nuGetOperationContext.OperationExceptionSignal.Advise(operationLifetimeDef.Lifetime, e => { operationException = e; });

			// The resolver is in effect only for the awaited operation and routes file conflict
			// handling through the cmdlet session with the requested action.
			using (NuGetFileConflictResolverContext.Use(CmdletFileConflictResolver.Create(currentProcessingContext.Operations, conflictAction, operationLifetimeDef.Lifetime))) {
				result = await operation(nuGetOperator.Value, operationLifetimeDef.Lifetime);
			}
		} finally {
			// Terminating in finally removes the subscriptions even when the operation throws, so
			// later operations do not log to this session.
			operationLifetimeDef.Terminate();
		}

		// A signalled error takes precedence over a result that was returned normally.
		if (operationException != null) {
			throw operationException;
		}

		return result;
	}

	/// <summary>
	/// Package-manager overload: it has no exception signal, so errors reach the caller only by
	/// propagating from the operation.
	/// </summary>
	private async Task<T> ExecuteNuGetOperationAsync<T>(
		Func<NuGetPackageManager, Lifetime, Task<T>> operation,
		FileConflictAction? conflictAction,
		bool isLoggingEnabled = true) {
		var currentProcessingContext = CmdletProcessingContextManager.GetCurrentOrThrow();
		var operationLifetimeDef = currentProcessingContext.Lifetime.CreateNested();

		try {
			if (isLoggingEnabled) {
				StartLogging(currentProcessingContext.Operations, operationLifetimeDef.Lifetime);
			}

			using (NuGetFileConflictResolverContext.Use(CmdletFileConflictResolver.Create(currentProcessingContext.Operations, conflictAction, operationLifetimeDef.Lifetime))) {
				// Reading PackageManager here creates a new manager for this single call.
				return await operation(PackageManager, operationLifetimeDef.Lifetime);
			}
		} finally {
			operationLifetimeDef.Terminate();
		}
	}

	/// <summary>
	/// Forwards only NuGet native-log messages from project contexts to the console, converting
	/// their level with ToRd; other log messages are dropped, and forwarding stops when the
	/// lifetime ends.
	/// </summary>
	private void StartLogging(ICmdletOperations session, Lifetime lifetime) {
		nuGetHost.Log.Advise(lifetime, logMessage => {
			if (logMessage is NuGetProjectContextLogMessage && logMessage.Context == NuGetLogContext.NativeLog) {
				session.WriteMessage(logMessage.Level.ToRd(), logMessage.Text);
			}
		});
	}
}
