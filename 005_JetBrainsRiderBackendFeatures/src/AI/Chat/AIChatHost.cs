/*
 * Connects the backend to the frontend AI chat model of the current solution. The constructor
 * registers async handlers on that model, so frontend requests for chat context, trace and
 * build-error code context, a description of a selected range, namespace and file-name
 * suggestions, new-file creation, file summaries and symbol search are answered here. Several
 * handlers read the code model under a read lock and return an already completed task. The public
 * methods go the other way: they start model calls for showing the window or sending a message
 * under the component lifetime and do not wait for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.Impl;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Managers.FrontendBackendModel;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Feature.Services.AI.Context;
using JetBrains.MelbeTra.Feature.Services.AI.Explain;
using JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Features.AI.Chat.Summarization;
using JetBrains.Rider.Common.DataContext;
using JetBrains.Rider.Env;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.TextControl.DataContext;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Chat
{
  [SolutionComponent]
  public class AIChatHost : IChatToolWindowHost
  {
    private readonly Lifetime myLifetime;
    [NotNull] private readonly AIChatModel myChatModel;
    /// <summary>
    /// Only the Search handler uses this value, as the limit argument to GetCodeOfSymbols.
    /// </summary>
    private const int UpperLimit = 2000;

    public AIChatHost(Lifetime lifetime, ISolution solution, ITextControlManager textControlManager, DataContexts dataContexts, SolutionModel solutionModel, IChatContextProvider chatContextProvider,
      FileSummarizer fileSummarizer, [NotNull] IPsiServices psiServices, ProjectModelViewHost projectModelViewHost, SymbolSearchService symbolSearchService, SymbolCodeService symbolCodeService)
    {
      myLifetime = lifetime;
      myChatModel = solutionModel.GetCurrentSolution().GetAIChatModel();
      // Builds a data context bound to the request lifetime lt. It always holds the solution and
      // holds a text control only when the current client has one focused. The provider's text is
      // then wrapped in the result.
      myChatModel.CalculateChatContext.SetAsync((lt, _) =>
      {
        var rules = new List<IDataRule>();
        rules.AddRule("Solution", ProjectModelDataConstants.SOLUTION, solution);
        // The last focused control is tracked per client, so each client gets its own editor
        // context. When it is null, the context holds only the solution.
        var control = textControlManager.LastFocusedTextControlPerClient.ForCurrentClient();
        if (control != null)
          rules.AddRule("TextControl", TextControlDataConstants.TEXT_CONTROL, control);
        var dataContext = dataContexts.CreateWithDataRules(lt, rules);
        return Task.FromResult(new ChatContextResult(chatContextProvider.GetContext(dataContext).Text));
      });

      // Trace context expands only descendant edges. The frontend's TokenLimit caps the cost,
      // which GPTChatTokenCounter measures in tokens.
      myChatModel.CollectTraceContext.SetAsync((lt, parameters) =>
      {
        // The read lock is held until the lambda returns, so the whole context calculation sees a
        // stable code model.
        using var _ = ReadLockCookie.Create();
        var codeParams = GetCodeParams(solution, parameters);
        var options = new CodeProviderOptions
        {
          EdgeDirections = EdgeDirection.Descendant,
          MaxCost = parameters.TokenLimit,
          TokenCounter = new GPTChatTokenCounter()
        };
        return Task.FromResult<CodeContextBase>(CodeContextHelper.CalculateTraceContext(solution, codeParams, options));
      });
      // Build-error context uses the same token budget as trace context but follows many more edge
      // kinds, so it also pulls in base classes, containers, usages and declarations.
      myChatModel.CollectBuildErrorContext.SetAsync((lt, parameters) =>
      {
        using var _ = ReadLockCookie.Create();
        var codeParams = GetCodeParams(solution, parameters);
        var options = new CodeProviderOptions
        {
          MaxCost = parameters.TokenLimit,
          TokenCounter = new GPTChatTokenCounter(),
          EdgeDirections = EdgeDirection.Ascendant | // base class
                           EdgeDirection.Containing | // class
                           EdgeDirection.Usage | // usage of a method
                           EdgeDirection.DataDeclaration | // expression to declaration e.g. use of a variable or constructor
                           EdgeDirection.Descendant // expand certain elements
        };
        return Task.FromResult<CodeContextBase>(CodeContextHelper.CalculateBuildErrorContext(solution, codeParams, options));
      });
      myChatModel.CollectCodeFromRange.SetAsync((lt, parameters) =>
      {
        using var _ = ReadLockCookie.Create();

        // An unknown document id gives a null description, not an error.
        var document = solution.GetDocumentHost().TryGetDocument(parameters.Id);
        if (document == null)
        {
          return Task.FromResult<ChatCodeDescriptionBase>(null);
        }

        // The selection offsets were computed against text of ExpectedLength. If the document has,
        // say, 125 characters where 120 were expected, the offsets could point at the wrong code,
        // so the handler asks the frontend to retry.
        if (document.GetTextLength() != parameters.ExpectedLength)
        {
          return Task.FromResult<ChatCodeDescriptionBase>(new ChatCodeDescriptionRetry());
        }

        var file = document.GetPsiSourceFile(solution)?.GetPrimaryPsiFile();

        if (file == null)
        {
          return Task.FromResult<ChatCodeDescriptionBase>(null);
        }

        // The PSI file can lag behind the document until it is committed, so its length is checked
        // separately and a mismatch also gives a retry.
        if (file.GetTextLength() != parameters.ExpectedLength)
        {
          return Task.FromResult<ChatCodeDescriptionBase>(new ChatCodeDescriptionRetry());
        }

        // These marks are passed to both description paths to wrap the user's selected code in the
        // produced text.
        var options = new CodeProviderOptions { StartSnippetMark = "/*START_USER_CODE*/", EndSnippetMark = "/*END_USER_CODE*/" };
        var textRange = parameters.SelectionRange.ToTextRange();
        var codeDescriptionProvider = LanguageManager.Instance.TryGetService<ICodeDescriptionProvider>(file.Language);
        var range = new DocumentRange(document, textRange);
        // Language providers work on tree offsets, so the document range is translated here. The
        // default path below takes the raw text range instead.
        var treeTextRange = file.Translate(range);
        // The language-specific provider is tried first. When there is none, or it returns null,
        // the default description is used.
        if (codeDescriptionProvider != null)
        {
          var description = codeDescriptionProvider.GetDescription(options, file, treeTextRange);
          if (description != null)
            return Task.FromResult<ChatCodeDescriptionBase>(description);
        }

        return Task.FromResult<ChatCodeDescriptionBase>(CodeContextHelper.CalculateDefaultChatCodeDescription(file, textRange, options));
      });
      myChatModel.CalculateExpectedNamespace.SetAsync((lt, parameters) =>
      {
        using var _ = ReadLockCookie.Create();
        // An id that does not resolve to a project folder throws, which fails the frontend call.
        var projectFolder = projectModelViewHost.TryGetProjectFolderAsParent(parameters.Id);
        if (projectFolder == null)
          throw new InvalidOperationException();
        var expectedNamespace = projectFolder.CalculateExpectedNamespace(CSharpLanguage.Instance);
        return Task.FromResult(expectedNamespace);
      });
      // Tries the suggested name first, then adds 1 to 9 before the extension. For example,
      // "Foo.cs" is tried as "Foo.cs", "Foo1.cs", up to "Foo9.cs". Only the Name part of the
      // parsed path is used, so any directory in the suggestion is dropped.
      myChatModel.GetFileName.SetAsync(async (lt, parameters) =>
      {
        var projectFolder = projectModelViewHost.TryGetProjectFolderAsParent(parameters.Id);
        if (projectFolder == null)
          throw new InvalidOperationException();
        var relativePath = RelativePath.Parse(parameters.SuggestedName);
        for (var i = 0; i < 10; ++i)
        {
          var name = i == 0 ? relativePath.Name : $"{relativePath.NameWithoutExtension}{i}{relativePath.ExtensionWithDot}";
          // Only a path reported as Missing counts as free. The loop throws after ten tries.
          if (projectFolder.Location.Combine(name).Exists == FileSystemPath.Existence.Missing)
          {
            return name;
          }
        }
        throw new InvalidOperationException("Can not suggest name for new file");
      });
      myChatModel.CreateNewFile.SetAsync(async (lt, parameters) =>
      {
        var baseProjectFolder = projectModelViewHost.TryGetProjectFolderAsParent(parameters.Id);
        if (baseProjectFolder == null)
          throw new InvalidOperationException();
        var location = baseProjectFolder.Location.Combine(parameters.Name);
        // Writing the file and adding it to the project run in one transaction. The file is then
        // opened and activated in the editor before its full path is returned.
        solution.InvokeUnderTransaction(cookie =>
        {
          location.WriteAllText(parameters.Text);
          cookie.AddFile(baseProjectFolder, location);
        });
        await solution.GetComponent<IEditorManager>().OpenFileAsync(location, OpenFileOptions.DefaultActivate);
        return new CreateNewFileResult(location.FullPath);
      });
      myChatModel.GetFileSummary.SetAsync(async (setLifetime, parameters) =>
      {
        // The summary runs through CommitWithRetryBackgroundRead bound to setLifetime, so
        // documents are committed before the summarizer reads them.
        return await psiServices.Files.CommitWithRetryBackgroundRead(setLifetime, () => new GetFileSummaryResult(fileSummarizer.GetSummary(parameters.Id)));
      });
      myChatModel.Search.SetAsync(async (lt, args) =>
      {
        var psiServices = solution.GetPsiServices();
        // The inner lambda is async, so the first await yields the inner task and the second await
        // yields the list of results.
        return await await psiServices.Files.CommitWithRetryBackgroundRead(lt, async () =>
        {
          var searchType = FromRd(args.SearchType);
          // The single query is passed as a one-element list.
          var result = await symbolSearchService.SearchSymbols(lt, searchType, new List<string>(1) { args.Query });
          var occurrences = result?.Symbols?.Occurrences;
          // A missing or empty search result gives an empty list, never null.
          if (occurrences == null || occurrences.Count == 0)
          {
            return new List<RdSearchResult>();
          }
          // The CLR names of the found occurrences are passed to GetCodeOfSymbols with UpperLimit
          // and the same token counter used by the other handlers.
          var code = await symbolCodeService.GetCodeOfSymbols(lt, result.Symbols.Occurrences.Select(x => x.CLRName).ToList(), searchType, UpperLimit, new GPTChatTokenCounter());
          if (code.CodeFragments?.CodeFragments == null)
            return new List<RdSearchResult>();
          // Only declared-element fragments are kept. Each becomes a result with its CLR name, its
          // primary fragment text and that fragment's file path.
          return code.CodeFragments.CodeFragments.OfType<DeclaredElementCodeFragmentResult>().Select(x => new RdSearchResult(x.CLRName, x.PrimaryCodeFragment.Text, x.PrimaryCodeFragment.AbsoluteFilePath)).ToList();
        });
      });
    }

    public IconId ContextMenuIconId => CommonThemedIcons.AIOptions16.Id;

    /// <summary>
    /// The model property may not be set yet. Checking Maybe.HasValue first avoids reading Value
    /// while it is unset, and in that case IsReady is false.
    /// </summary>
    public bool IsReady => myChatModel.IsReady.Maybe.HasValue && myChatModel.IsReady.Value;


    /// <summary>
    /// Resolves each block's file to a project file and drops blocks whose file is not found. The
    /// remaining lines are then grouped per PSI file. For example, blocks (A.cs, 10), (A.cs, 20)
    /// and (B.cs, 5) give two params: A with [10, 20] and B with [5].
    /// </summary>
    private static List<CollectCodeParams> GetCodeParams(ISolution solution, CollectCodeContextParameters parameters)
    {
      return parameters.CodeBlocksParams.SelectNotNull(param =>
        {
          var path = VirtualFileSystemPath.Parse(param.File, InteractionContext.SolutionContext);
          var projectFile = solution.FindProjectItemsByLocation(path).FirstOrDefault() as IProjectFile;
          if (projectFile != null)
            return Pair.Of(projectFile.GetPrimaryPsiFile(), param.Line);
          return null;
        }).GroupBy(pair => pair.First)
        .Select(group => new CollectCodeParams(group.Key, group.Select(pair => pair.Second).ToList())).ToList();
    }

    public void Show()
    {
      // The call is started under the component lifetime and not awaited, so Show returns at once.
      myChatModel.Show.Start(myLifetime, Unit.Instance).AsTask().NoAwait();
    }

    public void CreateNewSession(string initialMessage, bool forceNewChat)
    {
      // The same text is sent as both display and internal text, with no attachments.
      myChatModel.SendChatMessage.Start(myLifetime,
        new SendChatMessageParameters(initialMessage,
          initialMessage,
          new List<ChatAttachmentBase>(),
          forceNewChat)).AsTask().NoAwait();
    }

    public void ShowAndStartNewSession(Type source, IDataContext dataContext, ChatMessageParameters messageParameters, bool sendImmediately = true)
    {
      // Each attachment becomes a RelatedCodeChatAttachment, and the final true argument is passed
      // where CreateNewSession passes forceNewChat. Like Show, the call is not awaited.
      myChatModel.SendChatMessage.Start(myLifetime,
        new SendChatMessageParameters(messageParameters.DisplayText,
          messageParameters.InternalText,
          messageParameters.Attachments.Select(attachment =>
            new RelatedCodeChatAttachment(attachment.FileName, attachment.Text, true) as ChatAttachmentBase).ToList(), true)).AsTask().NoAwait();
    }

    /// <summary>
    /// Type maps to All, just as All does. Any other unlisted value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static CodeEntityKind FromRd(RdAiSearchType searchType) => searchType switch
    {
      RdAiSearchType.All => CodeEntityKind.All,
      RdAiSearchType.Class => CodeEntityKind.Class,
      RdAiSearchType.Method => CodeEntityKind.Method,
      RdAiSearchType.Type => CodeEntityKind.All,
      _ => throw new ArgumentOutOfRangeException(nameof(searchType), searchType, null)
    };
  }
}
