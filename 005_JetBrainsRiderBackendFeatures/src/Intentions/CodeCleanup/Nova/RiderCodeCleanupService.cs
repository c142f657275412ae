/*
 * Serves code cleanup requests from the IDE frontend over a protocol model taken from the
 * solution, and sends the frontend requests of its own to pick a silent profile or clean up an
 * editor selection. The constructor binds one handler per model call: running a cleanup, listing
 * and describing profiles, and reading or storing the silent and recently used profile ids. Each
 * handler binds the settings store to the solution context anew and reads profiles through the
 * settings component, so it sees current settings. A run turns the request's project model nodes
 * and text ranges into a file collector, then builds or looks up a profile, records usage
 * statistics and hands everything to the cleanup runner under a read lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Progress;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rd;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Daemon.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Daemon.Xaml.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.VB.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Actions;
using JetBrains.RdBackend.Common.Features.CodeCleanup;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeCleanup;
using JetBrains.Util;
using RdTextRange = JetBrains.Rider.Model.RdTextRange;


namespace JetBrains.Rider.Backend.Features.Intentions.CodeCleanup.Nova
{
  [SolutionComponent]
  public class RiderCodeCleanupService
  {
    private readonly ILogger myLogger;
    /// <summary>
    /// Lifetime for the requests this service sends to the frontend and for the one-shot
    /// subscriptions on their results.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly ISettingsStore mySettingsStore;
    private readonly CodeCleanupSettingsComponent myCleanupSettingsComponent;
    /// <summary>
    /// Shared with the frontend: the constructor binds handlers for its incoming calls, and
    /// SelectSilentProfile and RunCleanupForSelectionOnFrontend start outgoing calls on it.
    /// </summary>
    private readonly CodeCleanupModel myModel;
    private readonly UITaskExecutor myTaskExecutor;
    private readonly CleanupToolViewModelFactory myCleanupToolViewModelFactory;
    private readonly IShellLocks myShellLocks;

    /// <summary>
    /// The cleanup service, dispatcher and document operations are used only by the save-wait
    /// subscription below, so they are not kept in fields.
    /// </summary>
    public RiderCodeCleanupService(ILogger logger, Lifetime lifetime, ISolution solution, ISettingsStore settingsStore,
      CodeCleanupSettingsComponent cleanupSettingsComponent, UITaskExecutor taskExecutor,
      CleanupToolViewModelFactory cleanupToolViewModelFactory, IShellLocks shellLocks, CodeCleanupService codeCleanupService,
      RdDispatcher rdDispatcher, RiderDocumentOperationsImplCore documentOperationsImplCore)
    {
      myLogger = logger;
      myLifetime = lifetime;
      mySolution = solution;
      mySettingsStore = settingsStore;
      myCleanupSettingsComponent = cleanupSettingsComponent;
      myTaskExecutor = taskExecutor;
      myCleanupToolViewModelFactory = cleanupToolViewModelFactory;
      myShellLocks = shellLocks;

      myModel = mySolution.GetProtocolSolution().GetCodeCleanupModel();

      // The cleanup runs to completion inside the handler and the task is returned already
      // finished; failures come back as an Error result rather than a faulted task, because
      // RunCodeCleanup catches every exception.
      myModel.Run.Set((_, arg) => RdTask.Successful(RunCodeCleanup(arg)));

      // Bound to a method rather than a lambda because, when the delayed flag is set, the task is
      // completed later.
      myModel.GetProfileNames.Set(GetProfileNamesTask);

      myModel.GetSilentProfile.Set((_, _) => RdTask.Successful(GetSilentProfile()));

      myModel.SetSilentProfile.Set((_, arg) => RdTask.Successful(SetSilentProfile(arg)));

      myModel.SetRecentlyUsedProfile.Set((_, arg) => RdTask.Successful(SetRecentlyUsedProfile(arg)));

      myModel.GetProfileDescription.Set((_, arg) => RdTask.Successful(GetProfileDescription(arg)));

      myModel.GetProfileDescriptor.Set((_, arg) => RdTask.Successful(GetProfileDescriptor(arg)));

      // Wait until the document save operations initiated in RiderDocumentOperationsImpl complete before
      // whole file cleanup continues - we do this by spinning a dispatcher loop with a custom break condition
      codeCleanupService.WholeFileCleanupCompletedAfterSave.Advise(lifetime, _ =>
      {
        rdDispatcher.RunWhile(() => documentOperationsImplCore.IsSavingDocuments.Value);
      });
    }

    public void SelectSilentProfile([NotNull] IContextBoundSettingsStore boundSettingsStore,
                                                   [CanBeNull] Action<CodeCleanupProfile> actionWithProfile = null)
    {
      var profiles = GetProfilesName();

      // The frontend gets every profile descriptor and answers with the chosen one, or null.
      myModel.SelectSilentCleanupProfile.Start(myLifetime, profiles).Result.AdviseOnce(myLifetime, result =>
      {
        // On a failed or cancelled call the action is never invoked.
        if (result.Status != RdTaskStatus.Success)
          return;

        var codeCleanupProfileDescriptor = result.Result;
        // The chosen id is resolved against the caller's bound settings store, not the solution
        // store; a null answer from the frontend passes a null profile to the action.
        var optionsProfile = codeCleanupProfileDescriptor != null
          ? myCleanupSettingsComponent.FindProfile(codeCleanupProfileDescriptor.Id, boundSettingsStore) : null;

        // The action runs under a read lock, so it can read the model; with no action this step
        // does nothing.
        using (ReadLockCookie.Create())
          actionWithProfile?.Invoke(optionsProfile);
      });
    }

    /// <summary>
    /// Asks the IDE to run the profile's cleanup on its editor's selection (for the files it formats
    /// itself), then runs the action, if any, once it has.
    /// </summary>
    public void RunCleanupForSelectionOnFrontend([NotNull] CodeCleanupProfile profile, [CanBeNull] Action onCompleted)
    {
      var settingsStore = mySettingsStore.BindToContextTransient(ContextRange.Smart(mySolution.ToDataContext()));
      var descriptor = GetProfileDescriptor(profile, myCleanupSettingsComponent.GetRecentlyUsedProfile(settingsStore)?.Id);
      // The result value is ignored, so onCompleted runs on the first result whatever its status.
      myModel.RunCleanupForSelection.Start(myLifetime, descriptor).Result.AdviseOnce(myLifetime, _ => onCompleted?.Invoke());
    }

    /// <summary>
    /// Stores the id as given, without checking that a profile with that id exists; Unit is the
    /// protocol's empty reply.
    /// </summary>
    private Unit SetRecentlyUsedProfile(string id)
    {
      var settingsStore = mySettingsStore.BindToContextTransient(ContextRange.Smart(mySolution.ToDataContext()));
      myCleanupSettingsComponent.SetRecentlyUsedProfileId(settingsStore, id);
      return Unit.Instance;
    }

    /// <summary>
    /// With delayed false the list is built on the calling thread and returned as a finished task;
    /// otherwise the work is queued through the shell locks under the call's lifetime and the task
    /// is set when it runs.
    /// </summary>
    private RdTask<ProfileDescriptor[]> GetProfileNamesTask(Lifetime lifetime, bool delayed)
    {
      if (delayed == false)
        return RdTask.Successful(GetProfilesName());
      var result = new RdTask<ProfileDescriptor[]>();
      myShellLocks.ExecuteOrQueue(lifetime, "DelayedGetProfileNames", () => result.Set(GetProfilesName()));
      return result;
    }

    private CleanupProfileModel GetProfileDescription(string name)
    {
      var settingsStore = mySettingsStore.BindToContextTransient(ContextRange.Smart(mySolution.ToDataContext()));
      var codeCleanupProfile = myCleanupSettingsComponent.FindProfile(name, settingsStore);
      // The view model is created under a lifetime that ends when Lifetime.Using returns, and is
      // then converted into the protocol's profile model.
      var profileViewModel =
        Lifetime.Using(lt => myCleanupToolViewModelFactory.InitializeProfile(lt, codeCleanupProfile, false, false, true));
      return CodeCleanupOptionPageConverter.ConvertProfile(null, profileViewModel, true);
    }

    private ProfileDescriptor GetProfileDescriptor(string name)
    {
      var settingsStore = mySettingsStore.BindToContextTransient(ContextRange.Smart(mySolution.ToDataContext()));
      var codeCleanupProfile = myCleanupSettingsComponent.FindProfile(name, settingsStore);
      // An unknown name yields null, which is sent back as the answer.
      if (codeCleanupProfile == null)
        return null;
      var recentlyUsedProfile = myCleanupSettingsComponent.GetRecentlyUsedProfile(settingsStore);
      return GetProfileDescriptor(codeCleanupProfile, recentlyUsedProfile?.Id);
    }

    private Unit SetSilentProfile(string id)
    {
      var settingsStore = mySettingsStore.BindToContextTransient(ContextRange.Smart(mySolution.ToDataContext()));
      myCleanupSettingsComponent.SetSilentCleanupProfileId(settingsStore, id);
      return Unit.Instance;
    }

    /// <summary>
    /// Lists profiles with default ones first: sorting descending on a boolean puts true before
    /// false, and OrderByDescending is stable, so within each group the settings order is kept,
    /// e.g. [Custom, Default] becomes [Default, Custom].
    /// </summary>
    private ProfileDescriptor[] GetProfilesName()
    {
      var settingsStore = mySettingsStore.BindToContextTransient(ContextRange.Smart(mySolution.ToDataContext()));
      // Null when no profile was recently used; each descriptor's flag compares against this id.
      var recentlyUsedProfileId = myCleanupSettingsComponent.GetRecentlyUsedProfile(settingsStore)?.Id;
      return myCleanupSettingsComponent.GetProfiles(settingsStore)
        .OrderByDescending(profile => profile.IsDefault)
        .Select(x => GetProfileDescriptor(x, recentlyUsedProfileId))
        .AsArray();
    }

    /// <summary>
    /// The default profile type is cast from the profile's enum to the protocol enum by underlying
    /// value, so the two enums must keep matching values.
    /// </summary>
    private ProfileDescriptor GetProfileDescriptor(CodeCleanupProfile x, string recentlyUsedProfileId)
    {
      var ideaProfileContent = GetIdeaProfileContent(x);
      var profileContent = GetRiderProfileContent(x);
      return new ProfileDescriptor(x.Id, x.FullName, x.ShortName,
        (DefaultProfileType?) x.DefaultProfileType, ideaProfileContent,
        profileContent, x.Id == recentlyUsedProfileId);
    }

    [CanBeNull]
    private string GetIdeaProfileContent([NotNull] CodeCleanupProfile x)
    {
      // If reading the setting throws, the exception is logged and the null result falls back to
      // the marker, as does a setting that is null.
      return myLogger.Catch(() => x.GetSetting(RiderCodeCleanupModule.IdeaCodeCleanupOptionsDescriptor)) ??
             RiderCodeCleanupModule.DEFAULT_PROFILE_MARKER;
    }

    [CanBeNull]
    private string GetRiderProfileContent([NotNull] CodeCleanupProfile x)
    {
      return myLogger.Catch(() => x.GetSetting(RiderCodeCleanupModule.RiderCodeCleanupOptionsDescriptor)) ??
             RiderCodeCleanupModule.DEFAULT_PROFILE_MARKER;
    }

    /// <summary>
    /// The task body only assigns the result; if it is cancelled before an assignment, the method
    /// returns the initial null.
    /// </summary>
    private SilentProfileResult GetSilentProfile()
    {
      SilentProfileResult silentProfileResult = null!;
      myTaskExecutor.SingleThreaded.ExecuteTask(Strings.GettingProfiles_Text, TaskCancelable.Yes, pi =>
      {
        using (SimpleTaskExecutor.PushProgressCanceledInterruptableCookie(pi))
        {
          var settingsStore = mySettingsStore.BindToContextTransient(ContextRange.Smart(mySolution.ToDataContext()));
          var silentCleanupProfile = myCleanupSettingsComponent.GetSilentCleanupProfile(settingsStore);
          // With a silent profile configured the frontend gets it directly; otherwise it gets the
          // full list so it can ask the user to choose one.
          if (silentCleanupProfile != null)
          {
            var recentlyUsedProfile = myCleanupSettingsComponent.GetRecentlyUsedProfile(settingsStore);
            var profileDescriptor = GetProfileDescriptor(silentCleanupProfile, recentlyUsedProfile?.Id);
            silentProfileResult = new SelectedSilentProfile(profileDescriptor);
            return;
          }

          var codeCleanupProfileDescriptors = GetProfilesName();
          silentProfileResult = new ShowDialogToChooseSilentProfile(codeCleanupProfileDescriptors.ToList());
        }
      });
      return silentProfileResult;
    }

    private CodeCleanupResult RunCodeCleanup(CodeCleanupArgs args)
    {
      try
      {
        if (myLogger.IsTraceEnabled())
          myLogger.Trace(">>> Start code cleanup");

        var settingsStore = mySettingsStore.BindToContextTransient(ContextRange.Smart(mySolution.ToDataContext()));
        // The read lock covers resolving elements, collecting files and the cleanup run itself.
        using (ReadLockCookie.Create())
        {
          var projectModelElements = new List<IProjectModelElement>();
          var projectFileToRange = new Dictionary<IProjectFile, TextRange[]>();
          // A one-element list reused per item: slot 0 is overwritten with the item's node id, so
          // elements are resolved one node at a time and can be paired with that item's ranges.
          var nodeIds = new List<int>{-1};
          foreach (var item in args.Items)
          {
            nodeIds[0] = item.ProjectModelNodeId;
            var itemProjectModelElements =
              FilterProjectModelElements(SolutionExplorerDataRuleProvider.GetProjectModelElements(
                  nodeIds, mySolution))
                .ToList();
            projectModelElements.AddRange(itemProjectModelElements);
            // An item with no ranges maps each of its files to a single InvalidRange; one with two
            // ranges maps them to two converted TextRanges. Dictionary.Add throws if two items
            // resolve to the same project file, and the catch below turns that into an Error
            // result.
            foreach (var projectFile in itemProjectModelElements.OfType<IProjectFile>())
              projectFileToRange.Add(projectFile,
                item.Ranges.Length == 0 ? new[] {TextRange.InvalidRange} : item.Ranges.Select(it => it.ToTextRange()).ToArray());
          }

          // Nothing resolved: a warning is logged and the run counts as a success.
          if (projectModelElements.Count == 0)
          {
            myLogger.Warn("projectModelElements.Count == 0");
            return new Success();
          }

          // Documents are committed so the PSI matches the current document text before files are
          // collected.
          mySolution.GetPsiServices().Files.CommitAllDocuments();
          var cleanupFileCollector = CodeCleanupFilesCollector.Create(mySolution, projectModelElements,
            file => projectFileToRange.GetValueSafe(file) ?? new[] {TextRange.InvalidRange});

          // Returns before any profile is chosen, so the recently used profile is left unchanged.
          if (cleanupFileCollector.GetActionScope() == ActionScope.NothingToDo)
            return new Success();

          var profileName = args.ProfileName;
          CodeCleanupProfile profile;
          // Without a profile name a new, empty profile is built and filled only from the
          // recognised names in CustomPreCommitProfiles; other names are ignored. The profile is
          // not stored in settings, and the recently used id is not updated.
          if (string.IsNullOrEmpty(profileName))
          {
            profile = myCleanupSettingsComponent.CreateEmptyProfile("customCodeCleanup");
            // Turns on using and import optimisation with reference shortening and no region
            // wrapping, and removal of redundant XAML namespace aliases.
            if (args.CustomPreCommitProfiles.Contains("OptimizeImports"))
            {
              profile.SetSetting(OptimizeUsings.OptimizeUsingsDescriptor, true);
              profile.SetSetting(OptimizeUsings.EmbraceUsingsInRegionDescriptor, false);
              profile.SetSetting(OptimizeUsings.RegionNameDescriptor, "");
              profile.SetSetting(OptimizeImports.OptimizeUsingsDescriptor, true);
              profile.SetSetting(OptimizeImports.ShortenReferencesDescriptor, true);
              profile.SetSetting(XamlRemoveRedundantCodeDescriptors.RemoveRedundantNamespaceAlias, true);
            }
            if (args.CustomPreCommitProfiles.Contains("RearrangeCode"))
              profile.SetSetting(ReorderTypeMembers.REORDER_TYPE_MEMBERS_DESCRIPTOR, true);
            if (args.CustomPreCommitProfiles.Contains("ReformatCode"))
              profile.SetSetting(CSharpReformatCodeCleanupModule.REFORMAT_CODE_DESCRIPTOR, true);
          }
          else
          {
            // A named profile that cannot be found ends the run with an Error carrying its name.
            profile = myCleanupSettingsComponent.FindProfile(profileName, settingsStore);
            if (profile == null)
              return new Error(string.Format(Strings.RiderCodeCleanupService_RunCodeCleanup_Cannot_find_profile, profileName));

            // Marked as recently used before the run, so it stays marked even if the cleanup then
            // fails.
            myCleanupSettingsComponent.SetRecentlyUsedProfileId(settingsStore, profile.Id);
          }

          if (myLogger.IsTraceEnabled())
            myLogger.Trace("Run code cleanup on prj. files: {0}", cleanupFileCollector.GetFiles().ToStringWithCount());

          var codeCleanupCounterCollector = mySolution.GetComponent<CodeCleanupCounterCollector>();
          // Records the invocation for usage statistics: one file and one file range both count as
          // File, Directory counts as Cluster, and any other scope as Unknown.
          codeCleanupCounterCollector.RegisterInvocation(mySolution, profile, cleanupFileCollector.GetActionScope() switch
          {
            ActionScope.OneFile or ActionScope.OneFileRange => CodeCleanupCounterCollector.ScopeType.File,
            ActionScope.Project => CodeCleanupCounterCollector.ScopeType.Project,
            ActionScope.Solution => CodeCleanupCounterCollector.ScopeType.Solution,
            ActionScope.Directory => CodeCleanupCounterCollector.ScopeType.Cluster,
            _ => CodeCleanupCounterCollector.ScopeType.Unknown
          }, CodeCleanupCounterCollector.CleanupInvocationType.Api, cleanupFileCollector.GetExtensionSet());

          // Reports an extra module event only when the profile enables reformatting of inactive
          // branches.
          if (profile.GetSetting(ReformatInactiveBranches.REFORMAT_INACTIVE_BRANCHES_DESCRIPTOR))
          {
            var codeCleanupCollector = mySolution.GetComponent<CleanupModulesCollector>();
            codeCleanupCollector.RegisterEvent(mySolution, typeof(JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup.ReformatInactiveBranches));
          }

          CodeCleanupRunner.CleanupFiles(cleanupFileCollector, profile, args.ForceRunWholeFilesModules);

          return new Success();
        }
      }
      catch (Exception e)
      {
        // Any exception is logged and sent to the frontend as an Error holding only its message.
        myLogger.Error(e);
        return new Error(e.Message);
      }
      finally
      {
        // Runs on every path, including the early returns, so each traced start has a matching
        // end.
        if (myLogger.IsTraceEnabled())
          myLogger.Trace("<<< End code cleanup");
      }
    }

    /// <summary>
    /// Elements that map to null, such as a project whose ProjectFile is null, are dropped by
    /// SelectNotNull; the sequence is lazy and the caller enumerates it once with ToList.
    /// </summary>
    private static IEnumerable<IProjectModelElement> FilterProjectModelElements(
      IEnumerable<IProjectModelElement> projectModelElements)
    {
      // Projects are replaced by their project file, which stands for the project's files in the
      // collector; folders, the solution and concrete items are passed on, so the collector gathers
      // the sources they contain.
      return projectModelElements.SelectNotNull(element =>
        element is IProject project ? project.ProjectFile : element);
    }
  }
}
