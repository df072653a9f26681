using System;
using System.Reflection;
using Encore.DI;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Infrastructure
{
    /// <summary>
    /// Base of the business objects: holds the data and gives each data-access field its object from DIContext.
    /// </summary>
    /// <typeparam name="T">The data container.</typeparam>
    public abstract class BusinessObject<T>
    {
        /// <summary>
        /// Initializes a new instance: every instance field whose type name ends in DataAccess
        /// gets the object DIContext defines under that name without its leading I.
        /// </summary>
        protected BusinessObject()
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.FieldType.Name.EndsWith("DataAccess"))
                    {
                        field.SetValue(this, DIContext.GetObject(field.FieldType.Name.Substring(1)));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// Gets the results of validating the data.
        /// </summary>
        public ValidationResults ValidationResults
        {
            get { return Microsoft.Practices.EnterpriseLibrary.Validation.Validation.Validate(Data); }
        }

        /// <summary>
        /// Gets whether the data is valid.
        /// </summary>
        public bool IsValid
        {
            get { return ValidationResults.IsValid; }
        }
    }
}
