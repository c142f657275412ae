/*
 * A shell-wide live template manager that passes every dependency straight to its base class. It
 * changes only how initial template text is normalized: line breaks become LF regardless of the
 * document the template is inserted into.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.CommandProcessing;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Settings.Cache;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.LiveTemplates;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Psi;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Interop;

[ShellComponent]
public class RiderLiveTemplateManager : LiveTemplatesManager
{
    public RiderLiveTemplateManager([NotNull] Lifetime lifetime, [NotNull] ICommandProcessor commandProcessor, [NotNull] IShellLocks shellLocks, [NotNull] ILanguageManager languageManager, [NotNull] StoredTemplatesProvider storedTemplatesProvider, [NotNull] SettingsCacheManager settingsCacheManager, [NotNull] TextControlProperties textControlProperties, UndoManager undoManager)
        : base(lifetime, commandProcessor, shellLocks, languageManager, storedTemplatesProvider, settingsCacheManager, textControlProperties, undoManager)
    {}

    /// <summary>
    /// Newlines in the template text are rewritten to "\n", so "a\r\nb" yields "a\nb". The document
    /// argument is never read, so its own line-ending style has no effect on the result.
    /// </summary>
    public override string Normalize(string templateInitialText, IDocument document)
    {
        return templateInitialText.ReplaceNewLines("\n");
    }
}
