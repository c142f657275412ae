/*
 * Keeps idle backend protocol objects for reuse. Rent takes the oldest idle object and rebinds it
 * to the new implementation, or else creates one and adds its model to the shared storage map
 * under its Id. Return keeps the object idle unless the free list is already at capacity.
 */
using SqlServerDriver.Backend.Protocol.Exceptions;

namespace SqlServerDriver.Backend.Protocol.Pooling;

internal abstract class BackendProtocolPool<TProtocol, TRd, TSql>(
        JetBrains.Collections.Viewable.IViewableMap<int, TRd> storage,
        int poolCapacity
    ) : IProtocolPool<TProtocol, TSql>
    where TProtocol : class, IBackendPoolable<TSql, TRd>
{
    private readonly JetBrains.Collections.Viewable.IViewableMap<int, TRd> _storage = storage;
    private readonly LinkedList<TProtocol> _freeObjects = new();
    private readonly int _poolCapacity = poolCapacity;

    public TProtocol Rent(TSql tsql)
    {
        if (_freeObjects.First != null)
        {
            var rented = _freeObjects.First.Value;
            _freeObjects.RemoveFirst();
            rented.ChangeImplementation(tsql);
            return rented;
        }

        var created = Create(tsql);
        _storage.Add(created.Id, created.RdModel);
        return created;
    }

    public void Return(TProtocol toReturn)
    {
        // The capacity limits only idle objects, not how many are rented. With capacity 10 and ten
        // idle objects, a returned object is unsubscribed and its model is removed from storage.
        if (IsFull())
        {
            toReturn.Unsubscribe();
            _storage.Remove(toReturn.Id);
            return;
        }

        _freeObjects.AddLast(toReturn);
    }

    protected abstract TProtocol Create(TSql tsql);

    private bool IsFull() => _freeObjects.Count >= _poolCapacity;
}
