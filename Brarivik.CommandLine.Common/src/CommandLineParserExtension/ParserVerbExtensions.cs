using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CommandLine;

namespace Brarivik.CommandLine.Common.CommandLineParserExtension
{
    /// <summary>
    /// Verb parsing that follows <see cref="ChildVerbsAttribute"/> into verb hierarchies
    /// </summary>
    public static class ParserVerbExtensions
    {
        /// <summary>
        /// Parses the arguments against the two verbs and their child verbs
        /// </summary>
        public static ParserResult<object> ParseVerbs<T1, T2>(this Parser parser, IEnumerable<string> args)
        {
            return parser.ParseVerbs(args, typeof(T1), typeof(T2));
        }

        /// <summary>
        /// When the first argument names one of the verbs and that verb has child verbs, the
        /// remaining arguments are parsed against the child verbs; otherwise all arguments are
        /// parsed against the verbs.
        /// </summary>
        public static ParserResult<object> ParseVerbs(this Parser parser, IEnumerable<string> args, params Type[] types)
        {
            var argList = args.ToList();
            if (argList.Any())
            {
                var comparison = parser.Settings.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                foreach (var type in types)
                {
                    var verb = type.GetCustomAttribute<VerbAttribute>();
                    var childVerbs = type.GetCustomAttribute<ChildVerbsAttribute>();
                    if (verb != null && childVerbs != null && string.Equals(verb.Name, argList[0], comparison))
                    {
                        return parser.ParseVerbs(argList.Skip(1), childVerbs.Types);
                    }
                }
            }

            return parser.ParseArguments(argList, types);
        }
    }
}
