/*
 * Declares small capability contracts for components: applicability tests taking one to four
 * parameters, an initialization hook, and a priority. The interfaces are independent of one
 * another, so a component may implement any mix of them.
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

namespace Mono.Debugging.Autofac
{
    public interface IApplicable<in TParam>
    {
        /// <summary>
        /// The parameters are contravariant, so an IApplicable&lt;object&gt; can be used wherever
        /// an IApplicable&lt;string&gt; is asked for.
        /// </summary>
        bool IsApplicable(TParam param);
    }
    public interface IApplicable<in TParam1, in TParam2>
    {
        bool IsApplicable(TParam1 param, TParam2 param2);
    }
    public interface IApplicable<in TParam1, in TParam2, in TParam3>
    {
        bool IsApplicable(TParam1 param, TParam2 param2, TParam3 param3);
    }
    public interface IApplicable<in TParam1, in TParam2, in TParam3, in TParam4>
    {
        bool IsApplicable(TParam1 param, TParam2 param2, TParam3 param3, TParam4 param4);
    }
    public interface IInitializable
    {
        void Initialize();
    }
    public interface IOrdered
    {
        /// <summary>
        /// The interface fixes no order; the code that sorts by it decides whether higher or lower
        /// comes first.
        /// </summary>
        int Priority { get; }
    }
}
