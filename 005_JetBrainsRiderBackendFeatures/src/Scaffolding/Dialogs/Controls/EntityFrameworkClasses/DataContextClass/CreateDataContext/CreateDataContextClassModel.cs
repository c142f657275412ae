/*
 * Holds the one string property that the new data context dialog binds its text box to, set to the
 * initial text in the constructor.
 */
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass.CreateDataContext
{
  public class CreateDataContextClassModel
  {
    public IProperty<string> DataContextClassName { get; } = new Property<string>(nameof(DataContextClassName));

    public CreateDataContextClassModel(string dataContextClassName)
    {
      DataContextClassName.SetValue(dataContextClassName);
    }
  }
}
