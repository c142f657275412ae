/*
 * Pool contracts: one rents directly from an implementation, the other from a creation request
 * plus a factory that turns the request into an implementation.
 */
using JdbcDriver.Backend.Contracts.Models;
using System;

namespace SqlServerDriver.Backend.Protocol.Pooling;

internal interface IProtocolPool<TProtocol, TSql>
{
    TProtocol Rent(TSql tsql);
    void Return(TProtocol toReturn);
}

internal interface IFrontendProtocolPool<TProtocol, TState, TSql> where TState : RdEntityCreated
{
    TProtocol Rent(TState state, Func<TState, TSql> tsqlFunc);
    void Return(TProtocol toReturn);
}
