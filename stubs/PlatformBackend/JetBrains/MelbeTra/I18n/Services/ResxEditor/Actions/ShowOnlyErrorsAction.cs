// Stand-in for the vendor platform's ShowOnlyErrorsAction: the toolbar's filter of the entries with errors.
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions
{
  [Action("ResxEditor.ShowOnlyErrorsAction", "Show Only Errors")]
  public class ShowOnlyErrorsAction
  {
  }
}
