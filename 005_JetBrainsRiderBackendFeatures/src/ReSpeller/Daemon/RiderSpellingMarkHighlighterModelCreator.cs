/*
 * Turns document highlighters that carry a spell-check range highlighting into highlighter models.
 * Accept selects those highlighters. CreateModel builds a target-range model from the
 * highlighting's context, word ranges and first suppression id. The model uses the highlighter
 * range moved by the given shift, plus attributes taken from the registry.
 */
using System;
using System.Linq;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.TestRunner.Abstractions.Extensions;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class RiderSpellingMarkHighlighterModelCreator(IRiderHighlighterRegistry riderHighlighterRegistry)
  : IRiderHighlighterModelCreator
{
  public bool Accept(IHighlighter highlighter)
  {
    return highlighter.GetHighlighting<RiderRangeToSpellCheckHighlighting>() != null;
  }

  public int Priority => HighlighterModelCreatorPriorities.TYPO;

  public HighlighterModel CreateModel(long id, AbstractDocumentVersion documentVersion,
    IHighlighter highlighter, int shift)
  {
    var textAttributesKeyModel = riderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
    var highlighterProperties = riderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);

    // NotNull relies on Accept having matched this highlighter; any other highlighter would fail
    // here.
    var highlighting = highlighter.GetHighlighting<RiderRangeToSpellCheckHighlighting>().NotNull();
    // The caller's shift moves both ends: range 10..15 with shift 3 gives 13..18.
    TextRange textRange = highlighter.Range.Shift(shift);
    // First() throws when SuppressedHighlightingIds is empty, so each spell-check highlighting
    // must expose at least one id.
    return new SpellCheckerTargetRangeHighlighterModel(
      new SpellCheckerTargetDataModel(
        GetTargetType(highlighting.CheckingContext),
        highlighting.WordsRanges,
        highlighting.SuppressedHighlightingIds.First()),
      -1,
      true,
      documentVersion,
      false,
      false,
      false,
      null,
      textAttributesKeyModel,
      id,
      highlighterProperties,
      textRange.StartOffset,
      textRange.EndOffset
    );
  }

  /// <summary>
  /// ACCESS, OTHER and CONST map to identifiers with suggestions, and COMMENT and STRING to words
  /// with suggestions. IDENTIFIER maps to a plain Word, and any other value throws
  /// ArgumentOutOfRangeException.
  /// </summary>
  private SpellCheckerTargetType GetTargetType(CheckingContext context) =>
    context switch
    {
      CheckingContext.ACCESS => SpellCheckerTargetType.IdentifierWithSuggestion,
      CheckingContext.COMMENT => SpellCheckerTargetType.WordWithSuggestion,
      CheckingContext.OTHER => SpellCheckerTargetType.IdentifierWithSuggestion,
      CheckingContext.STRING => SpellCheckerTargetType.WordWithSuggestion,
      CheckingContext.CONST => SpellCheckerTargetType.IdentifierWithSuggestion,
      CheckingContext.IDENTIFIER => SpellCheckerTargetType.Word,
      _ => throw new ArgumentOutOfRangeException(nameof(context), context, null)
    };
}
