/*
 * Highlights inline-prompt context in C# files. The static context consumer returns null when the
 * inline prompt setting is off; otherwise it creates a highlighter and returns the data-processing
 * action built by the base class for the viewed range. The base class drives the processing, and
 * this subclass supplies two C#-specific pieces: the pivot token (the first C# token in the range)
 * and the test for whether a token is an unresolved name.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.CaretDependentFeatures;
using JetBrains.MelbeTra.Feature.Services.Contexts;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.AI.Daemon.Settings;

namespace JetBrains.Rider.Backend.Features.AI.Daemon;

[ContainsContextConsumer]
[ZoneMarker(typeof(ILanguageCSharpZone))]
public class CSharpInlinePromptContextHighlighter(): InlinePromptContextHighlighterBase
{
  [NotNull]
  [AsyncContextConsumer]
  public static Action ProcessDataContext(Lifetime lifetime,
    [NotNull] [ContextKey(typeof(ContextHighlighterPsiFileView.ContextKey))] IPsiDocumentRangeView psiDocumentRangeView,
    [NotNull] HighlightingProlongedLifetime prolongedLifetime)
  {
    // Returning null instead of an action means nothing is scheduled for this range while the
    // feature is disabled.
    if(!psiDocumentRangeView.GetSettingValue<RiderInlinePromptSettings, bool>(RiderInlinePromptSettingExtensions.Enabled))
      return null;
    return (new CSharpInlinePromptContextHighlighter()).GetDataProcessAction(prolongedLifetime, psiDocumentRangeView);
  }

  protected override PsiTokensAtRange FindPivotToken(IPsiDocumentRangeView psiDocumentRangeView)
  {
    // If the range holds no C# tokens, FirstOrDefault yields the default value.
    return psiDocumentRangeView.View<CSharpLanguage>().Tokens.FirstOrDefault();
  }
  
  protected override bool IsTokenUnresolved(ITokenNode tokenNode)
  {
    // A token counts as unresolved only when it is the name identifier of its parent reference
    // name or reference expression, and resolving that reference gives a non-acceptable error
    // type; other tokens, such as a dot or a keyword, return false.
    if(tokenNode.Parent is IReferenceName referenceName && referenceName.NameIdentifier == tokenNode && !referenceName.Reference.Resolve().ResolveErrorType.IsAcceptable)
      return true;
    if(tokenNode.Parent is IReferenceExpression referenceExpression && referenceExpression.NameIdentifier == tokenNode && !referenceExpression.Reference.Resolve().ResolveErrorType.IsAcceptable)
      return true;
    return false;
  }
}
