/*
 * Decides whether a type or method is tied to exceptions, judging by names only. A method
 * qualifies only if it is named get_Message or ToString and its declaring type is System.Exception
 * or has it among its base types and interfaces, found recursively. The BCL variants also require
 * the type's full name to start with "System.".
 */
using Debugger.Common.MetadataAndPdb;
using JetBrains.Debugger.Model.Plugins.Mono;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Soft;
using Mono.Debugging.Soft.Interpreter;
using System.Linq;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
    public static class ExceptionInterpUtils
    {
        public static bool IsExceptionRelatedMethod(this IMetadataMethod method)
        {
            return IsExceptionRelatedMethodInternal(method, false);
        }

        public static bool IsBCLExceptionRelatedMethod(IMetadataMethod method)
        {
            return IsExceptionRelatedMethodInternal(method, true);
        }

        public static bool IsBCLException(this IMetadataTypeLite type)
        {
            return IsBCLExceptionInternal(type, true);
        }

        static bool IsBCLExceptionInternal(IMetadataTypeLite typeInfo, bool checkBCL)
        {
            // The prefix test is on the type's own name. A MyApp.FooException type fails here even
            // when it derives from System.Exception.
            if (checkBCL && !typeInfo.FullName.StartsWith("System."))
                return false;

            return typeInfo.GetBaseTypesAndInterfacesRecursivelyAndSelf().Any(x => x.FullName == "System.Exception");
        }
        private static bool IsExceptionRelatedMethodInternal(IMetadataMethod method, bool checkBCL)
        {
            var name = method.Name;

            if (name != "get_Message" && name != "ToString")
                return false;

            // The declaring type is turned into a lite type so the same base-type walk serves both
            // the method and the type checks.
            return IsBCLExceptionInternal(method.DeclaringType.ToClassType().ToLite(), checkBCL);
        }
    }
}
