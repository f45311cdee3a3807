// Stand-in for the maker's shared library (Lorvalor.Platform.Common), which no registry serves:
// the attributes that the configuration library marks its members with.
using System;
using Lorvalor.Platform.Common.Attributes.Enums;

namespace Lorvalor.Platform.Common.Attributes
{
    /// <summary>
    /// Marks a parameter that must not be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that is left out when a settings object is turned into a settings tree.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InnerSystemProperty : Attribute
    {
    }

    /// <summary>
    /// Tells how a member is kept safe for concurrent callers.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ThreadSafetyAttribute : Attribute
    {
        public SafetyKind Kind { get; }

        public ThreadSafetyAttribute(SafetyKind kind)
        {
            Kind = kind;
        }
    }

    /// <summary>
    /// Names the value converters, applied in order, that turn a parameter into the property's type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ValueConverterAttribute : Attribute
    {
        public Type[] ConverterTypes { get; }

        public ValueConverterAttribute(params Type[] converterTypes)
        {
            ConverterTypes = converterTypes;
        }
    }

    /// <summary>
    /// Gives the parameter name that a contract property is filled from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ContractNameAttribute : Attribute
    {
        public string Name { get; }

        public ContractNameAttribute(string name)
        {
            Name = name;
        }
    }
}

namespace Lorvalor.Platform.Common.Attributes.Enums
{
    public enum SafetyKind
    {
        MultiReadSingleWriteLock
    }
}
