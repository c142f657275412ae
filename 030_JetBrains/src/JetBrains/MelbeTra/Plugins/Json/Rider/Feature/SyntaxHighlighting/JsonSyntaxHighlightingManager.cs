/*
 * Registers a syntax highlighting manager for JsonNewLanguage whose processor factory builds no
 * processor for any file.
 */
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Plugins.Json.Psi;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Application.Parts;

namespace JetBrains.MelbeTra.Plugins.Json.Rider.Feature.SyntaxHighlighting
{
    [Language(typeof(JsonNewLanguage), Instantiation.DemandAnyThreadSafe)]
    internal class JsonSyntaxHighlightingManager : SyntaxHighlightingManager
    {
        public override SyntaxHighlightingProcessor CreateProcessor(IPsiSourceFile sourceFile, IFile? psiFile)
        {
            // Returns null whatever sourceFile and psiFile are, including a null psiFile, so no
            // processor object is ever built here.
            return null;
        }
    }
}
