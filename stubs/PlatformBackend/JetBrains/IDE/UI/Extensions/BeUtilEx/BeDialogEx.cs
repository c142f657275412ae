// Stand-in for the vendor platform's dialogs of the IDE's controls: a control shown in a dialog of
// the IDE.
using System;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions.BeUtilEx
{
  public static class BeDialogEx
  {
    /// <summary>A dialog of the caption (its id names it for the IDE) whose content is the control.</summary>
    public static BeDialog InDialog(this BeControl content, string caption, string id)
    {
      var dialog = new BeDialog(caption ?? "", id ?? "");
      dialog.Content.Value = content;
      return dialog;
    }
  }
}
