// Stand-in for the vendor platform's ExecutableItem: what an item of a bulb menu does when chosen.
using System;

namespace JetBrains.Application.UI.Controls.BulbMenu.Items
{
  public sealed class ExecutableItem
  {
    private readonly Action myAction;

    public ExecutableItem(Action action) { myAction = action; }

    public void Execute() => myAction();
  }
}
