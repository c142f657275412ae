// Stand-in for the vendor platform's access to a control's list of child controls as a value (the grid's items).
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeControlListEx
  {
    extension(IViewableList<BeControl> items)
    {
      public IList<BeControl> Value => items;
    }
  }
}
