/*
 * Describes where find results are shown: in the tool window, or in a popup tied to a text control
 * and a popup context source. It also defines the data keys under which the chosen mode and a data
 * context are passed along.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Util;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Usages
{
  /// <summary>
  /// The base type has no members, so code that needs a mode's details has to check its concrete
  /// type.
  /// </summary>
  public abstract class FindResultsViewMode
  {
  }

  public sealed class ToolWindowFindResultsViewMode : FindResultsViewMode
  {
  }

  public sealed class PopupFindResultsViewMode : FindResultsViewMode
  {
    public PopupFindResultsViewMode(TextControlId textControlId, PopupWindowContextSource contextSource)
    {
      TextControlId = textControlId;
      ContextSource = contextSource;
    }

    /// <summary>
    /// Both values are fixed at construction and have no setters.
    /// </summary>
    public TextControlId TextControlId { get; }
    public PopupWindowContextSource ContextSource { get; }
  }

  public static class FindResultsViewModeKeys
  {
    public static readonly Key<FindResultsViewMode> Key = new Key<FindResultsViewMode>("FindResultsViewModeKey");
    public static readonly Key<IDataContext> ContextKey = new Key<IDataContext>("FindResultsContextKey");
  }
}
