// Stand-in for the vendor platform's FactoryComponentContainer: makes an object of a type, for a
// lifetime, from the given values and the components of the parent container.
using JetBrains.Lifetimes;

namespace JetBrains.Application.Components
{
  public static class FactoryComponentContainer
  {
    public static T CreateInstance<T>(Lifetime lifetime, IComponentContainer parent, params object[] args)
    {
      var container = new ComponentContainer(lifetime, "Factory of " + typeof(T).Name).ChainTo(parent);
      foreach (var arg in args)
        if (arg is not Lifetime) container.Register(arg);
      return (T)container.CreateInstance(typeof(T));
    }
  }
}
