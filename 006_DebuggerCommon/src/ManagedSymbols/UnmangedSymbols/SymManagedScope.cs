/*
 * Wraps a native symbol scope as a managed local scope. Offsets are read in the constructor, while
 * children, locals and the parent are read on first access and cached. Import scopes are not read
 * from the native scope. They come from the scope in the fallback reader's copy of the same method
 * that has exactly the same offsets.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util;
using Microsoft.DiaSymReader;

namespace Debugger.Common.ManagedSymbols.UnmangedSymbols
{
  public class SymManagedScope : IManagedLocalScope
  {
    [NotNull] private readonly ISymUnmanagedScope myScope;
    private IManagedLocalScope[] myChildren;
    private IManagedLocalVariable[] myVariables;
    [NotNull] private readonly SymManagedMethod myMethod;
    private IManagedLocalScope myParent;
    /// <summary>
    /// A separate flag is needed because null is a valid parent for a root scope. Without it, the
    /// native parent would be fetched again on every access.
    /// </summary>
    private bool myHasFetchedParent;

    public SymManagedScope([NotNull] ISymUnmanagedScope scope, [NotNull] SymManagedMethod method)
    {
      myScope = scope;
      myMethod = method;
      StartOffset = scope.GetStartOffset();
      EndOffset = scope.GetEndOffset();
    }

    public IManagedSymbolMethod Method => myMethod;
    public int StartOffset { get; }
    public int EndOffset { get; }

    public IReadOnlyList<IManagedLocalScope> Children
    {
      get
      {
        if (myChildren != null) return myChildren;
        // Child wrappers share myMethod. A child's Parent builds a new wrapper instead of
        // returning this instance.
        return myChildren = myScope.GetChildren().Select(x => new SymManagedScope(x, myMethod)).ToArray();
      }
    }

    public IReadOnlyList<IManagedLocalVariable> LocalVariables
    {
      get
      {
        if (myVariables != null) return myVariables;
        return myVariables = myScope.GetLocals().Select(x => new SymManagedVariable(x)).ToArray();
      }
    }

    public IManagedLocalScope Parent
    {
      get
      {
        if (myHasFetchedParent) return myParent;
        myHasFetchedParent = true;
        return myParent = GetParent();
      }
    }

    private IManagedImportScope myImportScope;

    public IManagedImportScope ImportScope
    {
      get
      {
        // A null result is not cached, so a failed lookup is retried on every access.
        if (myImportScope != null) return myImportScope;
        var logger = myMethod.Reader.Logger;
        return myImportScope = logger.Catch(() =>
          {
            var fallbackReader = myMethod.Reader.TryGetFallBackReader();
            if (fallbackReader == null)
            {
              logger.Warn("Fallback reader is null");
              return null;
            }

            var method = fallbackReader?.GetMethod(myMethod.Token);
            if (method == null)
            {
              logger.Warn($"Could not get method for token: {myMethod.Token} from fallback reader");
              return null;
            }

            // Walks from the root scope down through the children containing this range, comparing offsets at each step.
            for (IManagedLocalScope scope = method.RootScope; scope != null;
                 scope = scope.Children.FirstOrDefault(x => x.StartOffset <= StartOffset && EndOffset <= x.EndOffset))
            {
              // A match needs both offsets to be equal. For this scope at 10..40 with a root at
              // 0..100, the walk moves to a child at 5..50 that contains it, then to a child at
              // 10..40, which matches. The loop ends with null once no child contains the range.
              if (scope.StartOffset == StartOffset && scope.EndOffset == EndOffset) return scope.ImportScope;
            }

            return null;
          }
        );
      }
    }

    [CanBeNull]
    private IManagedLocalScope GetParent()
    {
      myScope.GetParent(out var parent);
      return parent == null ? null : new SymManagedScope(parent, myMethod);
    }
  }
}
