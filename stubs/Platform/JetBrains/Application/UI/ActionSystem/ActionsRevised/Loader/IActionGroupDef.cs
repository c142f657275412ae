// Stand-in for the vendor platform's IActionGroupDef: a group of the menus with the nodes it shows.
using System.Collections.Generic;
using JetBrains.Application.UI.ActionsRevised.Loader;

namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Loader
{
  public interface IActionGroupDef : IActionNodeDef
  {
    IList<IActionNodeDef> MenuChildren { get; }
  }
}
