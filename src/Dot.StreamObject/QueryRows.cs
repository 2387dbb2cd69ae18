using System;
using System.Collections.Generic;
using System.Data;

namespace Dot.StreamObject
{
    /// <summary>
    /// A statement's text with the values of its parameters @p0, @p1...
    /// </summary>
    public class StreamCommand
    {
        public string Text { get; set; }

        public List<object> Values { get; set; }
    }

    /// <summary>
    /// Reads the rows of a statement one after another.
    /// </summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private DataTable _Table;
        private int _Row;

        public QueryRows(StreamContext objTrans)
        {
            _Trans = objTrans;
        }

        public StreamCommand CommandText { get; set; }

        /// <summary>
        /// Rows read at most; 0 reads all.
        /// </summary>
        public int Top { get; set; }

        public void Open()
        {
            _Table = _Trans.Fill(CommandText.Text, CommandText.Values);
            _Row = 0;
        }

        public bool EOF
        {
            get { return _Row >= _Table.Rows.Count || (Top > 0 && _Row >= Top); }
        }

        public object this[int iColumn]
        {
            get { return _Table.Rows[_Row][iColumn]; }
        }

        public void MoveNext()
        {
            _Row++;
        }

        public void Close()
        {
            _Table = null;
        }
    }
}
