/*
 * Registers a syntax highlighting manager for the regular expression base language whose
 * CreateProcess always returns null and ignores its arguments, so this manager contributes no
 * syntax highlighting stage process to the daemon for such files.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.RegExp;
using JetBrains.MelbeTra.Psi.RegExp.BaseLanguage;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Regex.JetBrains.Rider.Backend.Features.SyntaxHighlighting.Config
{
  [Language(typeof(RegexBaseLanguage))]
  internal class RegexSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingStageProcess CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings, IFile getPrimaryPsiFile)
    {
      return null;
    }
  }
}
