/*
 * Maps the SEGMTBM table to nineteen properties, each backed by a field and tagged with the same
 * table name, for StreamContext to read, insert, update and delete. The order in which
 * AttributeMapping.Of returns these properties fixes the SELECT and INSERT column lists and the @p
 * numbers in SaveChanges. String fields start as "", so an unset string is written as an empty
 * string rather than NULL. A NULL read from the table leaves that "" in place.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// A row of SEGMTBM, the segment master; SEGM_CODE is its key.
    /// </summary>
    public class SEGMTBMEntity : EntityObject
    {
        /// <summary>
        /// Which columns form the key is read from the database catalog, not from this attribute.
        /// Updates and deletes match the row by this value only when the catalog lists SEGM_CODE as
        /// the key.
        /// </summary>
        private string _SEGM_CODE = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "SEGM_CODE")]
        public string SEGM_CODE
        {
            get { return _SEGM_CODE; }
            set { _SEGM_CODE = value; }
        }

        /// <summary>
        /// Conditions and OrderBy find a column by ColumnName, plain or prefixed with the table,
        /// not by the property name.
        /// </summary>
        private string _SEGM_NAME01 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "SEGM_NAME01")]
        public string SEGM_NAME01
        {
            get { return _SEGM_NAME01; }
            set { _SEGM_NAME01 = value; }
        }

        private string _SEGN_CODE = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "SEGN_CODE")]
        public string SEGN_CODE
        {
            get { return _SEGN_CODE; }
            set { _SEGN_CODE = value; }
        }

        private string _SEGN_NAME01 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "SEGN_NAME01")]
        public string SEGN_NAME01
        {
            get { return _SEGN_NAME01; }
            set { _SEGN_NAME01 = value; }
        }

        private string _SEGN_NAME02 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "SEGN_NAME02")]
        public string SEGN_NAME02
        {
            get { return _SEGN_NAME02; }
            set { _SEGN_NAME02 = value; }
        }

        private string _SEGN_NAME03 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "SEGN_NAME03")]
        public string SEGN_NAME03
        {
            get { return _SEGN_NAME03; }
            set { _SEGN_NAME03 = value; }
        }

        private string _SEGN_NAME04 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "SEGN_NAME04")]
        public string SEGN_NAME04
        {
            get { return _SEGN_NAME04; }
            set { _SEGN_NAME04 = value; }
        }

        /// <summary>
        /// A bool column: when unset it is false and is written as false, not as NULL.
        /// </summary>
        private bool _VERSION_BIT;
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "VERSION_BIT")]
        public bool VERSION_BIT
        {
            get { return _VERSION_BIT; }
            set { _VERSION_BIT = value; }
        }

        /// <summary>
        /// If left at DateTime.MinValue, SaveChanges writes NULL instead, and a NULL read back
        /// leaves MinValue, so an unset date round-trips as NULL.
        /// </summary>
        private DateTime _ZADD_DATE;
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }

        private string _ZADD_USER = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }

        /// <summary>
        /// Same rule as ZADD_DATE: MinValue is written as NULL.
        /// </summary>
        private DateTime _ZCHG_DATE;
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }

        private string _ZCHG_USER = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }

        /// <summary>
        /// Find compares names ignoring case, so a condition on "zsecurity_code1" or
        /// "SEGMTBM.ZSECURITY_CODE1" reaches this column.
        /// </summary>
        private string _ZSECURITY_CODE1 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }

        private string _ZSECURITY_CODE2 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }

        private string _ZSECURITY_CODE3 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }

        private string _ZSECURITY_CODE4 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }

        private string _ZSECURITY_CODE5 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }

        private string _ZSECURITY_CODE6 = "";
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }

        /// <summary>
        /// An int column. Load converts the value it reads with Convert.ChangeType, so a numeric
        /// column of another width still fills it when the value fits.
        /// </summary>
        private int _ZSECURITY_RIGHT;
        [AttributeMapping(TableName = "SEGMTBM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }
    }
}
