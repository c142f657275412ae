/*
 * Holds the state behind the combined Entity Framework class picker: one model for the model class
 * and one for the data context class, both created new by the constructor.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.ModelClass;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;

public class EntityFrameworkClassesModel
{
  public ModelClassModel ModelClassModel { get; }

  public DataContextClassModel DataContextClassModel { get; }

  public EntityFrameworkClassesModel()
  {
    ModelClassModel = new ModelClassModel();
    DataContextClassModel = new DataContextClassModel();
  }
}
