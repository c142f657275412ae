/*
 * Holds the layout page text as a named observable string property, empty unless one is given.
 */
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage
{
  public class LayoutPageModel
  {
    public IProperty<string> LayoutPage { get; }

    public LayoutPageModel(string layoutPage = "")
    {
      LayoutPage = new Property<string>(nameof(LayoutPage), layoutPage);
    }
  }
}
