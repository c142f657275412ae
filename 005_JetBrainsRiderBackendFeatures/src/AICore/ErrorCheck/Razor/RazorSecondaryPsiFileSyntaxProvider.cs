/*
 * Produces the generated code for a Razor file as a text buffer. It also returns the generated
 * language and a range translator built from the generator's range map. Any file it cannot handle
 * yields null.
 */
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FileTypes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Impl.Shared;
using JetBrains.MelbeTra.Psi.Razor.Generate;
using JetBrains.MelbeTra.Psi.Razor.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Text;

namespace JetBrains.Rider.Backend.Features.AICore.ErrorCheck.Razor
{
    [SolutionComponent(InstantiationEx.LegacyDefault)]
    internal class RazorSecondaryPsiFileSyntaxProvider : ISecondaryPsiFileSyntaxProvider
    {
        public IBuffer GenerateSecondaryPsiFile(IFile primaryFile, IPsiSourceFile psiSourceFile, out PsiLanguageType language, out ISecondaryRangeTranslator secondaryRangeTranslator)
        {
            // Both out parameters are cleared first, so each early null return leaves them null.
            language = null;
            secondaryRangeTranslator = null;
            if (primaryFile is not IRazorFile razorFile)
                return null;

            // The generator is looked up by the source file's language type; if none is
            // registered, there is no secondary text.
            var codeGenerator = Shell.Instance.GetComponent<IProjectFileTypeServices>().TryGetService<IRazorCodeGenerator>(psiSourceFile.LanguageType);
            if (codeGenerator == null)
                return null;

            var generationResult = codeGenerator.Generate(razorFile, psiSourceFile, false);
            // An empty generation result is treated the same as no result.
            if (generationResult.Length == 0)
                return null;

            var buffer = new StringBuffer(generationResult.ToString());
            language = generationResult.LanguageType;
            secondaryRangeTranslator = new RangeTranslatorWithGeneratedRangeMap(generationResult.GeneratedRangeMap);
            return buffer;
        }
    }
}
