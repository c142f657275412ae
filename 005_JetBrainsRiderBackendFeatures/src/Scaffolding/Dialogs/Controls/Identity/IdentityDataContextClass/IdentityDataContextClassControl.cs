/*
 * Builds the Identity scaffolding row that pairs a data context class picker with a checkbox bound
 * to the model's UseSqlite property, and places both on a dialog grid. The constructor hands the
 * inner DataContextClassModel to the base control, then creates the checkbox, then links the
 * checkbox's enabled state to the picker's values. The checkbox starts disabled when no classes
 * are passed in and becomes enabled once a value is added.
 */
#nullable enable
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using static JetBrains.IDE.UI.Extensions.BeControls;
using static JetBrains.IDE.UI.Extensions.BeLayouterExtensions;
using static JetBrains.IDE.UI.Extensions.BeToggleControlsExtensions;
using static JetBrains.IDE.UI.Extensions.BeUtilExtensions;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Identity.IdentityDataContextClass;

public class IdentityDataContextClassControl : DataContextClassControl
{
  private readonly IdentityDataContextClassModel myModel;
  public readonly BeCheckbox UseSqliteCheckBox;

  public IdentityDataContextClassControl(Lifetime lifetime, IProject project, IDialogHost dialogHost, IIconHost iconHost,
    IdentityDataContextClassModel model, ScaffoldingClassPresentation[] data) : base(lifetime, project, dialogHost, iconHost, data,
    model.DataContextClassModel, true)
  {
    myModel = model;
    // Must run before InitDataContextComboBox, which reads UseSqliteCheckBox; swapping the two
    // calls would leave that field null when it is used.
    UseSqliteCheckBox = InitUseSqliteCheckBox();
    InitDataContextComboBox(data);
  }

  public override void AddControlToGrid(BeSpanGrid grid)
  {
    var contextGrid = GetEmptyGrid(GridOrientation.Vertical);
    contextGrid.AddElement(DataContextClassComboBox).AddElement(AddDataContextClassButton, BeSizingType.Content);
    grid.AddColumnElementToNewRow(
      contextGrid.WithDescription(Strings._DataContextClass_Text, Lifetime, GridOrientation.Vertical,
        myModel.DataContextClassModel.DataContextClass.Id.Id), sizingType2: BeSizingType.Content);

    var useSqlGrid = GetEmptyGrid(GridOrientation.Vertical);
    // A content-sized spacer comes before the checkbox in its own grid, and that grid goes on a
    // new row after the class picker row.
    useSqlGrid.AddElement(GetSpacer(), BeSizingType.Content).AddElement(UseSqliteCheckBox, BeSizingType.Content);

    grid.AddColumnElementToNewRow(useSqlGrid, sizingType2: BeSizingType.Content);
  }


  private BeCheckbox InitUseSqliteCheckBox()
  {
    return myModel.UseSqlite.GetBeCheckBox(Lifetime, Strings.UseSQ_LiteInsteadOfSQLServer_Text, isLocalizable: true);
  }

  private void InitDataContextComboBox(
    ScaffoldingClassPresentation[] data)
  {
    // With an empty class list there is nothing to pick, so the SQLite option starts disabled.
    if (data.IsEmpty())
      UseSqliteCheckBox.Enabled.SetValue(false);
    // Only additions are handled: adding any value to the picker enables the checkbox, and
    // removals never disable it again, even if the list becomes empty.
    DataContextClassComboBox.Values.AdviseAddRemove(Lifetime, (addRemove, _, control) =>
    {
      if (addRemove == AddRemove.Add)
        UseSqliteCheckBox.Enabled.SetValue(true);
    });
  }
}
