// Stand-in for the vendor platform's LiveTemplatesManager: the live templates of the product, as the settings hold them,
// and the form of a template's text in a document.
using JetBrains.Application;
using JetBrains.Application.CommandProcessing;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel.Settings.Cache;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.LiveTemplates
{
  [ShellComponent]
  public class LiveTemplatesManager
  {
    public LiveTemplatesManager(StoredTemplatesProvider storedTemplatesProvider) { StoredTemplatesProvider = storedTemplatesProvider; }

    public LiveTemplatesManager(Lifetime lifetime, ICommandProcessor commandProcessor, IShellLocks shellLocks, ILanguageManager languageManager,
      StoredTemplatesProvider storedTemplatesProvider, SettingsCacheManager settingsCacheManager, TextControlProperties textControlProperties,
      UndoManager undoManager) : this(storedTemplatesProvider) { }

    public StoredTemplatesProvider StoredTemplatesProvider { get; }

    /// <summary>The text of a template as it goes into the document (here, as the template writes it).</summary>
    public virtual string Normalize(string templateInitialText, IDocument document) => templateInitialText;
  }
}
