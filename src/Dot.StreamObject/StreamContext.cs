/*
 * Runs SQL against PostgreSQL through Npgsql and maps rows to and from EntityObject subclasses.
 * Every statement goes through Run, which picks the connection, joins the open transaction and
 * binds values as @p0, @p1...; Fill and Execute wrap it for reads and writes. Retrieve and
 * RetrieveEntity read columns in mapping order, and Load sets properties by that same index.
 * SaveChanges and DeleteEntity find the row by primary key columns read from the catalog. In a
 * writeable context the first call opens a connection and a transaction, which stay open until
 * Commit, RollBack or Close.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Npgsql;
using Ixlelin.Framework;

namespace Dot.StreamObject
{
    /// <summary>
    /// The data context of one database. A writeable context holds one connection and one
    /// transaction until Close; a read-only one opens a connection for each call.
    /// </summary>
    public class StreamContext
    {
        private string _ConnectionString;
        private NpgsqlConnection _Connection;
        private NpgsqlTransaction _Transaction;
        /// <summary>
        /// Primary key columns per table name, cached for the context's life. Names are matched
        /// ignoring case, so SEGMTBM and segmtbm share one entry.
        /// </summary>
        private Dictionary<string, List<string>> _PrimaryKeys = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public StreamContext(string cDbName)
        {
            // An unknown name gives null from ConnectionStrings, so construction fails with a
            // NullReferenceException.
            _ConnectionString = ConfigurationManager.ConnectionStrings[cDbName].ConnectionString;
        }

        /// <summary>
        /// Run checks this on every call, so it should be set before the first statement. A
        /// connection opened while it is false is closed again at the end of that call.
        /// </summary>
        public bool Writeable { get; set; }

        /// <summary>
        /// Runs a statement whose values are named @p0, @p1... and returns its rows.
        /// </summary>
        public DataTable Fill(string cSQL, IList<object> objValues)
        {
            DataTable objTable = new DataTable();
            Run(cSQL, objValues, delegate(NpgsqlCommand objCommand)
            {
                using (NpgsqlDataReader objReader = objCommand.ExecuteReader())
                {
                    for (int i = 0; i < objReader.FieldCount; i++)
                    {
                        objTable.Columns.Add(objReader.GetName(i), typeof(object));
                    }
                    // Rows.Add builds a new DataRow from the array's values, so one buffer serves
                    // all rows. Every column is typed object, so values keep the provider's types.
                    object[] objRow = new object[objReader.FieldCount];
                    while (objReader.Read())
                    {
                        objReader.GetValues(objRow);
                        objTable.Rows.Add(objRow);
                    }
                }
            });
            return objTable;
        }

        public int Execute(string cSQL, IList<object> objValues)
        {
            int iCount = 0;
            Run(cSQL, objValues, delegate(NpgsqlCommand objCommand)
            {
                iCount = objCommand.ExecuteNonQuery();
            });
            return iCount;
        }

        private void Run(string cSQL, IList<object> objValues, Action<NpgsqlCommand> objAction)
        {
            // A stored connection means a writeable context already opened one; otherwise a new
            // connection is opened for this call.
            NpgsqlConnection objConnection = _Connection;
            if (objConnection == null)
            {
                objConnection = new NpgsqlConnection(_ConnectionString);
                objConnection.Open();
                if (Writeable)
                {
                    // Only a writeable context keeps the connection. The finally block therefore
                    // closes it for read-only calls and leaves it open here.
                    _Connection = objConnection;
                }
            }
            try
            {
                if (Writeable && _Transaction == null)
                {
                    // The transaction starts with the first statement and lasts until Commit,
                    // RollBack or Close, so every write in between is one unit.
                    _Transaction = objConnection.BeginTransaction();
                }
                using (NpgsqlCommand objCommand = new NpgsqlCommand(cSQL, objConnection, _Transaction))
                {
                    for (int i = 0; i < objValues.Count; i++)
                    {
                        // Names p0, p1... match the @p0, @p1... that the builders write, by list
                        // index. A null value is sent as DBNull.
                        objCommand.Parameters.AddWithValue("p" + i, objValues[i] ?? DBNull.Value);
                    }
                    objAction(objCommand);
                }
            }
            finally
            {
                // Closes only connections opened for this one call, also when the statement
                // throws.
                if (objConnection != _Connection)
                {
                    objConnection.Close();
                }
            }
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject
        {
            // The criteria's EntityType must be T or derive from it, or the cast throws.
            return Retrieve(objCriteria).ConvertAll(objEntity => (T)objEntity);
        }

        /// <summary>
        /// The first entity that the criteria find, or null.
        /// </summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
        {
            List<EntityObject> objEntitys = Retrieve(objCriteria);
            return objEntitys.Count > 0 ? objEntitys[0] : null;
        }

        /// <summary>
        /// Fills the entity from the row of its primary key; Verified tells whether it was found.
        /// </summary>
        public void RetrieveEntity(EntityObject objEntity)
        {
            CriteriaRetrieve objCriteria = new CriteriaRetrieve(objEntity.GetType());
            KeyCondition(objCriteria.NewCondition(), objEntity);
            List<object> objValues = new List<object>();
            DataTable objTable = Fill(objCriteria.Build(objValues), objValues);
            // Reset first so that a missing row leaves Verified false; Load sets it true when the
            // key is found.
            objEntity.Verified = false;
            if (objTable.Rows.Count > 0)
            {
                Load(objEntity, AttributeMapping.Of(objEntity.GetType()), objTable.Rows[0]);
            }
        }

        /// <summary>
        /// Updates the row of a verified entity by its key, else inserts it; it is Verified after.
        /// </summary>
        public void SaveChanges(EntityObject objEntity)
        {
            List<AttributeMapping> objMappings = AttributeMapping.Of(objEntity.GetType());
            List<object> objValues = new List<object>();
            List<string> objColumns = new List<string>();
            List<string> objParameters = new List<string>();
            foreach (AttributeMapping objMapping in objMappings)
            {
                object objValue = objMapping.Property.GetValue(objEntity, null);
                // A DateTime left at MinValue, such as one never set, is stored as NULL.
                objValues.Add(objValue is DateTime && (DateTime)objValue == DateTime.MinValue ? null : objValue);
                objColumns.Add(objMapping.ColumnName);
                objParameters.Add("@p" + (objValues.Count - 1));
            }
            string cTable = objMappings[0].TableName;
            if (objEntity.Verified)
            {
                List<string> objSets = new List<string>();
                for (int i = 0; i < objColumns.Count; i++)
                {
                    objSets.Add(objColumns[i] + " = " + objParameters[i]);
                }
                // KeyWhere appends the key values after the column values. If the catalog lists
                // SEGM_CODE as the only key, SEGMTBMEntity's 19 mappings give SET @p0 to @p18 and
                // WHERE (SEGMTBM.SEGM_CODE = @p19).
                Execute("UPDATE " + cTable + " SET " + string.Join(", ", objSets) + " WHERE " + KeyWhere(objEntity, objValues), objValues);
            }
            else
            {
                // Runs when the entity was neither read nor saved through a context. Every mapped
                // column is written, key columns included.
                Execute("INSERT INTO " + cTable + " (" + string.Join(", ", objColumns) + ") VALUES (" + string.Join(", ", objParameters) + ")", objValues);
            }
            objEntity.Verified = true;
        }

        public void DeleteEntity(EntityObject objEntity)
        {
            List<object> objValues = new List<object>();
            string cWhere = KeyWhere(objEntity, objValues);
            Execute("DELETE FROM " + AttributeMapping.Of(objEntity.GetType())[0].TableName + " WHERE " + cWhere, objValues);
        }

        public void Commit()
        {
            if (_Transaction != null)
            {
                _Transaction.Commit();
                // Clearing the transaction lets the next writeable call begin a new one on the
                // same connection.
                _Transaction = null;
            }
        }

        public void RollBack()
        {
            if (_Transaction != null)
            {
                _Transaction.Rollback();
                _Transaction = null;
            }
        }

        /// <summary>
        /// Ends the context; what was not committed is rolled back.
        /// </summary>
        public void Close()
        {
            // Rolls back first, while the connection is still open.
            RollBack();
            if (_Connection != null)
            {
                _Connection.Close();
                _Connection = null;
            }
        }

        /// <summary>
        /// Whether the column is part of the table's primary key.
        /// </summary>
        public bool IsPrimaryKey(string cTable, string cColumn)
        {
            return PrimaryKeys(cTable).Exists(cKey => string.Equals(cKey, cColumn, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The primary key columns of a table, read from the catalog once per context.
        /// </summary>
        private List<string> PrimaryKeys(string cTable)
        {
            if (!_PrimaryKeys.ContainsKey(cTable))
            {
                List<string> objKeys = new List<string>();
                // to_regclass gives NULL for an unknown table, so the query returns no rows and
                // the cached list stays empty. The name is lowercased to match unquoted PostgreSQL
                // names.
                DataTable objTable = Fill("SELECT a.attname FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey) WHERE i.indisprimary AND i.indrelid = to_regclass(lower(@p0))", new object[] { cTable });
                foreach (DataRow objRow in objTable.Rows)
                {
                    objKeys.Add(Convert.ToString(objRow[0]));
                }
                _PrimaryKeys[cTable] = objKeys;
            }
            return _PrimaryKeys[cTable];
        }

        private List<EntityObject> Retrieve(CriteriaRetrieve objCriteria)
        {
            List<object> objValues = new List<object>();
            DataTable objTable = Fill(objCriteria.Build(objValues), objValues);
            List<AttributeMapping> objMappings = AttributeMapping.Of(objCriteria.EntityType);
            List<EntityObject> objEntitys = new List<EntityObject>();
            foreach (DataRow objRow in objTable.Rows)
            {
                // Needs a public parameterless constructor on the entity type.
                EntityObject objEntity = (EntityObject)Activator.CreateInstance(objCriteria.EntityType);
                Load(objEntity, objMappings, objRow);
                objEntitys.Add(objEntity);
            }
            return objEntitys;
        }

        private void Load(EntityObject objEntity, List<AttributeMapping> objMappings, DataRow objRow)
        {
            for (int i = 0; i < objMappings.Count; i++)
            {
                // Columns are read by index, which matches the mapping order because Build
                // selected them in that order. A NULL leaves the property's current value.
                if (objRow[i] != DBNull.Value)
                {
                    // ChangeType converts the provider's value to the property's type, e.g. a
                    // bigint column into an int property when the value fits; values that cannot
                    // convert throw.
                    objMappings[i].Property.SetValue(objEntity, Convert.ChangeType(objRow[i], objMappings[i].Property.PropertyType), null);
                }
            }
            objEntity.Verified = true;
        }

        private void KeyCondition(Condition objCondition, EntityObject objEntity)
        {
            int iKeys = 0;
            foreach (AttributeMapping objMapping in AttributeMapping.Of(objEntity.GetType()))
            {
                // Each mapping is checked against its own table's catalog key, which is read once
                // and then cached.
                if (IsPrimaryKey(objMapping.TableName, objMapping.ColumnName))
                {
                    // Passes the plain column name, which Condition.Equals resolves back through
                    // AttributeMapping.Find.
                    objCondition.Equals(objMapping.ColumnName, objMapping.Property.GetValue(objEntity, null));
                    iKeys++;
                }
            }
            if (iKeys == 0)
            {
                // An entity with no key column is refused. An empty key condition would leave
                // UPDATE and DELETE with nothing after WHERE, and RetrieveEntity with no filter at
                // all.
                throw new InvalidOperationException("No primary key for " + objEntity.GetType().Name);
            }
        }

        private string KeyWhere(EntityObject objEntity, List<object> objValues)
        {
            Condition objCondition = new Condition(AttributeMapping.Of(objEntity.GetType()));
            KeyCondition(objCondition, objEntity);
            // Values go into the caller's list, so their parameter numbers follow any values
            // already in it.
            return objCondition.Build(objValues);
        }
    }
}
