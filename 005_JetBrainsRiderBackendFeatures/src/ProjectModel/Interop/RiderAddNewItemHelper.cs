/*
 * Writes the text of newly created project items, either into an already open managed document or
 * straight to disk, applying the line-separator and no-BOM settings. WriteText checks the
 * NoBomForNewFiles setting. When it is true, WriteText calls SetPathText with a BOM-less UTF-8
 * encoding; otherwise it hands off to the base class. SetPathText prefers the open document and
 * saves it. It writes the file directly, with separators unified, only when there is no such
 * document or the document is in a temporary state. CreateNewFile records the configured line
 * ending for the path before the base class creates the file.
 */
using System.Text;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.Impl;
using JetBrains.DocumentModel.impl;
using JetBrains.DocumentModel.Storage;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.Rider.Model;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Interop;

[SolutionComponent]
public class RiderAddNewItemHelper : AddNewItemHelper
{
    [NotNull]
    private readonly ILogger myLogger;

    [NotNull]
    private readonly IViewableProperty<LineSeparators> myLineSeparator;

    [NotNull]
    private readonly IViewableProperty<bool> myNoBomForNewFiles;

    public RiderAddNewItemHelper(
        [NotNull] SettingsModel settingsModel,
        [NotNull] DocumentToProjectFileMappingStorage documentToProjectFileMappingStorage,
        [NotNull] IDocumentStorageHelpers documentStorageHelpers,
        [NotNull] ILogger logger)
        : base(documentToProjectFileMappingStorage, documentStorageHelpers)
    {
        myLogger = logger;
        myLineSeparator = settingsModel.LineSeparator;
        myNoBomForNewFiles = settingsModel.NoBomForNewFiles;
    }

    protected override void SetPathText(VirtualFileSystemPath path, string fileText, Encoding overrideEncoding)
    {
        if (DocumentToProjectFileMappingStorage.TryGetDocumentByPath(path) is ManagedDocumentBase document)
        {
            if (overrideEncoding != null)
                document.Encoding = overrideEncoding;
            // The document receives LF-only text, so "a\r\nb" becomes "a\nb".
            var newLines = fileText.Replace("\r\n", "\n");
            // The range from 0 to the current length replaces the whole document content rather
            // than appending to it.
            document.ReplaceText(new TextRange(0, document.GetTextLength()), newLines);
            // A temporary-state document is not saved here, so control falls through and the file
            // is also written to disk below.
            if (!document.IsInTemporaryState)
            {
                DocumentStorageHelpers.SaveDocument(document);
                return;
            }
        }

        // With no separator setting, the text is written with whatever line breaks it already has.
        if (myLineSeparator.HasValue())
            fileText = LineEndings.UnifyLineSeparators(new ArrayBuffer(fileText), myLineSeparator.Value.ToBackend());

        path.WriteAllText(fileText, overrideEncoding);
    }

    [NotNull]
    private static readonly UTF8Encoding ourUtf8EncodingNoBom = new UTF8Encoding(false);

    protected override void WriteText(VirtualFileSystemPath path, string fileText)
    {
        // Logs the setting's value, or "<unset>" when it has none.
        myLogger.Info($"NoBomForNewFiles Value: {(myNoBomForNewFiles.HasValue() ? myNoBomForNewFiles.Value.ToString() : "<unset>")}");

        // Only a set, true value takes the no-BOM path; an unset or false value leaves encoding to
        // the base class.
        if (myNoBomForNewFiles.HasTrueValue())
            SetPathText(path, fileText, ourUtf8EncodingNoBom);
        else
            base.WriteText(path, fileText);
    }

    /// <summary>
    /// The empty body means no base-class step runs when file text is ensured.
    /// </summary>
    protected override void EnsureCreateFileText(string fileText, IProjectFile file)
    {
    }

    protected override IProjectFile CreateNewFile(IProjectFolder folder, VirtualFileSystemPath filePath, string fileText,
        FileCreationParameters parameters = null, IFileCreationContext context = null)
    {
        // The line ending is registered for the path before the base call, so it is already
        // recorded when the file is created.
        if (myLineSeparator.HasValue())
            folder.GetSolution().GetComponent<RiderDocumentOperationsImplCore>()
                .SetDetectedLineEndings(filePath, myLineSeparator.Value.ToBackend());

        return base.CreateNewFile(folder, filePath, fileText, parameters, context);
    }
}
