/*
 * Connects the chat tool window to the solution in both directions. The constructor registers
 * async handlers on the chat model taken from the current solution, so each incoming call is
 * answered by solution services: chat context, code around a selection, expected namespace, a free
 * file name, new file creation, file summary and symbol search. Handlers that read project or PSI
 * data either take a read lock or run inside a committed background read. The public members go
 * the other way: they start model calls for showing the window and sending messages under the
 * component lifetime and do not wait for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Core;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Feature.Services.AI.Context;
using JetBrains.MelbeTra.Feature.Services.AI.Explain;
using JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.AI.Chat.Summarization;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.TextControl.DataContext;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Chat;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class AIChatHost : IChatToolWindowHost
{
  /// <summary>
  /// Component lifetime; the outgoing calls in Show and the session methods are started under it.
  /// </summary>
  private readonly Lifetime myLifetime;
  
  [NotNull]
  private readonly AIChatModel myChatModel;
  
  private readonly ISolution mySolution;
  
  private readonly SymbolSearchService mySymbolSearchService;
  private readonly SymbolCodeService mySymbolCodeService;

  public AIChatHost(Lifetime lifetime, ISolution solution, ITextControlManager textControlManager,
    DataContexts dataContexts, SolutionModel solutionModel, 
    IChatContextProvider chatContextProvider, FileSummarizer fileSummarizer, [NotNull] IPsiServices psiServices, 
    ProjectModelViewHost projectModelViewHost, SymbolSearchService symbolSearchService, SymbolCodeService symbolCodeService)
  {
    myLifetime = lifetime;
    mySolution = solution;
    mySymbolSearchService = symbolSearchService;
    mySymbolCodeService = symbolCodeService;
    // The model is resolved once, and every handler below is registered on this same instance.
    myChatModel = solutionModel.GetCurrentSolution().GetAIChatModel();

    // Builds a data context holding the solution and, only if the current client has a last
    // focused text control, that control too. The context lives for the call's lifetime, and only
    // the provider's text goes back.
    myChatModel.CalculateChatContext.SetAsync((lt, unit) =>
    {
      var rules = new List<IDataRule>();
      DataRules.AddRule(rules, "Solution", ProjectModelDataConstants.SOLUTION, solution);
      var textControl = textControlManager.LastFocusedTextControlPerClient.ForCurrentClient();
      if (textControl != null)
        DataRules.AddRule(rules, "TextControl", TextControlDataConstants.TEXT_CONTROL, textControl);
      var dataContext = dataContexts.CreateWithDataRules(lt, rules) ;
      var contextData = chatContextProvider.GetContext(dataContext);
      return Task.FromResult(new ChatContextResult(contextData.Text));
    });


    myChatModel.CollectCodeFromRange.SetAsync((lt, parameters) =>
    {

      var filePath = parameters.FilePath;
      // A path that cannot be parsed yields an empty path, and the call then returns null rather
      // than failing.
      var virtualFileSystemPath = VirtualFileSystemPath.TryParse(filePath, InteractionContext.SolutionContext);
      if (virtualFileSystemPath.IsEmpty) return Task.FromResult<ChatCodeDescription>(null);
      
      // The read lock covers the project item lookup, the PSI file access and the code description
      // calculation.
      using (ReadLockCookie.Create())
      {
        // Only the first project item at the location is used; if it is missing or not a file, the
        // result is null.
        var projectFile = solution.FindProjectItemsByLocation(virtualFileSystemPath).FirstOrDefault() as IProjectFile;
        if (projectFile == null) return Task.FromResult<ChatCodeDescription>(null);

        var psiFile = projectFile.GetPrimaryPsiFile();
        // These marker strings are handed to the code context helper as its start and end snippet
        // marks.
        var snippetOptions = new CodeProviderOptions
        {
          StartSnippetMark = "/*START_USER_CODE*/",
          EndSnippetMark = "/*END_USER_CODE*/"
        };
        var selectionRange = parameters.SelectionRange.ToTextRange();
        
        var chatCodeDescription =
          CodeContextHelper.CalculateChatCodeDescription(psiFile, selectionRange, snippetOptions, false);
        return Task.FromResult(chatCodeDescription);
      }
    }); 
		
    myChatModel.CalculateExpectedNamespace.SetAsync((lt, parameters) =>
    {
      using (ReadLockCookie.Create())
      {
        // An Id that does not resolve to a project folder fails the call with
        // InvalidOperationException.
        var projectFolder = projectModelViewHost.TryGetProjectFolderAsParent(parameters.Id);
        if (projectFolder == null)
          throw new InvalidOperationException();
			
        // The namespace is always computed for C#, whatever language the requested file will be.
        return Task.FromResult(projectFolder.CalculateExpectedNamespace(CSharpLanguage.Instance!));
      }
    });
		
    myChatModel.GetFileName.SetAsync(async (lt, parameters) =>
    {
      var projectFolder = projectModelViewHost.TryGetProjectFolderAsParent(parameters.Id);
      if (projectFolder == null)
        throw new InvalidOperationException();
			
      var relativePath = RelativePath.Parse(parameters.SuggestedName);
			
      // Up to ten names are tried in the folder on disk. For a suggested "Foo.cs" the candidates
      // are "Foo.cs", then "Foo1.cs" through "Foo9.cs". The first missing one is returned, and if
      // all ten exist the call throws.
      for (int i = 0; i < 10; i++)
      {
        var candidateName = (i == 0)
          ? relativePath.Name
          : $"{relativePath.NameWithoutExtension}{i}{relativePath.ExtensionWithDot}";

        if (projectFolder.Location.Combine(candidateName).Exists == FileSystemPath.Existence.Missing)
          return candidateName;
			
      }
      throw new InvalidOperationException("Can not suggest name for new file");
    });
		
    myChatModel.CreateNewFile.SetAsync(async (_, parameters) =>
    {
      var baseProjectFolder = projectModelViewHost.TryGetProjectFolderAsParent(parameters.Id);
      if (baseProjectFolder == null)
        throw new InvalidOperationException();

      // The name is joined to the folder path as given; an existing file is not checked for here.
      var location = baseProjectFolder.Location.Combine(parameters.Name);
			
      // Writing the text and adding the file to the project run in one solution transaction. After
      // that, the file is opened and activated in the editor, and its full path is returned.
      solution.InvokeUnderTransaction((cookie) =>
      {
        location.WriteAllText(parameters.Text, null);
        cookie.AddFile(baseProjectFolder, location);
      });
      await solution.GetComponent<IEditorManager>().OpenFileAsync(location, OpenFileOptions.DefaultActivate);
      return new CreateNewFileResult(location.FullPath);
    });
		
    myChatModel.GetFileSummary.SetAsync(async (setLifetime, parameters) =>
    {
      // Commits documents and runs the summarizer under a background read, which meets the read
      // access assert in FileSummarizer and the committed documents assert in
      // CSharpFileSummarizer.
      var result = await psiServices.Files.CommitWithRetryBackgroundRead(setLifetime, () =>
      {
        return new GetFileSummaryResult(fileSummarizer.GetSummary(parameters.Id));
      });
			
      return result;
    });
		
    myChatModel.Search.SetAsync(async (lt, args) =>
    {
      // Two awaits are needed: the outer one waits for the background read, and the inner one
      // waits for the task that the async lambda returned inside it.
      return await await mySolution.GetPsiServices().Files.CommitWithRetryBackgroundRead(lt, async () =>
      {
        var searchType = FromRd(args.SearchType);
        // The query is sent as a one-item list. The CLR names of the found occurrences then go to
        // the code service with the same entity kind.
        var foundSymbols = await mySymbolSearchService.SearchSymbols(lt, searchType, new List<string>()
        {
          args.Query
        });
				
        var seachSymbols = await mySymbolCodeService.GetCodeOfSymbols(lt,foundSymbols.Symbols.Occurrences.Select(x => x.CLRName).ToList(), searchType);
        // Only declared element fragments become results, each carrying its CLR name, primary
        // fragment text and absolute file path.
        return seachSymbols.CodeFragments.CodeFragments.OfType<DeclaredElementCodeFragmentResult>().Select(x =>
          new RdSearchResult(x.CLRName, x.PrimaryCodeFragment.Text, x.PrimaryCodeFragment.AbsoluteFilePath)).ToList();
      });
    });
  }
  
  /// <summary>
  /// Converts the protocol search type to the search service's entity kind; any value not listed
  /// throws ArgumentOutOfRangeException.
  /// </summary>
  private static CodeEntityKind FromRd(RdAiSearchType searchType)
  {
    return searchType switch
    {
      RdAiSearchType.All => CodeEntityKind.All,
      RdAiSearchType.Method => CodeEntityKind.Method,
      RdAiSearchType.Property => CodeEntityKind.Property,
      RdAiSearchType.Type => CodeEntityKind.All,
      _ => throw new ArgumentOutOfRangeException(nameof(searchType), searchType, null)
    };
  }

  public IconId ContextMenuIconId => CommonThemedIcons.AIOptions16.Id;

  /// <summary>
  /// Stays false until the model has set a value, so the flag is never read while it is still
  /// unset.
  /// </summary>
  public bool IsReady => myChatModel.IsReady.Maybe.HasValue && myChatModel.IsReady.Value;
  
  public void Show()
  {
    // Fire and forget: the task is detached with NoAwait, so any failure is not seen here.
    myChatModel.Show.Start(myLifetime, Unit.Instance).AsTask().NoAwait();
  }

  public void CreateNewSession(string initialMessage, bool forceNewChat)
  {
    // The initial message serves as both display and internal text, with no attachments;
    // forceNewChat is passed through.
    myChatModel.SendChatMessage.Start(myLifetime, new SendChatMessageParameters(initialMessage, initialMessage, new List<ChatAttachmentBase>(), forceNewChat)).AsTask().NoAwait();
  }

  public void ShowAndStartNewSession(Type source, IDataContext dataContext, ChatMessageParameters messageParameters, bool sendImmediately = true)
  {
    // Always forces a new chat. Each attachment is wrapped as a RelatedCodeChatAttachment with its
    // file name, its text and the flag set to true.
    myChatModel.SendChatMessage.Start(myLifetime, new SendChatMessageParameters(
      messageParameters.DisplayText,
      messageParameters.InternalText, 
      messageParameters.Attachments.Select(attachment => (ChatAttachmentBase)new RelatedCodeChatAttachment(attachment.FileName, attachment.Text, true)).ToList(), true)
    ).AsTask().NoAwait();
  }
}
