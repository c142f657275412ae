// Stand-in for the vendor platform's FileFormattingInfoWindowModelBase: the model of the window
// that tells where a source file's formatting settings come from. It holds the file and language
// shown (the EditorConfig files and the detected indent are a host's: not computed here).
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.EditorConfig;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.EditorConfig
{
  public abstract class FileFormattingInfoWindowModelBase
  {
    protected FileFormattingInfoWindowModelBase(Lifetime lifetime, ISolution solution, IConfigFileService configFileService, IShellLocks threading,
      ISettingsStore settingsStore, IIndentAutodetectService indentAutodetectService, IVsTabSettingsService vsTabSettingsService)
    {
      Lifetime = lifetime;
      Solution = solution;
      SourceFile = new Property<IPsiSourceFile>(lifetime, "FileFormattingInfo.SourceFile");
      Language = new Property<PsiLanguageType>(lifetime, "FileFormattingInfo.Language");
    }

    public Lifetime Lifetime { get; }
    public ISolution Solution { get; }
    public IProperty<IPsiSourceFile> SourceFile { get; }
    public IProperty<PsiLanguageType> Language { get; }

    public void ChangeSourceFile(IPsiSourceFile sourceFile, PsiLanguageType language)
    {
      SourceFile.Value = sourceFile;
      Language.Value = language;
    }
  }
}
