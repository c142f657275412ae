/*
 * Wraps a native local variable: its slot is read eagerly as IlIndex, and its name is read on
 * first access and cached.
 */
using JetBrains.Annotations;
using Microsoft.DiaSymReader;

namespace Debugger.Common.ManagedSymbols.UnmangedSymbols
{
  public class SymManagedVariable : IManagedLocalVariable
  {
    [NotNull] private readonly ISymUnmanagedVariable myVariable;
    private string myName;

    public SymManagedVariable([NotNull] ISymUnmanagedVariable variable)
    {
      myVariable = variable;
      IlIndex = variable.GetSlot();
    }

    public string Name => myName ?? (myName = myVariable.GetName());
    public int IlIndex { get; }
  }
}
