// Stand-in for the vendor platform's AddReferenceItemModificators: the options of the add-reference dialog.
using System;

namespace JetBrains.IDE.AddReference
{
  [Flags]
  public enum AddReferenceItemModificators
  {
    addWeb = 1
  }
}
