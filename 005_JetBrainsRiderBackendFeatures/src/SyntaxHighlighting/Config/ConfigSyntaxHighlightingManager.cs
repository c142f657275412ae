/*
 * Registers a syntax highlighting manager for the web config language whose CreateProcess always
 * returns null, so this manager supplies no syntax highlighting stage process for those files.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Web.WebConfig;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Config
{
  [Language(typeof(WebConfigLanguage))]
  internal class ConfigSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingStageProcess CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings, IFile getPrimaryPsiFile)
    {
      return null;
    }
  }
}
