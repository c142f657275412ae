/*
 * Contract for filling the status bar with icons and a tooltip. It also takes a total issue count,
 * separate allocation, SQL and ASP counts, and a state.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Core.DpaSolutionScope
{
    public interface IStatusBarInfoPresenter
    {
        void SetStatusBar([NotNull] List<IconModel> icons, [NotNull] string tooltip, int issuesCount, int allocationIssuesCount, int sqlIssuesCount, int aspIssuesCount, StatusBarState statusBarState);
    }
}
