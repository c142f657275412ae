// Stand-in for the vendor platform's IComponentContainer: the container that creates components
// and hands them out by type.
using System;
using System.Collections.Generic;

namespace JetBrains.Application.Components
{
  public interface IComponentContainer
  {
    object GetComponent(Type type);
    IEnumerable<object> GetComponents(Type type);
  }
}
