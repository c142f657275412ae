/*
 * Registers the spacious formatting action under its localized menu text; the class adds nothing
 * to the inherited SpaciousFormatCodeAction.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action(typeof(Strings), "SpaciousFormatActionText")]
  public class RiderSpaciousFormatCodeAction : SpaciousFormatCodeAction
  {
  }
}
