/*
 * Exposes a Func<object, object> as a MarshalByRefObject that implements the non-generic
 * IDictionary, so a holder of that framework interface can call the function through the indexer
 * getter. Every other dictionary member throws NotSupportedException. Enumeration yields one
 * marker Guid, which Wrapper checks before treating the indexer as the call.
 * InterfaceDelegateObjectHandle passes the object through an ObjectHandle and unwraps it again on
 * the other side. Both remotable classes return an infinite lease.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;

// MelbeTra disable InconsistentNaming

namespace JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask.Infra
{
  // MelbeTra disable once InconsistentNaming
  public class InterfaceDelegate : MarshalByRefObject, IDictionary
  {
    /// <summary>
    /// The marker value. Wrapper accepts a dictionary only if every element its enumeration yields
    /// equals this value.
    /// </summary>
    private static readonly Guid Identity = new Guid("{494BC6BB-173D-49AC-BD0B-AF35F2B148BA}");
    private readonly Func<object, object> _func;

    public InterfaceDelegate(Func<object, object> func)
    {
      _func = func ?? throw new ArgumentNullException(nameof(func));
    }

    // A null return value indicates an infinite lease.
    public override object InitializeLifetimeService()
    {
      return null;
    }
    
    /// <summary>
    /// The state is null before the first MoveNext, true while on the single item, and false
    /// afterwards. For example, the first MoveNext returns true and Current is the marker; the next
    /// returns false and it stays false until Reset.
    /// </summary>
    [Serializable]
    class IdentityEnumerator : MarshalByRefObject, IEnumerator
    {
      [NonSerialized]
      private bool? _state;
      

      // A null return value indicates an infinite lease.
      public override object InitializeLifetimeService()
      {
        return null;
      }
      
      object IEnumerator.Current => _state switch
        {
            true  => Identity
          , false => throw new InvalidOperationException("There is no current item.")
          , null  => throw new InvalidOperationException("There is no current item.")
        };

      bool IEnumerator.MoveNext()
      {
        _state = _state switch
        {
            true  => false
          , false => false
          , null  => true
        };
        return _state.Value;
      }

      void IEnumerator.Reset()
      {
        _state = null;
      }
    }
    

    /// <summary>
    /// The implicit conversion runs Wrapper's marker check, which passes because this type's own
    /// enumerator yields the marker.
    /// </summary>
    public static implicit operator Wrapper(InterfaceDelegate original)
    {
      return new Wrapper(original);
    }

    
    public static Wrapper Receive(IDictionary dictionaryMarshaled)
    {
      return new Wrapper(dictionaryMarshaled);
    }

    #region IDictionary realization

    void IDictionary.Add(object key, object value)
    {
      throw new NotSupportedException();
    }

    void IDictionary.Clear()
    {
      throw new NotSupportedException();
    }

    bool IDictionary.Contains(object key)
    {
      throw new NotSupportedException();
    }

    void ICollection.CopyTo(Array array, int index)
    {
      throw new NotSupportedException();
    }

    int ICollection.Count => throw new NotSupportedException();

    IDictionaryEnumerator IDictionary.GetEnumerator()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// This is the only enumeration member that works, and the only thing Wrapper's check uses.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return new IdentityEnumerator();
    }

    bool IDictionary.IsFixedSize => throw new NotSupportedException();

    bool IDictionary.IsReadOnly => throw new NotSupportedException();

    bool ICollection.IsSynchronized => throw new NotSupportedException();

    object IDictionary.this[object key]
    {
      // A lookup is the function call: d[x] returns func(x).
      get => _func(key);
      set => throw new NotSupportedException();
    }

    ICollection IDictionary.Keys => throw new NotSupportedException();

    void IDictionary.Remove(object key)
    {
      throw new NotSupportedException();
    }

    object ICollection.SyncRoot => throw new NotSupportedException();

    ICollection IDictionary.Values => throw new NotSupportedException();

    #endregion

    public struct Wrapper
    {
      private readonly IDictionary _dictionaryMarshaled;


      public Wrapper(IDictionary dictionaryMarshaled)
      {
        this._dictionaryMarshaled = dictionaryMarshaled ?? throw new ArgumentNullException(nameof(dictionaryMarshaled));
        // Enumerating this dictionary calls the other side's enumerator. For an InterfaceDelegate
        // it yields the marker once. An ordinary dictionary yields entries that do not equal the
        // Guid, so the check throws.
        foreach (var elem in (IEnumerable)dictionaryMarshaled)
        {
          if (!Equals(elem, Identity))
            throw new InvalidOperationException("You attempted to wrap an instance which is not an InterfaceDelegate.");
        }
      }


      public object Invoke(object param)
      {
        // The indexer runs the wrapped function on the side that owns the InterfaceDelegate.
        return _dictionaryMarshaled[param];
      }
    }
  }


  // MelbeTra disable once InconsistentNaming
  public static class InterfaceDelegateObjectHandle
  {
    public static InterfaceDelegate.Wrapper Receive(IObjectHandle handle)
    {
      // The casts throw InvalidCastException unless the unwrapped object is a MarshalByRefObject
      // that implements IDictionary. Wrapper then checks the marker.
      var unw = handle.Unwrap();
      var mbr = (MarshalByRefObject)unw;
      var dictionaryMarshaled = (IDictionary)mbr;
      return InterfaceDelegate.Receive(dictionaryMarshaled);
    }


    public static ObjectHandle ToObjectHandle(InterfaceDelegate self)
    {
      return (new ObjectHandle(self));
    }
  }
}
