/*
 * Declares a provider of reflection assemblies; since the result is a set, each assembly appears
 * in it at most once.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Autofac.AssembliesProviders
{
    public interface IInjectableAssembliesProvider
    {
        ISet<Assembly> GetAssemblies();
    }
}
