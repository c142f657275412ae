/*
 * Entry point for a generate action. If the workflow is disabled, a "nothing to generate" tooltip
 * appears at the main window's popup source. Otherwise the workflow fills its input items and
 * options and lets the caller adjust the context. It then either generates at once or opens the
 * window through RiderGenerateExecutor.
 */
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.UI.Tooltips;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.MelbeTra.Feature.Services.Generate;
using JetBrains.MelbeTra.Feature.Services.Generate.ViewProvider;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Generate
{
  [SolutionComponent]
  public class RiderGenerateViewProvider : GenerateViewProvider
  {
    private readonly ITooltipManager myTooltipManager;
    private readonly RiderMainWindowPopupWindowContext myMainWindowPopupWindowContext;

    public RiderGenerateViewProvider(HostTooltipManagerComponent tooltipManager, RiderMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      myTooltipManager = tooltipManager;
      myMainWindowPopupWindowContext = mainWindowPopupWindowContext;
    }

    public override void Execute(IGeneratorWorkflow workflow, IGenerateViewInfo info, [CanBeNull]System.Action<IGeneratorContext> configureContext)
    {
      if (!workflow.CheckIsEnabled())
      {
        myTooltipManager.Show(Strings.NothingToGenerate_Text, myMainWindowPopupWindowContext.Source);
        return;
      }
      workflow.PopulateInputItems();
      workflow.BuildOptions();
      // The callback runs after the options are built, so it sees the complete context.
      configureContext?.Invoke(workflow.Context);
      // Generation happens without a window only when nothing is offered for picking but input is
      // already present, for example 0 provided and 2 input. With 0 provided and 0 input, the
      // window still opens.
      if (workflow.Context.ProvidedElements.Count == 0 && workflow.Context.InputElements.Count != 0)
      {
        workflow.Generate(info.WindowTitle, NullProgressIndicator.Instance);
      }
      else
      {
        workflow.Context.Solution.GetComponent<RiderGenerateExecutor>().Execute(workflow, info);
      }
    }
  }
}
