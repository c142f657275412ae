/*
 * Bundles the inputs for one virtual execution: the metadata loader, the method and its IL body,
 * and the raw bytes of an extra assembly to load. TypeExecutionData adds a receiver value of any
 * type. MethodExecutionData adds a context method, given as a module and a metadata token. It
 * turns that token into method metadata on first use and keeps the result.
 */
using Debugger.Common.MetadataAndPdb;
using JetBrains.Annotations;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Soft.Interpreter;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
    public class ExecutionDataBase
    {
        public ExecutionDataBase(MetadataLoader metadataLoader, IMetadataMethod method, IMethodBody methodBody, byte[] additionalAssemblyToLoad)
        {
            MetadataLoader = metadataLoader;
            Method = method;
            MethodBody = methodBody;
            AdditionalAssemblyToLoad = additionalAssemblyToLoad;
        }

        public MetadataLoader MetadataLoader { get; }
        public IMetadataMethod Method { get; }
        public IMethodBody MethodBody { get; }
        public byte[] AdditionalAssemblyToLoad { get; }
    }

    public class TypeExecutionData<TValue> : ExecutionDataBase
    {
        public TypeExecutionData(MetadataLoader metadataLoader, IMetadataMethod method, IMethodBody methodBody, byte[] additionalAssemblyToLoad, TValue thisObject)
            : base(metadataLoader, method, methodBody, additionalAssemblyToLoad)
        {
            ThisObject = thisObject;
        }

        public TValue ThisObject { get; }
    }
    
    public class MethodExecutionData : ExecutionDataBase
    {
        public MethodExecutionData(
            MetadataLoader metadataLoader,
            IMetadataMethod method,
            IMethodBody methodBody,
            byte[] additionalAssemblyToLoad,
            [NotNull] DebuggerModuleMetadata contextMethodDebuggerModule,
            int contextMethodToken
        ) : base(metadataLoader, method, methodBody, additionalAssemblyToLoad)
        {
            ContextMethodDebuggerModule = contextMethodDebuggerModule;
            ContextMethodToken = contextMethodToken;
        }

        [NotNull]
        public DebuggerModuleMetadata ContextMethodDebuggerModule { get; }
        public int ContextMethodToken { get; }

        /// <summary>
        /// Null until ContextMethod is first read; after that it holds the resolved method.
        /// </summary>
        private IMetadataMethod _contextMethod;
        [NotNull]
        public IMetadataMethod ContextMethod
        {
            get
            {
                // The lookup runs only while the cache is null. A failed lookup throws without
                // filling the cache, so the next read tries again.
                return _contextMethod ?? (_contextMethod = GetContextMethod());
            }
        }

        private IMetadataMethod GetContextMethod()
        {
            var ma = ContextMethodDebuggerModule.MetadataAssembly;

            // The int token is cast to MetadataToken and looked up only in the context module's
            // own assembly.
            var method = ma.Internals.GetMethodFromToken((MetadataToken)ContextMethodToken);

            // An unknown token becomes an interpreter internal error rather than a null. This
            // keeps the NotNull promise on ContextMethod.
            if (method == null)
                throw InterpreterErrors.InternalError($"Failed to get metadata for context method with token {ContextMethodToken}");

            // The lookup result is not kept itself; only its Method is stored.
            return method.Method;
        }
    }
}
