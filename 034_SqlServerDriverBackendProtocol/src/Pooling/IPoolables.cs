/*
 * Pooled objects expose an id and an Rd model and can take a new implementation; backend ones can
 * also Unsubscribe.
 */
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Pooling;

internal interface IBackendPoolable<TSql, TRd>
{
    public int Id { get; }
    void ChangeImplementation(TSql implementation);
    void Unsubscribe();
    public TRd RdModel { get; }
}

internal interface IFrontendPoolable<TSql, TRd>
{
    public int Id { get; }
    void ChangeImplementation(TSql implementation);
    TRd RdModel { get; }
}
