/*
 * Checks full-line completion suggestions against the C# code model and adds missing imports once
 * a suggestion is in the editor. The constructor registers two async handlers on the solution's
 * full-line completion model, and each runs after committing PSI in a background read.
 * CheckSemantic rebuilds the edited document text with the suggestion inserted, parses it into a
 * sandbox file, and reports new syntax errors. If there are none, it reports references inside the
 * suggestion that neither resolve nor have an importable type. ApplyAutoImports finds unresolved
 * references in a range of the live file and fixes them under the main read lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.MelbeTra.Daemon.CSharp.Stages.Resolve;
using JetBrains.MelbeTra.Feature.Services.AI.CSharp.CodeCompletion;
using JetBrains.MelbeTra.Intentions.QuickFixes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Impl;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Resolve;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model.Util;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Text;

namespace JetBrains.Rider.Backend.Features.Completion
{
  [SolutionComponent]
  [ZoneMarker(typeof(ILanguageCSharpZone))]
  public class FullLineCompletionHost
  {
    /// <summary>
    /// The constructor keeps no state of its own. Its parameters are captured by the two handler
    /// lambdas, which can run long after construction.
    /// </summary>
    public FullLineCompletionHost(
      ILogger logger,
      SolutionModel solutionModel,
      IShellLocks locks,
      IPsiFiles psiFiles,
      IDocumentHost documentHost,
      ITextControlHost textControlHost,
      ISolution solution,
      IdeaRegistry registry
    )
    {
      var model = solutionModel.GetCurrentSolution().GetRiderFullLineCompletionModel();
      model.CheckSemantic.SetAsync(async (lifetime, args) => await psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var text = args.Suggestion;

        logger.Trace(
          $"Full line completion semantic check\nDocumentId: {args.DocumentId}\nSuggestion: {args.Suggestion}\nOffset: {args.Offset}");

        // Each reply is tagged with the range the suggestion covers in the edited text. For
        // example, Offset 10 and a 5-character suggestion give 10..15.
        var requestInvocationRange = new IntRangeModel(args.Offset, args.Offset + args.Suggestion.Length);
        var document = documentHost.TryGetDocument(args.DocumentId);
        if (document == null)
        {
          logger.Error($"Can't find document for {args.DocumentId}");
          // A lookup failure is not thrown. It comes back as a single syntax-severity error with
          // the failure message, so the client always gets a result.
          return new CheckSemanticResult(new CorrectnessError[]
            { GetCorrectnessError($"Can't find document for {args.DocumentId}", args) }, requestInvocationRange);
        }

        var cachedPsi = document.GetPsiSourceFile(solution);
        if (cachedPsi == null)
        {
          logger.Error($"Can't find psi source file for {document}");
          return new CheckSemanticResult(new CorrectnessError[]
            { GetCorrectnessError($"Can't find psi source file for {document}", args) }, requestInvocationRange);
        }

        var psiFile = cachedPsi.GetPrimaryPsiFile();
        if (psiFile == null)
        {
          logger.Error($"Can't find psi file for {document}");
          return new CheckSemanticResult(new CorrectnessError[]
            { GetCorrectnessError($"Can't find psi file for {document}", args) }, requestInvocationRange);
        }

        var resultErrors = new List<CorrectnessError>();

        // The cookie sets the resolve context of the original source file for the parse and every
        // Resolve call below, and it is disposed when the block ends.
        using (CompilationContextCookie.GetOrCreate(cachedPsi.GetResolveContext()))
        {
          var csRequestContext = (args.RequestContext as CSharpContext).NotNull();

          var lineNumber = (Int32<DocLine>)csRequestContext.LineNumber;
          // The current line is replaced by the client's line text, or by an empty string when
          // that is null. The line break is kept because the end offset excludes it.
          var editedText = (document.GetText().ReplaceRange(document.GetLineStartOffset(lineNumber),
            document.GetLineEndOffsetNoLineBreak(lineNumber) - document.GetLineStartOffset(lineNumber),
            csRequestContext.LineText ?? ""));

          // A mismatch with the client's text is only logged, and the check goes on with the
          // backend's text.
          if (args.FrontendDocumentDiagnosticText != null && args.FrontendDocumentDiagnosticText != editedText)
          {
            logger.Error(
              $"Unsynced text\n client={args.FrontendDocumentDiagnosticText}, backend={editedText}, offset={args.Offset}");
          }

          // Offset is a position in editedText, so the suggestion must be inserted after the line
          // text has been replaced.
          var psiText = editedText.Insert(args.Offset, text);
          var modifiedSandBoxFile = CreateSandboxFile(psiText, psiFile.GetPsiModule(), cachedPsi);

          if (modifiedSandBoxFile == null)
          {
            logger.Error($"Can't create sandbox file for {document}");
            return new CheckSemanticResult(new CorrectnessError[]
              { GetCorrectnessError($"Can't create sandbox file for {document}", args) }, requestInvocationRange);
          }

          // Error elements in the live file and the sandbox are counted. Only an increase counts
          // as a syntax problem, so errors that already existed in the document do not reject the
          // suggestion.
          var originalErrorsCount = psiFile.Descendants<IErrorElement>().ToEnumerable().Count();
          var modifiedErrorsCount = modifiedSandBoxFile.Descendants<IErrorElement>().ToEnumerable().Count();

          if (modifiedErrorsCount > originalErrorsCount)
          {
            resultErrors.Add(new CorrectnessError(requestInvocationRange,
              SemanticErrorSeverity.ERROR_SYNTAX, modifiedSandBoxFile.GetText()));
          }

          // Syntax errors stop the check here and skip reference resolution.
          if (!resultErrors.IsEmpty()) return new CheckSemanticResult(resultErrors.ToArray(), requestInvocationRange);

          // The start moves back to the start of the token at Offset. A partly typed identifier is
          // then checked whole together with the suggestion, not from the middle of the token.
          var offsets = new TreeOffset(args.Offset);
          var offsetWithNormalizedCaret =
            (modifiedSandBoxFile.FindTokenAt(offsets)?.GetTreeStartOffset() ?? offsets);
          var targetRange = new TreeTextRange(offsetWithNormalizedCaret,
            new TreeOffset(args.Offset + args.Suggestion.Length));

          var targetNode = ((TreeElement)modifiedSandBoxFile)
            .FindContainingNodesAt(targetRange).FirstOrDefault();
          if (targetNode == null)
          {
            logger.Error($"Can't find target scope for {args.DocumentId}");
            return new CheckSemanticResult(new CorrectnessError[]
              { GetCorrectnessError($"Can't find target scope for {args.DocumentId}", args) }, requestInvocationRange);
          }


          logger.Trace($"Target node text: {targetNode.GetText()}");


          // Only references strictly inside the target range are checked, which leaves out
          // references in the code around the suggestion.
          var references = targetNode
            .Descendants()
            .ToEnumerable().SelectMany(node => node.GetFirstClassReferences())
            .Where(reference => reference.GetTreeTextRange().StrictContainedIn(ref targetRange));

          foreach (var reference in references)
          {
            // Resolved references, and those whose resolve error type counts as acceptable, are
            // not reported.
            if (reference.Resolve().Info.ResolveErrorType.IsAcceptable) continue;

            // A qualified reference whose qualifier does not resolve is reported at once, because
            // an import for the member itself cannot fix it. The registry flag lowers its severity
            // to an information warning.
            if (IsAcceptableQualifiableReference(reference))
            {
              var errorSeverity = registry.GetBoolean("rider.completion.fullLine.csharp.experimental", false)
                ? SemanticErrorSeverity.INFORMATION_WARNING
                : SemanticErrorSeverity.ERROR_SYNTAX;

              resultErrors.Add(new CorrectnessError(
                NormalizeWithOffset(reference.GetTreeTextRange().StartOffset.Offset,
                  reference.GetTreeTextRange().EndOffset.Offset, args.Offset),
                errorSeverity, reference.GetTreeNode().GetText()));

              continue;
            }

            // If the type can be found for import, the reference is not counted as an error,
            // because ApplyAutoImports can add the using directive later.
            var typeCandidates = ImportTypeUtil.FindTypeCandidates(reference,
              new ImportTypeCacheFactory(AutoUsingProvider.TypeResolverFactory));

            if (typeCandidates.Any()) continue;

            var textRange = reference.GetTreeTextRange();
            var modelTextRange = NormalizeWithOffset(textRange.StartOffset.Offset, textRange.EndOffset.Offset, args.Offset);

            resultErrors.Add(new CorrectnessError(modelTextRange, SemanticErrorSeverity.ERROR_SYNTAX,
              reference.GetTreeNode().GetText()));

            logger.Trace($"Can't resolve node for {reference.GetTreeNode().GetText()}");
          }
        }

        logger.Trace($"Full line semantic result found {resultErrors.Count} error(s) for suggestion {args.Suggestion}");

        return new CheckSemanticResult(resultErrors.ToArray(), requestInvocationRange);
      }));

      // Unlike the semantic check, this handler works on the live PSI file of the text control. It
      // therefore expects the accepted suggestion to be in the document already.
      model.ApplyAutoImports.SetVoidAsync(async (lifetime, args) =>
      {
        await psiFiles.CommitWithRetryBackgroundRead(lifetime,
          () =>
          {
            logger.Trace(
              $"Full line completion semantic check\nTextControlId: {args.TextControlId}\nSuggestion: {args.StartOffset}\nOffset: {args.EndOffset}");

            var textControl = textControlHost.TryGetTextControl(args.TextControlId);
            if (textControl == null)
            {
              logger.Error($"Can't find document for {args.TextControlId}");
              // Each early exit returns a completed task, so the outer Unwrap finishes at once.
              return Task.CompletedTask;
            }

            var document = textControl.Document;

            var cachedPsi = document.GetPsiSourceFile(solution);
            if (cachedPsi == null)
            {
              logger.Error($"Can't find psi source file for {document}");
              return Task.CompletedTask;
            }

            var psiFile = cachedPsi.GetPrimaryPsiFile();
            if (psiFile == null)
            {
              logger.Error($"Can't find psi file for {document}");
              return Task.CompletedTask;
            }

            using (CompilationContextCookie.GetOrCreate(cachedPsi.GetResolveContext()))
            {
              var offsets = new TreeOffset(args.StartOffset);
              var offsetWithNormalizedCaret =
                (psiFile.FindTokenAt(offsets)?.GetTreeStartOffset() ?? offsets);
              var targetRange = new TreeTextRange(offsetWithNormalizedCaret, new TreeOffset(args.EndOffset));

              var targetNode = ((TreeElement)psiFile).FindContainingNodesAt(targetRange).FirstOrDefault();
              if (targetNode == null)
              {
                logger.Error($"Can't find target scope for {args.TextControlId}");
                return Task.CompletedTask;
              }

              logger.Trace($"Target node text: {targetNode.GetText()}");

              var references = targetNode
                .Descendants()
                .ToEnumerable().SelectMany(node => node.GetFirstClassReferences())
                .Where(reference => reference.GetTreeTextRange().StrictContainedIn(ref targetRange))
                .Where(NeedToBind).ToList();

              // The fix runs later in a main read tied to the lifetime during which background
              // readers are allowed. The cookie is created again there because the outer one has
              // been disposed by then.
              return locks.StartMainRead(locks.ContentModelLocks.BackgroundReadersAllowedLifetime(), () =>
              {
                using (CompilationContextCookie.GetOrCreate(cachedPsi.GetResolveContext()))
                {
                  AutoUsingProvider.ApplyAutofix(references, textControl);
                }
              });
            }
          }).Unwrap();
      });
    }


    /// <summary>
    /// A reference needs an import when its resolve result is not acceptable. The same test is used
    /// to skip references in the semantic check.
    /// </summary>
    private static bool NeedToBind(IReference reference)
    {
      return !reference.Resolve().ResolveErrorType.IsAcceptable;
    }

    /// <summary>
    /// This is true only for a qualified reference that has a non-null qualifier which does not
    /// resolve, so the fault lies in the qualifier.
    /// </summary>
    private static bool IsAcceptableQualifiableReference(IReference reference)
    {
      var qualifiableReference = reference as IQualifiableReference;
      if (qualifiableReference is not { IsQualified: true }) return false;

      var qualifier = qualifiableReference.GetQualifier();
      return qualifier != null && !ResolveProblemHighlighterUtil.IsQualifierResolved(qualifier);
    }

    /// <summary>
    /// Each bound is clamped so it is not before offset. For example, a reference at 8..14 with
    /// offset 10 gives 10..14, and one at 3..7 gives 10..10.
    /// </summary>
    private static IntRangeModel NormalizeWithOffset(int startOffset, int endOffset, int offset)
    {
      var normalizedStart = startOffset < offset ? offset : startOffset;
      var normalizedEnd = endOffset < offset ? offset : endOffset;

      return new IntRangeModel(normalizedStart, normalizedEnd);
    }

    /// <summary>
    /// The text goes through ParseFormatString, and only its first item is used. That text is lexed
    /// into a token buffer and parsed against the module and original source file. The method
    /// returns null if any step fails.
    /// </summary>
    private static IFile? CreateSandboxFile(string editedText, IPsiModule module, IPsiSourceFile originalFile)
    {
      var text = new StringBuffer(CSharpImplUtil.ParseFormatString(editedText).Item1);
      var languageService = PsiLanguageTypeExtensions.LanguageService(CSharpLanguage.Instance);
      if (languageService == null) return null;

      var tokenBuffer = new TokenBuffer(languageService.GetPrimaryLexerFactory().CreateLexer(text));
      var fixedFile = languageService.CreateParser(tokenBuffer.CreateLexer(), module, originalFile).ParseFile();

      if (fixedFile == null) return null;

      // Creating the sandbox should make it the parent of the parsed file. The parent is checked
      // before the sandbox is used.
      SandBox.CreateSandBoxFor(fixedFile, module, null);
      if (fixedFile.Parent is not SandBox sandbox) return null;

      var primaryPsiFile = originalFile.GetPrimaryPsiFile();
      if (primaryPsiFile == null) return null;

      // Using the original primary file as COPY context lets references in the sandbox resolve as
      // they would in the real file.
      sandbox.SetContext(primaryPsiFile, SandBoxContextType.COPY);

      return fixedFile;
    }

    /// <summary>
    /// The error has a zero-length range at Offset, with syntax severity, and the reason as its
    /// text.
    /// </summary>
    private static CorrectnessError GetCorrectnessError(string reasoning, CheckSemanticArgs args)
    {
      return new CorrectnessError(new IntRangeModel(args.Offset, args.Offset),
        SemanticErrorSeverity.ERROR_SYNTAX,
        reasoning);
    }
  }
}
