/*
 * Converts backend highlighters whose user data is a CodeInsightsAiDocHighlighter into
 * LLMDocHighlighterModel instances for the client. Accept filters on that user data type.
 * CreateModel looks up text attributes and properties by attribute id, shifts the range by the
 * given offset, and passes the highlighter's context through unchanged.
 */
using System;
using JetBrains.Rd.Util;
using JetBrains.Rider.Model;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.TextControl;
using JetBrains.TextControl.Data;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.AI.DocGen
{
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
            return highlighter.UserData is CodeInsightsAiDocHighlighter;
        }

        public int Priority => 0;

        public HighlighterModel CreateModel(long id, AbstractDocumentVersion documentVersion, IHighlighter highlighter, int shift)
        {
            var type = highlighter.UserData;

            var textAttributesKeyModel = myRiderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
            var properties = myRiderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);
            // The shift is added to both ends, so a range of 10..15 with a shift of 3 becomes
            // 13..18.
            var start = highlighter.Range.StartOffset + shift;
            var end = highlighter.Range.EndOffset + shift;

            switch (type)
            {
                case CodeInsightsAiDocHighlighter llmDoc:
                        // A null layer is sent as 0.
                        return new LLMDocHighlighterModel(llmDoc.Context, (int) (highlighter.Layer ?? 0), true, documentVersion,
                            false, false, false, null, textAttributesKeyModel, id, properties, start, end);

                default:
                    // This branch is reached only when CreateModel is called for a highlighter
                    // that Accept would have rejected.
                    throw new ArgumentException("Unknown highlighter userdata", nameof(highlighter));
            }
        }
    }
}
