// Stand-in for the vendor platform's data context of an editor: the application's state with the
// editor as its text control.
using System;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;

namespace JetBrains.TextControl.DataContext
{
  public static class TextControlDataContextEx
  {
    public static Func<Lifetime, DataContexts, IDataContext> ToDataContext(this ITextControl textControl) =>
      (lifetime, contexts) => contexts.CreateOnApplicationWideState(lifetime,
        new IDataRule[] { new DataRule<ITextControl>("TextControl", TextControlDataConstants.TEXT_CONTROL, textControl) });

    /// <summary>The editor of the context, or null.</summary>
    public static ITextControl TextControl(this IDataContext context) => context.GetData(TextControlDataConstants.TEXT_CONTROL);
  }
}
