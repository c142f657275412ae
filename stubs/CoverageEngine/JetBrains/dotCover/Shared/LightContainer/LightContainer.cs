// Stand-in for the coverage core's light component container: the components of an opened
// snapshot, found by type.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.dotCover.Shared.LightContainer
{
  public sealed class LightContainer
  {
    private readonly List<object> myComponents = new List<object>();

    public LightContainer Register(object component)
    {
      myComponents.Add(component);
      return this;
    }

    public T GetComponent<T>() => myComponents.OfType<T>().First();

    public T TryGetComponent<T>() where T : class => myComponents.OfType<T>().FirstOrDefault();
  }
}
