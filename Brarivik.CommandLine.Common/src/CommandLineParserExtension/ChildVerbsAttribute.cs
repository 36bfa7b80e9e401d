using System;

namespace Brarivik.CommandLine.Common.CommandLineParserExtension
{
    /// <inheritdoc />
    /// <summary>
    /// Indicates that a class has child verbs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ChildVerbsAttribute : Attribute
    {
        /// <summary>
        /// Gets the types of the Child verbs.
        /// </summary>
        public Type[] Types { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChildVerbsAttribute"/> class.
        /// </summary>
        /// <param name="types">The specified types.</param>
        public ChildVerbsAttribute(params Type[] types)
        {
            // The array is kept as passed; an attribute without arguments gets an empty array.
            Types = types;
        }
    }
}
