/*
 * Supplies a default errors tool window activator whose activation does nothing.
 */
namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  [ProjectModel.SolutionComponent(Application.Parts.Instantiation.DemandAnyThreadSafe)]
  public class DefaultErrorToolWindowsActivator : IErrorsToolWindowActivator
  {
    public void ActivateErrorsToolWindow(bool melbetraBuild)
    {
    }
  }
}
