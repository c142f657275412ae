/*
 * Dialog base for dialogs that need no collected data: the inherited GetScaffoldingDialogData just
 * creates an empty ScaffoldingDialogData.
 */
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs
{
  public abstract class ScaffoldingDialogWithNoData : ScaffoldingDialogWithData<ScaffoldingDialogData>
  {
    public ScaffoldingDialogWithNoData(Lifetime lifetime, IProject project, FileSystemPath location, IDialogHost dialogHost)
      : base(lifetime, project, location, dialogHost)
    {
    }
  }
}
