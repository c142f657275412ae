/*
 * Result-set state that forwards remote operations to a live driver result set. It also writes
 * column metadata and the initial snapshot into the remote model. Navigation methods pass
 * row-receiving actions through the Move helpers. Those helpers need a fetch window that the
 * client has set on the model.
 */
using System;
using System.Threading;
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using SqlServerDriver.Backend.Protocol.Exceptions;
using SqlServerDriver.Backend.Protocol.Translators;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.ResultSet.States
{
    public partial class ReadyState : IResultSetState
    {
        private readonly IJdbcResultSet _resultSet;
        private readonly RdResultSet _rdModel;
        private readonly Lifetime _lifetime;
        private readonly IExceptionConverter _exceptionConverter;

        public ReadyState(IJdbcResultSet resultSet, RdResultSet rdModel, Lifetime lifetime, IExceptionConverter exceptionConverter)
        {
            _resultSet = resultSet;
            _rdModel = rdModel;
            _lifetime = lifetime;
            _exceptionConverter = exceptionConverter;
            // Metadata is published on construction, so each new implementation replaces what the
            // client sees.
            _rdModel.Metadata.SetValue(_resultSet.ColumnsMetadata.ToRdMetadata());
        }

        public void SetFetchSize(int fetchSize) => _resultSet.FetchSize = fetchSize;

        /// <summary>
        /// The integer from the wire is cast straight to the enum with no range check.
        /// </summary>
        public void SetFetchDirection(int direction) => _resultSet.FetchDirection = (FetchDirection) direction;

        public void BeforeFirst() => _resultSet.BeforeFirst();

        public void AfterLast() => _resultSet.AfterLast();

        public void InsertRow(RdInsertRowRequest request) => _resultSet.InsertRow(request);

        public void UpdateRow(RdUpdateRowRequest request) => _resultSet.UpdateRow(request);

        public void DeleteRow(RdDeleteRowRequest request) => _resultSet.DeleteRow(request);

        public void Close() => _resultSet.Close();

        /// <summary>
        /// Enum-valued settings are sent as integers, and the id comes last. For example, a result
        /// set with fetch size 100 and id 7 yields an initial state whose first field is 100 and
        /// whose last is 7.
        /// </summary>
        public RdResultSetInitialState CreateInitialState(int id)
        {
            return new RdResultSetInitialState(
                                 _resultSet.FetchSize,
                                 (int) _resultSet.FetchDirection,
                                 (int) _resultSet.Type,
                                 _resultSet.UnderlyingCursorType,
                                 (int) _resultSet.Concurrency,
                                 (int) _resultSet.Holdability,
                                 _resultSet.ColumnsCount,
                                 _resultSet.RowsCount,
                                 id);
        }

        /// <summary>
        /// Adapts an action that needs a row count by capturing rowsCount in a closure. It then
        /// delegates to the Move overload that takes a receiver and a cancellation token.
        /// </summary>
        private void Move(Action<RowsReceiver, int, CancellationToken> action, int rowsCount)
        {
            Move(
                (receiver, token) =>
                {
                    action(receiver, rowsCount, token);
                });
        }

        private RdFetchWindow GetFetchWindowOrThrow()
        {
            // Fails with FetchWindowIsMissingException when the client has not yet supplied a
            // fetch window.
            return _rdModel.FetchWindow.Value ?? throw new FetchWindowIsMissingException();
        }
    }
}
