/*
 * Shows coverage report dialogs through the notifications model and common file dialogs: a yes/no
 * message box, an error notification and a save-file dialog for export. All three use the same
 * fixed title.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.DataFlow;
using JetBrains.dotCover.Interactive.Core.Reporting.Presenters.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.Notifications;
using JetBrains.Util;
using JetBrains.Util.DataStructures;

namespace JetBrains.dotCover.RiderPlugin.Backend.Reporting
{
  [SnapshotPresentationComponent]
  internal class RiderReportDialogsPresenter : IReportDialogsPresenter
  {
    private const string MessageTitle = "Unit Tests Coverage";

    private readonly NotificationsModel myModel;
    private readonly ICommonFileDialogs myCommonFileDialogs;
    /// <summary>
    /// Both timeouts are TimeSpan.MaxValue, so the synchronous message box call waits for an answer
    /// without a practical limit.
    /// </summary>
    private readonly RpcTimeouts myEndlessTimeout = new(TimeSpan.MaxValue, TimeSpan.MaxValue);

    public RiderReportDialogsPresenter(NotificationsModel model, ICommonFileDialogs commonFileDialogs)
    {
      myModel = model ?? throw new ArgumentNullException(nameof(model));
      myCommonFileDialogs = commonFileDialogs ?? throw new ArgumentNullException(nameof(commonFileDialogs));
    }

    public bool ShowYesNoDialog(string message)
    {
      var model = new MessageBoxModel(message, MessageTitle, MessageBoxType.YES_NO);
      // This call blocks until a response comes back; any response other than YES counts as no.
      var dialogResult = myModel.MessageBox.Sync(model, myEndlessTimeout);
      return dialogResult == MessageBoxResponse.YES;
    }

    public void ShowErrorDialog(string errorMessage)
    {
      var model = new NotificationModel(MessageTitle, errorMessage, true,
        RdNotificationEntryType.ERROR, new List<NotificationHyperlink>());
      myModel.Notification(model);
    }

    public string ShowExportDialog(string presentName, string initFilename, string initDirectory, string defaultExtension)
    {
      // The save dialog offers one file type, built from the default extension and display name.
      var types = ChooseFileType.Add(defaultExtension, presentName);
      var pathBase =
        myCommonFileDialogs.BrowseForSaveFile(
          MessageTitle,
          types,
          FileSystemPath.Parse(initDirectory),
          initFilename);
      // Returns null when BrowseForSaveFile gives back no path.
      return pathBase?.FullPath;
    }
  }
}
