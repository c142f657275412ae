// Stand-in for the vendor platform's IDisableOnceWarningByCommentAction: the bulb action that disables a warning once, by a comment before its line.
using JetBrains.MelbeTra.Feature.Services.Bulbs;

namespace JetBrains.MelbeTra.Intentions.DisableWarning
{
  public interface IDisableOnceWarningByCommentAction : IBulbAction
  {
  }
}
