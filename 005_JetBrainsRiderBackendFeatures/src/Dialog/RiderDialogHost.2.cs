/*
 * Implements the IDE's color picker, file and folder dialogs and text prompt by sending requests
 * over DialogModel and blocking until the peer replies. The file dialogs follow one pattern.
 * GetParams turns the title, file types, start directory and optional file name into protocol
 * parameters, and a Sync call on the matching endpoint waits with no time limit. The returned path
 * string is then parsed back into a FileSystemPath, and a null reply stays null. The asynchronous
 * dialog interface runs the same synchronous calls and wraps their results in completed tasks.
 * Text prompts keep their validators in a per-request table for as long as the caller's lifetime
 * lasts.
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
    [ShellComponent]
    public class RiderDialogHost : IColorPickerDialogProvider, ICommonFileDialogs, IHideImplementation<DummyCommonFileDialogs>,
        ICommonDialogs, IHideImplementation<DummyCommonDialogs>, IAsyncCommonFileDialogs
    {
        private readonly DialogModel myModel;
        /// <summary>
        /// Both timeouts are TimeSpan.MaxValue, so every Sync call waits for as long as the dialog
        /// stays open.
        /// </summary>
        private readonly RpcTimeouts myEndlessTimeout = new RpcTimeouts(TimeSpan.MaxValue, TimeSpan.MaxValue);

        /// <summary>
        /// Maps a request id, which is a fresh GUID string, to a function that returns an error
        /// message for given text. EnterStringAsync adds and removes the entries.
        /// </summary>
        private readonly IDictionary<string, Func<string, string>> myValidatorsPerRequest =
            new Dictionary<string, Func<string, string>>();

        public RiderDialogHost(DialogModel model)
        {
            myModel = model;
        }

        [CanBeNull]
        private static RgbaColor ColorToModel(JetRgbaColor? color)
        {
            if (color.HasValue)
                return new RgbaColor(color.Value.R, color.Value.G, color.Value.B, color.Value.A);
            return null;
        }

        /// <summary>
        /// FromArgb takes alpha first, so the model's Alpha, Red, Green and Blue are passed in that
        /// order. A null reply yields null.
        /// </summary>
        private static JetRgbaColor? ModelToColor([CanBeNull] RgbaColor color)
        {
            if (color != null)
                return JetRgbaColor.FromArgb((byte) color.Alpha, (byte) color.Red, (byte) color.Green, (byte) color.Blue);
            return null;
        }

        public JetRgbaColor? ShowColorPickerDialog(JetRgbaColor? preselectedColor, ISolution solution)
        {
            return ModelToColor(myModel.ShowColorPickerDialog.Sync(ColorToModel(preselectedColor), myEndlessTimeout));
        }

        public FileSystemPath BrowseForFolder(string title = null, FileSystemPath initialFolder = null,
            IWindowOwner owner = null)
        {
            // Folder selection needs no file filter, so only the all-files entry is sent. A null
            // title falls back to a localized default.
            var @params = GetParams(title ?? Strings.SelectFolderDialogTitle, ChooseFileType.AllFilesOnly, initialFolder);
            var result = myModel.BrowseForOpenFolder.Sync(@params, myEndlessTimeout);
            // A null reply is returned as null; otherwise the string is parsed as a local path.
            return result == null ? null : FileSystemPath.Parse(result.Path, FileSystemPathInternStrategy.Local);
        }

        public IEnumerable<string> BrowseForFoldersWithMultiselect(string title = null,
            FileSystemPath initialFolder = null, IWindowOwner owner = null)
        {
            title = title ?? Strings.SelectFolders_Text;
            return null;
        }

        public FileSystemPath BrowseForOpenFile(string windowtitle, ChooseFileType[] filetypes,
            FileSystemPath initialDirectory)
        {
            var @params = GetParams(windowtitle ?? Strings.SelectFileDialogTitle, filetypes, initialDirectory);
            var result = myModel.BrowseForOpenFile.Sync(@params, myEndlessTimeout);
            return result == null ? null : FileSystemPath.Parse(result.Path, FileSystemPathInternStrategy.Local);
        }

        public FileSystemPath BrowseForFolderOrFile(string windowtitle, FileSystemPath initialFolder)
        {
            var @params = GetParams(windowtitle ?? Strings.SelectFolderOrFileDialogTitle, ChooseFileType.AllFilesOnly, initialFolder);
            var result = myModel.BrowseForOpenFolderOrFile.Sync(@params, myEndlessTimeout);
            return result == null ? null : FileSystemPath.Parse(result.Path, FileSystemPathInternStrategy.Local);
        }

        public ICollection<FileSystemPath> BrowseForOpenMultipleFiles(string windowtitle, ChooseFileType[] filetypes,
            FileSystemPath initialDirectory)
        {
            var @params = GetParams(windowtitle ?? Strings.SelectFilesDialogTitle, filetypes, initialDirectory);
            var result = myModel.BrowseForOpenMultipleFiles.Sync(@params, myEndlessTimeout);
            // Each returned path goes through TryParse rather than Parse, and a null reply gives a
            // null collection instead of an empty one.
            return result?.Select(p => FileSystemPath.TryParse(p.Path, FileSystemPathInternStrategy.Local)).ToArray();
        }

        public FileSystemPath BrowseForSaveFile(string windowtitle, ChooseFileType[] filetypes,
            FileSystemPath initialDirectory, string fileName)
        {
            var @params = GetParams(windowtitle ?? Strings.SelectFileDialogTitle, filetypes, initialDirectory, fileName);
            var result = myModel.BrowseForSaveFile.Sync(@params, myEndlessTimeout);
            return result == null ? null : FileSystemPath.Parse(result.Path, FileSystemPathInternStrategy.Local);
        }

        /// <summary>
        /// Each extension is normalized with GetTrimmedExtension before sending. A null initial
        /// directory becomes an empty path string, and fileName may stay null. filetypes must not
        /// be null, because Select is called on it directly.
        /// </summary>
        private static FileDialogParams GetParams([NotNull] string windowTitle, IEnumerable<ChooseFileType> filetypes,
            FileSystemPath initialDirectory = null, string fileName = null)
        {
            var chooseFileTypes =
                filetypes.Select(
                    x =>
                        new JetBrains.Rider.Model.Dialog.ChooseFileType(x.DisplayName,
                            x.Extensions.Select(ICommonFileDialogsEx.GetTrimmedExtension).ToList())).ToList();
            return new FileDialogParams(windowTitle, chooseFileTypes,
                new RdFileSystemPath(initialDirectory != null ? initialDirectory.ToString() : ""), fileName);
        }

        /// <summary>
        /// Despite its name, this method blocks on EditText.Sync until the peer answers. The
        /// combined validators are registered under a new GUID through Bracket, which adds the
        /// entry at once and removes it when the lifetime ends. An empty or null reply calls back
        /// with null. A reply that the aggregator rejects shows an error box quoting the message
        /// and also calls back with null. Any other reply is passed to the callback.
        /// </summary>
        public void EnterStringAsync(Lifetime lifetime, IDataContext context, string title, string label,
            string initialValue, Action<string> callback, params Func<string, string>[] validators)
        {
            var requestId = Guid.NewGuid().ToString();
            var request = new EditTextRequest(requestId, title, label, initialValue);
            var aggregator = new ValidationAggregator(validators);
            lifetime.Bracket(
                () => myValidatorsPerRequest[requestId] = s => aggregator.GetError(s),
                () => myValidatorsPerRequest.Remove(requestId));
            var result = myModel.EditText.Sync(request, myEndlessTimeout);
            if (result.IsEmpty())
            {
                callback(null);
                return;
            }

            var message = aggregator.GetError(result);
            if (!message.IsEmpty())
            {
                MessageBox.ShowError(Strings.InvalidText_Error__Text.Format(result.TODO(), message), null);
                callback(null);
                return;
            }
            callback(result);
        }

        /// <summary>
        /// Each asynchronous overload runs the synchronous dialog to completion and returns an
        /// already finished task holding its result.
        /// </summary>
        Task<FileSystemPath> IAsyncCommonFileDialogs.BrowseForFolder(string windowtitle, FileSystemPath initialFolder)
        {
            return Task.FromResult(((ICommonFileDialogs)this).BrowseForFolder(windowtitle, initialFolder));
        }

        Task<FileSystemPath> IAsyncCommonFileDialogs.BrowseForOpenFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder, string fileName)
        {
            return Task.FromResult(((ICommonFileDialogs)this).BrowseForOpenFile(windowtitle, filetypes, initialFolder));
        }

        Task<ICollection<FileSystemPath>> IAsyncCommonFileDialogs.BrowseForOpenMultipleFiles(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder)
        {
            return Task.FromResult(((ICommonFileDialogs)this).BrowseForOpenMultipleFiles(windowtitle, filetypes, initialFolder));
        }

        Task<FileSystemPath> IAsyncCommonFileDialogs.BrowseForSaveFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder, string fileName)
        {
            return Task.FromResult(((ICommonFileDialogs)this).BrowseForSaveFile(windowtitle, filetypes, initialFolder, fileName));
        }
    }
}
