/*
 * Decides which highlighters are sent to the client through this creator and builds a minimal
 * model for them. It accepts highlighters that have a gutter mark, or whose user data is a to-do
 * item highlighting. The model carries only the id, document version, text attributes key and
 * properties looked up by the highlighter's attribute id; all other fields are set to false, zero,
 * null or empty.
 */
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.MelbeTra.Daemon.Specific.TodoItems;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UnityUnsupportedHighlighterModelCreator : IRiderHighlighterModelCreator
    {
        private readonly IRiderHighlighterRegistry myRiderHighlighterRegistry;

        public UnityUnsupportedHighlighterModelCreator(IRiderHighlighterRegistry riderHighlighterRegistry)
        {
            myRiderHighlighterRegistry = riderHighlighterRegistry;
        }

        private const string AttributeId = "UNSUPPORTED";

        /// <summary>
        /// A gutter mark is enough on its own; without one, only to-do item highlightings are
        /// accepted.
        /// </summary>
        public bool Accept(IHighlighter highlighter)
        {
            if (highlighter.GutterMarkType != null)
                return true;

            if (highlighter.UserData is TodoItemHighlightingBase)
                return true;

            return false;
        }

        /// <summary>
        /// Uses the gutter-mark priority from the shared priority table.
        /// </summary>
        public int Priority => HighlighterModelCreatorPriorities.GUTTER_MARKS;

        public HighlighterModel CreateModel(long id, AbstractDocumentVersion documentVersion, IHighlighter highlighter, int shift)
        {
            // The shift argument is not used, and the text attributes and properties are both
            // taken from the registry by the highlighter's AttributeId.
            return new DefaultHighlighterModel(null, false, false, false, false, 0, false, documentVersion, false, false,
                false, "", myRiderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId), id,
                myRiderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId), 0, 0);
        }
    }
}
