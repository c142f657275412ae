/*
 * Wraps a single observable property holding the chosen scaffolding class presentation, created
 * under the id "UserClass" and with no initial value passed.
 */
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Identity.UserClass
{
  public class UserClassModel
  {
    public IProperty<ScaffoldingClassPresentation> UserClass { get; }

    public UserClassModel()
    {
      UserClass = new Property<ScaffoldingClassPresentation>("UserClass");
    }
  }
}
