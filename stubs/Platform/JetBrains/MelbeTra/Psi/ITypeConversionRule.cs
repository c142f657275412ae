// Stand-in for the vendor platform's ITypeConversionRule: a language's service that classifies the conversions between types.
namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeConversionRule
  {
  }
}
