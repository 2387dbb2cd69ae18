/*
 * Gives a row of values read by name, without regard to case. A missing, null or DBNull value
 * reads as "", and other values are turned to text in the invariant culture. ToString writes the
 * row as Base64 "name=value" pairs joined by '|', and Parse reads that text back through Spliter.
 * Rows turns each row of a parameterized query into one VContexts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    /// <summary>
    /// A row of named values; names are compared without regard to case, and a missing value
    /// reads "".
    /// </summary>
    public class VContexts
    {
        private Dictionary<string, object> _Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public VContexts()
        {
        }

        /// <summary>
        /// Copies every column of the row; DBNull values are kept but read as "".
        /// </summary>
        public VContexts(DataRow objRow)
        {
            foreach (DataColumn objColumn in objRow.Table.Columns)
            {
                _Values[objColumn.ColumnName] = objRow[objColumn];
            }
        }

        /// <summary>
        /// The setter stores the string as it is; setValue takes any object.
        /// </summary>
        public string this[string cName]
        {
            get { return getValue(cName); }
            set { setValue(cName, value); }
        }

        public int Count
        {
            get { return _Values.Count; }
        }

        public IEnumerable<string> Names
        {
            get { return _Values.Keys; }
        }

        public void setValue(string cName, object objValue)
        {
            _Values[cName] = objValue;
        }

        public string getValue(string cName)
        {
            object objValue;
            if (_Values.TryGetValue(cName, out objValue) && objValue != null && objValue != DBNull.Value)
            {
                // The invariant culture keeps the text the same on any server; e.g. 1.5 reads
                // "1.5".
                return Convert.ToString(objValue, CultureInfo.InvariantCulture);
            }
            return "";
        }

        public int getInteger(string cName)
        {
            int iValue;
            // A failed parse leaves 0, so "" or "abc" read 0.
            int.TryParse(getValue(cName), out iValue);
            return iValue;
        }

        public bool getBoolean(string cName)
        {
            return new XConvert().ToBoolean(getValue(cName));
        }

        /// <summary>
        /// The values as Base64 name=value pairs joined by '|', as Parse reads them back.
        /// </summary>
        public override string ToString()
        {
            // One Base64 pair per name; e.g. A=1 gives "QT0x", and an empty row gives "".
            List<string> objPairs = new List<string>();
            foreach (string cName in _Values.Keys)
            {
                objPairs.Add(ZZGeneral.Base64Encoder(cName + "=" + getValue(cName)));
            }
            return string.Join("|", objPairs);
        }

        public static VContexts Parse(string cText)
        {
            Spliter objSpliter = new Spliter(cText);
            objSpliter.Separator = '|';
            objSpliter.Separatorb = '=';
            objSpliter.DecodeBase64 = true;
            objSpliter.Split();
            return objSpliter.Values;
        }

        /// <summary>
        /// Runs parameterized SQL (values named @p0, @p1...) and returns its rows.
        /// </summary>
        public static List<VContexts> Rows(StreamContext Trans, string cSQL, params object[] objValues)
        {
            List<VContexts> objRows = new List<VContexts>();
            foreach (DataRow objRow in Trans.Fill(cSQL, objValues).Rows)
            {
                objRows.Add(new VContexts(objRow));
            }
            return objRows;
        }
    }

    /// <summary>
    /// Splits text on Separator, Base64-decodes each part when DecodeBase64, then reads each part
    /// as key Separatorb value.
    /// </summary>
    public class Spliter
    {
        private string _Text;
        private VContexts _Values = new VContexts();

        public Spliter(string cText)
        {
            // Null text is read as no values.
            _Text = cText ?? "";
        }

        public char Separator { get; set; }

        public char Separatorb { get; set; }

        public bool DecodeBase64 { get; set; }

        public VContexts Values
        {
            get { return _Values; }
        }

        public string this[string cKey]
        {
            get { return _Values[cKey]; }
        }

        public void Split()
        {
            foreach (string cPart in _Text.Split(Separator))
            {
                // Empty parts are skipped, so an empty text or a trailing separator adds nothing.
                if (cPart == "")
                {
                    continue;
                }
                // Text that is not valid Base64 makes Convert.FromBase64String throw a
                // FormatException.
                string cPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPart)) : cPart;
                // Splits at the first Separatorb, so a value may contain it; a part without one,
                // or with an empty name, is dropped, and a repeated name keeps its last value.
                int i = cPair.IndexOf(Separatorb);
                if (i > 0)
                {
                    _Values[cPair.Substring(0, i)] = cPair.Substring(i + 1);
                }
            }
        }
    }
}
