using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dot.StreamObject
{
    /// <summary>
    /// An entity mapped to a table by the AttributeMapping of its properties.
    /// </summary>
    public class EntityObject
    {
        /// <summary>
        /// True once the entity was read from, or saved to, its row.
        /// </summary>
        public bool Verified { get; set; }
    }

    /// <summary>
    /// Maps a property, or a column of a stored statement, to a table's column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        private string _Name;
        public string Name
        {
            get { return _Name ?? ColumnName; }
            set { _Name = value; }
        }

        internal PropertyInfo Property { get; set; }

        /// <summary>
        /// The mappings of an entity type's properties, in their declared order.
        /// </summary>
        public static List<AttributeMapping> Of(Type objType)
        {
            List<AttributeMapping> objMappings = new List<AttributeMapping>();
            foreach (PropertyInfo objProperty in objType.GetProperties())
            {
                AttributeMapping objMapping = (AttributeMapping)Attribute.GetCustomAttribute(objProperty, typeof(AttributeMapping));
                if (objMapping != null)
                {
                    objMapping.Property = objProperty;
                    objMappings.Add(objMapping);
                }
            }
            return objMappings;
        }

        /// <summary>
        /// The mapping named by a plain (COLUMN) or qualified (TABLE.COLUMN) column name, or null.
        /// </summary>
        public static AttributeMapping Find(List<AttributeMapping> objMappings, string cColumn)
        {
            return objMappings.Find(objMapping => string.Equals(cColumn, objMapping.ColumnName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(cColumn, objMapping.TableName + "." + objMapping.ColumnName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
