/*
 * Produces AI name suggestions for a declared element. GetSuggestionsAsync first checks that the
 * chat model is ready and enabled. It then builds a NameSuggestContext under a committed
 * background read and starts the chat model's NameSuggestionTask with it. The returned results go
 * to the base class's ProcessResults. The request carries either a placeholder marker or the
 * element's current name, plus the element type's presentable name, code context from the
 * language's prompt provider, and the naming rule from the naming policy. GetQuerySession gives
 * the base class sessions over the same chat model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Feature.Services.AI.Suggestions;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Naming.Impl;
using JetBrains.MelbeTra.Psi.Naming.Settings;
using JetBrains.MelbeTra.Psi.Naming.Utils;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class RiderAINameSuggestionsProvider : AINameSuggestionsProviderBase
{
  private ISolution mySolution;
  private IPsiFiles myPsiFiles;
  private AINameSuggestionsLogger myNameSuggestionsLogger;

  [NotNull]
  private readonly AIChatModel myChatModel;

  [NotNull]
  private readonly ILogger myLogger;

  /// <summary>
  /// The placeholder is sent wrapped in double asterisks, as "**_**".
  /// </summary>
  private const string Placeholder = "_";

  public override bool AreSuggestionsEnabled()
  {
    return myChatModel.IsReady.HasTrueValue() && myChatModel.IsNameSuggestionsEnabled.HasTrueValue();
  }

  public override IconId? GetSuggestionIcon()
  {
    return CommonThemedIcons.AIOptions16.Id;
  }

  public override void LogSuggestionSession(string prompt, string response)
  {
    myNameSuggestionsLogger.OnNameSuggestion(writer => writer.WriteLine($"Prompt: {prompt}\n Response: {response}"));
  }

  public override async Task<List<string>> GetSuggestionsAsync(Lifetime lifetime, ISolution solution,
    IDeclaredElement declaredElement)
  {
    // When suggestions are off, an empty list is returned without contacting the chat model.
    if (!AreSuggestionsEnabled())
      return [];

    var nameSuggestionContext = await GetNameSuggestionsRequest(lifetime, declaredElement);

    var taskResult = await myChatModel.NameSuggestionTask.Start(lifetime, nameSuggestionContext).AsTask();
    return await ProcessResults(lifetime, declaredElement, solution, taskResult.Results);
  }

  private async Task<NameSuggestContext> GetNameSuggestionsRequest(Lifetime lifetime, IDeclaredElement declaredElement)
  {
    // The builder runs inside a commit-and-read with retry, so it may execute more than once and
    // must stay free of side effects.
    return await myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
    {
      // Only the element's first source file is used; an element with no source file yields a null
      // request.
      var psiFile = declaredElement.GetSourceFiles().FirstOrDefault();
      if (psiFile == null)
        return null;

      using var _ = CompilationContextCookie.GetOrCreate(psiFile.ResolveContext);
      var elementType = declaredElement.GetElementType();
      var originalName = declaredElement.ShortName;
      // The placeholder is used only when the language's prompt provider supports it for this
      // element type; otherwise it stays null. For example, a local variable named count is sent
      // as "**_**" when supported and as "count" when not.
      var placeholder = GetSuggestionPromptProvider(psiFile)?.IsPlaceholderSupported(elementType) == true
        ? $"**{Placeholder}**"
        : null;
      // The same placeholder is passed to the code-context provider, so the element's name in the
      // context and the name in the request agree.
      var codeContext = GetCodeContext(declaredElement, psiFile, placeholder);
      var namingConventionRule = GetNamingConventionRule(declaredElement, psiFile);

      return new NameSuggestContext(placeholder ?? originalName, elementType.PresentableName, codeContext,
        namingConventionRule);
    });
  }

  private NamingConventionRule GetNamingConventionRule(IDeclaredElement declaredElement, IPsiSourceFile psiFile)
  {
    // Returns null when the solution has no NamingPolicyManager, so the request then carries no
    // naming rule.
    if (mySolution.TryGetComponent<NamingPolicyManager>() is not { } npm)
      return null!;

    // The policy is looked up for the file's primary language and this particular element, and its
    // naming rule is converted to the model type.
    return GetNamingConventionRule(npm.GetPolicyProvider(psiFile.PrimaryPsiLanguage, psiFile)
      .GetPolicy(declaredElement).NamingRule);
  }

  private string? GetCodeContext(IDeclaredElement declaredElement, IPsiSourceFile psiFile, string? placeholder = null)
  {
    var provider = GetSuggestionPromptProvider(psiFile);
    return provider?.GetCodeContext(mySolution, psiFile, declaredElement, placeholder);
  }

  private static NamingConventionRule? GetNamingConventionRule([CanBeNull] NamingRule namingRule)
  {
    // Keeps only the rule's prefix, suffix and presentable description; a null rule stays null.
    return namingRule is null
      ? null
      : new NamingConventionRule(namingRule.Prefix, namingRule.Suffix, namingRule.PresentNamingRule());
  }

  protected override IQuerySession GetQuerySession()
  {
    // A new session is created for each request the base class makes.
    return new AINameSuggestionSession(myChatModel, myLogger);
  }
}
