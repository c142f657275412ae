// Stand-in for the vendor platform's TextControlTypingHandlers: the handlers of what is typed in an
// editor, and the time each typing action took once its handlers finished. The editor engine that
// runs the handlers is not here, so no typing action is timed.
using System;
using JetBrains.Application;
using JetBrains.Collections.Viewable;

namespace JetBrains.TextControl
{
  [ShellComponent]
  public class TextControlTypingHandlers
  {
    public ISignal<TimeSpan> TypeFinished { get; } = new Signal<TimeSpan>();
  }
}
