/*
 * Puts an on/off switch above the inherited layout page text box and comment label. The switch is
 * bound to the model's UseLayoutPage property. Changes to that property turn the text box and
 * label on or off, SetEnabled combines it with an outer enabled flag, and Validate skips the path
 * check while it is off.
 */
using JetBrains.Application.I18n;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rider.Backend.Resources;
using static JetBrains.Rider.Model.UIAutomation.BeSizingType;
using static JetBrains.Rider.Model.UIAutomation.GridOrientation;
using static JetBrains.Rider.Model.UIAutomation.BeMarginType;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage
{
  public class LayoutPageWithSwitchControl : LayoutPageControl
  {
    private readonly LayoutPageWithSwitchModel myModel;
    public readonly BeCheckbox UseLayoutPageCheckBox;

    public LayoutPageWithSwitchControl(
      Lifetime lifetime,
      IProject project,
      LayoutPageWithSwitchModel model,
      bool selected = false) : base(lifetime, project, model.LayoutPageModel)
    {
      myModel = model;
      // The model gets its initial value here, before the change handler below is registered, so
      // that first assignment does not reach the handler.
      UseLayoutPageCheckBox = InitUseLayoutCheckBox(selected);

      myModel.UseLayoutPage.Change.Advise(Lifetime, args =>
      {
        if (args.HasNew)
        {
          var value = args.New;
          LayoutPageTextBox.Enabled.SetValue(value);
          PathCommentLabel.Enabled.SetValue(value);
        }
      });
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      grid.AddColumnElementToNewRow(UseLayoutPageCheckBox);

      var setter = BeControls.GetEmptyGrid(Horizontal);
      setter.AddElements(
        LayoutPageTextBox.WithMargin(BeMargins.Create(Left, Tiny, Tiny, Tiny)),
        PathCommentLabel.WithMargin(BeMargins.Create(Left, Tiny, Tiny, Tiny))
      );

      grid.AddColumnElementToNewRow(setter, Fit, -1, Fill, false);
    }

    public void SetEnabled(bool isEnabled)
    {
      UseLayoutPageCheckBox.Enabled.SetValue(isEnabled);
      // The text box is usable only when the control is enabled and the switch is on; isEnabled
      // true with UseLayoutPage false still leaves it disabled.
      LayoutPageTextBox.Enabled.SetValue(isEnabled && myModel.UseLayoutPage.Value);
      PathCommentLabel.Enabled.SetValue(isEnabled && myModel.UseLayoutPage.Value);
    }
    
    private BeCheckbox InitUseLayoutCheckBox(bool selected)
    {
      // Writes to the model only when the value actually differs.
      if (myModel.UseLayoutPage.Value != selected)
      {
        myModel.UseLayoutPage.SetValue(selected);
      }
      return myModel.UseLayoutPage.GetBeCheckBox(Lifetime, Strings._UseALayoutPage_Text);
    }

    protected override (string Description, IconModel Icon, ValidationStates Status) Validate(string path)
    {
      // With the switch off any path passes, giving an empty description, no icon and status None.
      return myModel.UseLayoutPage.Value ? base.Validate(path) : ("".NON_LOCALIZABLE(), null, ValidationStates.None);
    }
  }
}
