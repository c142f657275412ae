/*
 * C# syntax highlighting manager that ignores the project file type and returns a new
 * full-highlighting processor on every call.
 */
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.SyntaxHighlighting.CSharp;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.RiderFlow.BackendHost
{
    [Language(typeof(CSharpLanguage))]
    internal class UnityCSharpSyntaxHighlightingManager : RiderCSharpSyntaxHighlightingManager
    {
        protected override SyntaxHighlightingProcessor GetProcessor(ProjectFileType projectFileType)
        {
            return new RiderCSharpFullSyntaxHighlightingProcessor();
        }
    }
}
