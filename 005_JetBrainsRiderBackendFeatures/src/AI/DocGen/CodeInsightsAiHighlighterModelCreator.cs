/*
 * Solution component that converts daemon highlighters carrying a CodeInsightsAiDocHighlighter in
 * UserData into LLMDocHighlighterModel instances. Accept filters highlighters by that UserData
 * type, and CreateModel then builds the model. The model carries the highlighter's context, text
 * attributes, properties and offsets adjusted by the supplied shift.
 */
using System;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.AI.DocGen;

[SolutionComponent]
public class CodeInsightsAiHighlighterModelCreator : IRiderHighlighterModelCreator
{
  private readonly IRiderHighlighterRegistry myRiderHighlighterRegistry;

  public CodeInsightsAiHighlighterModelCreator(IRiderHighlighterRegistry riderHighlighterRegistry)
  {
    myRiderHighlighterRegistry = riderHighlighterRegistry;
  }
  
  public bool Accept(IHighlighter highlighter)
  {
    // Only highlighters produced by the AI-doc daemon process pass; CreateModel relies on this
    // filter.
    return highlighter.UserData is CodeInsightsAiDocHighlighter;
  }

  public int Priority => 0;
  
  public HighlighterModel CreateModel(long id, AbstractDocumentVersion documentVersion, IHighlighter highlighter, int shift)
  {
    var userData = highlighter.UserData;
    var textAttributesKeyModel = myRiderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
    var highlighterProperties = myRiderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);
    // The shift moves both ends equally: a range 10–15 with shift 3 becomes 13–18.
    var startOffset = highlighter.Range.StartOffset + shift;
    var endOffset = highlighter.Range.EndOffset + shift;

    if (userData is CodeInsightsAiDocHighlighter codeInsightsAiDocHighlighter)
    {
      return new LLMDocHighlighterModel(
        codeInsightsAiDocHighlighter.Context,
        (int)highlighter.Layer.GetValueOrDefault(),
        true,
        documentVersion,
        false,
        false,
        false,
        null,
        textAttributesKeyModel,
        id,
        highlighterProperties,
        startOffset, 
        endOffset);
    }

    // Reached only if CreateModel is called for a highlighter that Accept would reject.
    throw new ArgumentException("Unknown highlighter userdata", nameof(highlighter));
  }
}
