/*
 * Builds the Razor highlighting stage process for a file. The Razor processor needs the primary
 * PSI file to reach the solution's caching lexer service and the file's reference provider. For
 * that reason the process is created directly in CreateProcess, and the parameterless
 * CreateProcessor throws.
 */
using System;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CachingLexers;
using JetBrains.MelbeTra.Psi.Html.Parsing;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.MelbeTra.Psi.Razor.Parsing;
using JetBrains.MelbeTra.Psi.Razor.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Razor
{
  [Language(typeof(RazorLanguage), Instantiation.ContainerAsyncPrimaryThread)]
  public class RazorSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    private readonly IRazorTokenNodeTypes myRazorTokenNodeTypes;

    public RazorSyntaxHighlightingManager(IRazorTokenNodeTypes razorTokenNodeTypes)
    {
      myRazorTokenNodeTypes = razorTokenNodeTypes;
    }

    public override SyntaxHighlightingStageProcess CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings, IFile getPrimaryPsiFile)
    {
      // The true flag selects transitions-only mode, so the token mapping colors only code-block
      // tags and returns null for everything else.
      var processor = new RazorSyntaxHighlightingProcessor(myRazorTokenNodeTypes, getPrimaryPsiFile, true);
      return new SyntaxHighlightingStageProcess(process, settings, getPrimaryPsiFile, processor);
    }

    public override SyntaxHighlightingProcessor CreateProcessor()
    {
      throw new InvalidOperationException();
    }
  }
}
