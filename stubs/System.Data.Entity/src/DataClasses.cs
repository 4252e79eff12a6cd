// Stand-in for Entity Framework 4's System.Data.Objects.DataClasses (System.Data.Entity): only the
// members the designer code of Proxy.Data binds to. EF4 can't load a model under Mono; the objects
// here are plain rows filled by ObjectContext.ExecuteFunction, with no change tracking.
using System;

namespace System.Data.Objects.DataClasses
{
    [Serializable]
    public abstract class StructuralObject
    {
        protected virtual void ReportPropertyChanging(string property)
        {
        }

        protected virtual void ReportPropertyChanged(string property)
        {
        }

        protected internal static T SetValidValue<T>(T value, string propertyName)
        {
            return value;
        }

        /// <summary>
        /// A null for a property that isn't nullable throws, as EF4 does.
        /// </summary>
        protected internal static string SetValidValue(string value, bool isNullable, string propertyName)
        {
            if (value == null && !isNullable)
            {
                throw new ConstraintException(string.Format("This property cannot be set to a null value: {0}", propertyName));
            }
            return value;
        }

        protected internal static byte[] SetValidValue(byte[] value, bool isNullable, string propertyName)
        {
            if (value == null && !isNullable)
            {
                throw new ConstraintException(string.Format("This property cannot be set to a null value: {0}", propertyName));
            }
            return value;
        }

        /// <summary>
        /// A copy, so the caller can't change the stored bytes.
        /// </summary>
        protected internal static byte[] GetValidValue(byte[] currentValue)
        {
            return currentValue == null ? null : (byte[])currentValue.Clone();
        }
    }

    [Serializable]
    public abstract class EntityObject : StructuralObject
    {
    }

    [Serializable]
    public abstract class ComplexObject : StructuralObject
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EdmEntityTypeAttribute : Attribute
    {
        public string NamespaceName { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EdmComplexTypeAttribute : Attribute
    {
        public string NamespaceName { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EdmScalarPropertyAttribute : Attribute
    {
        public bool EntityKeyProperty { get; set; }
        public bool IsNullable { get; set; }
    }
}
