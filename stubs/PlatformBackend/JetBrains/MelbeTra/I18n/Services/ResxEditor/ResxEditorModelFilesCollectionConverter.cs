// Stand-in for the vendor platform's ResxEditorModelFilesCollectionConverter: the files' panel of the
// editor: a check box of each file (its name), checked while the editor shows its entries.
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.Actions;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public static class ResxEditorModelFilesCollectionConverter
  {
    public static BeControl Convert(Lifetime lifetime, ResxEditorFilesCollectionModel files, IIconHost iconHost, IDialogHost dialogHost,
      ResxEditorFileChanger fileChanger, IActionDefs actionDefs, IShellLocks shellLocks, ActionGroupHost actionGroupHost)
    {
      var panel = new BeGrid(GridOrientation.Vertical);
      foreach (var root in files.Roots)
      {
        var file = (ResxEditorFile)root.DataValue;
        panel.Items.Add(file.IsSelected.GetBeCheckBox(lifetime, file.Name));
      }
      return panel;
    }
  }
}
