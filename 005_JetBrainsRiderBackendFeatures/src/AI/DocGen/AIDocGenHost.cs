/*
 * Lets the frontend's AI chat model ask the backend for documentation targets around an offset,
 * all targets inside a selection, documentation examples, and the writing of generated doc text
 * into a document. Each handler looks up the document by id and runs its work through IPsiFiles
 * commit-with-retry reads under a universal compilation context. A target is found by walking from
 * the node at the caret up to the root and asking the per-language IAiDocGenSupportProvider for
 * the first applicable declaration. The registered handlers catch failures and reply with fallback
 * values, so a lookup or edit error reaches the protocol as false, an invalid range or an empty
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Progress;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Transactions;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;


namespace JetBrains.Rider.Backend.Features.AI.DocGen;


[SolutionComponent]
public class AIDocGenHost
{
  private readonly ILogger myLogger;
  private readonly ISolution mySolution;
  private readonly ILanguageManager myLanguageManager;
  private readonly IDocumentHost myDocumentHost;
  private readonly IPsiFiles myPsiFiles;

  /// <summary>
  /// The solution model is only used here to reach the AI chat model, so its handlers are
  /// registered once, when the component is created.
  /// </summary>
  public AIDocGenHost(ILogger logger, ISolution solution, SolutionModel solutionModel, ILanguageManager languageManager, IDocumentHost documentHost,
                      IPsiFiles psiFiles)
  {
    myLogger = logger;
    mySolution = solution;
    myLanguageManager = languageManager;
    myDocumentHost = documentHost;
    myPsiFiles = psiFiles;

    var model = solutionModel.GetCurrentSolution().GetAIChatModel();
    
    // Every exception, cancellation included, is logged through Error and the call answers false,
    // so the caller can tell that no edit took place.
    model.UpdateDoc.SetAsync(async (lt, args) =>
      {
        var result = false;
        try
        {
          result = await UpdateDoc(lt, args);
        }
        catch (Exception ex)
        {
          logger.Error(ex);
        }

        return result;
      });

    // When no target is found, or the lookup is cancelled or fails, the reply is a placeholder
    // entry with InvalidRange and empty text and name, so the protocol always gets a non-null
    // TargetEntry.
    model.FindNearestTarget.SetAsync(async (lt, args) =>
    {
      try
      {
        var target = await FindClosestTarget(lt, args);
        if (target != null)
          return target;
      }
      catch (OperationCanceledException)
      {
        myLogger.Info("FindClosestTarget cancelled");
      }
      catch (Exception ex)
      {
        logger.Error(ex);
      }

      var invalidRange = TextRange.InvalidRange.ToRdTextRange();
      return new TargetEntry(invalidRange, "", new GenericContextEntry("", invalidRange));
    });

    model.FindTargetsInRange.SetAsync(async (lt, args) =>
      {
        try
        {
          // The enumerable is copied into a list for the reply, and on cancellation or error an
          // empty list is returned instead.
          return (await FindClosestTargets(lt, args)).ToList();
        }
        catch (OperationCanceledException)
        {
          myLogger.Info("FindTargetsInRange cancelled");
        }
        catch (Exception ex)
        {
          logger.Error(ex);
        }

        return [];
      }
    );

    model.FindExamples.SetAsync(async (lt, args) =>
      {
        try
        {
          var examples = await FindExamples(lt, args);
          if (examples != null)
            return examples;
        }
        catch (OperationCanceledException)
        {
          myLogger.Info("FindExamples cancelled");
        }
        catch (Exception ex)
        {
          logger.Error(ex);
        }

        // Empty strings stand for "no example" when the lookup finds no declaration or fails.
        return new FindExampleResult("", "");
      }
    );
  }

  public Task<bool> UpdateDoc(Lifetime lifetime, LLMUpdateDocArgs args)
  {
    // The document id must resolve; otherwise the assertion throws and the handler logs it and
    // returns false.
    var document = myDocumentHost.TryGetDocument(args.DocumentId).NotNull("myDocumentHost.TryGetDocument(args.DocumentId)");
    var documentRange = new DocumentRange(document, args.TargetRange.ToTextRange());
    return myPsiFiles.CommitWithRetryMainRead(lifetime, () =>
      {
        using var cookie = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
        var psiFile = document.GetPsiSourceFile(mySolution).NotNull().GetPrimaryPsiFile().NotNull();
        // check that file has the same length and document 
        if (args.ExpectedLength != psiFile.GetTextLength() || args.ExpectedLength != document.GetTextLength())
        {
          myLogger.Verbose($"Document length is changed - expected: {args.ExpectedLength}, got: {psiFile.GetTextLength()} / {document.GetTextLength()}");
          return false;
        }

        var node = psiFile.FindNodeAt(documentRange);
        
        // The node covering the target range is resolved to a declaration by the same upward walk
        // used for the caret lookups.
        var decl = FindClosestTarget(node);
        if (decl == null)
        {
          myLogger.Error($"Couldn't find a target on range {documentRange.TextRange}");
          return false;
        }

        var language = psiFile.Language;
        var aiDocGenSupportProvider = myLanguageManager.TryGetService<IAiDocGenSupportProvider>(language).NotNull("myLanguageManager.TryGetService<IAiDocGenSupportProvider>(language)");
        
        var transaction = psiFile.GetPsiServices().Transactions;

        // The provider first rewrites the document text and returns the doc block range; inside
        // the transaction it may return an updated range, and formatting then covers only that
        // final range.
        var newDocBlockRange = aiDocGenSupportProvider.UpdateDocText(document, decl, args.DocText);
        
        transaction.Execute("Update doc comment", () =>
        {
          newDocBlockRange = aiDocGenSupportProvider.UpdateDocUnderTransaction(decl, newDocBlockRange, args.DocText);
          // Formatting runs synchronously and may modify existing text, so the inserted comment
          // follows the code style before the method returns true.
          CodeFormatterHelper.Format(language, mySolution, newDocBlockRange, CodeFormatProfile.DEFAULT, sync: true, modifyExisting: true, NullProgressIndicator.Create());
        });
        
        return true;
      }
    );
  }

  /// <summary>
  /// Wraps each text the provider returns in triple-quote fences tagged with the language name, for
  /// example two texts give
  /// "'''&lt;Lang&gt;\n&lt;text1&gt;\n'''\n'''&lt;Lang&gt;\n&lt;text2&gt;\n'''\n"; no texts give an
  /// empty string.
  /// </summary>
  private string CalculateTargetText(IDeclaration target, IAiDocGenSupportProvider aiDocGenSupportProvider)
  {
    var texts = aiDocGenSupportProvider.GetText(target);
    var sb = new StringBuilder();
    foreach (var text in texts)
    {
      sb.Append("'''" + target.Language.PresentableName + "\n");
      sb.Append(text);
      sb.Append("\n'''\n");
    }

    return sb.ToString();
  }
  
  public Task<TargetEntry?> FindClosestTarget(Lifetime lifetime, FindTargetArgs args)
  {
    var document = myDocumentHost.TryGetDocument(args.DocumentId).NotNull("myDocumentHost.TryGetDocument(args.DocumentId)");
    return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
    {
      using var cookie = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
      
      var psiFile = document.GetPsiSourceFile(mySolution).NotNull().GetPrimaryPsiFile().NotNull();
      var documentOffset = new DocumentOffset(document, args.Offset);
      var node = psiFile.FindNodeAt(documentOffset);
      var declaration = FindClosestTarget(node);
      // Returns null when no provider exists for the node's language or no applicable declaration
      // lies on the path to the root.
      if (declaration == null)
        return null;
      
      // A declaration was found, so a provider for that language already existed and the assertion
      // holds unless the node's language differs from the file's.
      var aiDocGenSupportProvider = myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language).NotNull("myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language)");
      
      return CreateTargetEntry(declaration, aiDocGenSupportProvider);
    });
  }

  public Task<IEnumerable<TargetEntry>> FindClosestTargets(Lifetime lifetime, FindTargetsInRangeArgs args)
  {
    var document = myDocumentHost.TryGetDocument(args.DocumentId).NotNull("myDocumentHost.TryGetDocument(args.DocumentId)");
    var documentRange = new DocumentRange(document, args.SelectionRange.ToTextRange());
    return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
    {
      using var cookie = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
      
      var psiFile = document.GetPsiSourceFile(mySolution).NotNull().GetPrimaryPsiFile().NotNull();
      var nodeStart = psiFile.FindNodeAt(documentRange.StartOffset);
      var nodeEnd = psiFile.FindNodeAt(documentRange.EndOffset);
      if (nodeStart == null || nodeEnd == null)
        return EmptyList<TargetEntry>.Enumerable;
      // The smallest node covering both ends of the selection is the root of the search for
      // declarations.
      var node = nodeStart.FindCommonParent(nodeEnd);
      if (node == null)
        return EmptyList<TargetEntry>.Enumerable;

      var aiDocGenSupportProvider = myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language);
      if (aiDocGenSupportProvider == null)
        return EmptyList<TargetEntry>.Enumerable;
      
      // try return IDeclaration
      if (node is IDeclaration { } declarationNode)
      {
        // The range is copied into a local because the containment check takes its argument by
        // ref.
        var tempRange = documentRange;
        if (GetDeclarationDocumentRange(declarationNode).ContainedIn(ref tempRange) 
            && aiDocGenSupportProvider.IsApplicable(declarationNode))
          return [CreateTargetEntry(declarationNode, aiDocGenSupportProvider)];
      }

      var list = new List<TargetEntry>();
      foreach (var descendant in node.CompositeDescendants())
      {
        var tempRange = documentRange;
        // Containment is checked on the declaration's name range, so a declaration counts when its
        // name is selected even if its body extends past the selection.
        if (descendant is IDeclaration { } decl && GetDeclarationDocumentRange(decl).ContainedIn(ref tempRange) 
            && aiDocGenSupportProvider.IsApplicable(decl))
          list.Add(CreateTargetEntry(decl, aiDocGenSupportProvider));
      }

      return list;
    });
  }

  public Task<FindExampleResult?> FindExamples(Lifetime lifetime, FindTargetArgs args)
  {
    var document = myDocumentHost.TryGetDocument(args.DocumentId).NotNull("myDocumentHost.TryGetDocument(args.DocumentId)");
    return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
    {
      using var cookie = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
      var psiFile = document.GetPsiSourceFile(mySolution).NotNull().GetPrimaryPsiFile().NotNull();
      var documentOffset = new DocumentOffset(document, args.Offset);
      var node = psiFile.FindNodeAt(documentOffset);
      var declaration = FindClosestTarget(node);
      if (declaration == null)
        return null;
      
      var aiDocGenSupportProvider = myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language).NotNull("myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language)");
      // Uses the same caret-to-declaration lookup as FindClosestTarget and hands the declaration
      // to the provider for an example.
      return aiDocGenSupportProvider.FindDocExample(declaration);
    });
  }

  private TargetEntry CreateTargetEntry(IDeclaration declaration, IAiDocGenSupportProvider aiDocGenSupportProvider)
  {
    // The entry's range is the declaration's name, not its full extent.
    var nameRange = declaration.GetNameDocumentRange().TextRange.ToRdTextRange();
    var targetText = CalculateTargetText(declaration, aiDocGenSupportProvider);
    var context = aiDocGenSupportProvider.CalculateContext(declaration);
    // An entry whose context name is "???" is logged as an error but still returned.
    if (context.Name == "???")
      myLogger.Error($"Invalid name for declaration {declaration} : {context}");
    return new TargetEntry(nameRange, targetText, context);
  }

  /// <summary>
  /// Maps the name's tree range into document coordinates, falling back to the whole declaration's
  /// document range when it has no containing file.
  /// </summary>
  private DocumentRange GetDeclarationDocumentRange(IDeclaration declaration)
  {
    var nameRange = declaration.GetNameRange();
    var containingFile = declaration.GetContainingFile();
    if (containingFile == null)
      return declaration.GetDocumentRange();
    return containingFile.GetDocumentRange(nameRange);
  }

  private IDeclaration? FindClosestTarget(ITreeNode? node)
  {
    if (node == null) return null;
    
    var language = node.Language;
    var service = myLanguageManager.TryGetService<IAiDocGenSupportProvider>(language);
    if (service == null)
      return null;
    // Each node from the start up to the root is mapped to a candidate declaration; nulls are
    // dropped, and the first candidate the provider accepts wins, so the innermost applicable
    // declaration is chosen.
    return node.SelfAndPathToRoot().SelectNotNull(it => service.FindTarget(it)).FirstOrDefault(it => service.IsApplicable(it));
  }
}
