/*
 * Answers the frontend's question of which XAML preview platform a document uses, and pushes XAML
 * preview settings into the protocol model. A platform request waits until full solution startup
 * has finished. It then runs after a PSI commit and finds the document's first project file in a
 * real project. The result comes from the XAML platform flags of that file's PSI tree, built for
 * the project's current target framework.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage;
using JetBrains.Rider.Backend.Integration.Features.StartupLogic;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Options;
using JetBrains.MelbeTra.Feature.Services.Project;
using JetBrains.MelbeTra.Infrastructure.Settings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Xaml.Impl.Util;
using JetBrains.MelbeTra.Psi.Xaml.Tree;
using JetBrains.RdBackend.Common.Features.ExternalSources;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.Preview
{
  [SolutionComponent]
  public class MarkupPreviewHost
  {
    private readonly Lifetime myLifetime;
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly IFeaturesStartupMonitor myFeaturesStartupMonitor;
    [NotNull] private readonly ILogger myLogger;
    /// <summary>
    /// Live settings view for the solution's data context, read through the component lifetime when
    /// XAML preview settings are bound to the model.
    /// </summary>
    [NotNull] private readonly IContextBoundSettingsStoreLive myLiveStore;
    [NotNull] private readonly MarkupPreviewModel myModel;

    public MarkupPreviewHost(
      Lifetime lifetime,
      [NotNull] ISolution solution,
      [NotNull] IFeaturesStartupMonitor featuresStartupMonitor,
      [NotNull] ILogger logger,
      [NotNull] ISettingsStore settingsStore)
    {
      myLogger = logger;
      myLiveStore = settingsStore.BindToContextLive(lifetime,
        ContextRange.Smart(solution.ToDataContext()));
      myLifetime = lifetime;
      mySolution = solution;
      myFeaturesStartupMonitor = featuresStartupMonitor;
      myModel = solution.GetProtocolSolution().GetMarkupPreviewModel();

      // GetPlatformKind answers the model's GetPreviewPlatform call. The settings are bound
      // afterwards, so their values are already in the model when SettingsSyncCompleted is set.
      myModel.GetPreviewPlatform.SetAsync(GetPlatformKind);
      SubscribeToSettingsChange();
    }

    private Task<PreviewPlatformKind> GetPlatformKind(Lifetime lifetime, RdDocumentId documentId)
    {
      // The result task is created from the request lifetime, so ending the request cancels a task
      // that would otherwise wait for startup.
      var tcs = lifetime.CreateTaskCompletionSource<PreviewPlatformKind>();

      myLogger.Info(
        $"Request for xaml platform for {documentId}, " +
        $"solution has fully loaded = {myFeaturesStartupMonitor.FullStartupFinished.Value}");
      // This nested lifetime owns only the startup subscription. It ends when the request ends or
      // when it is terminated in the handler below.
      var subscriptionLifetime = lifetime.CreateNested();

      myFeaturesStartupMonitor.FullStartupFinished.WhenTrue(subscriptionLifetime.Lifetime, _ =>
      {
        // Terminating first makes the handler run once per request, so a later change of
        // FullStartupFinished cannot start a second commit or set the result twice.
        subscriptionLifetime.Terminate();

        // Potentially async work (e.g. IProjectBuildSettingsManager.GetEffectiveBuildAction) in ServeRequest
        // should be executed after Commit. To avoid deadlock, we run this task on main thread.
        mySolution.GetPsiServices().Files.CommitWithRetryMainRead(lifetime, () =>
        {
          myLogger.Info($"Started executing request for xaml platform for {documentId}");
          ServeRequest(documentId, tcs);
        });
      });

      return tcs.Task;
    }

    /// <summary>
    /// Sets the result once on every path. An empty path gives NotWpf, the first project file in a
    /// real project gives that file's platform, and no qualifying item gives NotWpf.
    /// </summary>
    private void ServeRequest(RdDocumentId documentId, TaskCompletionSource<PreviewPlatformKind> tcs)
    {
      var path = mySolution.GetDocumentPath(documentId);
      
      if (path.IsEmpty)
      {
        myLogger.LogAssertion($"Empty path for docuemnt id {documentId}");
        tcs.SetResult(PreviewPlatformKind.NotWpf);
        
        return;
      }

      foreach (var projectItem in mySolution.FindProjectItemsByLocation(path))
      {
        myLogger.Verbose($"Processing project file {projectItem} from project {projectItem.GetProject()}");
        
        var project = projectItem.GetProject();
        // Items with no project, or in the misc-files project, are skipped, so a file opened
        // outside any project falls through to NotWpf.
        if (project == null || project.IsMiscFilesProject()) continue;

        // Other item kinds at this location are passed over. The first project file found decides
        // and stops the search, even if later items belong to other projects.
        var projectFile = projectItem as IProjectFile;
        if (projectFile != null)
        {
          var previewPlatform = GetPreviewPlatformKind(project, projectFile);
          myLogger.Info($"Served request for preview platform for {documentId} " +
                        $"from project {project.Name}, file {projectItem} with {previewPlatform}");
          tcs.SetResult(previewPlatform);
          return;
        }
      }

      myLogger.Verbose($"Served request for {path} with {PreviewPlatformKind.NotWpf}");
      tcs.SetResult(PreviewPlatformKind.NotWpf);
    }

    /// <summary>
    /// Uses the PSI file whose module targets the project's current framework. A missing or
    /// non-XAML file gives NotWpf.
    /// </summary>
    private PreviewPlatformKind GetPreviewPlatformKind([NotNull] IProject project, [NotNull] IProjectFile file)
    {
      var tfm = project.GetCurrentTargetFrameworkId();
      var psiFile = file.GetPrimaryPsiFile(x => x.PsiModule.TargetFrameworkId == tfm);
      if (psiFile is not IXamlFile xamlFile)
      {
        myLogger.Warn($"No XAML PSI source file for file {file}: psiFile = {psiFile}.");
        return PreviewPlatformKind.NotWpf;
      }

      var xamlPlatform = XamlPlatformUtil.GetXamlNodePlatform(xamlFile);
      var result = PreviewPlatformKind.NotWpf;

      // The platform flags can combine, and WPF is preferred: Wpf|Avalonia gives Wpf, Avalonia
      // alone gives Avalonia, and neither gives NotWpf.
      if (xamlPlatform.HasFlag(XamlPlatform.Wpf) && xamlPlatform.HasFlag(XamlPlatform.Avalonia))
      {
        myLogger.Warn($"File {file} has both WPF and Avalonia XAML platforms. WPF will be preferred.");
      }
      
      if ((xamlPlatform & XamlPlatform.Wpf) != XamlPlatform.None)
      {
        result = PreviewPlatformKind.Wpf;
      }
      else if ((xamlPlatform & XamlPlatform.Avalonia) != XamlPlatform.None)
      {
        result = PreviewPlatformKind.Avalonia;
      }

      myLogger.Info($"Detected {result} for file {file}");
      return result;
    }

    private void SubscribeToSettingsChange()
    {
      BindSettingAndInitModelValue(XamlPreviewSettingsAccessors.DefaultPreviewEditorPosition,
        myModel.DefaultPreviewEditorPosition);
      // Set only after the initial values have been copied, so the client can treat the model's
      // settings as initialized.
      myModel.SettingsSyncCompleted.Value = true;
    }
    
    /// <summary>
    /// Copies the current setting into the model property, then keeps it updated from settings to
    /// model for the component lifetime. Changes made on the model side are not written back to
    /// settings.
    /// </summary>
    private void BindSettingAndInitModelValue<T>(
      Expression<Func<XamlPreviewSettings, T>> accessor,
      IViewableProperty<T> property)
    {
      var setting = myLiveStore.GetValueProperty(myLifetime, accessor);
      property.Value = setting.Value;
      setting.BindOneWay(myLifetime, property);
    }
  }
}
