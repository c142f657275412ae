/*
 * Pairs an observable flag for whether to use a layout page with a nested LayoutPageModel built
 * from the layout page string. The flag defaults to off and the string to empty.
 */
using JetBrains.DataFlow;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage
{
  public class LayoutPageWithSwitchModel
  {
    public IProperty<bool> UseLayoutPage { get; }
    public LayoutPageModel LayoutPageModel { get; }

    public LayoutPageWithSwitchModel(bool isSelected = false, string layoutPage = "")
    {
      UseLayoutPage = new Property<bool>("UseLayoutPage", isSelected);
      LayoutPageModel = new LayoutPageModel(layoutPage);
    }
  }
}
