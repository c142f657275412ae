// Stand-in for the vendor platform's TreeConfiguration: the columns of a list control, each with its
// header, size and alignment.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public sealed class TreeConfiguration
  {
    public TreeConfiguration(params (string Header, BeSizingType Size, BeAlignment Alignment)[] columns) { Columns = columns; }

    public (string Header, BeSizingType Size, BeAlignment Alignment)[] Columns { get; }

    /// <summary>The columns named "header,width" (auto: as wide as its cells, *: what is left).</summary>
    public TreeConfiguration(string[] columns) : this(System.Array.ConvertAll(columns, column =>
    {
      var comma = column.LastIndexOf(',');
      var width = comma < 0 ? "auto" : column.Substring(comma + 1).Trim();
      return (comma < 0 ? column : column.Substring(0, comma), width == "*" ? BeSizingType.Star : BeSizingType.Auto, BeAlignment.Center);
    }))
    {
    }

    /// <summary>The id of the action group of the list's context menu, which the host sends to the IDE.</summary>
    public string ContextMenuGroupId { get; private set; }

    public TreeConfiguration WithContextMenu(JetBrains.RdBackend.Common.Features.Actions.ActionGroupHost host, string groupId)
    {
      host.SendGroupId(groupId);
      ContextMenuGroupId = groupId;
      return this;
    }
  }
}
