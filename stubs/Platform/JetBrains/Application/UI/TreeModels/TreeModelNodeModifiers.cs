// Stand-in for the vendor platform's TreeModelNodeModifiers: how a node of a tree model is shown.
using System;

namespace JetBrains.Application.UI.TreeModels
{
  [Flags]
  public enum TreeModelNodeModifiers
  {
    None = 0,
    Expanded = 1
  }
}
