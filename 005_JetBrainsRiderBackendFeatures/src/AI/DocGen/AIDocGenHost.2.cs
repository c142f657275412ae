/*
 * Serves three AI chat model calls for documentation comments. Each call resolves a document by
 * id, reads its primary syntax tree inside a commit-and-read callback on myPsiFiles, and maps an
 * offset or a range to declarations chosen by a per-language IAiDocGenSupportProvider. Single
 * lookups climb from the node at the position to the root and keep the first declaration the
 * provider returns and accepts. Range lookups take the common parent of the nodes at both ends and
 * collect applicable declarations whose name lies inside the selection. Found declarations become
 * TargetEntry values, and UpdateDoc reuses the same lookup before it rewrites and formats the doc
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Application.Progress;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Backend.Features.AI.DocGen
{
    /// <summary>
    /// The constructor stores the dependencies and also installs the three async handlers on the AI
    /// chat model, so the handlers exist only once this component has been constructed.
    /// </summary>
    [SolutionComponent]
    public class AIDocGenHost
    {
        private readonly ILogger myLogger;
        private readonly JetBrains.ProjectModel.ISolution mySolution;
        private readonly ILanguageManager myLanguageManager;
        private readonly IDocumentHost myDocumentHost;
        private readonly IPsiFiles myPsiFiles;

        public AIDocGenHost(ILogger logger, JetBrains.ProjectModel.ISolution solution, SolutionModel solutionModel,
            ILanguageManager languageManager, IDocumentHost documentHost, IPsiFiles psiFiles)
        {
            myLogger = logger;
            mySolution = solution;
            myLanguageManager = languageManager;
            myDocumentHost = documentHost;
            myPsiFiles = psiFiles;

            // Each handler below catches any exception, logs only its message, and returns a
            // fallback value instead of failing the call.
            var aiChatModel = solutionModel.GetCurrentSolution().GetAIChatModel();
            aiChatModel.UpdateDoc.SetAsync(async (lt, args) =>
            {
                try
                {
                    // UpdateDoc returns a Task, so awaiting it here lets exceptions thrown inside
                    // the commit callback reach this catch.
                    await UpdateDoc(lt, args);
                }
                catch (Exception e)
                {
                    myLogger.Error($"Exception in UpdateDoc: {e.Message}");
                }

                // The call carries no payload, so Unit.Instance is returned both on success and
                // after a logged failure.
                return Unit.Instance;
            });
            aiChatModel.FindNearestTarget.SetAsync(async (lt, args) =>
            {
                try
                {
                    var result = await FindClosestTarget(lt, args);
                    // A null result means no applicable declaration encloses the offset, and that
                    // case falls through to the same placeholder as an exception.
                    if (result != null)
                    {
                        return result;
                    }
                }
                catch (Exception e)
                {
                    myLogger.Error($"Exception in FindNearestTarget: {e.Message}");
                }

                // The placeholder has an invalid range with empty text and empty context, so "not
                // found" is signalled by the range rather than by a null reply.
                var invalidRange = TextRange.InvalidRange.ToRdTextRange();
                return new TargetEntry(invalidRange, "", new GenericContextEntry("", invalidRange));
            });
            aiChatModel.FindTargetsInRange.SetAsync(async (lt, args) =>
            {
                try
                {
                    // ToList runs inside the try, so an exception raised while copying the
                    // sequence is logged here as well.
                    return (await FindClosestTargets(lt, args)).ToList();
                }
                catch (Exception e)
                {
                    myLogger.Error($"Exception in FindTargetsInRange: {e.Message}");
                }

                // A failure yields an empty list, which has the same shape as a selection that
                // contains no declarations.
                return new List<TargetEntry>();
            });
        }

        /// <summary>
        /// Replaces the documentation of the declaration found at args.TargetRange with
        /// args.DocText. The provider first computes a range from the document outside the
        /// transaction, then UpdateDocUnderTransaction edits the tree and returns the range that is
        /// actually formatted.
        /// </summary>
        public Task UpdateDoc(Lifetime lifetime, LLMUpdateDocArgs args)
        {
            // NotNull throws for an unknown document id, and the constructor's handler catches and
            // logs that exception.
            var document = myDocumentHost.TryGetDocument(args.DocumentId).NotNull("myDocumentHost.TryGetDocument(args.DocumentId)");
            var documentRange = new DocumentRange(document, args.TargetRange.ToTextRange());
            
            return myPsiFiles.CommitWithRetryMainRead(lifetime, () =>
                {
                    // Sets a universal compilation context only if none is set yet, and the using
                    // disposes it when the lambda ends.
                    using var cookie = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
                    var psiFile = document.GetPsiSourceFile(mySolution)
                        .NotNull()
                        .GetPrimaryPsiFile()
                        .NotNull();
                    // If no node covers the range, FindClosestTarget receives null, returns null,
                    // and the error below is logged.
                    var foundTarget = psiFile.FindNodeAt(documentRange);

                    var decl = FindClosestTarget(foundTarget);
                    if (decl != null)
                    {
                        var psiLanguageType = psiFile.Language;
                        var aiDocGenSupportProvider =
                            myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiLanguageType)
                                .NotNull("myLanguageManager.TryGetService<IAiDocGenSupportProvider>(language)");

                        var psiTransactions = psiFile.GetPsiServices().Transactions;
                        // This runs before the transaction, and its returned range is only an
                        // input to UpdateDocUnderTransaction, which may replace it.
                        var newDocBlockRange = aiDocGenSupportProvider.UpdateDocText(document, decl, args.DocText);
                        // The tree edit and the formatting happen inside one transaction.
                        psiTransactions.Execute("Update doc comment", () =>
                        {
                            newDocBlockRange =
                                aiDocGenSupportProvider.UpdateDocUnderTransaction(decl, newDocBlockRange, args.DocText);
                            // Formatting uses the range returned under the transaction, not the
                            // one from UpdateDocText, so it covers the block as inserted.
                            CodeFormatterHelper.Format(psiLanguageType, mySolution, newDocBlockRange,
                                CodeFormatProfile.DEFAULT, true, true, NullProgressIndicator.Create());
                        });
                
                        return;
                    }

                    // The task still completes without an exception here, so the handler returns
                    // Unit exactly as it does on success.
                    myLogger.Error("Invalid target node");
                });
        }

        /// <summary>
        /// Wraps each text piece from the provider in a fenced block made of three quotes and the
        /// language name, a newline, the text, a newline and closing quotes. For one piece "void
        /// F()" the result is '''Name\nvoid F()\n'''\n, and an empty sequence yields an empty
        /// string.
        /// </summary>
        private string CalculateTargetText(IDeclaration target, IAiDocGenSupportProvider aiDocGenSupportProvider)
        {
            var enumerable = aiDocGenSupportProvider.GetText(target);
            var stringBuilder = new StringBuilder();
            foreach (var s in enumerable)
            {
                stringBuilder.Append("'''" + target.Language.PresentableName + "\n");
                stringBuilder.Append(s);
                stringBuilder.Append("\n'''\n");
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the entry for the nearest applicable declaration enclosing args.Offset, or a
        /// task whose result is null when there is none. Unlike UpdateDoc, it uses the
        /// background-read commit variant and changes nothing.
        /// </summary>
        public Task<TargetEntry> FindClosestTarget(Lifetime lifetime, FindTargetArgs args)
        {
            var document = myDocumentHost.TryGetDocument(args.DocumentId).NotNull("myDocumentHost.TryGetDocument(args.DocumentId)");
            
            return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
                {
                    using var cookie = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
                    var psiFile = document.GetPsiSourceFile(mySolution)
                        .NotNull()
                        .GetPrimaryPsiFile()
                        .NotNull();
                    var documentOffset = new DocumentOffset(document, args.Offset);
                    // Starts from the node at a single position, for example inside a method body,
                    // and FindClosestTarget climbs from it to the enclosing declaration.
                    var foundTarget = psiFile.FindNodeAt(documentOffset);
                    var target = FindClosestTarget(foundTarget);
                    if (target == null)
                    {
                        return null;
                    }
                    var aiDocGenSupportProvider = 
                        myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language)
                        .NotNull("myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language)");
                    return CreateTargetEntry(target, aiDocGenSupportProvider);
                });
        }
        
        /// <summary>
        /// Collects declarations whose name range lies inside args.SelectionRange. Only the name
        /// has to be selected, not the body, so a selection that runs from one method's name to
        /// another method's name includes both if the provider accepts them.
        /// </summary>
        public Task<IEnumerable<TargetEntry>> FindClosestTargets(Lifetime lifetime, FindTargetsInRangeArgs args)
        {
            var document = myDocumentHost.TryGetDocument(args.DocumentId).NotNull("myDocumentHost.TryGetDocument(args.DocumentId)");
            var documentRange = new DocumentRange(document, args.SelectionRange.ToTextRange());
            
            return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
                {
                    using var cookie = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
                    var psiFile = document.GetPsiSourceFile(mySolution)
                        .NotNull()
                        .GetPrimaryPsiFile()
                        .NotNull();
                    // If either end of the selection has no node, the result is empty rather than
                    // partial.
                    var startFoundTarget = psiFile.FindNodeAt(documentRange.StartOffset);
                    var endFoundTarget = psiFile.FindNodeAt(documentRange.EndOffset);
                    if (startFoundTarget == null || endFoundTarget == null)
                    {
                        return EmptyList<TargetEntry>.Enumerable;
                    }

                    // Both end nodes lie under this common parent, so searching its subtree is
                    // enough to find every selected declaration.
                    var commonParent = startFoundTarget.FindCommonParent(endFoundTarget);
                    if (commonParent == null)
                    {
                        return EmptyList<TargetEntry>.Enumerable;
                    }

                    var aiDocGenSupportProvider = 
                        myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language)
                            .NotNull("myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language)");

                    // When the common parent is itself a selected and applicable declaration, it
                    // is returned alone and declarations nested in it are not listed.
                    if (commonParent is IDeclaration commonParentDeclaration)
                    {
                        var declarationRange = GetDeclarationDocumentRange(commonParentDeclaration);
                        if (declarationRange.ContainedIn(ref documentRange) && aiDocGenSupportProvider.IsApplicable(commonParentDeclaration))
                        {
                            return new List<TargetEntry> { CreateTargetEntry(commonParentDeclaration, aiDocGenSupportProvider) };
                        }
                    }
                    var targets = new List<TargetEntry>();
                    // Each declaration under the common parent is checked on its own, so nested
                    // declarations, such as methods inside a class that is not selected, can each
                    // be added.
                    foreach (var node in commonParent.CompositeDescendants())
                    {
                        if (node is IDeclaration declaration)
                        {
                            var declarationRange = GetDeclarationDocumentRange(declaration);
                            if (declarationRange.ContainedIn(ref documentRange) && aiDocGenSupportProvider.IsApplicable(declaration))
                            {
                                targets.Add(CreateTargetEntry(declaration, aiDocGenSupportProvider));
                            }
                        }
                    }

                    return targets;
                });
        }
        
        /// <summary>
        /// Builds the reply from the name range converted to the protocol range type, the fenced
        /// text from CalculateTargetText and the context supplied by the provider.
        /// </summary>
        private TargetEntry CreateTargetEntry(IDeclaration declaration, IAiDocGenSupportProvider aiDocGenSupportProvider)
        {
            var targetNameRange = declaration.GetNameDocumentRange().TextRange.ToRdTextRange();
            var targetText = CalculateTargetText(declaration, aiDocGenSupportProvider);
            var context = aiDocGenSupportProvider.CalculateContext(declaration);

            return new TargetEntry(targetNameRange, targetText, context);
        }

        /// <summary>
        /// Maps the declaration's name range to a document range through its containing file.
        /// Without a containing file it falls back to the whole declaration's range, so the
        /// ContainedIn checks then require the entire declaration to be selected.
        /// </summary>
        private DocumentRange GetDeclarationDocumentRange(IDeclaration declaration)
        {
            var nameRange = declaration.GetNameRange();
            var psiFile = declaration.GetContainingFile();
            if (psiFile == null)
            {
                return declaration.GetDocumentRange();
            }

            return psiFile.GetDocumentRange(nameRange);
        }

        /// <summary>
        /// Walks from node through each ancestor up to the root, where FindTarget maps a node to a
        /// declaration or to null. The first non-null declaration the provider accepts is returned,
        /// so the innermost one wins, and a null node returns null.
        /// </summary>
        private IDeclaration FindClosestTarget(ITreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            var language = node.Language;
            var aiDocGenSupportProvider =
                myLanguageManager.TryGetService<IAiDocGenSupportProvider>(language)
                    .NotNull("myLanguageManager.TryGetService<IAiDocGenSupportProvider>(language)");

            return node.SelfAndPathToRoot()
                .SelectNotNull(it => aiDocGenSupportProvider.FindTarget(it))
                .FirstOrDefault(it => aiDocGenSupportProvider.IsApplicable(it));
        }
    }
}
