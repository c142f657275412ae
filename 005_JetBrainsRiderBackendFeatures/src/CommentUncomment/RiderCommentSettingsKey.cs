/*
 * Declares a settings group under housekeeping settings that holds one boolean about caret
 * movement after a line comment action.
 */
using JetBrains.Application.Settings;
using static JetBrains.Application.Settings.WellKnownRootKeys;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.CommentUncomment
{
  [SettingsKey(typeof(HousekeepingSettings), typeof(Strings), nameof(Strings.CommentSettingsKeyName))]
  public class RiderCommentSettingsKey
  {
    /// <summary>
    /// Defaults to true when no stored value exists.
    /// </summary>
    [SettingsEntry(true, typeof(Strings), nameof(Strings.ShouldMoveCaretToNextLineOnLineCommentActionName))]
    public bool ShouldMoveCaretToNextLineOnLineCommentAction;
  }
}
