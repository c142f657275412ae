// Stand-in for the vendor platform's TreeConfiguration: the columns of a list control, each with its
// header, size and alignment.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public sealed class TreeConfiguration
  {
    public TreeConfiguration(params (string Header, BeSizingType Size, BeAlignment Alignment)[] columns) { Columns = columns; }

    public (string Header, BeSizingType Size, BeAlignment Alignment)[] Columns { get; }
  }
}
