/*
 * Publishes one driver result set over the remote protocol and routes every remote navigation,
 * fetch-setting and row-edit request to a replaceable state object. The constructor creates the
 * remote model, subscribes all handlers to a nested lifetime, and then attaches the initial
 * implementation; the instance is then rented out of a result-set pool. A remote Close request
 * closes the current implementation and returns the instance to the pool, but it keeps the
 * subscriptions, so a reused instance only needs ChangeImplementation. Terminating the nested
 * lifetime, either through Unsubscribe or because the protocol lifetime ends, also runs Close.
 */
using System;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using SqlServerDriver.Backend.Protocol.Exceptions;
using SqlServerDriver.Backend.Protocol.Jdbc.ResultSet.States;
using SqlServerDriver.Backend.Protocol.Pooling;
using SqlServerDriver.Backend.Protocol.Pooling.ResultSets;
using SqlServerDriver.Backend.Protocol.Translators;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.ResultSet
{
    internal class ProtocolResultSet : IBackendPoolable<IJdbcResultSet, RdResultSet>
    {
        private readonly ILog _logger = Log.GetLog<ProtocolResultSet>();

        private readonly IResultSetPool _resultSetPool;
        private readonly IExceptionConverter _exceptionConverter;
        /// <summary>
        /// Nested under the protocol lifetime, so this result set's subscriptions also end when the
        /// whole protocol shuts down.
        /// </summary>
        private readonly LifetimeDefinition _lifetimeDefinition;

        private IResultSetState _currentState;

        public RdResultSet RdModel { get; private set; }

        public int Id { get; }

        public delegate ProtocolResultSet Factory(IJdbcResultSet resultSet);

        public ProtocolResultSet(
            IJdbcResultSet resultSet,
            IResultSetPool resultSetPool,
            IExceptionConverter exceptionConverter,
            Lifetime protocolLifetime)
        {
            _resultSetPool = resultSetPool;
            _exceptionConverter = exceptionConverter;
            _lifetimeDefinition = protocolLifetime.CreateNested();
            // Each construction takes a new id, and a pooled instance keeps that id across reuses.
            Id = IdGenerator<ProtocolResultSet>.NextId();

            // Subscribe must run first: it creates RdModel, and ReadyState's constructor writes
            // metadata into that model, so reversing the order would pass a null model.
            Subscribe();
            ChangeImplementation(resultSet);

            // Ensures the underlying result set is closed when the lifetime ends, even if the
            // client never sent Close.
            _lifetimeDefinition.Lifetime.OnTermination(Close);
        }

        public void ChangeImplementation(IJdbcResultSet jdbcResultSet)
        {
            // Building ReadyState pushes the new result set's column metadata to the client right
            // away.
            _currentState = new ReadyState(jdbcResultSet, RdModel, _lifetimeDefinition.Lifetime, _exceptionConverter);
        }

        private void Subscribe()
        {
            RdModel = new RdResultSet();

            SubscribeMoves();

            SubscribeCud();

            RdModel.Close.Advise(
                _lifetimeDefinition.Lifetime,
                _ =>
                {
                    // Only the implementation is released here; the lifetime stays alive, so the
                    // handlers keep working after the pool hands the instance out again.
                    Close();
                    _resultSetPool.Return(this);
                });
        }

        public void Unsubscribe()
        {
            // Termination also triggers Close through the OnTermination callback.
            _lifetimeDefinition.Terminate();
        }

        /// <summary>
        /// Throws ProtocolObjectNotReadyException if called after Close and before the next
        /// ChangeImplementation.
        /// </summary>
        public RdResultSetInitialState CreateInitialState() => _currentState.CreateInitialState(Id);

        private void SubscribeMoves()
        {
            RdModel.RefreshRow.Advise(_lifetimeDefinition.Lifetime, _ => _currentState.Refresh());

            RdModel.Next.Advise(_lifetimeDefinition.Lifetime, _ => _currentState.Next());
            RdModel.Previous.Advise(_lifetimeDefinition.Lifetime, _ => _currentState.Previous());
            RdModel.First.Advise(_lifetimeDefinition.Lifetime, _ => _currentState.First());
            RdModel.Last.Advise(_lifetimeDefinition.Lifetime, _ => _currentState.Last());
            // These two, and the row edits, are registered through SetWithHandler with the
            // exception converter, unlike the Advise-based signals above.
            RdModel.BeforeFirst.SetWithHandler(_ => _currentState.BeforeFirst(), _exceptionConverter);
            RdModel.AfterLast.SetWithHandler(_ => _currentState.AfterLast(), _exceptionConverter);
            RdModel.Relative.Advise(_lifetimeDefinition.Lifetime, rows => _currentState.Relative(rows));
            RdModel.Absolute.Advise(_lifetimeDefinition.Lifetime, rows => _currentState.Absolute(rows));

            RdModel.SetFetchSize.Advise(_lifetimeDefinition.Lifetime, fetchSize => _currentState.SetFetchSize(fetchSize));
            RdModel.SetFetchDirection.Advise(_lifetimeDefinition.Lifetime, fetchDirection => _currentState.SetFetchDirection(fetchDirection));
        }

        private void SubscribeCud()
        {
            RdModel.InsertRow.SetWithHandler(request => _currentState.InsertRow(request), _exceptionConverter);
            RdModel.UpdateRow.SetWithHandler(request => _currentState.UpdateRow(request), _exceptionConverter);
            RdModel.DeleteRow.SetWithHandler(request => _currentState.DeleteRow(request), _exceptionConverter);
        }

        private void Close()
        {
            // Errors from closing are logged and swallowed, so a failing driver close cannot block
            // the pool return that follows.
            try
            {
                _currentState.Close();
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "Error during result set closing");
            }
            finally
            {
                // Runs even when closing throws, so the instance always ends up not ready.
                _currentState = NotReadyState.Instance;
            }
        }
    }
}
