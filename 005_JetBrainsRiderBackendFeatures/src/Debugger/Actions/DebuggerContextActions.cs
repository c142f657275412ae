/*
 * Defines the bulb menu anchors that order the debugger actions: jump-to-statement first, then the
 * run-to-statement group shown as an executable submenu, then additional actions. Each CreateNext
 * call places the new anchor after the one it is called on.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.MelbeTra.Feature.Services.Intentions;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions
{
    public static class DebuggerContextActions
    {
        public static readonly InvisibleAnchor JumpToStatementActionAnchor =
            new InvisibleAnchor(IntentionsAnchors.DebugInProgressAnchor);

        public static readonly InvisibleAnchor RunToStatementGroupAnchor = JumpToStatementActionAnchor.CreateNext();
        public static readonly IAnchor RunToStatementSubmenuGroupAnchor =
            new SubmenuAnchor(RunToStatementGroupAnchor, SubmenuBehavior.Executable);
        public static readonly InvisibleAnchor AdditionalActionsAnchor = RunToStatementGroupAnchor.CreateNext();
    }
}
