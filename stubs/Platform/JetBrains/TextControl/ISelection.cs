// Stand-in for the vendor platform's ISelection: the ranges selected in an editor.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;

namespace JetBrains.TextControl
{
  public interface ISelection
  {
    IProperty<IList<DocumentRange>> Ranges { get; }
  }
}
