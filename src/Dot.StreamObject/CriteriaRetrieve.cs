/*
 * Builds a parameterized SELECT for one mapped entity type. CriteriaRetrieve holds the column
 * mappings, conditions and sort columns, and each Condition collects column terms and nested OR
 * groups. Nothing here touches the database: StreamContext calls Build with an empty value list,
 * runs the text, and reads the columns by position. Build walks the conditions depth first and
 * appends each value to that one shared list, so a value's index there is its parameter number
 * @pN. Conditions and sort columns must be added before Build, since the text is produced only
 * then.
 */
using System;
using System.Collections.Generic;

namespace Dot.StreamObject
{
    /// <summary>
    /// A query of one entity type: its conditions are ANDed, then ordered and limited to Top rows.
    /// </summary>
    public class CriteriaRetrieve
    {
        /// <summary>
        /// The entity's mappings. Their order fixes the SELECT column order, which StreamContext
        /// relies on when it loads rows by column index, and the first one names the FROM table.
        /// </summary>
        private List<AttributeMapping> _Mappings;
        private List<Condition> _Conditions = new List<Condition>();
        private List<string> _OrderBy = new List<string>();

        public CriteriaRetrieve(Type objEntityType)
        {
            EntityType = objEntityType;
            _Mappings = AttributeMapping.Of(objEntityType);
        }

        public Type EntityType { get; private set; }

        /// <summary>
        /// Rows read at most; 0 reads all.
        /// </summary>
        public int Top { get; set; }

        /// <summary>
        /// Each condition made here is ANDed with the others in Where. Terms added to it later
        /// still count, since only the reference is kept.
        /// </summary>
        public Condition NewCondition()
        {
            Condition objCondition = new Condition(_Mappings);
            _Conditions.Add(objCondition);
            return objCondition;
        }

        /// <summary>
        /// Columns the mappings do not name are dropped silently. Calls add sort keys in priority
        /// order, e.g. OrderBy("SEGM_NAME01", true) adds SEGMTBM.SEGM_NAME01 ASC.
        /// </summary>
        public void OrderBy(string cColumn, bool bAscending)
        {
            AttributeMapping objMapping = AttributeMapping.Find(_Mappings, cColumn);
            if (objMapping != null)
            {
                _OrderBy.Add(objMapping.TableName + "." + objMapping.ColumnName + (bAscending ? " ASC" : " DESC"));
            }
        }

        internal string Build(List<object> objValues)
        {
            List<string> objColumns = _Mappings.ConvertAll(objMapping => objMapping.TableName + "." + objMapping.ColumnName);
            // Requires at least one mapping, as _Mappings[0] gives the FROM table; a type with
            // none throws here.
            string cSQL = "SELECT " + string.Join(", ", objColumns) + " FROM " + _Mappings[0].TableName + Condition.Where(_Conditions, objValues);
            if (_OrderBy.Count > 0)
            {
                cSQL += " ORDER BY " + string.Join(", ", _OrderBy);
            }
            // A Top of 0 or below adds no LIMIT and reads every row.
            if (Top > 0)
            {
                cSQL += " LIMIT " + Top;
            }
            return cSQL;
        }
    }

    /// <summary>
    /// ANDs its own terms; the conditions made by its NewCondition are ORed together as one more
    /// term. A column is used only when the mappings name it; values always go as parameters.
    /// </summary>
    public class Condition
    {
        private List<AttributeMapping> _Mappings;
        /// <summary>
        /// Each term pairs the qualified column with its format string; _Values holds its value at
        /// the same index.
        /// </summary>
        private List<string[]> _Terms = new List<string[]>();
        private List<object> _Values = new List<object>();
        private List<Condition> _Conditions = new List<Condition>();

        public Condition(List<AttributeMapping> objMappings)
        {
            _Mappings = objMappings;
        }

        public void Equals(string cColumn, object objValue)
        {
            AddTerm(cColumn, "{0} = {1}", objValue);
        }

        public void GreaterThan(string cColumn, object objValue)
        {
            AddTerm(cColumn, "{0} > {1}", objValue);
        }

        public void LessThan(string cColumn, object objValue)
        {
            AddTerm(cColumn, "{0} < {1}", objValue);
        }

        /// <summary>
        /// The column contains the text.
        /// </summary>
        public void Expression(string cColumn, string cText)
        {
            // strpos is a PostgreSQL function and matches case-sensitively. The cast lets non-text
            // columns be searched, e.g. 12345 contains "234".
            AddTerm(cColumn, "strpos(CAST({0} AS text), {1}) > 0", cText);
        }

        public Condition NewCondition()
        {
            Condition objCondition = new Condition(_Mappings);
            _Conditions.Add(objCondition);
            return objCondition;
        }

        private void AddTerm(string cColumn, string cFormat, object objValue)
        {
            AttributeMapping objMapping = AttributeMapping.Find(_Mappings, cColumn ?? "");
            if (objMapping != null)
            {
                _Terms.Add(new string[] { objMapping.TableName + "." + objMapping.ColumnName, cFormat });
                _Values.Add(objValue);
            }
        }

        /// <summary>
        /// The condition's SQL, "" when it holds no term; its values are added to objValues.
        /// </summary>
        internal string Build(List<object> objValues)
        {
            List<string> objAnds = new List<string>();
            for (int i = 0; i < _Terms.Count; i++)
            {
                objValues.Add(_Values[i]);
                // The parameter number comes from the shared list's count after the add, so
                // numbering runs on across conditions: with two values already listed, this term
                // becomes @p2.
                objAnds.Add(string.Format(_Terms[i][1], _Terms[i][0], "@p" + (objValues.Count - 1)));
            }
            List<string> objOrs = new List<string>();
            foreach (Condition objCondition in _Conditions)
            {
                string cSQL = objCondition.Build(objValues);
                // Sub-conditions with no term are skipped, so no empty () reaches the OR group.
                if (cSQL != "")
                {
                    objOrs.Add(cSQL);
                }
            }
            if (objOrs.Count > 0)
            {
                objAnds.Add("(" + string.Join(" OR ", objOrs) + ")");
            }
            // E.g. Equals(A,1) plus sub-conditions B=2 and C=3 gives (T.A = @p0 AND ((T.B = @p1)
            // OR (T.C = @p2))).
            return objAnds.Count > 0 ? "(" + string.Join(" AND ", objAnds) + ")" : "";
        }

        /// <summary>
        /// " WHERE " and the conditions ANDed, or "" when none holds a term.
        /// </summary>
        internal static string Where(List<Condition> objConditions, List<object> objValues)
        {
            List<string> objAnds = new List<string>();
            foreach (Condition objCondition in objConditions)
            {
                string cSQL = objCondition.Build(objValues);
                if (cSQL != "")
                {
                    objAnds.Add(cSQL);
                }
            }
            return objAnds.Count > 0 ? " WHERE " + string.Join(" AND ", objAnds) : "";
        }
    }
}
