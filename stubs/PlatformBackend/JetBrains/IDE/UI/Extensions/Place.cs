// Stand-in for the vendor platform's Place: where in its row a control goes.
namespace JetBrains.IDE.UI.Extensions
{
  public enum Place
  {
    FirstColumn
  }
}
