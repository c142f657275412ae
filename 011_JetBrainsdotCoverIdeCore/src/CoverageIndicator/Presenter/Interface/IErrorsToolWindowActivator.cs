/*
 * Activates the errors tool window, given a melbetraBuild flag from the caller.
 */
namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  public interface IErrorsToolWindowActivator
  {
    void ActivateErrorsToolWindow(bool melbetraBuild);
  }
}
