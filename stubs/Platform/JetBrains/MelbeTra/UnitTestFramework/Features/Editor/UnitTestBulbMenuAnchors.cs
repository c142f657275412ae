// Stand-in for the vendor platform's UnitTestBulbMenuAnchors: the places of the unit-test items in a
// gutter mark's menu.
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.Editor
{
  public static class UnitTestBulbMenuAnchors
  {
    public static readonly IAnchor RunTestsAnchor = new InvisibleAnchor(BulbMenuAnchors.PermanentItem);
  }
}
