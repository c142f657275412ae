/*
 * Supplies code completion items for C# and Visual Basic documents by asking a Roslyn host,
 * through a protocol model, and turning its answers into lookup items. StartCalculatingItemsAsync
 * checks the enabled setting, then builds request arguments inside a read action: project id,
 * target framework, caret line and column, and the characters on each side of the caret. It then
 * requests items with a two-second limit and converts them back into lookup items inside another
 * read action. Every read action and awaited continuation runs on one static exclusive scheduler,
 * so this work runs one piece at a time across all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Completion.ExternalProviders;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resources;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Roslyn.Host;
using JetBrains.Roslyn.Host.Facade;
using JetBrains.Roslyn.Host.Integration.ProjectModel;
using JetBrains.Roslyn.Host.Integration.Settings;
using JetBrains.Roslyn.Host.Models;
using JetBrains.Rider.Backend.Features.CodeCompletion.ExternalProviders.Roslyn.LookupItems;
using JetBrains.TextControl;
using JetBrains.UI.Icons;
using JetBrains.Util.Concurrency.Threading.Tasks;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Tags;
using JetBrains.Util.Concurrency;

// MelbeTra disable PossibleInvalidOperationException
namespace JetBrains.Rider.Backend.Features.CodeCompletion.ExternalProviders.Roslyn
{
  /// <summary>
  /// Registered per solution and active only when the Roslyn host support zone is present.
  /// </summary>
  [SolutionComponent]
  [ZoneMarker(typeof(IRoslynHostSupportZone))]
  public class RoslynCompletionProvider : IExternalCompletionProvider
  {
    public RoslynCompletionProvider(
      ISolution solution,
      DocumentManager documentManager,
      RoslynTargetFrameworkCache targetFrameworkCache,
      ILogger myLogger)
    {
      mySolution = solution;
      myDocumentManager = documentManager;
      myTargetFrameworkCache = targetFrameworkCache;
      this.myLogger = myLogger;
      // Fixed wait limit used by CallForCompletionsAsync when racing the Roslyn request against a
      // delay.
      myTwoSecTimeout = TimeSpan.FromSeconds(2);
    }
    public async Task<List<ILookupItem>> StartCalculatingItemsAsync(ITextControl textControl,
      CodeCompletionParameters parameters, Lifetime lifetime)
    {
      // When the setting is off this returns before the stopwatch starts, so nothing is logged.
      if (!mySolution.GetComponent<RoslynCompletionEnabledSettings>().CompletionEnabled.Value)
        return new List<ILookupItem>();

      // The cookie is disposed when the method returns, so the logged time covers argument
      // building, the Roslyn call and item construction.
      using var _ = myLogger.StopwatchCookie("RoslynCompletionProvider", "Finish calling and constructing completions in ");
      // Resumes on the shared exclusive scheduler, so the steps after the await stay on the same
      // serialized queue.
      var args = await GetArgumentsAsync(textControl, lifetime).ConfigureAwait(ourScheduler);
      if (args is null)
        return new List<ILookupItem>();

      // A null or empty result gives an empty list, and no conversion read action is started.
      var completions = await GetCompletionItemsAsync(lifetime, args);
      if (completions.IsNullOrEmpty())
        return new List<ILookupItem>();

      // Conversion reads the document to turn line and column coordinates into offsets, so it
      // needs a read action.
      return await ConstructLookupItemsAsync(textControl, lifetime, completions);
    }
    

    private static Task<List<ILookupItem>> ConstructLookupItemsAsync(ITextControl textControl, Lifetime lifetime,
      List<RdRoslynCodeCompletionItem> completions)
    {
      return StartReadActionAsync(lifetime, () => ConstructLookupItems(completions, textControl.Document));
    }

    [ItemCanBeNull]
    private Task<RdRoslynCodeCompletionArgs> GetArgumentsAsync(ITextControl textControl, Lifetime lifetime)
    {
      return StartReadActionAsync(lifetime, () => GetArguments(textControl));
    }

    /// <summary>
    /// Every read action in this class goes through here, so all of them share ourScheduler.
    /// </summary>
    private static Task<T> StartReadActionAsync<T>(Lifetime lifetime, Func<T> func)
    {
      return ShellLifetimes.StartReadActionAsync(lifetime, func, ourScheduler);
    }

    /// <summary>
    /// True only when the facade returns a non-null list with at least one completion provider for
    /// the named project.
    /// </summary>
    private bool ShouldCalculateItems(string projectName)
    {
      var completionProvidersForProject = mySolution
        .GetComponent<IRoslynFacade>()
        .ScopeFacade((IRoslynCompletionFacade a) => a.GetCompletionProvidersForProject(projectName));
      return completionProvidersForProject is not null && completionProvidersForProject.Count > 0;
    }

    [CanBeNull]
    private RdRoslynCodeCompletionArgs GetArguments(ITextControl textControl)
    {
      // Returns null, which means no completion, when the file is neither C# nor VB, has no
      // project, has no Roslyn project id, or its project has no Roslyn providers.
      using var stopwatchCookie = myLogger.StopwatchCookie("GetCompletionArguments", "Finish constructing arguments in");
      // Sets the compilation context from the text control; the call to
      // CompilationContextCookie.GetContext() below depends on this cookie still being in scope.
      using var _ = CompilationContextCookie.GetOrCreate(textControl.GetContext(mySolution));
      var projectFile = myDocumentManager.GetProjectFile(textControl.Document);
      if (!projectFile.LanguageType.Is<CSharpProjectFileType>() && !projectFile.LanguageType.Is<VBProjectFileType>())
        return null;
  
      var project = projectFile.GetProject();
      if (project is null)
        return null;

      var projectName = project.Name;

      var projectId = mySolution
        .GetComponent<IRoslynFacade>()
        .ScopeFacade((IRoslynCompletionFacade a) => a.GetProjectId(project));
      if (projectId == null)
        return null;
      
      // The target framework is resolved before the provider check, so it is computed even when
      // that check later returns null.
      var targetFramework = myTargetFrameworkCache.GetOrCreate(CompilationContextCookie.GetContext().TargetFramework);
  
      if (!ShouldCalculateItems(projectName))
        return null;
      
      var documentFilename = textControl.Document.TryGetFilePath().FullPath;
      var caretOffset = textControl.Caret.Offset();
      // The caret position is converted twice, once for the line and once for the column, and each
      // is narrowed to int for RdCoords.
      var line = (int)textControl.Caret.Position.Value.ToDocLineColumn().Line;
      var column = (int)textControl.Caret.Position.Value.ToDocLineColumn().Column;
      // The first value is the character just after the caret and the second the one just before
      // it.
      var (twoSymbolsFromCaret, prevSymbol) = GetTwoSymbolsFromCaret(caretOffset, textControl);
        
      return new RdRoslynCodeCompletionArgs(new RdProjectTargetFramework(projectId, targetFramework),
        documentFilename, new RdCoords(line, column), twoSymbolsFromCaret, prevSymbol);
    }

    /// <summary>
    /// For document "ab" with the caret at 1 this returns ('b', 'a'). At offset 0 the previous
    /// character is null, at offset 2 (the end) the next one is null, and an empty document gives
    /// both null.
    /// </summary>
    private static (char? twoSymbolsFromCaret, char? prevSymbol) GetTwoSymbolsFromCaret(int caretOffset,
      ITextControl textControl)
    {
      var docLength = textControl.Document.GetTextLength();
      var prevSymbol = caretOffset <= 0 ? null : textControl.Document.GetText(new TextRange(caretOffset - 1, caretOffset))[0] as char?;
      var twoSymbolsFromCaret = caretOffset >= docLength ? null : textControl.Document.GetText(new TextRange(caretOffset, caretOffset + 1))[0] as char?;
      return (twoSymbolsFromCaret, prevSymbol);
    }

    /// <summary>
    /// ScopeModelAsync runs CallForCompletionsAsync with the Roslyn model; args is expected to be
    /// non-null because StartCalculatingItemsAsync filters out null arguments first.
    /// </summary>
    private Task<List<RdRoslynCodeCompletionItem>> GetCompletionItemsAsync(Lifetime lifetime,
      [NotNull] RdRoslynCodeCompletionArgs args)
    {
      return mySolution
        .GetComponent<IRoslynFacade>()
        .ScopeModelAsync<List<RdRoslynCodeCompletionItem>, RdRoslynCodeCompletionArgs>(lifetime, args, CallForCompletionsAsync);
    }

    private async Task<List<RdRoslynCodeCompletionItem>> CallForCompletionsAsync(Lifetime lifetime,
      RoslynModel model, RdRoslynCodeCompletionArgs args)
    {
      using var _ = myLogger.StopwatchCookie("RoslynCompletionProvider", $"Finish calling for completion using caret - {args.CaretPosition} in");
      // If the model has no completion entry, this returns an empty list without sending a
      // request.
      var completionEntry = model.RoslynCodeCompletion.Maybe;
      if (!completionEntry.HasValue)
        return new List<RdRoslynCodeCompletionItem>();

      // The nested lifetime ends when this method returns, which ends both the pending request and
      // the delay, whichever is still running.
      using var innerLifetime = lifetime.CreateNested();
      var roslynItems = completionEntry.Value
        .GetCompletionItems.Start(innerLifetime.Lifetime, args, ourScheduler.AsIScheduler(true)).AsTask();

      // WhenAny does not throw when a task faults. A faulted request still counts as completed, so
      // the await below rethrows its exception.
      await Task.WhenAny(roslynItems, Task.Delay(myTwoSecTimeout, innerLifetime.Lifetime)).ConfigureAwait(ourScheduler);
      if (roslynItems.IsCompleted)
        return await roslynItems;

      // On timeout this logs an error and returns an empty list instead of waiting longer.
      myLogger.Error($"Failed to compute roslyn completion items in {(int)myTwoSecTimeout.TotalSeconds} sec");
      return new List<RdRoslynCodeCompletionItem>();
    }

    /// <summary>
    /// Items whose start or end coordinates give offset -1 are skipped; the rest keep Roslyn's
    /// order.
    /// </summary>
    private static List<ILookupItem> ConstructLookupItems(List<RdRoslynCodeCompletionItem> roslynItems,
      JetBrains.DocumentModel.IDocument document)
    {
      var items = new List<ILookupItem>(roslynItems.Count);

      foreach (var item in roslynItems)
      {
        var textLookupRanges = GetTextLookupRanges(document, item);
        if (textLookupRanges.InsertRange.StartOffset.Offset == -1)
          continue;

        if (textLookupRanges.InsertRange.EndOffset.Offset == -1)
          continue;
    
        var lookupItem =  CreateLookupItemFromRoslynCompletionItem(item, textLookupRanges);
        items.Add(lookupItem);
      }
      return items;
    }
    
    private static ILookupItem CreateLookupItemFromRoslynCompletionItem(RdRoslynCodeCompletionItem item,
      MelbeTra.Feature.Services.CodeCompletion.Infrastructure.TextLookupRanges textLookupRanges)
    {
      // The icon from the symbol kind wins. Tags are used only when it gives null. A
      // "ShouldProvideParenthesisCompletion" value of true appends "()" to the inserted text.
      var (maybeSymbolKind, shouldProvideParenthesisCompletion) = GetSymbolKindAndSuffix(item);
      var suffix = shouldProvideParenthesisCompletion ? "()" : "";
      var icon = GetIconIdFromSymbolKind(maybeSymbolKind) ?? GetIconIdFormTags(item.Tags);
      return CreateLookUpItemWithIcon(item, textLookupRanges, suffix, icon);
    }

    private static ILookupItem CreateLookUpItemWithIcon(RdRoslynCodeCompletionItem item,
      MelbeTra.Feature.Services.CodeCompletion.Infrastructure.TextLookupRanges textLookupRanges, string suffix,
      IconId icon)
    {
      return RoslynLookUpItemFactory.CreatRoslynLookUpItem(item.Text, textLookupRanges, icon, suffix);
    }

    private static JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.TextLookupRanges
      GetTextLookupRanges(JetBrains.DocumentModel.IDocument document, RdRoslynCodeCompletionItem item)
    {
      // Both ends come from Roslyn's line and column coordinates, converted against the current
      // document.
      var start = document.GetDocumentOffsetByCoords(new JetBrains.DocumentModel.DocumentCoords(item.StartCoords.Line,
        item.StartCoords.Column));
      var end = document.GetDocumentOffsetByCoords(new JetBrains.DocumentModel.DocumentCoords(item.EndCoords.Line,
        item.EndCoords.Column));
      var docRange = new JetBrains.DocumentModel.DocumentRange(in start, in end);
      // The same range is passed as both arguments, so the insert and replace ranges are
      // identical.
      var textLookupRanges =
        new MelbeTra.Feature.Services.CodeCompletion.Infrastructure.TextLookupRanges(docRange, docRange, true);
      return textLookupRanges;
    }

    private static (SymbolKind? symbolKind, bool shouldProvideParenthesisCompletion) GetSymbolKindAndSuffix(
      RdRoslynCodeCompletionItem item)
    {
      // A missing property, an empty value or a name that does not parse all leave symbolKind
      // null.
      var maybeSymbolKindString = item.Properties.Find(it => it.Name == "SymbolKind")?.Data ?? "";
      SymbolKind? symbolKind = null;
      if (maybeSymbolKindString != "")
        symbolKind = Enum.TryParse<SymbolKind>(maybeSymbolKindString, out var sk) ? sk : null;
      // Compared without regard to case, so "True" and "true" both count. A missing property
      // defaults to "false".
      var shouldProvideParenthesisCompletion =
        (item.Properties.Find(it => it.Name == "ShouldProvideParenthesisCompletion")?.Data ?? "false")
        .ToLowerInvariant() == Boolean.TrueString.ToLowerInvariant();
      return (symbolKind, shouldProvideParenthesisCompletion);
    }

    [CanBeNull]
    private static IconId GetIconIdFormTags(List<string> tags)
    {
      // Tags are tested in this fixed order and the first match wins; a list holding both Class
      // and Method gets the Class icon.
      if (tags.Contains(WellKnownTags.Class))
        return PsiSymbolsThemedIcons.Class.Id;
      if (tags.Contains(WellKnownTags.Constant))
        return PsiSymbolsThemedIcons.Const.Id;
      if (tags.Contains(WellKnownTags.Delegate))
        return PsiSymbolsThemedIcons.Delegate.Id;
      if (tags.Contains(WellKnownTags.Enum))
        return PsiSymbolsThemedIcons.Enum.Id;
      if (tags.Contains(WellKnownTags.EnumMember))
        return PsiSymbolsThemedIcons.EnumMember.Id;
      if (tags.Contains(WellKnownTags.Event))
        return PsiSymbolsThemedIcons.Event.Id;
      if (tags.Contains(WellKnownTags.ExtensionMethod))
        return PsiSymbolsThemedIcons.ExtensionMethod.Id;
      if (tags.Contains(WellKnownTags.Field))
        return PsiSymbolsThemedIcons.Field.Id;
      if (tags.Contains(WellKnownTags.Interface))
        return PsiSymbolsThemedIcons.Interface.Id;
      if (tags.Contains(WellKnownTags.Keyword))
        return PsiSymbolsThemedIcons.Keyword.Id;
      // Local symbols get the local-constant icon, the same choice as the symbol-kind mapping.
      if (tags.Contains(WellKnownTags.Local))
        return PsiSymbolsThemedIcons.LocalConst.Id;
      if (tags.Contains(WellKnownTags.Namespace))
        return PsiSymbolsThemedIcons.Namespace.Id;
      if (tags.Contains(WellKnownTags.Method))
        return PsiSymbolsThemedIcons.Method.Id;
      if (tags.Contains(WellKnownTags.Operator))
        return PsiSymbolsThemedIcons.Operator.Id;
      if (tags.Contains(WellKnownTags.Parameter))
        return PsiSymbolsThemedIcons.Parameter.Id;
      if (tags.Contains(WellKnownTags.Property))
        return PsiSymbolsThemedIcons.Property.Id;
      if (tags.Contains(WellKnownTags.Reference))
        return PsiSymbolsThemedIcons.Reference.Id;
      if (tags.Contains(WellKnownTags.Structure))
        return PsiSymbolsThemedIcons.Struct.Id;
      if (tags.Contains(WellKnownTags.TypeParameter))
        return PsiSymbolsThemedIcons.Typeparameter.Id;

      // When no listed tag is present, the live-template icon is used.
      return ServicesThemedIcons.LiveTemplate.Id;
    }
    
    [CanBeNull]
    private static IconId GetIconIdFromSymbolKind(SymbolKind? symbolKind)
    {
      // Eight kinds map to icons. The other listed kinds, and null, give null so the caller falls
      // back to tags. Any SymbolKind value not listed reaches the default arm and throws
      // ArgumentOutOfRangeException.
      return symbolKind switch
      {
        SymbolKind.Event => PsiSymbolsThemedIcons.Event.Id,
        SymbolKind.Field => PsiSymbolsThemedIcons.Field.Id,
        SymbolKind.Local => PsiSymbolsThemedIcons.LocalConst.Id,
        SymbolKind.Method => PsiSymbolsThemedIcons.Method.Id,
        SymbolKind.Namespace => PsiSymbolsThemedIcons.Namespace.Id,
        SymbolKind.Parameter => PsiSymbolsThemedIcons.Parameter.Id,
        SymbolKind.Property => PsiSymbolsThemedIcons.Property.Id,
        SymbolKind.TypeParameter => PsiSymbolsThemedIcons.Typeparameter.Id,
        SymbolKind.Alias or SymbolKind.ArrayType or SymbolKind.Assembly or SymbolKind.DynamicType
          or SymbolKind.ErrorType or SymbolKind.Label or SymbolKind.NetModule or SymbolKind.NamedType
          or SymbolKind.PointerType or SymbolKind.RangeVariable or SymbolKind.Preprocessing
          or SymbolKind.Discard or SymbolKind.FunctionPointerType => null,
        null => null,
        _ => throw new ArgumentOutOfRangeException(nameof(symbolKind), symbolKind, null)
      };
    }

    private readonly TimeSpan myTwoSecTimeout;
    /// <summary>
    /// One scheduler shared by all instances. With a concurrency limit of 1, its exclusive side
    /// runs queued work one task at a time on the default pool.
    /// </summary>
    private static readonly TaskScheduler ourScheduler =
      new ConcurrentExclusiveSchedulerPair(TaskScheduler.Default, 1).ExclusiveScheduler;

    /// <summary>
    /// Solution, document manager, target-framework cache and logger are set only in the
    /// constructor.
    /// </summary>
    private ISolution mySolution;
    private DocumentManager myDocumentManager;
    private RoslynTargetFrameworkCache myTargetFrameworkCache;
    private ILogger myLogger;
  }
}
