/*
 * Supplies the IDE's color picker, file and folder choosers and text-entry dialog by forwarding
 * each request over a dialog protocol model to the frontend. Each dialog is a synchronous call
 * with an unbounded timeout, so the calling thread waits until the user answers. Colors and
 * file-type filters are converted into protocol types on the way out, and the replies are
 * converted back. A null reply comes back to the caller as null. The async file-dialog interface
 * wraps the synchronous results in already-completed tasks. The text-entry dialog registers its
 * validators under a per-request id for its lifetime and checks the returned text again locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Controls;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Intentions.QuickFixes;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Dialog;
using JetBrains.Util;
using JetBrains.Util.Media;
using ChooseFileType = JetBrains.Application.UI.Controls.FileSystem.ChooseFileType;

namespace JetBrains.Rider.Backend.Features.Dialog
{
    /// <summary>
    /// The IHideImplementation markers name the dummy dialog implementations this component
    /// replaces.
    /// </summary>
    [ShellComponent]
    public class RiderDialogHost : IColorPickerDialogProvider, ICommonFileDialogs, IHideImplementation<DummyCommonFileDialogs>, ICommonDialogs, IHideImplementation<DummyCommonDialogs>, IAsyncCommonFileDialogs
    {
        private readonly DialogModel myModel;

        /// <summary>
        /// Both timeout values are TimeSpan.MaxValue, and this one instance is shared by every
        /// dialog call in the class.
        /// </summary>
        private readonly RpcTimeouts myEndlessTimeout = new(TimeSpan.MaxValue, TimeSpan.MaxValue);
        /// <summary>
        /// Keys are the GUID strings made in EnterStringAsync, and values map candidate text to an
        /// error message. Each entry exists only while its request's lifetime lasts.
        /// </summary>
        private readonly IDictionary<string, Func<string, string>> myValidatorsPerRequest = new Dictionary<string, Func<string, string>>();

        // endless timeout is used to wait until user select a color in dialog window, which requires unlimited amount of time

        public RiderDialogHost(DialogModel model)
        {
            myModel = model;
        }

        [CanBeNull]
        private static RgbaColor ColorToModel(JetRgbaColor? color)
        {
            // The channels are copied field by field. For example, R=255, G=0, B=0, A=128 becomes
            // RgbaColor(255, 0, 0, 128).
            return color.HasValue
                 ? new RgbaColor(color.Value.R, color.Value.G, color.Value.B, color.Value.A)
                 : null;
        }

        private static JetRgbaColor? ModelToColor([CanBeNull] RgbaColor color)
        {
            // FromArgb takes alpha first, so (255, 0, 0, 128) from the model becomes FromArgb(128,
            // 255, 0, 0), the same color. The byte casts keep only the low eight bits of each
            // channel.
            return color != null
                              ? (JetRgbaColor?) JetRgbaColor.FromArgb((byte) color.Alpha, (byte) color.Red, (byte) color.Green, (byte) color.Blue)
                              : null;
        }

        public JetRgbaColor? ShowColorPickerDialog(JetRgbaColor? preselectedColor, ISolution solution)
        {
            // A null preselected color is sent as null, and a null reply gives a null result.
            var resultModel = myModel.ShowColorPickerDialog.Sync(ColorToModel(preselectedColor), myEndlessTimeout);
            return ModelToColor(resultModel);
        }


        public FileSystemPath BrowseForFolder(string title = null, FileSystemPath initialFolder = null, IWindowOwner owner = null)
        {
            // Falls back to the localized folder title and to the all-files filter.
            var arguments = GetParams(title ?? Strings.SelectFolderDialogTitle, ChooseFileType.AllFilesOnly, initialFolder);
            var dialogResult = myModel.BrowseForOpenFolder.Sync(arguments, myEndlessTimeout);
            if (dialogResult == null)
                return null;
            
            return FileSystemPath.Parse(dialogResult.Path);
        }

        public IEnumerable<string> BrowseForFoldersWithMultiselect(string title = null, FileSystemPath initialFolder = null, IWindowOwner owner = null)
        {
            if (title == null)
                title = Strings.SelectFolders_Text;
            return null;
        }

        public FileSystemPath BrowseForOpenFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory)
        {
            var arguments = GetParams(windowtitle ?? Strings.SelectFileDialogTitle, filetypes, initialDirectory);
            var dialogResult = myModel.BrowseForOpenFile.Sync(arguments, myEndlessTimeout);
            if (dialogResult == null)
                return null;

            return FileSystemPath.Parse(dialogResult.Path);
        }

        public FileSystemPath BrowseForFolderOrFile(string windowtitle, FileSystemPath initialFolder)
        {
            var arguments = GetParams(windowtitle ?? Strings.SelectFolderOrFileDialogTitle, ChooseFileType.AllFilesOnly, initialFolder);
            var dialogResult = myModel.BrowseForOpenFolderOrFile.Sync(arguments, myEndlessTimeout);
            if (dialogResult == null)
                return null;

            return FileSystemPath.Parse(dialogResult.Path);
        }

        public ICollection<FileSystemPath> BrowseForOpenMultipleFiles(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory)
        {
            var arguments = GetParams(windowtitle ?? Strings.SelectFilesDialogTitle, filetypes, initialDirectory);
            var dialogResult = myModel.BrowseForOpenMultipleFiles.Sync(arguments, myEndlessTimeout);
            if (dialogResult == null)
                return null;

            // Unlike the single-path dialogs, each path is converted with TryParse. The array has
            // one entry per returned path, in the same order.
            return dialogResult.Select(p => FileSystemPath.TryParse(p.Path)).ToArray();
        }

        public FileSystemPath BrowseForSaveFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory, string fileName)
        {
            // This is the only dialog that forwards a suggested file name.
            var arguments = GetParams(windowtitle ?? Strings.SelectFileDialogTitle, filetypes, initialDirectory, fileName);
            var dialogResult = myModel.BrowseForSaveFile.Sync(arguments, myEndlessTimeout);
            if (dialogResult == null)
                return null;

            return FileSystemPath.Parse(dialogResult.Path);
        }

        /// <summary>
        /// Each filter keeps its display name, and each of its extensions is passed through
        /// GetTrimmedExtension. A null initial directory is sent as an empty path string, while a
        /// null fileName stays null.
        /// </summary>
        private static FileDialogParams GetParams([NotNull] string windowTitle, IEnumerable<ChooseFileType> filetypes, FileSystemPath initialDirectory = null, string fileName = null) => new(windowTitle, filetypes.Select(x=>new JetBrains.Rider.Model.Dialog.ChooseFileType(x.DisplayName, x.Extensions.Select(ICommonFileDialogsEx.GetTrimmedExtension).ToList())).ToList(), new RdFileSystemPath(initialDirectory?.ToString() ?? ""), fileName);

        public void EnterStringAsync(Lifetime lifetime, IDataContext context, string title, string label, string initialValue, Action<string> callback, params Func<string, string>[] validators)
        {
            // A fresh GUID keeps requests that overlap from sharing a dictionary key.
            var id = Guid.NewGuid().ToString();
            var request = new EditTextRequest(id, title, label, initialValue);
            var validator = new ValidationAggregator(validators);
            // Bracket adds the validator entry now and removes it when the lifetime terminates.
            lifetime.Bracket(() => myValidatorsPerRequest[id] = s => validator.GetError(s), () => myValidatorsPerRequest.Remove(id));
            // Despite the method's name, this call blocks until the user closes the editor.
            var result = myModel.EditText.Sync(request, myEndlessTimeout);
            // An empty reply counts as a cancellation, and the callback gets null.
            if (result.IsEmpty())
            {
                callback(null);
                return;
            }

            // A non-empty error message means the text failed validation. The user sees an error
            // box naming the text and the message, and the callback gets null.
            var errorMessage = validator.GetError(result);
            if (!errorMessage.IsEmpty())
            {
                MessageBox.ShowError(Strings.InvalidText_Error__Text.Format(result.TODO(), errorMessage));
                callback(null);
                return;
            }
            // The callback is invoked once on each path, with either null or the accepted text.
            callback(result);
        }

        Task<FileSystemPath> IAsyncCommonFileDialogs.BrowseForFolder(string windowtitle, FileSystemPath initialFolder)
        {
            // Task.FromResult returns a task that is already complete, because the dialog has
            // finished before the task is returned.
            return Task.FromResult(((ICommonFileDialogs) this).BrowseForFolder(windowtitle, initialFolder));
        }

        Task<FileSystemPath> IAsyncCommonFileDialogs.BrowseForOpenFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder, string fileName)
        {
            return Task.FromResult(((ICommonFileDialogs) this).BrowseForOpenFile(windowtitle, filetypes, initialFolder));
        }

        Task<ICollection<FileSystemPath>> IAsyncCommonFileDialogs.BrowseForOpenMultipleFiles(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder)
        {
            return Task.FromResult(((ICommonFileDialogs) this).BrowseForOpenMultipleFiles(windowtitle, filetypes, initialFolder));
        }

        Task<FileSystemPath> IAsyncCommonFileDialogs.BrowseForSaveFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder, string fileName)
        {
            return Task.FromResult(((ICommonFileDialogs) this).BrowseForSaveFile(windowtitle, filetypes, initialFolder, fileName));
        }
    }
}
