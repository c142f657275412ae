/*
 * Checks a proposed C# full-line completion by splicing it into a copy of the document, reparsing
 * that copy in a sandbox bound to the real file, and reporting problems or highlight colors as
 * ranges in the edited text. CheckSemantic builds the edited text, gets a parsed tree from
 * CreateSandboxFile, and returns early if any parser error element touches the suggestion.
 * Otherwise it classifies the references inside the suggestion, then
 * CheckNullableAnnotationsInSuggestion and ProcessErrorHighlightings add to the same list. Every
 * range passes through NormalizeWithOffset, so no range starts before the suggestion.
 * IsMultilineSuitable separately judges from nearby tokens whether a multi-line suggestion fits.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.MelbeTra.Daemon.CSharp.Stages.Resolve;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes;
using JetBrains.MelbeTra.Intentions.QuickFixes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Resolve;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.Types;
using IntRangeModel = JetBrains.Rider.Model.IntRangeModel;
using SandBox = JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree.SandBox;
using Severity = JetBrains.MelbeTra.Feature.Services.Daemon.Severity;

namespace JetBrains.Rider.Backend.Features.Completion
{
  [Language(typeof(CSharpLanguage))]
  [ZoneMarker(typeof(ILanguageCSharpZone))]
  [NonHighlightingSource]
  public class CSharpFullLineLanguageSupport : IFullLineLanguageSupport
  {
    /// <summary>
    /// Offsets in the returned ranges are offsets in the edited text, not the original document. An
    /// empty array means nothing was found to report.
    /// </summary>
    public SpecialRangeModel[] CheckSemantic(Lifetime lifetime, ISolution solution, ILogger logger, IPsiSourceFile psiSourceFile, int suggestionOffset,
      string suggestion, string suffix, List<int> matchedEnclosuresIndices, int? lookupStartOffset, string lookupItemText)
    {
      var specialRanges = new List<SpecialRangeModel>();
      
      var ideaRegistry = solution.GetComponent<IdeaRegistry>();
      var xamlRegistry = solution.GetComponent<IRiderHighlighterRegistry>();
      
      // All parsing and resolving below run inside this compilation context, and the cookie is
      // disposed only after every check has finished.
      using (var cookie = CompilationContextCookie.GetOrCreate(psiSourceFile.GetResolveContext()))
      {
        var originalText = psiSourceFile.Document.GetText();
        var enclosuresCount = matchedEnclosuresIndices?.Count ?? 0;

        // When lookupStartOffset is set, the original text from lookupStartOffset up to
        // suggestionOffset is replaced by lookupItemText, and the suggestion starts after it. For
        // example, lookupStartOffset 10 with item "Foo" gives aiStart 13.
        var isLookupInsertedHotfix = lookupStartOffset.HasValue;
        var insertRangeOffset = isLookupInsertedHotfix ? lookupStartOffset.Value : suggestionOffset;
        var aiStart = isLookupInsertedHotfix ? lookupStartOffset.Value + lookupItemText.Length : suggestionOffset; // hotfix to take into account inserted lookup items

        // Worked example: original "abcdef", suggestionOffset 3, suggestion "x()", suffix ")", one
        // enclosure. This gives "abc" + "x()" + " " + ")" + "ef" = "abcx() )ef".
        var editedTextBuilder = new StringBuilder();
        editedTextBuilder.Append(originalText, 0, insertRangeOffset);
        if (isLookupInsertedHotfix) editedTextBuilder.Append(lookupItemText);
        editedTextBuilder.Append(suggestion);
        editedTextBuilder.Append(' '); // currently suffix (output of suggestion) can be with `+-/`, these operators can create parsing erros, so it's better to use empty space here to avoid such errors
        editedTextBuilder.Append(suffix);
        // suggestionOffset plus enclosuresCount must not exceed the text length, or Append throws.
        editedTextBuilder.Append(originalText, suggestionOffset + enclosuresCount, originalText.Length - suggestionOffset - enclosuresCount);
        var editedText = editedTextBuilder.ToString();

        var psiModule = psiSourceFile.GetPsiModule();
        var sandboxFile = CreateSandboxFile(editedText, psiModule, psiSourceFile);
        // Without a tree, no check can run, so one zero-length error at aiStart stands for the
        // whole suggestion.
        if (sandboxFile == null)
        {
          logger.Error($"Can't create sandbox file for {psiSourceFile.Document}");
          return new[] { GetCorrectnessError($"Can't create sandbox file for {psiSourceFile.Document}", aiStart) };
        }

        // The start is widened to the start of the token at aiStart, so an identifier partly typed
        // before the suggestion is checked as a whole. The end stops at the suggestion's end,
        // which leaves out the padding space and the suffix.
        var offset = new TreeOffset(aiStart);
        var startOffset = sandboxFile.FindTokenAt(offset)?.GetTreeStartOffset() ?? offset;
        var endOffset = new TreeOffset(aiStart + suggestion.Length);
        var targetRange = new TreeTextRange(startOffset, endOffset);

        // This node is the root for the reference search. If it is null, the method ends with an
        // error, but only after the parse errors have been checked.
        var targetNode = ((TreeElement) sandboxFile).FindContainingNodesAt(targetRange).FirstOrDefault();

        // Parser error elements count only if their range strictly intersects the target range.
        var errors = sandboxFile.Descendants<IErrorElement>().ToEnumerable()
          .Where(errorElement  => errorElement.GetTreeTextRange().StrictIntersects(targetRange))
          .Select(errorElement => new CorrectnessErrorModel(SemanticErrorSeverity.ERROR, errorElement.GetText(),
            NormalizeWithOffset(errorElement.GetTreeTextRange().StartOffset.Offset, errorElement.GetTreeTextRange().EndOffset.Offset, aiStart)));
        specialRanges.AddRange(errors);

        // Any syntax error ends the check here, so reference, nullable and analyzer checks run
        // only on text that parses cleanly.
        if (!specialRanges.IsEmpty())
        {
          return specialRanges.ToArray();
        }

        if (targetNode is null)
        {
          logger.Error("Can't find target scope");
          return new[] { GetCorrectnessError("Can't find target scope", aiStart) };
        }

        logger.Trace($"Target node text: {targetNode.GetText()}");

        // Each reference is handled in this order: predefined type keywords are skipped;
        // acceptably resolved names may get a color; names whose qualifier does not resolve get a
        // severity chosen by a registry flag; names that match type candidates are left
        // unreported; every other name becomes an error.
        foreach (var reference in FindReferencesInRange(targetNode, targetRange))
        {
          if (reference is IPredefinedTypeReference)
            continue;

          var resolved = reference.Resolve();
          var resolveInfo = resolved.Info;
          
          if (resolveInfo.ResolveErrorType.IsAcceptable)
          {
            var provider = solution.GetPsiServices().LanguageManager.GetService<IHighlightingAttributeIdProvider>((PsiLanguageType) CSharpLanguage.Instance);
            // A color range is added only when the element, its attribute id and the registry key
            // are all non-null. An acceptable resolve never yields an error, even when no color is
            // found.
            if (resolved.DeclaredElement is { } declaredElement 
                && provider.GetHighlightingAttributeId(declaredElement, true) is { } textAttribute 
                && xamlRegistry.GetTextAttributesKeyModel(textAttribute) is { } attributeKey)
            {
              specialRanges.Add(new HighlightedRangeModel(attributeKey, NormalizeWithOffset(reference.GetTreeTextRange().StartOffset.Offset, reference.GetTreeTextRange().EndOffset.Offset, aiStart)));
            }
            
            continue;
          }

          if (IsAcceptableQualifiableReference(reference))
          {
            // The flag lowers these reports from ERROR to WARNING when it reads true.
            var severity = ideaRegistry.GetBoolean("rider.completion.fullLine.csharp.experimental", false, true) ? SemanticErrorSeverity.WARNING : SemanticErrorSeverity.ERROR;
            specialRanges.Add(new CorrectnessErrorModel(severity, reference.GetTreeNode().GetText(), NormalizeWithOffset(reference.GetTreeTextRange().StartOffset.Offset, reference.GetTreeTextRange().EndOffset.Offset, aiStart)));
            continue;
          }

          // A name that matches at least one type candidate is not reported.
          var typeElements = ImportTypeUtil.FindTypeCandidates(reference, FullLineCompletionUtils.TypeResolverFactory);
          if (typeElements.Any())
            continue;

          {
            var referenceRange = reference.GetTreeTextRange();
            var range = NormalizeWithOffset(referenceRange.StartOffset.Offset, referenceRange.EndOffset.Offset, aiStart);
            specialRanges.Add(new CorrectnessErrorModel(SemanticErrorSeverity.ERROR, reference.GetTreeNode().GetText(), range));
            logger.Trace($"Can't resolve node for {reference.GetTreeNode().GetText()}");
          }
        }


        // Both helpers append to specialRanges and receive the same target range and aiStart, so
        // their ranges match those of the reference checks.
        CheckNullableAnnotationsInSuggestion(sandboxFile, targetRange, aiStart, specialRanges);
        ProcessErrorHighlightings(solution, sandboxFile, psiSourceFile, aiStart, targetRange, specialRanges);
      }

      logger.Trace($"Full line semantic result found {specialRanges.Count} error(s) for suggestion {suggestion}");
      return specialRanges.ToArray();
    }

    /// <summary>
    /// Returns true when the next non-whitespace token is "}" or when there is none. Otherwise it
    /// returns true only if the previous non-whitespace token is "{", "}" or ";" (or there is none)
    /// and the nearest enclosing C# declaration is absent, a class or a namespace. For example,
    /// after ";" inside a method body it returns false.
    /// </summary>
    public bool IsMultilineSuitable(IFile psiFile, DocumentRange documentRange)
    {
      var offset = psiFile.Translate(documentRange.StartOffset);
      var tokenAt =  psiFile.FindTokenAt(offset);
      if (tokenAt is null)
        return false;
      
      var suitableAfter = true;
      foreach (var tokenAfter in tokenAt.NextTokens())
      {
        if (tokenAfter.IsWhitespaceToken())
          continue;

        if (tokenAfter.GetTokenType() == CSharpTokenType.RBRACE)
          return true;
        
        suitableAfter = false;
        break;
      }

      if (suitableAfter)
        return true;
        
      var suitableBefore = true;
      foreach (var tokenBefore in tokenAt.PrevTokens())
      {
        if (tokenBefore.IsWhitespaceToken())
          continue;

        if (tokenBefore.GetTokenType() == CSharpTokenType.RBRACE ||
            tokenBefore.GetTokenType() == CSharpTokenType.LBRACE ||
            tokenBefore.GetTokenType() == CSharpTokenType.SEMICOLON)
        {
          suitableBefore = true;
          break;
        }
        
        suitableBefore = false;
        break;
      }
        
      if (suitableBefore)
      {
        // Only declarations are considered, so a caret inside a method body finds the method and
        // the check fails.
        var closestBlock = tokenAt.SelfAndPathToRoot().OfType<ICSharpDeclaration>().FirstOrDefault();
        if (closestBlock is null or IClassDeclaration or ICSharpNamespaceDeclaration)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Reports "?" marks that lie wholly inside the suggestion, where the resulting type is not
    /// nullable and the mark's token is outside an enabled nullable annotations context.
    /// </summary>
    private static void CheckNullableAnnotationsInSuggestion([NotNull] IFile sandboxFile, TreeTextRange targetRange, int suggestionOffset, List<SpecialRangeModel> specialRanges)
    {
      foreach (var current in sandboxFile.ThisAndDescendants())
      {
        var node = current;
        var range = node.GetTreeTextRange();

        // is before suggestion
        if (range.EndOffset < targetRange.StartOffset)
        {
          // The whole subtree is skipped, because its children lie inside the node's range and so
          // also end before the target.
          current.SkipThisNode();
          continue;
        }

        // is after suggestion
        if (range.StartOffset > targetRange.EndOffset)
        {
          // The traversal is pre-order, so every later node starts at or after this one, and the
          // loop can stop.
          break;
        }

        // should warn about nullable annotation
        if (node is INullableTypeUsage nullableTypeUsage && nullableTypeUsage.NullableMark is { } nullableTypeMark)
        {
          var nullableTypeRange = nullableTypeUsage.GetTreeTextRange();
          
          // A usage that only partly overlaps the suggestion is not reported, but the traversal
          // still descends into it.
          if (!nullableTypeRange.ContainedIn(ref targetRange))
          {
            continue;
          }
          
          var isNullable = CSharpTypeFactory.CreateType(nullableTypeUsage).IsNullable();

          if (!isNullable && !nullableTypeMark.Quest.IsNullableAnnotationsContextEnabled())
          {
            specialRanges.Add(new CorrectnessErrorModel(SemanticErrorSeverity.ERROR, nullableTypeUsage.GetText(), NormalizeWithOffset(nullableTypeRange.StartOffset.Offset, nullableTypeRange.EndOffset.Offset, suggestionOffset)));
          }
        }
      }
    }

    /// <summary>
    /// Runs the registered element problem analyzers at ERROR severity over the sandbox nodes that
    /// overlap the suggestion. It then keeps the collected highlightings that overlap the
    /// suggestion and reports each as an error, using its tooltip as the text.
    /// </summary>
    private static void ProcessErrorHighlightings(ISolution solution, IFile sandboxFile, IPsiSourceFile psiSourceFile,
      int suggestionOffset, TreeTextRange suggestionRange, List<SpecialRangeModel> specialRanges)
    {
      var analyzerData = new ElementProblemAnalyzerData(sandboxFile, solution.GetSettingsStore(), ElementProblemAnalyzerRunKind.PRIMARY);
      var analyzerDispatcher = solution.GetComponent<ElementProblemAnalyzerRegistrar>().CreateDispatcher(analyzerData, null, Severity.ERROR);
      var highlightingConsumer = new DefaultHighlightingConsumer(psiSourceFile);

      // Nodes are pruned and the loop is stopped with the same pre-order rules as in
      // CheckNullableAnnotationsInSuggestion.
      foreach (var current in sandboxFile.ThisAndDescendants())
      {
        var node = current;
        var range = node.GetTreeTextRange();

        // is before suggestion
        if (range.EndOffset < suggestionRange.StartOffset)
        {
          current.SkipThisNode();
          continue;
        }

        // is after suggestion
        if (range.StartOffset > suggestionRange.EndOffset)
        {
          break;
        }
        
        analyzerDispatcher.Run(node, highlightingConsumer);
      }

      foreach (var highlightingInfo in highlightingConsumer.CollectHighlightings())
      {
        // ignore for-prefix and let extension hfl handle in, for strict prefix - allow only errors
        if (highlightingInfo.Range.EndOffset.Offset < suggestionRange.StartOffset.Offset)
          continue;

        if (highlightingInfo.Range.StartOffset.Offset > suggestionRange.EndOffset.Offset)
          continue;
        
        var range = NormalizeWithOffset(highlightingInfo.Range.StartOffset.Offset, highlightingInfo.Range.EndOffset.Offset, suggestionOffset);
        
        // update range if it's document end token error (ignore up move highlighting)
        if (psiSourceFile.Document.DocumentRange.EndOffset == highlightingInfo.Range.StartOffset.Offset)
        {
          if (psiSourceFile.Document.DocumentRange.EndOffset == highlightingInfo.Range.EndOffset.Offset)
          {
            range = NormalizeWithOffset(suggestionRange.StartOffset.Offset, suggestionRange.EndOffset.Offset, suggestionOffset);
          }
        }
        
        
        // A null tooltip becomes an empty message.
        specialRanges.Add(new CorrectnessErrorModel(SemanticErrorSeverity.ERROR, highlightingInfo.Highlighting.ToolTip ?? "", range));
      }
    }

    /// <summary>
    /// Clamps both ends so that neither is below offset. For example, (5, 12, 8) gives (8, 12), and
    /// (2, 4, 8) gives the empty range (8, 8).
    /// </summary>
    private static IntRangeModel NormalizeWithOffset(int startOffset, int endOffset, int offset)
    {
      var from = Math.Max(startOffset, offset);
      var to = Math.Max(endOffset, offset);
      return new IntRangeModel(from, to);
    }

    [CanBeNull]
    private static IFile CreateSandboxFile(string editedText, IPsiModule module, IPsiSourceFile originalFile)
    {
      var buffer = new StringBuffer(editedText);

      var languageService = originalFile.PrimaryPsiLanguage.LanguageService();
      if (languageService == null)
        return null;

      // The parser reads tokens through a lexer created over this token buffer.
      var composite = new TokenBuffer(languageService.GetPrimaryLexerFactory().CreateLexer(buffer));

      var file = languageService.CreateParser(composite.CreateLexer(), module, originalFile).ParseFile();
      if (file == null)
        return null;

      file.CreateSandBoxFor(module);

      // A SandBox parent is required for SetContext, so any other parent gives null.
      if (!(file.Parent is SandBox sandbox))
        return null;

      var primaryPsiFile = originalFile.GetPrimaryPsiFile();
      if (primaryPsiFile == null)
        return null;

      sandbox.SetContext(primaryPsiFile);

      ((IFileImpl) file).DocumentRangeTranslator = new SandBoxDocumentRangeTranslator(originalFile.Document);

      return file;
    }

    /// <summary>
    /// Produces a zero-length range at the given offset, for failures that affect the whole
    /// suggestion.
    /// </summary>
    private static CorrectnessErrorModel GetCorrectnessError(string reasoning, int suggestionOffset)
    {
      return new CorrectnessErrorModel(SemanticErrorSeverity.ERROR, reasoning, new IntRangeModel(suggestionOffset, suggestionOffset));
    }
    
    /// <summary>
    /// Collects references from targetNode and all its descendants, and keeps only those wholly
    /// inside targetRange. The result is evaluated lazily, during the loop in CheckSemantic.
    /// </summary>
    private static IEnumerable<IReference> FindReferencesInRange(ITreeNode targetNode, TreeTextRange targetRange)
    {
      return targetNode.ThisAndDescendants().ToEnumerable()
        .SelectMany(node => GetReferences(node))
        .Where(reference => reference.GetTreeTextRange().ContainedIn(ref targetRange));
    }

    /// <summary>
    /// An identifier has its references taken from its parent node. A null node yields an empty
    /// collection.
    /// </summary>
    private static ReferenceCollection GetReferences(ITreeNode node)
    {
      return node switch
      {
        null => ReferenceCollection.Empty,
        IIdentifier identifier => GetReferences(identifier.Parent),
        _ => node.GetFirstClassReferences(),
      };
    }
    

    /// <summary>
    /// True only for a qualified reference whose qualifier exists and does not resolve, such as Bar
    /// in unknownName.Bar.
    /// </summary>
    private static bool IsAcceptableQualifiableReference(IReference reference)
    {
      if (!(reference is IQualifiableReference qualifiableReference && qualifiableReference.IsQualified))
        return false;
      
      var qualifier = qualifiableReference.GetQualifier();
      return qualifier is not null && !ResolveProblemHighlighterUtil.IsQualifierResolved(qualifier);
    }
  }
}
