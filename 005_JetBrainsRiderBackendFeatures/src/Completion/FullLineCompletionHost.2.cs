/*
 * Wires three calls from the Rider full-line completion model to backend handlers when this
 * solution component is created. Each handler runs inside a committed-PSI background read and
 * resolves the document or text control to its primary PSI file. On any lookup failure it logs and
 * returns a neutral result: no ranges, false, or a completed task. Semantic checks and multiline
 * suitability are delegated to the language's IFullLineLanguageSupport service. The auto-import
 * handler gathers unresolved references in the inserted range during the background read, then
 * applies the using fix later in a main-thread read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.Platform.Util.NuGet.common;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.AI.CSharp.CodeCompletion;
using JetBrains.MelbeTra.Intentions.QuickFixes;
using JetBrains.MelbeTra.Intentions.QuickFixes.Data;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.dataStructures;

namespace JetBrains.Rider.Backend.Features.Completion;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class FullLineCompletionHost
{
  /// <summary>
  /// The class keeps no fields; the handler lambdas capture these constructor arguments directly.
  /// </summary>
  public FullLineCompletionHost(
    ILogger logger,
    SolutionModel solutionModel,
    IShellLocks locks,
    IPsiFiles psiFiles,
    IDocumentHost documentHost,
    ITextControlHost textControlHost,
    ISolution solution)
  {
    var rdFullLine = solutionModel.GetCurrentSolution().GetRiderFullLineCompletionModel();

    // Returns the ranges that the language support computes for the suggestion at
    // SuggestionOffset. A missing document, PSI source file, PSI file or language service for the
    // file's language yields an empty range array instead of an error.
    rdFullLine.CheckSemantic.SetAsync(async (lifetime, args) =>
    {
      return await psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        logger.Trace($"Full line completion semantic check\nDocumentId: {args.DocumentId}\nSuggestion: {args.Suggestion}\nOffset: {args.SuggestionOffset}");
        
        var document = documentHost.TryGetDocument(args.DocumentId);
        if (document == null)
        {
          logger.Warn($"Can't find document for {args.DocumentId}");
          return new CheckSemanticResult(Array.Empty<SpecialRangeModel>());
        }
  
        var psiSourceFile = document.GetPsiSourceFile(solution);
        if (psiSourceFile == null)
        {
          logger.Warn($"Can't find psi source file for {document}");
          return new CheckSemanticResult(Array.Empty<SpecialRangeModel>());
        }
        
        var psiFile = psiSourceFile.GetPrimaryPsiFile();
        if (psiFile == null)
        {
          logger.Warn($"Can't find psi file for {document}");
          return new CheckSemanticResult(Array.Empty<SpecialRangeModel>());
        }

        var support = solution.GetPsiServices().LanguageManager.TryGetService<IFullLineLanguageSupport>(psiFile.Language);

        if (support == null)
        {
          logger.Warn($"No language support found for {psiFile.Language}");
          return new CheckSemanticResult(Array.Empty<SpecialRangeModel>());
        }

        // When LookineContext is absent, the conditional access passes null for both lookup
        // values.
        return new CheckSemanticResult(support.CheckSemantic(
          lifetime,
          solution,
          logger,
          psiSourceFile,
          args.SuggestionOffset,
          args.Suggestion,
          args.Suffix,
          args.MatchedEnclosuresIndices,
          args.LookineContext?.LookupStartOffset,
          args.LookineContext?.LookupItemText
        ));
      });
    });
    
    // The commit call returns the main-read task, so the outer result is a task of a task. Unwrap
    // makes this call complete only after the using fix has run.
    rdFullLine.ApplyAutoImports.SetVoidAsync(async (lifetime, args) =>
    {
      await psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        logger.Trace($"Full line completion semantic check\nTextControlId: {args.TextControlId}\nSuggestion: {args.StartOffset}\nOffset: {args.EndOffset}");
        
        var textControl = textControlHost.TryGetTextControl(args.TextControlId);
        if (textControl == null)
        {
          logger.Error($"Can't find document for {args.TextControlId}");
          return Task.CompletedTask;
        }
        
        var document = textControl.Document;
        var psiSourceFile = document.GetPsiSourceFile(solution);
        if (psiSourceFile == null)
        {
          logger.Error($"Can't find psi source file for {document}");
          return Task.CompletedTask;
        }
  
        var psiFile = psiSourceFile.GetPrimaryPsiFile();
        if (psiFile == null)
        {
          logger.Error($"Can't find psi file for {document}");
          return Task.CompletedTask;
        }

        // The compilation context must be in place while token lookup and reference resolution in
        // NeedToBind run.
        using (CompilationContextCookie.GetOrCreate(psiSourceFile.GetResolveContext()))
        {
          var offset = new TreeOffset(args.StartOffset);
          var rangeEnd = new TreeOffset(args.EndOffset);
          // Moves the start back to the beginning of the token at StartOffset so that a partly
          // typed identifier is included. For example, a token starting at 10 with StartOffset 13
          // gives the range 10..EndOffset. If no token is found, the raw offset is kept.
          var rangeStart = psiFile.FindTokenAt(offset)?.GetTreeStartOffset() ?? offset;
          var range = new TreeTextRange(rangeStart, rangeEnd);
          var node = psiFile.FindContainingNodesAt(range).FirstOrDefault();
          
          if (node == null)
          {
            logger.Error($"Can't find target scope for {args.TextControlId}");
            return Task.CompletedTask;
          }
          
          logger.Trace($"Target node text: {node.GetText()}");

          // ToList forces resolution to happen here under the background read, not later on the
          // main thread.
          var references = FindReferencesInRange(node, range).Where(NeedToBind).ToList();

          // The fix runs as a main-thread read, bounded by the lifetime in which background
          // readers are allowed.
          var relatedLifetime = locks.ContentModelLocks.BackgroundReadersAllowedLifetime();
          
          return locks.StartMainRead(relatedLifetime, () =>
          {
            // The outer cookie is disposed when this lambda returns, before the scheduled read
            // runs, so the context is created again here.
            using (CompilationContextCookie.GetOrCreate(psiSourceFile.GetResolveContext()))
            {
              AutoUsingProvider.ApplyAutofix(references, textControl);
            }
          });
        }
      }).Unwrap();
    });
    
    // Validates the target range as a document range before asking the language support. Every
    // failure path answers false.
    rdFullLine.IsMultilineSuitable.SetAsync(async (lifetime, args) =>
    {
      return await psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var document = documentHost.TryGetDocument(args.DocumentId);
        if (document == null)
        {
          logger.Error($"Can't find document for {args.DocumentId}");
          return false;
        }
  
        var psiSourceFile = document.GetPsiSourceFile(solution);
        if (psiSourceFile == null)
        {
          logger.Error($"Can't find psi source file for {args.DocumentId}");
          return false;
        }
        
        var targetRange = args.TargetElementRange.ToTextRange().CreateDocumentRange(document);
        if (!targetRange.IsValid())
        {
          logger.Error($"Invalid target element range {args.TargetElementRange} for {args.DocumentId}");
          return false;
        }
        
        var psiFile = psiSourceFile.GetPrimaryPsiFile();
        if (psiFile == null)
        {
          logger.Error($"Can't find psi file for {args.DocumentId}");
          return false;
        }

        var support = solution.GetPsiServices().LanguageManager.TryGetService<IFullLineLanguageSupport>(psiFile.Language);

        if (support == null)
        {
          logger.Trace($"No language support found for {psiFile.Language}");
          return false;
        }

        return support.IsMultilineSuitable(psiFile, targetRange);
      });
    });
  }

  /// <summary>
  /// Walks the node and all its descendants, collects their first-class references, and keeps only
  /// the references whose tree range lies entirely inside targetRange.
  /// </summary>
  private static IEnumerable<IReference> FindReferencesInRange(ITreeNode targetNode, TreeTextRange targetRange)
  {
    return targetNode
      .ThisAndDescendants()
      .ToEnumerable()
      .SelectMany(node => GetReferences(node))
      .Where(reference => reference.GetTreeTextRange().ContainedIn(ref targetRange));
  }
  
  /// <summary>
  /// An identifier is mapped to its parent's references. Reaching a null node gives an empty
  /// collection.
  /// </summary>
  private static ReferenceCollection GetReferences(ITreeNode node) =>
    node switch
    {
      null => ReferenceCollection.Empty,
      IIdentifier identifier => GetReferences(identifier.Parent),
      _ => node.GetFirstClassReferences()
    };

  /// <summary>
  /// True for references that do not resolve acceptably; these are the ones handed to the
  /// auto-using fix.
  /// </summary>
  private static bool NeedToBind(IReference reference)
  {
    return !reference.Resolve().ResolveErrorType.IsAcceptable;
  }
  
  /// <summary>
  /// Builds an incorrect-suggestion error whose range is empty and placed at the suggestion offset.
  /// </summary>
  private static CorrectnessErrorModel GetCorrectnessError(string reasoning, CheckSemanticArgs args)
  {
    return new CorrectnessErrorModel(SemanticErrorSeverity.IncorrectSuggestion, reasoning, new IntRangeModel(args.SuggestionOffset, args.SuggestionOffset));
  } 
}
