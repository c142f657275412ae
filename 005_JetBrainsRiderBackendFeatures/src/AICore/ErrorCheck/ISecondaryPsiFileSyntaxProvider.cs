/*
 * Contract for turning a primary PSI file into a generated text buffer, which also returns that
 * text's language and a range translator through out parameters.
 */
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Impl.Shared;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Text;

namespace JetBrains.Rider.Backend.Features.AICore.ErrorCheck
{
    internal interface ISecondaryPsiFileSyntaxProvider
    {
        IBuffer GenerateSecondaryPsiFile(IFile primaryFile, IPsiSourceFile psiSourceFile, out PsiLanguageType language, out ISecondaryRangeTranslator secondaryRangeTranslator);   
    }
}
