/*
 * Operations a result set state must support: cursor moves, fetch settings, inserting, updating
 * and deleting rows from requests, closing, and building an initial-state snapshot for an id.
 */
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Jdbc.ResultSet.States;

public interface IResultSetState
{
    void Next();
    void Previous();
    void First();
    void Last();
    void Relative(int rows);
    void Absolute(int position);
    void SetFetchSize(int fetchSize);
    void SetFetchDirection(int direction);
    void Refresh();
    void BeforeFirst();
    void AfterLast();
    void InsertRow(RdInsertRowRequest request);
    void UpdateRow(RdUpdateRowRequest request);
    void DeleteRow(RdDeleteRowRequest request);
    void Close();
    RdResultSetInitialState CreateInitialState(int id);
}
