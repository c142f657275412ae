// Stand-in for the vendor platform's InspectGroupWorkflow: an entry of the inspect-this menu and what it runs.
using System;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.InspectThis
{
  public sealed class InspectGroupWorkflow
  {
    public InspectGroupWorkflow(string title, string actionId, InspectGroup group, Action execute, int order, IconId icon = null)
    {
      Title = title;
      ActionId = actionId;
      Group = group;
      Execute = execute;
      Order = order;
      Icon = icon;
    }

    public string Title { get; }
    public string ActionId { get; }
    public InspectGroup Group { get; }
    public Action Execute { get; }
    public int Order { get; }
    public IconId Icon { get; }
  }
}
