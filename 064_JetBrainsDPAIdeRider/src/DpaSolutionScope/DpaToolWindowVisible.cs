/*
 * Exposes the Rider model's tool-window visibility flag through IDpaToolWindowVisible, keeping the
 * model's own property object so readers see its later changes.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Common.Ide.Core.SolutionComponents;
using JetBrains.DPA.Ide.Core.DpaSolutionScope;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Rider.DpaSolutionScope;

public class DpaToolWindowVisible : IDpaToolWindowVisible
{
    public DpaToolWindowVisible(DpaModel dpaModel)
    {
        IsToolWindowVisible = dpaModel.IsToolWindowVisible;
    }

    public IReadonlyProperty<bool> IsToolWindowVisible { get; }
}
