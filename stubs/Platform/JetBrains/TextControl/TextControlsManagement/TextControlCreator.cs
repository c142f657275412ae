// Stand-in for the vendor platform's creator of backend editors: an editor of a document is a host
// object that holds its window's state and the data put on it.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.TextControl.TextControlsManagement
{
  /// <summary>
  /// Creates editors that are plain host objects: a caret at offset 0 that a move clamps into the
  /// text, focus and visibility flags that start false, and data kept in a locked dictionary.
  /// </summary>
  [ShellComponent]
  public class TextControlCreator : ITextControlCreator
  {
    public ITextControl CreateTextControl(Lifetime lifetime, IDocument document) => new HostTextControl(lifetime, document);

    private sealed class HostTextControl : ITextControl, ITextControlWindow, ITextControlCaret
    {
      private readonly Dictionary<object, object> myData = new Dictionary<object, object>();

      public HostTextControl(Lifetime lifetime, IDocument document)
      {
        Lifetime = lifetime;
        Document = document;
        Position = new Property<TextControlPosition>("TextControl.Caret", new TextControlPosition(document, 0));
      }

      public Lifetime Lifetime { get; }
      public IDocument Document { get; }
      public ITextControlWindow Window => this;
      public ITextControlCaret Caret => this;
      public IProperty<TextControlPosition> Position { get; }
      public void MoveTo(int offset, CaretVisualPlacement placement) => Position.Value = new TextControlPosition(Document, System.Math.Clamp(offset, 0, Document.GetText().Length));
      public IProperty<bool> IsFocused { get; } = new Property<bool>("TextControl.IsFocused", false);
      public IProperty<bool> IsVisibleOnScreen { get; } = new Property<bool>("TextControl.IsVisibleOnScreen", false);

      public T GetData<T>(Key<T> key) where T : class
      {
        lock (myData) return myData.TryGetValue(key, out var value) ? (T)value : null;
      }

      public void PutData<T>(Key<T> key, T value) where T : class
      {
        lock (myData) myData[key] = value;
      }

      public override string ToString() => "Editor of " + Document.Moniker;
    }
  }
}
