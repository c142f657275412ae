// Stand-in for the vendor platform's ConversionKind: how a value of one type converts to another.
namespace JetBrains.MelbeTra.Psi.CSharp.Conversions
{
  public enum ConversionKind
  {
    Identity,
    ImplicitlyConvertible,
    ExplicitlyConvertible,
    Boxing,
    Unboxing,
    /// <summary>A conversion through a user-defined operator.</summary>
    LanguageDependent,
    NotConvertible
  }
}
