// Stand-in for the vendor platform's ReferenceCollection: the references of a node of the code.
using System.Collections;
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi
{
  public sealed class ReferenceCollection : IReadOnlyList<IReference>
  {
    public static readonly ReferenceCollection Empty = new ReferenceCollection(new IReference[0]);

    private readonly IReference[] myReferences;

    public ReferenceCollection(IReference[] references) { myReferences = references; }

    public int Count => myReferences.Length;
    public IReference this[int index] => myReferences[index];
    public IEnumerator<IReference> GetEnumerator() => ((IEnumerable<IReference>)myReferences).GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
