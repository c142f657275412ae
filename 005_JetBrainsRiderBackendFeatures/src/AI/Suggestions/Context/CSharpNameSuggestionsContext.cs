/*
 * Builds the code context given to AI name suggestions for a C# declared element, and checks
 * candidate names. The element's identifier in the source file and its usages with the original
 * name are found first. Those nodes become ranges for ICodeSetProvider, which returns snippets
 * within a token budget, joined by newlines. When a placeholder name is given, the snippets carry
 * start and end marks, and every marked span is then replaced by that name. Name checks combine
 * the rename helper's rule, a CodeDom identifier test and an optional scope uniqueness test.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Feature.Services.AI.Explain;
using JetBrains.MelbeTra.Feature.Services.AI.Suggestions;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Naming2;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.Naming.Impl;
using JetBrains.MelbeTra.Psi.Naming.Interfaces;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions.Context;

[Language(typeof(CSharpLanguage), InstantiationEx.LegacyDefault)]
[ZoneMarker(typeof(ILanguageCSharpZone))]
public class CSharpNameSuggestionsContext : IFileNameSuggestionsContext
{
  private CSharpNamingService myNamingService;

  /// <summary>
  /// Caches one RenameHelperBase per language; both public methods look the helper up by the
  /// element's presentation language and return null when none exists.
  /// </summary>
  private CachingLanguageSpecificImpl<RenameHelperBase> LanguageSpecific { get; } =
    new(LanguageManager.Instance);

  public CSharpNameSuggestionsContext(CSharpNamingService namingService)
  {
    myNamingService = namingService;
  }

  /// <summary>
  /// Returns null when no rename helper exists or no nodes are found; tokenLimit becomes MaxCost,
  /// measured with the GPT chat token counter.
  /// </summary>
  public string CalculateNameSuggestionsContext(
    ISolution solution,
    IPsiSourceFile? psiFile,
    IDeclaredElement declaredElement,
    string? originalName,
    int tokenLimit,
    [CanBeNull] string? placeholderName)
  {
    var renameHelper = LanguageSpecific?[declaredElement.PresentationLanguage];
    if (renameHelper == null)
      return null;
    var options = new CodeProviderOptions()
    {
      MaxCost = tokenLimit,
      TokenCounter = new GPTChatTokenCounter(),
      EdgeDirections = GetEdgeDirections(declaredElement, renameHelper),
    };
    if (placeholderName == null)
    {
      return CalculateNameSuggestionsContext(solution, renameHelper, psiFile, declaredElement, originalName, options);
    }
    else
    {
      // The marks are set only on this path, because RenameCodeMark later finds the text to
      // replace by searching between them.
      options.StartSnippetMark = "**PLACEHOLDER_START**";
      options.EndSnippetMark = "**PLACEHOLDER_END**";

      return CalculateSuggestionsContextWithRename(solution, renameHelper, psiFile, declaredElement, originalName, placeholderName,
        options);
    }
  }

  /// <summary>
  /// A local rename gets only DownstreamBackward edges; anything else gets all edge directions.
  /// </summary>
  static EdgeDirection GetEdgeDirections(IDeclaredElement declaredElement, RenameHelperBase renameHelper)
  {
    if (renameHelper.IsLocalRename(declaredElement))
    {
      return EdgeDirection.DownstreamBackward;
    }
    else
    {
      return EdgeDirection.All;
    }
  }

  public bool? CheckNameIsValid(IDeclaredElement declaredElement, ITreeNode? targetToken, string name)
  {
    var renameHelper = LanguageSpecific?[declaredElement.PresentationLanguage];
    if (renameHelper == null)
    {
      return null;
    }
    else
    {
      // The name has to be a valid identifier and also unique in scope when a target token is
      // given; null means no check could be made.
      return CheckNameIsValid(renameHelper, declaredElement, name) &&
             (targetToken == null || CheckNameIsUnique(declaredElement, targetToken, name));
    }
  }

  [CanBeNull]
  private string CalculateNameSuggestionsContext(
    ISolution solution,
    RenameHelperBase renameHelper,
    IPsiSourceFile? sourceFile,
    IDeclaredElement declaredElement,
    string? originalName,
    CodeProviderOptions options)
  {
    var container = solution.GetComponent<ICodeSetProvider>();
    var nodes = GetRenameNodes(solution, renameHelper, sourceFile, declaredElement, originalName);
    // No nodes means no context, so null is returned instead of an empty string.
    if (nodes.IsEmpty())
      return null;
    var codeRanges = nodes.Select(CodeRange.CreateSingle);
    var codeSets = container.GetCode(codeRanges, options);
    var codes = codeSets.Select(codeSet => codeSet.Code);
    // Each code set contributes one block, so sets "a" and "b" give "a\nb".
    return string.Join("\n", codes);
  }

  [CanBeNull]
  private string? CalculateSuggestionsContextWithRename(
    ISolution solution,
    RenameHelperBase renameHelper,
    IPsiSourceFile? sourceFile,
    IDeclaredElement declaredElement,
    string? originalName,
    string renameTo,
    CodeProviderOptions options)
  {
    // Reuses the plain path with the marked options; a null context is passed straight back
    // without replacement.
    var context = CalculateNameSuggestionsContext(solution, renameHelper, sourceFile, declaredElement, originalName, options);
    if (context == null)
      return context;
    return RenameCodeMark(renameTo, options, context);
  }

  /// <summary>
  /// Uses only the first declaration of the element in the given source file; without a declaration
  /// or identifier an empty list is returned.
  /// </summary>
  private IReadOnlyList<ITreeNode> GetRenameNodes(ISolution solution, RenameHelperBase renameHelper, IPsiSourceFile sourceFile,
    IDeclaredElement declaredElement, string? originalName)
  {
    var declaration = declaredElement.GetDeclarationsIn(sourceFile).FirstOrDefault();
    if (declaration == null)
      return EmptyList<ITreeNode>.Instance;
    var rootNode = GetElementNode(declaredElement.GetElementType(), declaration);
    if (rootNode == null)
      return EmptyList<ITreeNode>.Instance;
    var nameNode = GetElementNode(declaredElement.GetElementType(), rootNode);
    if (nameNode != null)
      return GetNodes(solution, declaredElement, originalName, nameNode);
    return new[] { rootNode };
  }

  /// <summary>
  /// Usages are searched only in the element's first source file, and the declaration identifier is
  /// appended last; with no source file an empty array is returned.
  /// </summary>
  private static IReadOnlyList<ITreeNode> GetNodes(ISolution solution, IDeclaredElement declaredElement, string originalName,
    ITreeNode rootNode)
  {
    var sourceFile = declaredElement.GetSourceFiles().FirstOrDefault();
    if (sourceFile == null)
    {
      return Array.Empty<ITreeNode>();
    }
    List<ITreeNode> result = new();

    var references = new List<IReference>();
    solution.GetPsiServices().Finder.Find(
      new[] {declaredElement},
      declaredElement.GetPsiServices().SearchDomainFactory.CreateSearchDomain(sourceFile),
      references.ConsumeReferences(), SearchPattern.FIND_USAGES, NullProgressIndicator.Create());
    // Only references whose name equals originalName are kept, and the declaration node is dropped
    // here so it is not added twice by the next step.
    result.AddRange(references.Where(e => e.GetName() == originalName).SelectNotNull(res => res.GetTreeNode()).ToList()
      .Where(n => n != rootNode));

    result.Add(rootNode);
    return result;
  }

  /// <summary>
  /// Regex.Escape makes the asterisks literal and the lazy group matches each start and end pair
  /// separately, so "var **PLACEHOLDER_START**x**PLACEHOLDER_END** = 1" with renameTo "count"
  /// becomes "var count = 1". Without Singleline, a marked span that crosses a newline is not
  /// matched.
  /// </summary>
  private static string RenameCodeMark(string renameTo, CodeProviderOptions options, string code)
  {
    var rexPattern = Regex.Escape(options.StartSnippetMark) + "(.*?)" + Regex.Escape(options.EndSnippetMark);
    return Regex.Replace(code, rexPattern, renameTo);
  }

  /// <summary>
  /// Uniqueness is tested at the target token, in the scope kind the C# naming service assigns to
  /// the element.
  /// </summary>
  public bool CheckNameIsUnique(IDeclaredElement declaredElement, ITreeNode targetToken, string name)
  {
    var uniqueNameService = targetToken.GetPsiServices().Naming.UniqueNamesService;
    var scopeKind = myNamingService.GetScopeKind(declaredElement);
    return uniqueNameService.IsUnique(name, targetToken, scopeKind);
  }

  /// <summary>
  /// The rename helper check runs first and short-circuits, so the CodeDom provider is created only
  /// for names that pass it.
  /// </summary>
  public static bool CheckNameIsValid(RenameHelperBase renameHelper, IDeclaredElement declaredElement, string name)
  {
    return renameHelper.IsValidName(declaredElement, declaredElement.GetElementType(), name)
           && CodeDomProvider.CreateProvider(declaredElement.PresentationLanguage.Name)
             .IsValidIdentifier(name);
  }

  /// <summary>
  /// Returns the node itself when it is an identifier token, otherwise its first direct child that
  /// is one; deeper descendants are not searched, and null means none.
  /// </summary>
  [CanBeNull]
  private static ITreeNode? GetElementNode(DeclaredElementType nodeType, ITreeNode node)
  {
    return node.NodeType == CSharpTokenType.IDENTIFIER
      ? node
      : node.Children().FirstOrDefault(n => n.NodeType == CSharpTokenType.IDENTIFIER);
  }
}
