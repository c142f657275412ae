/*
 * Converts DacFx DataSchemaError records into Rd problem messages for a schema-compare session or
 * a SQL project. It also maps their severity to the worker's problem severity.
 */
using System;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema;

namespace Rider.SqlProj.Worker.SchemaComparison.Translators
{
    public static class SsdtTranslator
    {
        public static RdSchemaCompareSessionProblem ToRdSessionProblem(this DataSchemaError dataSchemaError, Guid sessionId)
        {
            return new RdSchemaCompareSessionProblem(sessionId, dataSchemaError.Message,
                dataSchemaError.Document, NullIfZero(dataSchemaError.ErrorCode), NullIfZero(dataSchemaError.Line), NullIfZero(dataSchemaError.Column), dataSchemaError.Severity.ToRd());
        }

        public static RdSqlProjectProblem ToRdProblemFrontend(this DataSchemaError dataSchemaError, Guid projectId,
            ErrorSeverity? errorSeverityOverride)
        {
            // When an override severity is given, it replaces the error's own severity; otherwise
            // the error's own severity is mapped.
            return new RdSqlProjectProblem(projectId, dataSchemaError.Message, 
                dataSchemaError.Document, NullIfZero(dataSchemaError.ErrorCode),
                NullIfZero(dataSchemaError.Line), NullIfZero(dataSchemaError.Column), 
                errorSeverityOverride?.ToRd() ?? dataSchemaError.Severity.ToRd());
        }

        private static RdSqlProjWorkerProblemSeverity ToRd(this ErrorSeverity errorSeverity)
        {
            switch (errorSeverity)
            {
                case ErrorSeverity.Error:
                    return RdSqlProjWorkerProblemSeverity.Error;
                case ErrorSeverity.Warning:
                    return RdSqlProjWorkerProblemSeverity.Warning;
                // Only Error stays an error; Unknown and Message are shown as warnings, the same
                // as Warning.
                case ErrorSeverity.Unknown:
                case ErrorSeverity.Message:
                    return RdSqlProjWorkerProblemSeverity.Warning;
                default:
                    throw new ArgumentOutOfRangeException(nameof(errorSeverity), errorSeverity, null);
            }
        }

        private static int? NullIfZero(this int value)
        {
            return value == 0 ? (int?) null : value;
        }
    }
}
