// Stand-in for the vendor platform's DeclaredElementCandidateExecutor: a navigation candidate of a declared element.
using System;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ExecutionHosting
{
  public class DeclaredElementCandidateExecutor<T> : ICandidateExecutor where T : class, IDeclaredElement
  {
    private readonly T myElement;
    private readonly Action<T> myExecute;

    public DeclaredElementCandidateExecutor(T element, Action<T> execute)
    {
      myElement = element;
      myExecute = execute;
    }

    public void Execute() => myExecute(myElement);
  }
}
