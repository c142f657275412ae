/*
 * Registers a highlighting manager for the JavaScript language whose CreateProcessor returns a new
 * JavaScriptSyntaxHighlightingProcessor on every call, so no processor instance is shared between
 * callers.
 */
using JetBrains.RdBackend.Common.Features.SyntaxHighlighting;
using JetBrains.MelbeTra.Daemon.SyntaxHighlighting;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.JavaScript.LanguageImpl;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.JavaScript
{
    [Language(typeof(JavaScriptLanguage))]
    internal class JavaScriptRiderSyntaxHighlightingManager : RiderSyntaxHighlightingManager
    {
        public override SyntaxHighlightingProcessor CreateProcessor()
        {
            return new JavaScriptSyntaxHighlightingProcessor();
        }
    }
}
