/*
 * Holds the state that the API controller dialog edits: an item name model seeded with the
 * suggested controller name, and an Entity Framework classes model for the model and data context
 * classes. Both are created once in the constructor and exposed as get-only properties, so the
 * dialog's controls and its OK handler work on the same instances.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.ModelClass;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.ApiControllerEntityFramework
{
  public class ApiControllerEntityFrameworkModel
  {
    public ItemNameModel ControllerModel { get; }
    public EntityFrameworkClassesModel EntityFrameworkDataModel { get; }

    public ApiControllerEntityFrameworkModel(string controllerName)
    {
      ControllerModel = new ItemNameModel(controllerName);
      EntityFrameworkDataModel = new EntityFrameworkClassesModel();
    }
  }
}
