/*
 * Non-stop variant of run-to-cursor that inherits availability from its base but supplies its own
 * text and icon, and its Execute sends ForceRunToCursor through the host.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Debugger.Host.Resources;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Feature.Services.Intentions;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions
{
    public abstract class ForceRunToCursorContextAction : RunToCursorContextAction
    {
        /// <summary>
        /// Anchored directly after RunToCursorAnchor, so this item sits next to the ordinary
        /// run-to-cursor entry inside the same submenu.
        /// </summary>
        private static readonly InvisibleAnchor ourForceRunToCursor =
            RunToCursorAnchor.CreateNext(true);
        
        protected ForceRunToCursorContextAction(IContextActionDataProvider provider) : base(provider)
        {
        }

        public override string Text => Strings.RunToCursorNonStop_Text;

        public override void Execute(ISolution solution, ITextControl textControl)
        {
            // The target is the selection start, so when a range is selected the run stops at its
            // first character.
            ContextActionsHost.ForceRunToCursor(textControl, Provider.DocumentSelection.StartOffset.Offset);
        }

        public override IEnumerable<IntentionAction> CreateBulbItems()
        {
            return new List<IntentionAction>
            {
                this.ToContextActionIntention(ourForceRunToCursor,
                    DebuggerThemedIcons.ForceRunToCursor.Id)
            };
        }
    }
}
