// Stand-in for the vendor platform's helpers of data contexts of editors.
using JetBrains.Application.DataContext;

namespace JetBrains.TextControl.DataContext
{
  public static class TextControlDataContextEx
  {
    /// <summary>The editor of the context, or null.</summary>
    public static ITextControl TextControl(this IDataContext context) => context.GetData(TextControlDataConstants.TEXT_CONTROL);
  }
}
