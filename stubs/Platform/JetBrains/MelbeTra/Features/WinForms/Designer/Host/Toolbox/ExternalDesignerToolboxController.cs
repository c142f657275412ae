// Stand-in for the vendor platform's ExternalDesignerToolboxController: the toolbox window of the
// WinForms designer's host, which runs only on Windows and is not here: no window is shown to
// dismiss.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.WinForms.Designer.Host.Toolbox
{
  [SolutionComponent]
  public class ExternalDesignerToolboxController
  {
    public void Dismiss()
    {
    }
  }
}
