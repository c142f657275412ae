// Stand-in for the vendor platform's typed ICloneable.
namespace JetBrains.Util
{
  public interface ICloneable<out T> : System.ICloneable
  {
    new T Clone();
  }
}
