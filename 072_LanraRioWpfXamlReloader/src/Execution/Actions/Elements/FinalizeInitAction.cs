using System.ComponentModel;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Elements;

using Matching;
using Utils;

/// <summary>
/// Calls <see cref="ISupportInitialize.EndInit"/> on a previously loaded element.
/// </summary>
internal record FinalizeInitAction(ElementKey Key) : IReloadAction
{
    public void Execute(ExecutionContext context)
    {
        // The cast throws if the stored element does not implement ISupportInitialize, so only
        // elements that support initialization may be finalized.
        var element = context.Live.GetValue<ElementKey, DependencyObject>(Key);

        ((ISupportInitialize)element).EndInit();
    }
}
