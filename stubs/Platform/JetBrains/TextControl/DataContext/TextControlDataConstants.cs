// Stand-in for the vendor platform's TextControlDataConstants: the editor of a data context.
using JetBrains.Application.DataContext;

namespace JetBrains.TextControl.DataContext
{
  public static class TextControlDataConstants
  {
    public static readonly DataConstant<ITextControl> TEXT_CONTROL = new DataConstant<ITextControl>("TEXT_CONTROL");
  }
}
