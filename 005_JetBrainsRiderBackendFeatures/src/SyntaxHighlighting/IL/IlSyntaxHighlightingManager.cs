/*
 * Registers a syntax highlighting manager for the IL language whose CreateProcess returns null, so
 * it supplies no syntax highlighting stage process for IL files.
 */
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.IL;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.IL
{
    [Language(typeof(ILLanguage))]
    internal class IlSyntaxHighlightingManager : SyntaxHighlightingManager
    {
        public override SyntaxHighlightingStageProcess CreateProcess(IDaemonProcess process,
            IContextBoundSettingsStore settings, IFile getPrimaryPsiFile)
        {
            return null;
        }
    }
}
