// Stand-in for the vendor platform's UpdateEventArgs: the event of a tree model's nodes being updated.
using System;

namespace JetBrains.Application.UI.TreeModels
{
  public class UpdateEventArgs : EventArgs
  {
  }
}
