/*
 * Answers the frontend's check-code-syntax requests for the current solution. The constructor
 * binds an async handler on the solution's PSI features protocol model. For each request, PSI
 * files are committed and the handler then runs under a background read with the request's
 * lifetime. The handler turns the request's document id into a PSI source file and looks up the
 * syntax checker registered for that file's primary language. It returns whether the code block
 * parses, or an error result with a message when the file or the checker cannot be found. Failures
 * are reported as values, so the request is not failed by an exception.
 */
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.PsiFeatures.Actions;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.PsiFeatures
{
    [SolutionComponent(InstantiationEx.LegacyDefault)]
    public class RiderPsiFeaturesHost
    {
        private readonly Lifetime myLifetime;
        private readonly ISolution mySolution;
        private readonly IPsiFiles myPsiFiles;
        private readonly IThreading myThreading;
        private readonly ITextControlManager myTextControlManager;

        public RiderPsiFeaturesHost(Lifetime lifetime, ISolution solution, SolutionModel solutionModel, IPsiFiles psiFiles, ITextControlManager textControlManager, IThreading threading)
        {
            myLifetime = lifetime;
            mySolution = solution;
            myPsiFiles = psiFiles;
            myTextControlManager = textControlManager;
            // The threading service is the only dependency checked for null here, because the
            // handler relies on it for its thread assertion.
            myThreading = threading ?? throw new System.ArgumentNullException(nameof(threading));

            var riderPsiFeaturesModel = solutionModel.GetCurrentSolution().GetRiderPsiFeaturesModel();
            
            // The handler is bound once for the solution's lifetime. The lt passed with each call
            // scopes that single request.
            riderPsiFeaturesModel.CheckCodeSyntax.SetAsync(async (lt, parameters) =>
            {
                // The callback's CheckCodeResult becomes the awaited response to the frontend.
                return await psiFiles.CommitWithRetryBackgroundRead(lt, () =>
                {
                    return HandleCheckCodeSyntax(lt, parameters);
                });
            });
        }

        private CheckCodeResult HandleCheckCodeSyntax(Lifetime lifetime, CheckCodeSyntaxParams parameters)
        {
            // Guards the background-read contract. A call on the main thread would break this
            // assertion instead of parsing there.
            myThreading.AssertNonMainThread();
            
            // An unknown document id yields null, and the null-conditional carries it on to the
            // "Psi file not found" result.
            var document = mySolution.GetDocumentHost().TryGetDocument(parameters.DocumentId);
            var file = document?.GetPsiSourceFile(mySolution);
            if (file == null)
            {
                return new CheckCodeError("Psi file not found");
            }

            var provider = GetCheckCodeSyntaxProvider(file);
            if (provider == null)
            {
                return new CheckCodeError("Check code provider not found");
            }

            // The file's PSI module is passed so that the snippet is parsed in the context of that
            // module, not in the context of the file's text.
            var isValid = provider.CheckCodeSyntax(file.PsiModule, parameters.CodeBlock);
            return new CheckCodeSuccess(isValid);
        }

        private ICheckCodeSyntax? GetCheckCodeSyntaxProvider(IPsiSourceFile file)
        {
            // The lookup is keyed by the file's primary PSI language. For a C# file, this can find
            // the CSharpCheckCodeSyntax service marked for that language.
            return mySolution.GetComponent<ILanguageManager>().TryGetService<ICheckCodeSyntax>(file.PrimaryPsiLanguage);
        }
    }
}
