// Stand-in for the vendor platform's Conversion: a classified conversion between two types.
namespace JetBrains.MelbeTra.Psi.CSharp.Conversions
{
  public readonly record struct Conversion(ConversionKind Kind);
}
