/*
 * Value-type record holding three optional strings: a type, type name and namespace.
 */
using DPA.Core.Model;

namespace DPA.Monitoring.Services.EventHandlers;

public record struct GcPayload(string? Type, string? TypeName, string? Namespace);
