using System;
using System.Threading;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.ResultSet.States
{
    public partial class ReadyState
    {
        public void Next() => Move(_resultSet.Next);

        public void Previous() => Move(_resultSet.Previous);

        public void First() => Move(_resultSet.First);

        public void Last() => Move(_resultSet.Last);

        public void Refresh() => Move(_resultSet.Refresh);

        public void Relative(int rows) => Move(_resultSet.Relative, rows);

        public void Absolute(int position) => Move(_resultSet.Absolute, position);

        /// <summary>
        /// A move has no reply: its rows go to the fetch window in chunks and end with Finished, or
        /// its error is set on the window, converted like the errors of the calls.
        /// </summary>
        private void Move(Action<RowsReceiver, CancellationToken> action)
        {
            var fetchWindow = GetFetchWindowOrThrow();
            try
            {
                var receiver = new RowsReceiver(fetchWindow, _resultSet.FetchSize);
                action(receiver, _lifetime);
                receiver.Done();
            }
            catch (Exception exception)
            {
                fetchWindow.Error.SetValue(_exceptionConverter.ToRd(exception));
            }
        }
    }
}
