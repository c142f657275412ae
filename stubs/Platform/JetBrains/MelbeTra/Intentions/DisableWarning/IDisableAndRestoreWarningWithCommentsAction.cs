// Stand-in for the vendor platform's IDisableAndRestoreWarningWithCommentsAction: the bulb action that disables a warning by a comment before its code and restores it by one after.
using JetBrains.MelbeTra.Feature.Services.Bulbs;

namespace JetBrains.MelbeTra.Intentions.DisableWarning
{
  public interface IDisableAndRestoreWarningWithCommentsAction : IBulbAction
  {
  }
}
