using System;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Evaluation
{
    public static class DotNetCompilerNamingUtil
    {
        public static bool IsGeneratedTypeName(string typeName)
        {
            // A result of "> 0" means the marker must follow at least one character. For example,
            // "<Main>d__0" matches because ">d" sits at index 5.
            return
                typeName.IndexOf(">c__", StringComparison.Ordinal) > 0 || typeName.IndexOf(">d", StringComparison.Ordinal) > 0 ||
                typeName.StartsWith("VB$", StringComparison.Ordinal) ||
                typeName.StartsWith("_Closure$", StringComparison.Ordinal) ||
                typeName.StartsWith("_Lambda$", StringComparison.Ordinal);
        }

        /// <summary> If we encounter a field of a closure-display class with a generated name of form "&lt;&gt;z__this", this is actually a reference to the enclosing class "this". </summary>
        public static bool IsHoistedThisReferenceFieldName(string fieldName)
        {
            // Matches "$this" exactly, or any name that starts with "<>" and ends with "__this".
            return fieldName == "$this" || (fieldName.StartsWith("<>", StringComparison.Ordinal) && fieldName.EndsWith("__this", StringComparison.Ordinal));
        }

        public static bool IsClosureReferenceFieldName(string fieldName)
        {
            return (
                fieldName.StartsWith("CS$<>", StringComparison.Ordinal) || // name starting with this prefix are for C# jitted in .NET
                fieldName.StartsWith("<>f__ref", StringComparison.Ordinal) || // name starting with this prefix are for C# compiled to IL in Net48
                fieldName.StartsWith("$locvar", StringComparison.Ordinal) || // name starting with this prefix are for C# compiled to IL generic by delegates in Net48
                fieldName.StartsWith("<>8__", StringComparison.Ordinal) // name starting with this prefix are for C# compiled to IL generic by delegates in Net48
            );
        }

        public static bool IsClosureReferenceLocalName(string localName)
        {
            // Null and empty names are rejected here, so the later Length check never succeeds.
            if (string.IsNullOrEmpty(localName))
                return false;

            return
                localName.Length == 0 ||
                localName[0] == '<' ||
                localName.StartsWith("$locvar", StringComparison.Ordinal) ||
                localName.StartsWith("CS$<>", StringComparison.Ordinal);
        }

        public static bool IsGeneratedTemporaryLocalName(string localName)
        {
            // Null or empty input returns false instead of throwing.
            return !string.IsNullOrEmpty(localName) && (localName.StartsWith("CS$", StringComparison.Ordinal) || localName.StartsWith("<>t__", StringComparison.Ordinal));
        }

        /// <remarks>MCS generated symbols inside iterators should have the same compiler generated attribute applied, but it doesnt.</remarks>
        public static bool GetHoistedLocalFieldInfoMcsStyle(string fieldName, out string localName)
        {
            // For example, "<$>total" yields "total". A bare "<$>" yields an empty name and false.
            if (fieldName.StartsWith("<$>", StringComparison.Ordinal))
            {
                localName = fieldName.Substring(3);
                return !string.IsNullOrEmpty(localName);
            }

            localName = string.Empty;
            return false;
        }

        /// <summary>
        /// Gets the local name and the index that was given by Roslyn, if the field is a hoisted local field.
        /// The index is a number, indicating only which of the scopes (lambdas, async, iterator) a local is defined in, but not really indicating if the local would be in the same slot.
        /// The scopes created by the compiler might me optimized, reusing actual ranges and thus, merging or eliminating some indexes.
        /// </summary>
        public static bool GetHoistedLocalFieldInfo(string fieldName, out string localName, out int scopeIndex1Based)
        {
            // hoisted locals are always of the format `<$localName>5__$SCOPEID` for C# <= 4, but we still check for '<' at the front
            // in Roslyn, it is `<$localName>$$SCOPEID`, so only differs in the $ and number of characters
            // for async methods in Roslyn, it is `<$taskVariableName>$$SCOPEID`
            localName = string.Empty;
            scopeIndex1Based = -1;
            // Throws on an empty fieldName, because index 0 is read first.
            if (fieldName[0] != '<')
                return false;

            int scopeStartIndex;
            // The ">__" form is tried first and ">5__" only if it is absent. "<count>5__2" yields
            // "count" with scope 2.
            int end = fieldName.IndexOf(">__", StringComparison.Ordinal);
            if (end != -1)
                scopeStartIndex = end + 3;
            else
            {
                end = fieldName.IndexOf(">5__", StringComparison.Ordinal);
                if (end == -1)
                    return false;

                scopeStartIndex = end + 4;
            }

            localName = fieldName.Substring(1, end - 1);
            if (string.IsNullOrEmpty(localName))
                return false;

            // Once a marker is found this cannot exceed the length. When the marker ends the
            // string, the remaining text is empty and the parse below fails.
            if (scopeStartIndex > fieldName.Length)
                return false;

            // The whole remaining text must be an integer. A suffix such as "2_1" makes the method
            // return false.
            var hasValidIndex = int.TryParse(fieldName.Substring(scopeStartIndex), out scopeIndex1Based);
            // convert the zero based scope index to the one based index that is stored in symbol store
            if (hasValidIndex && scopeIndex1Based == 0)
                scopeIndex1Based = 1;

            // Indexes 0 and 1 both come out as 1.
            return hasValidIndex;
        }

        /// <summary>
        /// Any '&lt;' or '&gt;' marks the name as compiler-made, so it cannot be a captured
        /// argument.
        /// </summary>
        public static bool CanBeCapturedArgumentName(string fieldName)
        {
            // just in case, mimic how we check for compiler generated names for C#
            return !fieldName.Contains("<") && !fieldName.Contains(">");
        }

        public static bool IsCompilerGeneratedMemberName(string memberName)
        {
            // Field of style <METHODNAME>d__#.#
            // type name of form <METHODNAME>d__# (not an exact way to check...)
            return memberName.StartsWith("<") && memberName.Contains(">");
        }

        /// <summary>
        /// The name must contain '&gt;' after index 0. For "&lt;Main&gt;b__0" this returns "Main".
        /// With no '&gt;', Substring gets a negative length and throws.
        /// </summary>
        public static string ExtractMethodName([NotNull] string generatedMethodName)
        {
            int indexOfClosingSlash = generatedMethodName.IndexOf('>');
            return generatedMethodName.Substring(1, indexOfClosingSlash - 1);
        }

        public static bool IsFixedArrayGeneratedStruct(string generatedStructName)
        {
            // <FieldName>e__FixedBuffer
            var lastCharacterOfFieldName = generatedStructName.IndexOf('<');
            // With no '<' the name cannot be a fixed buffer struct.
            if (lastCharacterOfFieldName < 0)
                return false;
            var firstCharacterOfField = generatedStructName.IndexOf('>');
            // A '>' missing, or placed before '<', rejects the name. For example,
            // "<buf>e__FixedBuffer" leaves the suffix "e__FixedBuffer" and matches.
            if (firstCharacterOfField < lastCharacterOfFieldName)
                return false;
            var suffix = generatedStructName.Substring(firstCharacterOfField + 1);
            return suffix == "e__FixedBuffer";
        }

        private const string OutdatedPrimaryCtorSuffix = ">PC__BackingField";

        public static bool IsPrimaryCtorField([NotNull] string name)
        {
            // The suffix tests run first, so an empty name returns false before name[0] is read.
            return (name.EndsWith(">P") || name.EndsWith(OutdatedPrimaryCtorSuffix)) && name[0] == '<';
        }

        public static bool TryExtractPrimaryCtorFieldName([NotNull] string name, out string fieldName)
        {
            if (!IsPrimaryCtorField(name))
            {
                fieldName = null;
                return false;
            }

            int lengthOfSuffix = name.EndsWith(">P") ? ">P".Length : OutdatedPrimaryCtorSuffix.Length;

            // we ignore the leading '<' and the '>' of the end of the suffix with "-1"
            var stringStart = 1;
            // This is a length, not an end index. "<x>P" has 4 - 2 - 1 = 1, giving "x".
            // "<x>PC__BackingField" has 19 - 17 - 1 = 1, also giving "x".
            var stringEnd = name.Length - lengthOfSuffix - 1;

            fieldName = name.Substring(stringStart, stringEnd);
            return true;
        }

        public static bool TryExtractLocalFunctionName([NotNull] string mangledName, out string name)
        {
            name = null;

            var nameStartIndex = mangledName.IndexOf("g__", StringComparison.Ordinal);
            var nameEndIndex = mangledName.IndexOf("|", StringComparison.Ordinal);

            // A missing '|' gives -1, which is never greater than the start index, so the method
            // returns false. "<Main>g__Local|0_0" yields "Local".
            if (nameStartIndex >= nameEndIndex)
            {
                return false;
            }

            var startOfLocalFunctionName = nameStartIndex + "g__".Length;

            name = mangledName.Substring(startOfLocalFunctionName, nameEndIndex - startOfLocalFunctionName);

            return true;
        }
    }
}
