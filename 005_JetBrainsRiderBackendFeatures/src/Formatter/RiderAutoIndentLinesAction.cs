/*
 * Registers a menu action under a localized text; the class adds no members, so all reindent
 * behavior comes from ReindentFormatCodeAction.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action(typeof(Strings), "AutoIndentLinesActionText")]
  public class RiderAutoIndentLinesAction : ReindentFormatCodeAction
  {
  }
}
