// Stand-in for the vendor platform's AutoUsingProvider: the quick fix that imports what unresolved
// references name; with no type candidates in the stand-in code model it imports nothing.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Intentions.QuickFixes
{
  public static class AutoUsingProvider
  {
    public static ImportTypeResolver TypeResolverFactory(ITreeNode context) => new ImportTypeResolver();

    public static void ApplyAutofix(IList<IReference> references, ITextControl textControl)
    {
    }
  }
}
