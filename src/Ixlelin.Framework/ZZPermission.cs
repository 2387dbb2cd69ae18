/*
 * Reads rights, defaults, settings and key facts from the ZZ tables through parameterized
 * VContexts.Rows queries. ZZDocsPermission answers true when a matching right row exists.
 * ZZDataPermission loads the logon's first ZZDATA_AUTH row for a table, then turns each of its
 * filled SECURITY_CODE1..6 into a condition. ZZDefault and ZZSetting fall back to the value the
 * caller gives when no row is found. DataAccessRight must run before any of the condition methods,
 * or they add nothing.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    /// <summary>
    /// A logon's rights on a page (ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE), kept in ZZDOCS_AUTH.
    /// </summary>
    public class ZZDocsPermission
    {
        public string ZZLiveBlock { get; set; }

        public StreamContext Trans { get; set; }

        public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRIGHT_CODE)
        {
            // True when at least one row matches all three values.
            return VContexts.Rows(Trans, "SELECT RIGHT_CODE FROM ZZDOCS_AUTH WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", cUID_CODE, cLOGON_ID, cRIGHT_CODE).Count > 0;
        }
    }

    /// <summary>
    /// A logon's security codes on a table, kept in ZZDATA_AUTH: the logon reaches only the rows
    /// stamped with its codes.
    /// </summary>
    public class ZZDataPermission
    {
        private VContexts _ACCESS_AUTH = new VContexts();

        public string ZZLiveBlock { get; set; }

        public StreamContext Trans { get; set; }

        public string TABLE_NAME { get; set; }

        public string ZZLOGON_ID { get; set; }

        public VContexts ACCESS_AUTH
        {
            get { return _ACCESS_AUTH; }
        }

        public void DataAccessRight()
        {
            // The table name is compared without regard to case, and only the first row found is
            // used.
            List<VContexts> objRows = VContexts.Rows(Trans, "SELECT * FROM ZZDATA_AUTH WHERE LOGON_ID = @p0 AND upper(TABLE_NAME) = upper(@p1)", ZZLOGON_ID, TABLE_NAME);
            // With no row, every SECURITY_CODE reads "", so the condition methods add nothing.
            _ACCESS_AUTH = objRows.Count > 0 ? objRows[0] : new VContexts();
        }

        public void AccessCondition(Condition objCondition)
        {
            // Each filled SECURITY_CODEn is handed to the condition as ZSECURITY_CODEn; e.g. only
            // SECURITY_CODE2 = "A" gives one call, with ZSECURITY_CODE2 and "A".
            for (int i = 1; i <= 6; i++)
            {
                string cCode = _ACCESS_AUTH.getValue("SECURITY_CODE" + i);
                if (cCode != "")
                {
                    objCondition.Equals("ZSECURITY_CODE" + i, cCode);
                }
            }
        }

        /// <summary>
        /// Uses the same codes as AccessCondition.
        /// </summary>
        public void UpdateCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }

        public void DeleteCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }
    }

    /// <summary>
    /// The defaults of a page's columns, kept in ZZDEFAULT.
    /// </summary>
    public class ZZDefault
    {
        public string UID_CODE { get; set; }

        public string ZZLiveBlock { get; set; }

        public StreamContext Trans { get; set; }

        public string ZZLOGON_ID { get; set; }

        public string getDefault(string cColumn, string cValue)
        {
            // The column name is compared without regard to case, and only the first row is used.
            List<VContexts> objRows = VContexts.Rows(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND upper(COLUMN_NAME) = upper(@p1)", UID_CODE, cColumn);
            return objRows.Count > 0 ? objRows[0].getValue("DEFAULT_VALUE") : cValue;
        }

        public bool getDefault(string cColumn, bool bValue)
        {
            XConvert objConvert = new XConvert();
            // The bool default goes through its text: with no row, true gives "True", which
            // ToBoolean reads as true; a stored "Y" reads true and "N" reads false.
            return objConvert.ToBoolean(getDefault(cColumn, objConvert.ToString(bValue)));
        }
    }

    /// <summary>
    /// The settings kept in ZZSETTING.
    /// </summary>
    public class ZZSetting
    {
        public string ZZLOGON_ID { get; set; }

        public StreamContext Trans { get; set; }

        public bool getBoolean(string cSetting_Name, string cDefault)
        {
            List<VContexts> objRows = VContexts.Rows(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_NAME = @p0", cSetting_Name);
            // The text default is read through ToBoolean too, so "YES" or "1" gives true.
            return new XConvert().ToBoolean(objRows.Count > 0 ? objRows[0].getValue("SETTING_VALUE") : cDefault);
        }
    }

    /// <summary>
    /// Facts of a table's column: PK_COLUMN_BIT tells whether it is part of the primary key.
    /// </summary>
    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }

        public bool PK_COLUMN_BIT { get; set; }

        public void getDefault(string cTable_Name, string cColumn_Name)
        {
            // Each call overwrites the last answer, so the caller must read it before the next
            // call.
            PK_COLUMN_BIT = Trans.IsPrimaryKey(cTable_Name, cColumn_Name);
        }
    }
}
