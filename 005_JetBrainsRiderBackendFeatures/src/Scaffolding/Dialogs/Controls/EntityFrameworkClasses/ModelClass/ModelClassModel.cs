/*
 * Keeps the chosen model class as an observable property, created with only a name and no initial
 * value.
 */
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.ModelClass;

public class ModelClassModel
{
  public IProperty<ScaffoldingClassPresentation> ModelClass { get; }

  public ModelClassModel()
  {
    ModelClass = new Property<ScaffoldingClassPresentation>(nameof(ModelClass));
  }
}
