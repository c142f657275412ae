/*
 * Answers frontend questions about a named element at a document offset: what code context to send
 * for AI name suggestions, and whether a proposed name is valid there. Both public methods must
 * run off the main thread. Each looks up the document by id, gets its PSI source file, and enters
 * a compilation context. It then finds the declared element at the offset whose short name matches
 * the given original name. Language-specific work goes to the IFileNameSuggestionsContext service
 * for the file's primary language, and a failed lookup at any step yields null.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Feature.Services.AI.Suggestions;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions.Context;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class NameSuggestionsContext
{
  private readonly ISolution mySolution;
  private readonly IThreading myThreading;

  public NameSuggestionsContext(ISolution solution, [NotNull] IThreading threading)
  {
    mySolution = solution;
    // A null threading service fails construction at once instead of failing at the first
    // assertion.
    myThreading = threading ?? throw new ArgumentNullException(nameof(threading));
  }

  public SuggestionsContext? CollectNameSuggestionContext(NameSuggestionParameters parameters)
  {
    // Callers must not be on the main thread; AINameSuggestions meets this by running the call
    // inside a background read.
    myThreading.AssertNonMainThread();
    var document = mySolution.GetDocumentHost().TryGetDocument(parameters.DocumentId);
    var psiSourceFile = document?.GetPsiSourceFile(mySolution);
    if (psiSourceFile is null)
      return null;

    // The compilation context stays in force until the method returns, covering the element lookup
    // and the provider calls.
    using var _ = CompilationContextCookie.GetOrCreate(psiSourceFile.ResolveContext);

    var documentOffset = new DocumentOffset(document, parameters.TargetOffset);
    var declaredElement = DeclaredElement(mySolution, parameters.OriginalName, documentOffset);
    if (declaredElement is null)
      return null;

    var suggestionsContextProvider = GetNameSuggestionsContextProvider(psiSourceFile);

    // Without a language provider, the code context falls back to an empty string rather than
    // null.
    var codeContext =
      suggestionsContextProvider?.CalculateNameSuggestionsContext(mySolution, psiSourceFile, declaredElement,
        parameters.OriginalName, parameters.TokenLimit, parameters.PlaceholderName) ?? "";

    // Without a provider, the element type is the enum value cast from 0.
    return new SuggestionsContext((ElementType) (suggestionsContextProvider?.GetElementType(declaredElement) ?? 0), codeContext);
  }

  public NameIsValidResult? CheckNameIsValid(NameIsValidParameters parameters)
  {
    myThreading.AssertNonMainThread();
    var document = mySolution.GetDocumentHost().TryGetDocument(parameters.DocumentId);
    var psiSourceFile = document?.GetPsiSourceFile(mySolution);
    if (psiSourceFile is null)
      return null;

    using var _ = CompilationContextCookie.GetOrCreate(psiSourceFile.ResolveContext);

    // The primary PSI file is needed because token lookup works on tree offsets, not document
    // offsets.
    var psiFile = document?.GetPsiSourceFile(mySolution)?.GetPrimaryPsiFile();
    if (psiFile is null)
      return null;

    var documentOffset = new DocumentOffset(document, parameters.TargetOffset);
    // Converts the document position into the PSI tree's coordinates before searching for a token.
    var psiFileTreeOffset = psiFile.Translate(documentOffset);
    // The token at the offset is passed to the provider along with the element, as the position
    // against which the new name is checked.
    var node = psiFile.FindTokenAt(psiFileTreeOffset);
    if (node is null)
      return null;

    var declaredElement = DeclaredElement(mySolution, parameters.OriginalName, documentOffset);
    if (declaredElement is null)
      return null;

    var isValid = GetNameSuggestionsContextProvider(psiSourceFile)?.CheckNameIsValid(declaredElement, node, parameters.Name);
    // A null answer from the provider, or a missing provider, becomes a null result rather than an
    // invalid one.
    return isValid == null ? null : new NameIsValidResult(isValid.Value);
  }

  private IFileNameSuggestionsContext? GetNameSuggestionsContextProvider(IPsiSourceFile file)
  {
    return mySolution.GetComponent<ILanguageManager>().TryGetService<IFileNameSuggestionsContext>(file.PrimaryPsiLanguage);
  }

  private IDeclaredElement? DeclaredElement(ISolution solution, string originalName, DocumentOffset documentOffset)
  {
    // Several elements can sit at one offset; the first whose short name exactly equals the
    // original name is taken. For example, with elements "Foo" and "foo" and an original name of
    // "foo", the second is chosen. Null is returned when none matches.
    return TextControlToPsi.GetDeclaredElements(solution, documentOffset, out _).FirstOrDefault(e => e.ShortName == originalName);
  }
}
