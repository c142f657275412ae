// Stand-in for the vendor platform's DeclaredElementPresenterMarking: where the parts of a presented
// element stand in its text (the stand-in's presentations mark none).
namespace JetBrains.MelbeTra.Psi
{
  public class DeclaredElementPresenterMarking
  {
  }
}
