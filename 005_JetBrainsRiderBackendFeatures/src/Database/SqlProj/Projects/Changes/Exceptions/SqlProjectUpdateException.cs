/*
 * Abstract base for update exceptions, from which the cancelled and failed exceptions derive.
 */
using System;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Exceptions;

public abstract class SqlProjectUpdateException : Exception;
