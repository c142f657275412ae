/*
 * Reads a SqlCommand's results through a replaceable state object. The reader starts in
 * NotDrainedState, built from the command. Drain swaps that for a DrainedState that holds the
 * cached result sets. Close and CloseSilently always leave ClosedState behind, even if closing
 * throws. Every public call is forwarded to the current state, so behaviour changes by replacing
 * the state rather than by branching here. GetValue takes the column's SqlDbType from the schema
 * and lets a getter chosen by the provider read the value back through this reader.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Autofac;
using Microsoft.Data.SqlClient;
using JetBrains.Diagnostics;
using SqlServerDriver.Backend.Converters.Get;
using SqlServerDriver.Backend.Converters.Get.Provider;
using SqlServerDriver.Backend.Sql.SqlReader.States;
using SqlServerDriver.Backend.Utils;

namespace SqlServerDriver.Backend.Sql.SqlReader
{
    internal class DrainableSqlDataReader : IDisposable
    {
        private readonly IValueGetterProvider _valueGetterProvider;
        private ReaderState _currentState;
        private readonly ILog _logger = Log.GetLog<DrainableSqlDataReader>();

        public DrainableSqlDataReader(SqlCommand sqlCommand, IValueGetterProvider valueGetterProvider)
        {
            _valueGetterProvider = valueGetterProvider;
            // The live state also receives this reader, so it can call back into it.
            _currentState = new NotDrainedState(sqlCommand, this);
        }

        public bool HasRows => _currentState.HasRows;

        public bool IsClosed => _currentState.IsClosed;

        public void Drain()
        {
            // Only draining the live state yields result sets worth wrapping. In every other state
            // Drain is delegated and its returned queue is discarded.
            if (_currentState is NotDrainedState)
            {
                var cachedResultSets = _currentState.Drain();
                _currentState = new DrainedState(cachedResultSets);
            }
            else
            {
                _currentState.Drain();
            }
        }

        public IReadOnlyList<DbColumn> GetColumnSchema()
        {
            return _currentState.GetColumnSchema();
        }

        public object GetSqlValue(int index)
        {
            return _currentState.GetSqlValue(index);
        }
        
        public object GetSqlBinary(int index)
        {
            return _currentState.GetSqlBinary(index);
        }

        public IReadOnlyList<StatementToken> NextResult()
        {
            return _currentState.NextResult();
        }

        public bool Read()
        {
            return _currentState.Read();
        }

        public void Close()
        {
            try
            {
                _currentState.Close();
            }
            finally
            {
                // The finally block replaces the state even if closing throws, so later calls
                // reach ClosedState instead of a half-closed state.
                _currentState = new ClosedState();
            }
        }

        public void CloseSilently()
        {
            try
            {
                _currentState.Close();
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, unlike in Close; the state still becomes
                // ClosedState.
                _logger.Error(e, "Error during data reader closing");
            }
            finally
            {
                _currentState = new ClosedState();
            }
        }

        public object GetValue(int index)
        {
            var columnDbType = GetColumnDbType(index);
            // The getter is chosen per call from the column type, so two columns with the same
            // SqlDbType share getter selection.
            IValueGetter valueGetter = _valueGetterProvider.Get(columnDbType);
            return valueGetter.GetValue(index, this);
        }
        
        public T GetValue<T>(int index)
        {
            // Plain cast of the boxed result: a mismatched T throws InvalidCastException, and a
            // null cast to a non-nullable value type throws NullReferenceException.
            return (T) GetValue(index);
        }

        public void Dispose()
        {
            Close();
        }
        
        private SqlDbType GetColumnDbType(int index)
        {
            // The schema is fetched again on every call. An index outside the column list makes
            // ElementAt throw ArgumentOutOfRangeException.
            return GetColumnSchema().ElementAt(index).GetSqlDbType();
        }
    }
}
