// Stand-in for the vendor platform's IBrokenUnitTestElementGutterMarkItemProvider: a shell component that
// adds an item to the menu of a broken unit-test element's gutter mark.
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Daemon.Highlighting;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.Editor
{
  public interface IBrokenUnitTestElementGutterMarkItemProvider
  {
    BulbMenuItem TryCreateBulbMenuItem(BrokenUnitTestElementHighlighting highlighting);
  }
}
