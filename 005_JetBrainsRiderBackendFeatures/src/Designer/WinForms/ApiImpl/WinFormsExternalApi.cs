/*
 * Three thin adapters let the WinForms designer host reach Rider services. One shows a background
 * progress task while a designer file is saved. One returns the protocol model of the current
 * solution. One regenerates a resource wrapper by running the file's custom tool. Each is a
 * solution component active only in the WinForms designer zone; it holds one injected service and
 * forwards a single call to it.
 */
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.I18n;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host.ExternalApi;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.ProjectModel.CustomTools;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Designer.WinForms.ApiImpl
{
  [ZoneMarker(typeof(WinFormsDesignerZone))]
  [SolutionComponent]
  public class WinFormsSavingTaskHostHost : IWinFormsSavingTaskHost
  {
    [NotNull] private readonly BackgroundProgressManager myBackgroundProgressManager;

    public WinFormsSavingTaskHostHost([NotNull] BackgroundProgressManager backgroundProgressManager)
    {
      myBackgroundProgressManager = backgroundProgressManager;
    }

    /// <summary>
    /// The progress entry stays visible for as long as the given lifetime lives, so the caller ends
    /// it by terminating that lifetime; the file name is inserted into the description as
    /// non-localizable text.
    /// </summary>
    public void RunBackgroundSave(Lifetime lifetime, string filename)
    {
      var backgroundProgress =
        BackgroundProgressBuilder.Create().WithTitle(Strings.WindowsFormsDesignerSaving_Caption)
          .WithHeader(Strings.DesignerSaving_Text).WithDescription(Strings.Saving__Text.Format(filename.NON_LOCALIZABLE()));
      myBackgroundProgressManager.AddNewTask(lifetime, backgroundProgress);
    }
  }

  [ZoneMarker(typeof(WinFormsDesignerZone))]
  [SolutionComponent]
  public class ProtocolSolutionProvider : IProtocolSolutionProvider
  {
    [NotNull] private readonly ISolution mySolution;

    public ProtocolSolutionProvider([NotNull] ISolution solution)
    {
      mySolution = solution;
    }

    /// <summary>
    /// Delegates to the solution's protocol model, the same object the rest of the backend uses to
    /// talk to the frontend.
    /// </summary>
    public Model.Solution GetProtocolSolution()
    {
      return mySolution.GetProtocolSolution();
    }
  }
  
  [ZoneMarker(typeof(WinFormsDesignerZone))]
  [SolutionComponent]
  public class WinFormsProjectResourceWrapperGenerator : IWinFormsProjectResourceWrapperGenerator
  {
    [NotNull] private readonly RiderCustomToolService myRiderCustomToolService;

    public WinFormsProjectResourceWrapperGenerator([NotNull] RiderCustomToolService riderCustomToolService)
    {
      myRiderCustomToolService = riderCustomToolService;
    }

    /// <summary>
    /// Regeneration is left entirely to whatever custom tool the custom tool service runs for this
    /// resource file.
    /// </summary>
    public void GenerateWrapper(IPsiSourceFile projectResourceFile)
    {
      myRiderCustomToolService.RunCustomTool(projectResourceFile);
    }
  }
}
