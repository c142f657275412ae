/*
 * Registers a text-kind view for the limited-signature parameter info model; its constructor
 * ignores the model and ShowView does nothing, so showing it produces no output.
 */
using JetBrains.Application.UI.Automation;
using JetBrains.MelbeTra.Feature.Services.ParameterInfo;

namespace JetBrains.RiderFlow.BackendHost
{
  [View(ViewKind.Text)]
  public class RiderFlowParameterInfoViewWithLimitedNumberOfSignatures : IViewModelPresenter, IView<ParameterInfoViewModelWithLimitedNumberOfSignatures>
  {
    public RiderFlowParameterInfoViewWithLimitedNumberOfSignatures(ParameterInfoViewModelWithLimitedNumberOfSignatures viewModel)
    {
    }

    public void ShowView()
    {
    }
  }
}
