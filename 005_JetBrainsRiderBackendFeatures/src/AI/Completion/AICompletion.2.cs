/*
 * Registers two asynchronous handlers on the current solution's AI completion model, and each one
 * runs its body through psiFiles.CommitWithRetryBackgroundRead after rebuilding an editor data
 * context from the context sent with the request. The first handler collects the code set for the
 * file at the request's marker and turns every other code set into an attachment for a completion
 * request. The second wraps the submitted code in a C# fenced block and feeds it to a C#
 * completion session as if it were a model response. It returns the session's insert text with
 * tabs expanded and LF line endings, or an empty failed response.
 */
using System.Linq;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.AI.CSharp.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.AI.Explain;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;

namespace JetBrains.Rider.Backend.Features.AI.Completion
{
    [SolutionComponent]
    public class AICompletion
    {
        public AICompletion(SolutionModel solutionModel, CodeCompletionProvider completionProvider, IPsiFiles psiFiles)
        {
            var solution = solutionModel.GetCurrentSolution();
            var modelBackend = solution.GetAICompletionModel();

            modelBackend.GetCompletionRequestParameters.SetAsync(async (lt, args) =>
                await psiFiles.CommitWithRetryBackgroundRead(lt, () =>
                {
                    var dataContext = Shell.Instance.GetComponent<RdDataContextFactory>()
                        .CreateDataContextFrom(lt, args.DataContext);

                    var isAvailable = completionProvider.TryCreateCompletionCodeSet(dataContext, args.Marker,
                        out var codeSets, out var psiSourceFile);

                    // Returning null tells the caller that completion cannot be built here, for
                    // example when the provider produces no code sets for the marker.
                    if (!isAvailable)
                        return null;

                    // Single throws unless exactly one code set belongs to the source file the
                    // provider reported, so that code set becomes the main code.
                    var codeSet = codeSets!.Single(codeSet => codeSet.PsiSourceFile == psiSourceFile);

                    // Except uses set semantics, so every remaining code set appears once as an
                    // attachment carrying its full path, code and presentable language name.
                    var additionalCodeSets = codeSets!.Except(new[] { codeSet });

                    return new CompletionRequestParameters(codeSet.Code, additionalCodeSets
                        .Select(codeSet =>
                            new Attachment(codeSet.PsiSourceFile.GetLocation().FullPath, codeSet.Code,
                                codeSet.PsiSourceFile.LanguageType.PresentableName)).ToList());
                }));


            modelBackend.CheckAndFormatCode.SetAsync(async (lt, args) =>
                await psiFiles.CommitWithRetryBackgroundRead(lt, () =>
                {
                    var dataContext = Shell.Instance.GetComponent<RdDataContextFactory>()
                        .CreateDataContextFrom(lt, args.DataContext);

                    // Each early exit returns an empty string with the flag false, so the caller
                    // sees the same failure shape wherever the check stops.
                    if (!CodeCompletionContext.TryCreate(dataContext, out var context))
                        return new CheckAndFormatCodeResponse(string.Empty, false);
                    
                    var textControl = dataContext.GetData(TextControlDataConstants.TEXT_CONTROL);
                    if (textControl == null)
                        return new CheckAndFormatCodeResponse(string.Empty, false);
                    
                    // The effective indent size is used below to expand each tab into that many
                    // spaces.
                    var indentSize = textControl.Options.IndentSize.Value.Effective;
                    
                    // Session creation and response acceptance are both required, and if either
                    // fails the result is a failure.
                    if (!CSharpCodeCompletionSessionFactory.TryCreateCreateSession(context, out var session) ||
                        !session.TrySetResponse("```csharp" + args.Code + "```"))
                        return new CheckAndFormatCodeResponse(string.Empty, false);

                    // With an indent size of 4, "\tx;\r\n" becomes "    x;": the tab is expanded,
                    // CRLF becomes LF and Trim removes the trailing newline.
                    return new CheckAndFormatCodeResponse(
                        session.TextToInsert.Replace("\t", new string(' ', indentSize)).Replace("\r\n", "\n").Trim(), true);
                }));
        }
    }
}
