/*
 * Contract for starting the protocol on a port under a lifetime, registering stop callbacks and
 * exposing the model.
 */
using System;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Lifetimes;

namespace SqlServerDriver.Backend.Protocol.Initialization;

public interface IProtocolHost
{
    void Initialize(int portId, Lifetime lifetime);
    void OnStop(Action action);
    JdbcModel GetModel();
}
