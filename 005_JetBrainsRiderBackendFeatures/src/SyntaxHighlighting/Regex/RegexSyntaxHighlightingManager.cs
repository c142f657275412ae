/*
 * Registers a syntax highlighting manager for the regex base language whose CreateProcessor
 * returns null for every file, so no highlighting processor is produced for regex PSI here.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.RegExp.BaseLanguage;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Regex
{
  [Language(typeof(RegexBaseLanguage), InstantiationEx.LegacyDefault)]
  internal class RegexSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingProcessor CreateProcessor(IPsiSourceFile sourceFile, IFile psiFile)
    {
      return null;
    }
  }
}
