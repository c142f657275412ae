// Stand-in for the vendor platform's RiderBulbMenuComponent: the menu of the actions at the caret
// that the other side shows (a host; its items come from the code model, not here).
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.Services
{
  [SolutionComponent]
  public class RiderBulbMenuComponent : JetBrains.Application.UI.Controls.GotoByName.BulbMenuComponent
  {
  }
}
