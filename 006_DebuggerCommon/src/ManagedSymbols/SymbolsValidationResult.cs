/*
 * Gives the outcome of checking a pdb against its module, and turns a failed outcome into the
 * matching loading failure reason.
 */
namespace Debugger.Common.ManagedSymbols
{
  /// <summary>Whether a pdb is there and belongs to its module.</summary>
  public enum SymbolsValidationResult
  {
    Success,
    AssemblyNotFound,
    SymbolsNotFound,
    Mismatch
  }

  public static class SymbolsValidationResultEx
  {
    /// <summary>
    /// Callers convert only results that are not Success, as the factory does; any other value,
    /// Success included, maps to Other.
    /// </summary>
    public static SymbolsLoadingFailureReason ToFailureReason(this SymbolsValidationResult result) => result switch
    {
      SymbolsValidationResult.AssemblyNotFound => SymbolsLoadingFailureReason.AssemblyNotFound,
      SymbolsValidationResult.SymbolsNotFound => SymbolsLoadingFailureReason.SymbolsNotFound,
      SymbolsValidationResult.Mismatch => SymbolsLoadingFailureReason.SymbolsMismatch,
      _ => SymbolsLoadingFailureReason.Other
    };
  }
}
