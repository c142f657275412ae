// Stand-in for the vendor platform's ILiteralWrapper: a literal of source code and the value it compiles to.
namespace JetBrains.Util.Util.Literals
{
  public interface ILiteralWrapper
  {
    string ToCompiledString();
  }
}
