namespace Debugger.Common.ManagedSymbols
{
  /// <summary>An import (a namespace or an alias) of a scope of the managed symbols.</summary>
  public interface IManagedImport
  {
  }
}
