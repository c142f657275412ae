// Stand-in for the vendor platform's SyntaxHighlightingManager: a language's syntax highlighting (a
// [Language] service): its processor of a file's tree, and the daemon stage process that runs it.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Daemon.Syntax
{
  public abstract class SyntaxHighlightingManager
  {
    public virtual SyntaxHighlightingProcessor CreateProcessor() => null;

    public virtual SyntaxHighlightingProcessor CreateProcessor(IPsiSourceFile sourceFile, IFile psiFile) => CreateProcessor();

    /// <summary>The process that highlights the file (none when the language has no processor for it).</summary>
    public virtual SyntaxHighlightingStageProcess CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, IFile psiFile) =>
      CreateProcessor(process.SourceFile, psiFile) is { } processor ? new SyntaxHighlightingStageProcess(process, settings, psiFile, processor) : null;
  }
}
