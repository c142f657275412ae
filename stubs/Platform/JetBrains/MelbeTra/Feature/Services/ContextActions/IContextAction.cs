// Stand-in for the vendor platform's IContextAction: an action offered at the caret when it is
// available there, with the bulb items it puts in the menu.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.ContextActions
{
  public interface IContextAction : IBulbAction
  {
    bool IsAvailable(IUserDataHolder cache);
    IEnumerable<IntentionAction> CreateBulbItems();
  }
}
