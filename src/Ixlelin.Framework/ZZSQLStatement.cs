using System;
using System.Collections.Generic;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    /// <summary>
    /// Reads a statement stored in ZZSQL (select list, from, order by) into oZZQLite.
    /// </summary>
    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }

        public string UID_CODE { get; set; }

        public string ZZLiveBlock { get; set; }

        /// <summary>
        /// Rows read at most, when above 0.
        /// </summary>
        public int Restrict { get; set; }

        public ZZQLite oZZQLite { get; private set; }

        public void Process(string cUSQL_CODE)
        {
            List<VContexts> objRows = VContexts.Rows(Trans, "SELECT SELECT_LIST, FROM_CLAUSE, ORDER_BY FROM ZZSQL WHERE USQL_CODE = @p0", cUSQL_CODE);
            if (objRows.Count == 0)
            {
                throw new LogisticException(cUSQL_CODE, "DataNotFd", "ZZSQL");
            }
            oZZQLite = new ZZQLite(objRows[0].getValue("SELECT_LIST"), objRows[0].getValue("FROM_CLAUSE"), objRows[0].getValue("ORDER_BY"), Restrict);
        }
    }

    /// <summary>
    /// A stored statement with the where clauses added to it.
    /// </summary>
    public class ZZQLite
    {
        private string _Select;
        private string _From;
        private string _OrderBy;
        private int _Restrict;
        private List<AttributeMapping> _AttributeMappings = new List<AttributeMapping>();
        private List<Condition> _Conditions = new List<Condition>();

        public ZZQLite(string cSelect, string cFrom, string cOrderBy, int iRestrict)
        {
            _Select = cSelect;
            _From = cFrom;
            _OrderBy = cOrderBy;
            _Restrict = iRestrict;
            foreach (string cColumn in cSelect.Split(','))
            {
                string[] cNames = cColumn.Trim().Split('.');
                AttributeMapping objMapping = new AttributeMapping();
                objMapping.TableName = cNames[0];
                objMapping.ColumnName = cNames[cNames.Length - 1];
                _AttributeMappings.Add(objMapping);
            }
        }

        /// <summary>
        /// One mapping for each TABLE.COLUMN of the select list.
        /// </summary>
        public List<AttributeMapping> AttributeMappings
        {
            get { return _AttributeMappings; }
        }

        public StreamCommand SQLStatement { get; private set; }

        /// <summary>
        /// Keeps the rows whose column contains the value (cKind ""), or, for cKind
        /// ZZLOOKUP_ANY_COLUMN, whose columns of the ';' list contain it in any one. Nothing is
        /// added when the columns or the value are empty; only columns of the statement are used.
        /// </summary>
        public void AddXWhereClause(string cKind, string cColumns, string cValue)
        {
            if (string.IsNullOrEmpty(cColumns) || string.IsNullOrEmpty(cValue))
            {
                return;
            }
            Condition objCondition = new Condition(_AttributeMappings);
            if (cKind == "ZZLOOKUP_ANY_COLUMN")
            {
                foreach (string cColumn in cColumns.Split(';'))
                {
                    objCondition.NewCondition().Expression(cColumn, cValue);
                }
            }
            else
            {
                objCondition.Expression(cColumns, cValue);
            }
            _Conditions.Add(objCondition);
        }

        public void Make()
        {
            List<object> objValues = new List<object>();
            string cSQL = "SELECT " + _Select + " FROM " + _From + Condition.Where(_Conditions, objValues);
            if (_OrderBy != "")
            {
                cSQL += " ORDER BY " + _OrderBy;
            }
            if (_Restrict > 0)
            {
                cSQL += " LIMIT " + _Restrict;
            }
            SQLStatement = new StreamCommand { Text = cSQL, Values = objValues };
        }
    }

    /// <summary>
    /// Rows of a statement for a list: the declared columns, then one VContexts a row with its
    /// PK_DATA.
    /// </summary>
    public class Wxf
    {
        private List<AttributeMapping> _Declare = new List<AttributeMapping>();
        private VContexts _Row;

        public Wxf()
        {
            Columns = new List<AttributeMapping>();
            Rows = new List<VContexts>();
        }

        public List<AttributeMapping> Columns { get; private set; }

        public List<VContexts> Rows { get; private set; }

        public void XDeclareStart()
        {
            _Declare = new List<AttributeMapping>();
            Rows = new List<VContexts>();
        }

        public void XDeclare(AttributeMapping objMapping)
        {
            _Declare.Add(objMapping);
        }

        public void XDeclareFinal()
        {
            Columns = _Declare;
        }

        public void AddNew()
        {
            _Row = new VContexts();
        }

        public object this[string cName]
        {
            set { _Row.setValue(cName, value); }
        }

        public string PK_DATA
        {
            set { _Row.setValue("PK_DATA", value); }
        }

        public void Update()
        {
            Rows.Add(_Row);
        }
    }
}
