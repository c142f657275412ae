/*
 * Holds the state behind the Identity data context row: the shared data context class model and a
 * UseSqlite flag that the control binds its checkbox to.
 */
#nullable enable
using JetBrains.DataFlow;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Identity.IdentityDataContextClass;

public class IdentityDataContextClassModel
{
  public DataContextClassModel DataContextClassModel { get; }
  public IProperty<bool> UseSqlite { get; }

  public IdentityDataContextClassModel()
  {
    DataContextClassModel = new DataContextClassModel();
    // Starts false, so the checkbox is unticked when the dialog opens.
    UseSqlite = new Property<bool>(nameof(UseSqlite), false);
  }
}
