// Stand-in for the vendor platform's ICSharpTypeConversionRule: C#'s conversion rule, which
// classifies the conversion of an expression's value to a type.
namespace JetBrains.MelbeTra.Psi.CSharp.Conversions
{
  public interface ICSharpTypeConversionRule : ITypeConversionRule
  {
    Conversion ClassifyImplicitConversionFromExpression(IExpressionType from, IType to);
    Conversion ClassifyConversionFromExpression(IExpressionType from, IType to, bool isExplicit);
  }
}
