// Stand-in for the vendor platform's IActionNodeDef: an action or group of the menus as the action
// loader found it.
using System;

namespace JetBrains.Application.UI.ActionsRevised.Loader
{
  public interface IActionNodeDef : IActionDefWithIdDescriptor
  {
    string ActionId { get; }
    string Text { get; }
    string Description { get; }

    /// <summary>The class of the node's icon (a compiled icon class with a static Id), or null.</summary>
    Type IconType { get; }
  }
}
