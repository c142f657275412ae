// Stand-in for the vendor platform's FormatterOperation: a change that a formatting makes.
namespace JetBrains.MelbeTra.Psi.Format
{
  public abstract class FormatterOperation
  {
  }
}
