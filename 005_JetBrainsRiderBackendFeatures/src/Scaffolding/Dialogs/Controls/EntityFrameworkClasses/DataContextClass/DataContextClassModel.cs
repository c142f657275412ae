/*
 * Holds the selected data context class as an observable property, created in the constructor
 * without an initial value being supplied.
 */
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass
{
  public class DataContextClassModel
  {
    public IProperty<ScaffoldingClassPresentation> DataContextClass { get; }

    public DataContextClassModel()
    {
      DataContextClass = new Property<ScaffoldingClassPresentation>(nameof(DataContextClass));
    }
  }
}
