/*
 * Immutable value that identifies a canceled command by its thread ID and command Guid.
 */
using System;

namespace DPA.Core.DataCollector.Dal.Sql;

public readonly record struct CommandCanceled(uint ThreadId, Guid CommandId);
