<<<<<<< HEAD
// Stand-in for the vendor platform's IParameter: a parameter of a function of the code.
=======
// Stand-in for the vendor platform's IParameter: a parameter of a method.
>>>>>>> s5-issue-19
namespace JetBrains.MelbeTra.Psi
{
  public interface IParameter : IDeclaredElement
  {
  }
}
