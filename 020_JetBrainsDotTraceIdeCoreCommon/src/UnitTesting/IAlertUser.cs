using System;
using JetBrains.Common.Util.ViewModel.ModalWindows;
using JetBrains.Interop.WinApi;
using JetBrains.Util;

namespace JetBrains.DotTrace.Ide.Core.UnitTesting
{
  /// <summary>
  /// Asks the user a question in a message box and tells which button answered it.
  /// </summary>
  public interface IAlertUser
  {
    DialogBoxCommandId Alert(string message, MessageBoxFlags flags);

    void AlertAsync(string message, MbButton buttons, MbIcon icon, Action<DialogBoxCommandId> resultCallback = null);
  }
}
