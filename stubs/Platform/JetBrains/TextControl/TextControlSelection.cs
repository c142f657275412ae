// Stand-in for the vendor platform's selection of an editor: its ranges, none at first.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;

namespace JetBrains.TextControl
{
  public class TextControlSelection : ISelection
  {
    public IProperty<IList<DocumentRange>> Ranges { get; } = new Property<IList<DocumentRange>>("Selection", new List<DocumentRange>());
  }
}
