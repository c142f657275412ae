/*
 * Combines a model-class picker and a data-context-class picker into one scaffolding control that
 * shares a single lifetime and project. The constructor splits the supplied data and model bundles
 * between the two child controls. AddControlToGrid then adds both to the grid. The combo box and
 * button properties pass straight through to the children, so callers can reach those widgets
 * without touching the child controls.
 */
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.ModelClass;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses
{
  public class
    EntityFrameworkClassesControl : ScaffoldingControl
  {
    private readonly DataContextClassControl myDataContextClassControl;
    private readonly ModelClassControl myModelClassControl;

    public BeComboBox ModelClassComboBox => myModelClassControl.ModelClassComboBox;

    public BeComboBox DataContextClassComboBox => myDataContextClassControl.DataContextClassComboBox;

    public BeButton AddDataContextClassButton => myDataContextClassControl.AddDataContextClassButton;

    public EntityFrameworkClassesControl(Lifetime lifetime, IProject project, IDialogHost dialogHost, IIconHost iconHost,
      EntityFrameworkClassesData data, EntityFrameworkClassesModel model, bool allowCreateDataContext = true) :
      base(lifetime, project)
    {
      myModelClassControl = new ModelClassControl(lifetime, project, model.ModelClassModel, data.ModelClasses);
      // allowCreateDataContext defaults to true and goes only to the data-context child, which is
      // also where AddDataContextClassButton comes from.
      myDataContextClassControl = new DataContextClassControl(lifetime, project, dialogHost, iconHost,
        data.DataContextClasses, model.DataContextClassModel, allowCreateDataContext);
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      // The children are added in this order, so the model-class field is placed before the
      // data-context field.
      myModelClassControl.AddControlToGrid(grid);
      myDataContextClassControl.AddControlToGrid(grid);
    }
  }
}
