// Stand-in for the vendor platform's ImportTypeUtil: the types that an unresolved reference may name
// through an import; the stand-in code model's symbol caches are idle, so there are none.
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Intentions.QuickFixes
{
  public static class ImportTypeUtil
  {
    public static IEnumerable<ITypeElement> FindTypeCandidates(IReference reference, Func<ITreeNode, ImportTypeResolver> resolverFactory) =>
      Array.Empty<ITypeElement>();
  }
}
