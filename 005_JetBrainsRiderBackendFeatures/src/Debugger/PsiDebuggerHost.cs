/*
 * Answers debugger requests arriving over the protocol model by querying the solution's code
 * model. It resolves expressions and local symbols at a document offset, finds local usages,
 * preprocesses expressions, navigates to types and delegate methods, collects disassembly and DFA
 * data, and lists exception inheritors. The constructor registers all handlers. Most of them run
 * their work inside a committed read with retry, turn a document id into a PSI source file, and
 * set a compilation context from that file before calling language-specific services. Only the
 * exception-inheritor search first waits for the solution-loaded flag, which a lifecycle signal
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Interruption;
using JetBrains.Application.Progress;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.ProjectModel.MiscFiles;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Feature.Services.Debugger;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.NavigationExtensions;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Caches.SymbolCache;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Debugger.DFA;
using JetBrains.Rider.Backend.Features.Debugger.Disassembly;
using JetBrains.Rider.Backend.Features.Debugger.ExpressionPreprocessing;
using JetBrains.Rider.Backend.Features.Debugger.Utils;
using JetBrains.Rider.Backend.Features.Documents;
using JetBrains.Rider.Backend.Features.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.TestRunner.Abstractions.Extensions;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

// MelbeTra disable UnusedVariable
// MelbeTra disable InconsistentNaming

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [SolutionComponent]
  public class PsiDebuggerHost
  {
    private readonly IPsiFiles myPsiFiles;

    private readonly IDocumentHost myDocumentHost;

    private readonly IExpressionEvaluationInfoManager myEvaluateManager;

    private readonly IExpressionPreprocessorManager myExpressionPreprocessorManager;

    /// <summary>
    /// Shared by the declaration lookup (GetLocalDeclaration) and the usage lookup
    /// (OnResolveLocalSymbolUsage).
    /// </summary>
    private readonly DebuggerLocalSymbolProvider myLocalSymbolProvider;

    private readonly SandboxDocumentsHelper mySandboxDocumentsHelper;

    private readonly IMethodDeclarationTreeNodeProvider myMethodDeclarationTreeNodeProvider;

    private readonly ILogger myLogger;

    private readonly ISolution mySolution;

    private readonly ILanguageManager myLanguageManager;
    
    /// <summary>
    /// Starts unset and is set to true by the BeforeFullStartupFinished signal; no shown code sets
    /// it back to false. WhenSolutionLoaded reads it to hold back work that needs a loaded
    /// solution.
    /// </summary>
    private readonly ViewableProperty<bool> myIsSolutionLoaded;

    /// <summary>
    /// Binds each protocol call to a handler. Handlers registered with the scheduler run on the
    /// solution's task scheduler; the rest are registered without one.
    /// </summary>
    public PsiDebuggerHost(ISolution solution, IDocumentHost documentHost,
                           IExpressionEvaluationInfoManager evaluateManager,
                           IExpressionPreprocessorManager expressionPreprocessorManager,
                           DebuggerLocalSymbolProvider localSymbolProvider, ILogger logger, IPsiFiles psiFiles,
                           SolutionLifecycleHost solutionLifecycleHost, SandboxDocumentsHelper sandboxDocumentsHelper,
                           ILanguageManager languageManager, Lifetime lifetime)
    {
      mySolution = solution;
      myDocumentHost = documentHost;
      myEvaluateManager = evaluateManager;
      myExpressionPreprocessorManager = expressionPreprocessorManager;
      myLocalSymbolProvider = localSymbolProvider;
      myLogger = logger;
      myPsiFiles = psiFiles;
      mySandboxDocumentsHelper = sandboxDocumentsHelper;
      myLanguageManager = languageManager;
      var model = solution.GetProtocolSolution().GetPsiDebuggerHostModel();
      
      var scheduler = solution.Locks.Tasks.Scheduler;

      model.ResolveExpression.Set(OnResolveExpression, scheduler);
      model.ResolveLocalSymbol.Set(OnResolveLocalSymbol, scheduler);
      model.TryNavigateToType.Set(OnTryNavigateToType);
      model.ResolveLocalSymbolUsages.Set(OnResolveLocalSymbolUsage, scheduler);
      model.EvaluateExceptionInheritors.Set(OnEvaluateExceptionInheritors, scheduler);
      model.PreprocessExpression.Set(OnPreprocessExpression, scheduler);
      model.NavigateToDelegateMethod.Set(NavigateToDelegateMethod, scheduler);

      model.GetExtraInfo.Set(OnGetExtraInfo);
      model.GetExtraInfoWithPreprocessedExpression.Set(OnGetExtraInfoWithExpressionPreprocessedExpression);

      model.GetTypeRepresentationForDFA.Set(GetTypeRepresentationForDfa);
      model.CollectDisassemblyViewValuesOfInterest.Set(CollectDisassemblyViewValuesOfInterest);
      
      // The handler that depends on this flag, the exception-inheritor search, reads it only when
      // a request arrives, not during registration.
      myIsSolutionLoaded = new ViewableProperty<bool>();
      
      solutionLifecycleHost.BeforeFullStartupFinished.Advise(lifetime, _=>myIsSolutionLoaded.Set(true));
    }

    /// <summary>
    /// Replies with null ExtraInfo when the sandbox document has no extra info. Any exception is
    /// logged and also answered with a successful null, so the caller never receives a faulted
    /// task.
    /// </summary>
    private RdTask<ExtraInfo> OnGetExtraInfo(Lifetime lifetime, GetExtraInfoArg arg)
    {
      try
      {
        var extraSandboxDocumentInfo = mySandboxDocumentsHelper.GetExtraInfos(arg.SandboxDocumentId);
        return RdTask<ExtraInfo>.Successful(extraSandboxDocumentInfo?.ExtraInfo);
      }
      catch (Exception e)
      {
        myLogger.Error(e, "Failed to get extra info");
        return RdTask<ExtraInfo>.Successful(null);
      }
    }

    /// <summary>
    /// Returns null when the sandbox document has no extra info. Otherwise it returns that info
    /// together with the preprocessed expression.
    /// </summary>
    private RdTask<ExtraInfoWithPreProcessedExpression> OnGetExtraInfoWithExpressionPreprocessedExpression(
      Lifetime lifetime, GetExtraInfoArg arg)
    {
      try
      {
        // The inner braces keep the optional value out of scope, so only the checked, non-null
        // copy is used afterwards.
        ExtraSandboxDocumentInfo notNullExtraSandboxDocInfo;
        {
          var optExtraSandboxDocInfo = mySandboxDocumentsHelper.GetExtraInfos(arg.SandboxDocumentId);
          if (!optExtraSandboxDocInfo.HasValue)
          {
            myLogger.Trace("Unable to get ExtraInfo");
            return RdTask<ExtraInfoWithPreProcessedExpression>.Successful(null);
          }
          notNullExtraSandboxDocInfo = optExtraSandboxDocInfo.Value;
        }
        
        // Preprocessing runs under its own myLogger.Catch, so a failure there is handled apart
        // from the outer catch, which covers the lookup of the extra info itself.
        var preprocessedExpr = myLogger.Catch(() => TryPreprocessExpression(arg, notNullExtraSandboxDocInfo));
        
        return RdTask<ExtraInfoWithPreProcessedExpression>.Successful(new ExtraInfoWithPreProcessedExpression(notNullExtraSandboxDocInfo.ExtraInfo, preprocessedExpr));
      }
      catch (Exception e)
      {
        myLogger.Error(e, "Failed to get extra info with preprocessed expression");
        return RdTask<ExtraInfoWithPreProcessedExpression>.Successful(null);
      }
    }

    /// <summary>
    /// Takes its own read lock because it is called outside a committed read. It returns null when
    /// the sandbox document does not map to a PSI source file.
    /// </summary>
    private string TryPreprocessExpression(GetExtraInfoArg arg, ExtraSandboxDocumentInfo extraSandboxDocumentInfo)
    {
      using (ReadLockCookie.Create())
      {
        var psiSourceFile = myDocumentHost.TryGetDocument(arg.SandboxDocumentId)?.GetPsiSourceFile(mySolution);
        if (psiSourceFile == null)
          return null;
        using (CompilationContextCookie.GetOrCreate(psiSourceFile.GetResolveContext()))
        {
          // No expression text is passed, so the preprocessor works only from the expression range
          // stored in the sandbox document's extra info.
          return myExpressionPreprocessorManager.PreprocessExpression(null, psiSourceFile,
            extraSandboxDocumentInfo.ExpressionDocumentRange);
        }
      }
    }

    /// <summary>
    /// Finds the expression at an offset and reports its text range, actual expression and display
    /// text. It returns null when the document cannot be resolved or no expression is found there.
    /// </summary>
    private Task<ResolveExpressionResult> OnResolveExpression(Lifetime lifetime, ResolveExpressionArgs args)
    {
      return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var document = myDocumentHost.TryGetDocument(args.DocumentId);
        var psiSourceFile = document?.GetPsiSourceFile(mySolution);
        if (psiSourceFile == null)
          return null;

        // The evaluation point is optional: if its document id is null or the document is missing,
        // the file stays null and the offset stays InvalidOffset.
        IPsiSourceFile evaluationPointFile = null;
        var evaluationPoint = DocumentOffset.InvalidOffset;
        if (args.EvaluationPointDocumentId != null)
        {
          var epDocument = myDocumentHost.TryGetDocument(args.EvaluationPointDocumentId);
          if (epDocument != null)
          {
            evaluationPointFile = epDocument.GetPsiSourceFile(mySolution);
            evaluationPoint = new DocumentOffset(epDocument, args.EvaluationPointOffset);
          }
        }

        using (CompilationContextCookie.GetOrCreate(psiSourceFile.GetResolveContext()))
        {
          // Builds an empty range at the caret offset; FindExpression decides how far the
          // expression extends around it.
          var range = new DocumentRange(document, args.Offset);
          var info = myEvaluateManager.FindExpression(psiSourceFile, range, ToEvaluationMode(args.EvaluationMode),
            evaluationPointFile, evaluationPoint, true);
          if (info == null)
            return null;
          
          // Reports the range of the expression actually found, which can differ from the
          // requested offset, converted to a protocol text range.
          var resolveRange = info.Range.GetDocumentRange();
          return new ResolveExpressionResult(resolveRange.TextRange.ToRdTextRange(), info.ActualExpression, info.DisplayText);
        }
      });
    }

    /// <summary>
    /// Reports the file path and start offset of the local declaration. Item1 is null either when
    /// the lookup returned no tuple or when it found no declaration node, and both cases reply with
    /// null.
    /// </summary>
    private Task<ResolveLocalSymbolResult> OnResolveLocalSymbol(Lifetime lifetime, ResolveLocalSymbolArg args)
    {
      return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var decl = GetLocalDeclaration(args.DocumentId, args.Offset, args.Name);
        if (decl?.Item1 == null)
          return null;
        var element = decl.Item1.GetDocumentStartOffset();
        
        return new ResolveLocalSymbolResult(decl.Item1.GetSourceFile().GetLocation().FullPath, element.Offset);
      });
    }

    /// <summary>
    /// Searches the full library symbol scope by CLR type name, so types from referenced libraries
    /// are found as well as solution types. It returns false when no type element matches and true
    /// after asking for navigation.
    /// </summary>
    private RdTask<bool> OnTryNavigateToType(Lifetime lifetime, TryNavigateToTypeArg arg)
    {
      return myPsiFiles.CommitWithRetryMainRead(lifetime, () =>
      {
        var scope = mySolution.GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, false);
        var type = scope.GetTypeElementByCLRName(arg.Type);
        if (type == null)
          return false;
        // Sets the universal compilation context only if none is set yet, so the navigation call
        // has a context to work in.
        using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
          type.Navigate(true);
        return true;
      }).ToRdTask();
    }

    /// <summary>
    /// Delegates to the IRiderDFASupport service of the file's primary language. It replies with
    /// null when the file cannot be resolved or that language registers no such service.
    /// </summary>
    private RdTask<GetTypeRepresentationForDFAResult> GetTypeRepresentationForDfa(Lifetime lifetime,
      GetTypeRepresentationForDFAArg arg)
    {
      return myPsiFiles.CommitWithRetryMainRead(lifetime, () =>
      {
        var document = myDocumentHost.TryGetDocument(arg.DocumentId);
        var offset = new DocumentOffset(document, arg.Offset);
        var psiSourceFile = document.GetPsiSourceFile(mySolution);
        if (psiSourceFile == null)
          return null;
        var langType = psiSourceFile.PrimaryPsiLanguage;
        var dfaSupport = myLanguageManager.TryGetService<IRiderDFASupport>(langType);
        return dfaSupport?.GetTypePresentationForDfa(lifetime, arg, psiSourceFile, offset);
      }).ToRdTask();
    }

    /// <summary>
    /// Returns null when the document or its primary PSI file is missing. The values themselves
    /// come from the language's disassembly provider through its out parameters.
    /// </summary>
    private RdTask<CollectDisassemblyViewValuesOfInterestResult> CollectDisassemblyViewValuesOfInterest(
      Lifetime lifetime, CollectDisassemblyViewValuesOfInterestArg arg)
    {
      return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var document = myDocumentHost.TryGetDocument(arg.DocumentId);
        if (document == null)
          return null;
        var offset = new DocumentOffset(document, arg.Offset);

        var psiSourceFile = document.GetPsiSourceFile(mySolution);
        var file = psiSourceFile?.GetPrimaryPsiFile();
        if (file == null)
          return null;

        var psiLanguageType = psiSourceFile.PrimaryPsiLanguage;
        // Unlike the DFA handler, a missing provider is not answered with null. NotNull treats it
        // as an error that names the language.
        var valuesOfInterestProvider = myLanguageManager.TryGetService<IDisassemblyValuesOfInterestProvider>(psiLanguageType)
          .NotNull($"{nameof(IDisassemblyValuesOfInterestProvider)} for {psiLanguageType} is not registered");
        valuesOfInterestProvider.CollectValues(file, offset, arg.CpuFlags, out var valueOfInterestFieldIndex,
          out var registers, out var memoryAccesses,
          out var conditionalInstruction);

        return new CollectDisassemblyViewValuesOfInterestResult(valueOfInterestFieldIndex, registers,
          memoryAccesses, conditionalInstruction);
      }).ToRdTask();
    }

    /// <summary>
    /// Finds usages of a local symbol and reports each one as a line and column pair. It returns
    /// null when the document cannot be resolved or the provider finds no occurrences.
    /// </summary>
    private Task<ResolveLocalSymbolUsagesResult> OnResolveLocalSymbolUsage(Lifetime lifetime, ResolveLocalSymbolArg args)
    {
      return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var document = myDocumentHost.TryGetDocument(args.DocumentId);
	      var psiSourceFile = document?.GetPsiSourceFile(mySolution);
        if (psiSourceFile == null)
          return null;

        // Checks for interruption before the search and again right after it, so a cancelled
        // request stops instead of building a result.
        Interruption.Current.CheckAndThrow();

        using (CompilationContextCookie.GetOrCreate(psiSourceFile.GetResolveContext()))
        {
          var range = new DocumentRange(document, args.Offset);
          using (new LifetimeDefinition())
          {
            var occurences = myLocalSymbolProvider.FindLocalUsages(NullProgressIndicator.Create(), psiSourceFile, range, args.Name);
            Interruption.Current.CheckAndThrow();
            if (occurences == null)
              return null;
            // Keeps only reference occurrences whose access type is OTHER. Distinct then collapses
            // occurrences that map to equal LocationInFileInfo values.
            return new ResolveLocalSymbolUsagesResult(
              occurences.OfType<ReferenceOccurrence>()
                .Where(occurence => occurence.AccessType == ReferenceAccessType.OTHER)
                .Select(occurence =>
                  new LocationInFileInfo(occurence.DocumentCoords.Line.GetHashCode(),
                    occurence.DocumentCoords.Column.GetHashCode()))
                .Distinct()
                .ToList());
          }
        }
      });
    }

    /// <summary>
    /// Returns null when the document does not map to a PSI source file or that file has no primary
    /// PSI file. Otherwise it returns whatever tuple FindLocalDeclarationAt gives.
    /// </summary>
    private Tuple<ITreeNode, IDeclaredElement> GetLocalDeclaration(RdDocumentId documentId, int offset, string name)
    {
      var document = myDocumentHost.TryGetDocument(documentId);
      var psiSourceFile = document?.GetPsiSourceFile(mySolution);
      if (psiSourceFile == null)
        return null;

      using (CompilationContextCookie.GetOrCreate(psiSourceFile.GetResolveContext()))
      {
        if (psiSourceFile.GetPrimaryPsiFile() == null)
          return null;

        var range = new DocumentRange(document, offset);
        return myLocalSymbolProvider.FindLocalDeclarationAt(psiSourceFile, range, name);
      }
    }

    /// <summary>
    /// Runs through RunOnPsiFile, so the search waits until the solution-loaded flag is true.
    /// Results are gathered into a HashSet, so equal exception models reported more than once
    /// appear only once in the list.
    /// </summary>
    private Task<List<ProjectExceptionModel>> OnEvaluateExceptionInheritors(Lifetime lifetime, Unit args)
    {
      return RunOnPsiFile(() =>
      {
        var result = new HashSet<ProjectExceptionModel>();

        var services = mySolution.GetPsiServices();
        var finder = services.AsyncFinder;

        var exceptionTypeElement = services.Symbols.TryFindTypeElement<Exception>(LibrarySymbolScope.FULL);
        // If System.Exception itself cannot be resolved, the exception propagates and the returned
        // task faults instead of giving an empty list.
        if (exceptionTypeElement == null)
          throw new InvalidOperationException($"Can't find element of type '{typeof(Exception).FullName}'");

        myLogger.Info($"Trying to find '{typeof(Exception).FullName}' inheritors");
        // The consumer returns Continue for every result, skipping non-inheritor and non-type
        // results, so the search always runs to completion.
        finder.FindInheritors(exceptionTypeElement, new FindResultConsumer(findResult =>
        {
          if (!(findResult is FindResultInheritedElement inheritedElementResult))
            return FindExecution.Continue;

          if (!(inheritedElementResult.DeclaredElement is ITypeElement inheritorsTypeElement))
            return FindExecution.Continue;

          var exceptionModel = inheritorsTypeElement.ToProjectExceptionModel();
          myLogger.Trace($"Find exception {exceptionModel}");
          result.Add(exceptionModel);
          return FindExecution.Continue;
        }), NullProgressIndicator.Create());
        myLogger.Info($"Finished search of '{typeof(Exception).FullName}' inheritors");

        return result.ToList();
      }, lifetime);
    }

    /// <summary>
    /// Preprocesses the given expression text in the context of the document offset. A null result
    /// from the preprocessor becomes a null reply rather than an empty result object.
    /// </summary>
    private Task<PreprocessExpressionResult> OnPreprocessExpression(Lifetime lifetime, PreprocessExpressionArgs args)
    {
      return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var document = myDocumentHost.TryGetDocument(args.DocumentId);
        var psiSourceFile = document?.GetPsiSourceFile(mySolution);
        if (psiSourceFile == null)
          return null;

        using (CompilationContextCookie.GetOrCreate(psiSourceFile.GetResolveContext()))
        {
          var range = new DocumentRange(document, args.Offset);
          var preprocessExpression =
            myExpressionPreprocessorManager.PreprocessExpression(args.Expression, psiSourceFile, range);
          return preprocessExpression == null ? null : new PreprocessExpressionResult(preprocessExpression);
        }
      });
    }

    /// <summary>
    /// Returns a completed task when the flag is already true. Otherwise it returns a task bound to
    /// the lifetime that completes on the first true value.
    /// </summary>
    private Task WhenSolutionLoaded(Lifetime lifetime)
    {
      if (myIsSolutionLoaded.HasTrueValue())
        return Task.CompletedTask;
      
      var tcs = lifetime.CreateTaskCompletionSource<Unit>();
      // Returning true once the value is true ends the subscription, so the completion source is
      // set at most once; false values keep it waiting.
      myIsSolutionLoaded.AdviseUntil(lifetime, isLoaded =>
      {
        if (!isLoaded) return false;
        tcs.TrySetResult(Unit.Instance);
        return true;
      });

      return tcs.Task;
    }
    
    /// <summary>
    /// The order matters: the committed read starts only after the solution-loaded wait finishes.
    /// </summary>
    private async Task<T> RunOnPsiFile<T>(Func<T> action, Lifetime lifetime)
    {
      await WhenSolutionLoaded(lifetime);

      return await myPsiFiles.CommitWithRetryBackgroundRead(lifetime, action);
    }

    /// <summary>
    /// Maps the protocol evaluation mode one to one onto the evaluation service's mode. Any other
    /// value throws ArgumentOutOfRangeException, which in OnResolveExpression happens inside the
    /// read callback.
    /// </summary>
    private static EvaluationMode ToEvaluationMode(ExpressionEvaluationMode evaluationMode)
    {
      switch (evaluationMode)
      {
        case ExpressionEvaluationMode.Hover:
          return EvaluationMode.Hover;
        case ExpressionEvaluationMode.Evaluate:
          return EvaluationMode.Evaluate;
        case ExpressionEvaluationMode.InlineValues:
          return EvaluationMode.InlineValues;
        default:
          throw new ArgumentOutOfRangeException(nameof(evaluationMode), evaluationMode, null);
      }
    }

    /// <summary>
    /// Opens the method declaration found at a file position given as one-based line and column.
    /// Each failure logs a warning and replies with null instead of throwing.
    /// </summary>
    public RdTask<Unit> NavigateToDelegateMethod(Lifetime lifetime, NavigateToDelegateMethodArg arg)
    {
      var (filePath, line, column) = arg;
      // The path is parsed before the read starts; only the solution lookups run inside it.
      var virtualFileSystemPath = filePath.ParseVirtualPathSafe(InteractionContext.Local);
      return myPsiFiles.CommitWithRetryMainRead(lifetime,
        () =>
        {
          // Among the project files at this path, the best one is chosen. When none exists, a misc
          // file is created so that files outside the solution can still be navigated.
          var virtualFileSystemEntry = mySolution.FindProjectItemsByLocation(virtualFileSystemPath)
            .OfType<IProjectFile>().SelectBestProjectFile();
          if (virtualFileSystemEntry == null)
            virtualFileSystemEntry = mySolution.SolutionMiscFiles().CreateMiscFile(virtualFileSystemPath);

          var psiSourceFiles = mySolution.PsiModules().GetPsiSourceFilesFor(virtualFileSystemEntry);
          // A file can map to several PSI source files; only the first is used.
          var psiSourceFile = psiSourceFiles.FirstOrDefault();
          if (psiSourceFile == null)
          {
            myLogger.Warn("No source files found for {0}", virtualFileSystemEntry);
            return null;
          }
          var document = psiSourceFile.Document;

          var coords = new DocumentCoords((Int32<DocLine>)(line - 1), (Int32<DocColumn>)(column - 1));
          var offset = document.GetOffsetByCoords(coords);

          var documentRange = new DocumentRange(document, new TextRange(offset));

          // The method declaration provider is looked up per language here, from the file's
          // primary language.
          var providerDispatcher = myLanguageManager.TryGetService<IMethodDeclarationTreeNodeProvider>(psiSourceFile.PrimaryPsiLanguage);
          if (providerDispatcher == null)
          {
            myLogger.Warn($"Not supported for {psiSourceFile.PrimaryPsiLanguage.Name} language");
            return null;
          }

          var treeNode = providerDispatcher.GetMethodDeclarationTreeNode(psiSourceFile, documentRange);
          if (treeNode == null)
          {
            myLogger.Warn($"Unable to find a method from symbols {arg}");
            return null;
          }

          using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
          {
            treeNode.NavigateToNode(true);
            return Unit.Instance;
          }
        }).ToRdTask();
    }
  }
}
