/*
 * Checks the backend and frontend protocol pools using a stub Entity that is both kinds of
 * poolable. The backend pool creates objects, publishes each in a viewable map under its id, and
 * keeps up to two returned ones for reuse. The frontend pool rents only ids that are present in
 * its map, each once until it is returned.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Exceptions;
using SqlServerDriver.Backend.Protocol.Pooling;
using Xunit;

namespace SqlServerDriver.Tests;

public class PoolTests
{
    /// <summary>
    /// Records what a rent assigns through ChangeImplementation, and whether the pool dropped the
    /// object through Unsubscribe, so the tests can check both.
    /// </summary>
    private sealed class Entity(int id) : IBackendPoolable<string, string>, IFrontendPoolable<string, string>
    {
        public int Id { get; } = id;
        public string RdModel => "model " + Id;
        public string Implementation { get; private set; }
        public bool Unsubscribed { get; private set; }
        public void ChangeImplementation(string implementation) => Implementation = implementation;
        public void Unsubscribe() => Unsubscribed = true;
    }

    private sealed class BackendPool(IViewableMap<int, string> storage) : BackendProtocolPool<Entity, string, string>(storage, 2)
    {
        private int _nextId;
        /// <summary>
        /// Ids count up from 1, so three rents give ids 1, 2 and 3; the statement text is not used.
        /// </summary>
        protected override Entity Create(string tsql) => new(++_nextId) { };
    }

    private sealed class FrontendPool(Lifetime lifetime, IViewableMap<int, string> storage)
        : FrontendProtocolPool<Entity, string, RdConnectionInitialState, string>(lifetime, storage)
    {
        protected override Entity Create(Lifetime lifetime, int id, string rdObject) => new(id);
    }

    [Fact]
    public void BackendPool_PublishesNewObjects_ReusesReturnedOnes_AndDropsThosePastItsCapacity()
    {
        var map = new ViewableMap<int, string>();
        var pool = new BackendPool(map);

        var first = pool.Rent("a");
        var second = pool.Rent("b");
        var third = pool.Rent("c");
        Assert.Equal(new[] { 1, 2, 3 }, map.Keys.OrderBy(id => id));

        // With room for two, the first two returns are kept, and the third object is unsubscribed
        // and removed from the map, leaving ids 1 and 2.
        pool.Return(first);
        pool.Return(second);
        pool.Return(third);
        Assert.True(third.Unsubscribed);
        Assert.False(map.ContainsKey(3));

        // The first object returned is the one reused, and the new rent's argument becomes its
        // implementation.
        var reused = pool.Rent("d");
        Assert.Same(first, reused);
        Assert.Equal("d", reused.Implementation);
    }

    [Fact]
    public void FrontendPool_RentsOnlyWhatTheFrontendAdded_AndEachOnce()
    {
        using var lifetime = Lifetime.Define();
        var map = new ViewableMap<int, string>();
        var pool = new FrontendPool(lifetime.Lifetime, map);
        map.Add(5, "statement");
        // The last argument, 5, is the id rented below and matches the map key added above.
        var state = new RdConnectionInitialState(true, 2, 1, null, null, 5);

        // The callback's result becomes the rented object's implementation.
        var rented = pool.Rent(state, s => "implementation " + s.Id);
        Assert.Equal("implementation 5", rented.Implementation);
        Assert.Throws<NoSuchObjectInPoolException>(() => pool.Rent(state, _ => "again"));

        pool.Return(rented);
        Assert.Same(rented, pool.Rent(state, _ => "again"));
        // Id 6 was never added to the map, so it cannot be rented.
        Assert.Throws<NoSuchObjectInPoolException>(() => pool.Rent(new RdConnectionInitialState(true, 2, 1, null, null, 6), _ => "x"));
    }
}
