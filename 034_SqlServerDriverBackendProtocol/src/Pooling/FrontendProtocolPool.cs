/*
 * Pools protocol objects whose models appear in a storage map. For the protocol lifetime, the
 * constructor watches the map and, for each added entry, creates a protocol object with that
 * entry's lifetime and files it as free under its id. Rent takes the free object for the state's
 * Id, builds its implementation from the state and rebinds it, and Return files it again.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Exceptions;

namespace SqlServerDriver.Backend.Protocol.Pooling;

internal abstract class FrontendProtocolPool<TProtocol, TRd, TState, TSql> : IFrontendProtocolPool<TProtocol, TState, TSql>
    where TProtocol : class, IFrontendPoolable<TSql, TRd>
    where TState : RdEntityCreated
{
    private readonly Dictionary<int, TProtocol> _freeObjects = new();

    protected FrontendProtocolPool(Lifetime protocolLifetime, IViewableMap<int, TRd> storage)
    {
        storage.View(
            protocolLifetime,
            (lifetime, id, rdObject) =>
            {
                var protocolObject = Create(lifetime, id, rdObject);
                _freeObjects.Add(id, protocolObject);
            }
        );
    }

    public TProtocol Rent(TState state, Func<TState, TSql> tsqlFunc)
    {
        // The first Rent removes the id from the free objects, so renting the same id again before
        // a Return reaches this throw.
        if (!_freeObjects.ContainsKey(state.Id))
        {
            throw new NoSuchObjectInPoolException(typeof(TProtocol), state.Id);
        }

        var rented = _freeObjects[state.Id];
        _freeObjects.Remove(state.Id);
        var tsql = tsqlFunc(state);
        rented.ChangeImplementation(tsql);
        return rented;
    }

    /// <summary>
    /// Dictionary.Add throws if the id is already there, so returning an object that is already
    /// free throws ArgumentException.
    /// </summary>
    public void Return(TProtocol toReturn) => _freeObjects.Add(toReturn.Id, toReturn);

    protected abstract TProtocol Create(Lifetime lifetime, int id, TRd rdObject);
}
