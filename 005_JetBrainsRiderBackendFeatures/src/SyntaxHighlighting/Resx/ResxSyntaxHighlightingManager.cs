/*
 * Registers a syntax highlighting manager for the Resx language whose CreateProcess returns null,
 * so no syntax highlighting stage process is built from it for Resx files.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resx;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Resx
{
  [Language(typeof(ResxLanguage))]
  internal class ResxSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingStageProcess CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings, IFile getPrimaryPsiFile)
    {
      return null;
    }
  }
}
