/*
 * Checks whether a text snippet parses as a C# statement. The snippet is built into a statement
 * tree for the given module, and the whole tree is then walked depth-first for any error node. The
 * class is registered for the C# language, so it can be looked up as that language's syntax
 * checker.
 */
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.PsiFeatures.Actions
{
    [Language(typeof(CSharpLanguage))]
    [ZoneMarker(typeof(ILanguageCSharpZone))]
    public class CSharpCheckCodeSyntax : ICheckCodeSyntax
    {
        public bool CheckCodeSyntax(IPsiModule module, string format)
        {
            // Root() moves up to the top of the parsed fragment, so the search covers error nodes
            // anywhere in it and not only under the statement.
            var parent = CSharpElementFactory.GetInstance(module).CreateStatement(format).Root();
            return !HasErrorElement(parent);
        }

        private bool HasErrorElement([CanBeNull] ITreeNode root)
        {
            // A null node counts as an error, so a missing tree reports invalid syntax instead of
            // passing as valid.
            if (root is null || root is IErrorElement)
            {
                return true;
            }

            // The walk stops at the first error found, so later siblings are only visited while
            // everything before them is clean.
            for (var child = root.FirstChild; child != null; child = child.NextSibling)
            {
                if (HasErrorElement(child))
                    return true;
            }

            return false;
        }
    }
}
