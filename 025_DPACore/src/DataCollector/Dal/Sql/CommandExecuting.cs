using System;

namespace DPA.Core.DataCollector.Dal.Sql;

/// <summary>A database command starts: its id and its text.</summary>
public readonly record struct CommandExecuting(uint ThreadId, Guid CommandId, string CommandText);

/// <summary>A database command finished.</summary>
public readonly record struct CommandExecuted(uint ThreadId, Guid CommandId);

/// <summary>The reader of a command's results is disposed, after reading so many records.</summary>
public readonly record struct CommandDataReaderDisposing(uint ThreadId, Guid CommandId, long RecordsCount);

/// <summary>A database connection was opened: its id and its connection string.</summary>
public readonly record struct ConnectionOpened(uint ThreadId, Guid ConnectionId, string ConnectionString);

/// <summary>A database connection was closed.</summary>
public readonly record struct ConnectionClosed(uint ThreadId, Guid ConnectionId);
