/*
 * Registers the Asxx language's syntax highlighting manager. The processor it creates runs in
 * transitions-only mode, so only directive start and end tokens get a color from the token
 * mapping.
 */
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Asxx;
using JetBrains.MelbeTra.Psi.Asxx.Parsing;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Asxx
{
  [Language(typeof(AsxxLanguage), Instantiation.ContainerAsyncPrimaryThread)]
  internal class AsxxSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingProcessor CreateProcessor()
    {
      return new AsxxSyntaxHighlightingProcessor(true);
    }
  }
}
