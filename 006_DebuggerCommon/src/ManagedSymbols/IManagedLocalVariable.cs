namespace Debugger.Common.ManagedSymbols
{
  /// <summary>A local variable of a scope: its name and its slot in the method's locals.</summary>
  public interface IManagedLocalVariable
  {
    string Name { get; }
    int IlIndex { get; }
  }
}
