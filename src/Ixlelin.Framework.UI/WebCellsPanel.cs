/*
 * Turns a stored statement into a paged, clickable list. Process builds the statement from
 * USQL_CODE, applies the where clauses added before it, reads every row into _Wxf with a PK_DATA
 * key made from the primary-key columns, then works out the page count and the current page.
 * Render then writes only the current page's rows, a hidden NAME_PAGE field and the previous/next
 * buttons. The page number goes round a full request: the buttons set NAME_PAGE, OnInit copies it
 * into VIEW_STATUS["PAGE"], and Process clamps it and stores it back. So calls go OnInit,
 * AddXWhereClause, Process, then Render.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// The list of a page: the rows of its stored statement, PageSize a page. The page number is
    /// kept in VIEW_STATUS and posted back by the page buttons; a click on a row posts
    /// RETRIEVE:PICKUP with the row's PK_DATA; the row whose key is Pointer_Value is marked.
    /// </summary>
    public class WebCellsPanel
    {
        /// <summary>
        /// Each entry is kind, columns, value; Process applies them to the query in the order
        /// added, so clauses added after Process are never used.
        /// </summary>
        private List<string[]> _Clauses = new List<string[]>();
        /// <summary>
        /// Holds the declared columns and every row read, not just one page; Render slices the page
        /// out of it.
        /// </summary>
        private Wxf _Wxf = new Wxf();
        private int _Page = 1;
        private int _Pages = 1;

        public WebCellsPanel()
        {
            // Name prefixes the posted page field (Name + "_PAGE") and is the table's id, so two
            // lists on one page need different names.
            Name = "Wxf";
            PageSize = 15;
            VIEW_STATUS = new VContexts();
            VIEW_STATUS_CODE = "";
            Pointer_Value = "";
        }

        public string ZZMUKI_EDITION { get; set; }

        public string Name { get; set; }

        public string UID_CODE { get; set; }

        public string USQL_CODE { get; set; }

        public string STATUS_CODE { get; set; }

        public bool IsRender { get; set; }

        public string DbName { get; set; }

        public int PageSize { get; set; }

        public bool WxfLook_Up { get; set; }

        public VContexts VIEW_STATUS { get; set; }

        public StreamContext Trans { get; set; }

        public string VIEW_STATUS_CODE { get; set; }

        public string VIEW_STAGEU_CODE { get; set; }

        public string ZZEventArgs { get; set; }

        public string Pointer_Value { get; set; }

        public void OnInit(HttpContext objHttpContext)
        {
            // Empty when the field was not posted, as on a first request, and then the kept
            // VIEW_STATUS value stands.
            string cPage = ZZGeneral.XRequest(Name + "_PAGE");
            if (cPage != "")
            {
                VIEW_STATUS["PAGE"] = cPage;
            }
        }

        public void AddXWhereClause(string cKind, string cColumns, string cValue)
        {
            _Clauses.Add(new string[] { cKind, cColumns, cValue });
        }

        /// <summary>
        /// Reads the rows; a new lookup starts again on the first page.
        /// </summary>
        public void Process()
        {
            ZZSQLStatement objSQL = new ZZSQLStatement();
            objSQL.Trans = Trans;
            objSQL.UID_CODE = UID_CODE;
            objSQL.Process(USQL_CODE);
            ZZQLite objQLite = objSQL.oZZQLite;
            foreach (string[] cClause in _Clauses)
            {
                objQLite.AddXWhereClause(cClause[0], cClause[1], cClause[2]);
            }
            objQLite.Make();

            QueryRows objRows = new QueryRows(Trans);
            objRows.CommandText = objQLite.SQLStatement;
            objRows.Open();
            ZZCOLUMN objColumn = new ZZCOLUMN();
            objColumn.Trans = Trans;
            // All columns are declared between XDeclareStart and XDeclareFinal before the first
            // AddNew.
            _Wxf.XDeclareStart();
            foreach (AttributeMapping objMapping in objQLite.AttributeMappings)
            {
                _Wxf.XDeclare(objMapping);
            }
            _Wxf.XDeclareFinal();
            while (!objRows.EOF)
            {
                List<string> objKeys = new List<string>();
                _Wxf.AddNew();
                for (int i = 0; i < objQLite.AttributeMappings.Count; i++)
                {
                    AttributeMapping objMapping = objQLite.AttributeMappings[i];
                    // The value is taken by position, so mapping i is paired with the statement's
                    // i-th column.
                    _Wxf[objMapping.Name] = objRows[i];
                    // Sets PK_COLUMN_BIT for this table and column; it is asked again for every
                    // column of every row.
                    objColumn.getDefault(objMapping.TableName, objMapping.ColumnName);
                    if (objColumn.PK_COLUMN_BIT)
                    {
                        // Each key part is Base64 of "COLUMN=value", the format VContexts.Parse
                        // reads; e.g. ID=7 gives "SUQ9Nw==", so a '|' or '=' inside a value cannot
                        // split the key.
                        objKeys.Add(ZZGeneral.Base64Encoder(objMapping.ColumnName + "=" + objRows[i]));
                    }
                }
                // A row with no key columns gets an empty PK_DATA.
                _Wxf.PK_DATA = string.Join("|", objKeys);
                _Wxf.Update();
                objRows.MoveNext();
            }
            objRows.Close();

            // Rounds up and never goes below one page: 31 rows at 15 a page give (31 + 14) / 15 =
            // 3, and 0 rows give 1. PageSize must be above zero, or the division throws.
            _Pages = Math.Max(1, (_Wxf.Rows.Count + PageSize - 1) / PageSize);
            // A new lookup goes back to page 1; otherwise the kept page is clamped to 1.._Pages,
            // so a kept 5 with 3 pages gives 3, and a missing or non-numeric value (read as 0)
            // gives 1.
            _Page = ZZEventArgs == "RETRIEVE:LOOKUP" ? 1 : Math.Min(Math.Max(VIEW_STATUS.getInteger("PAGE"), 1), _Pages);
            // Stores the clamped page so that the next request starts from it.
            VIEW_STATUS["PAGE"] = _Page.ToString();
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            // When IsRender is false nothing is written, not even the hidden page field.
            if (!IsRender)
            {
                return;
            }
            ZZCaptions objCaptions = new ZZCaptions();
            objCaptions.DbName = DbName;
            objCaptions.LoadCaption();
            objTextWriter.Write("<table class=\"list\" id=\"" + AComponent.Encode(Name) + "\"><tr>");
            foreach (AttributeMapping objMapping in _Wxf.Columns)
            {
                // Captions are looked up as "lbl_" plus the column name and fall back to that
                // label when ZZCAPTION has none.
                objTextWriter.Write("<th>" + AComponent.Encode(objCaptions.Caption(UID_CODE, "lbl_" + objMapping.ColumnName)) + "</th>");
            }
            objTextWriter.Write("</tr>");
            // Page 3 at 15 a page with 31 rows runs i from 30 to 30, one row.
            for (int i = (_Page - 1) * PageSize; i < Math.Min(_Page * PageSize, _Wxf.Rows.Count); i++)
            {
                VContexts objRow = _Wxf.Rows[i];
                string cPK_DATA = objRow.getValue("PK_DATA");
                // The row whose PK_DATA equals Pointer_Value gets class current; a click posts
                // RETRIEVE:PICKUP, status VIEW and the row's PK_DATA as options.
                objTextWriter.Write("<tr" + (cPK_DATA == Pointer_Value ? " class=\"current\"" : "") + " onclick=\"zzPost('RETRIEVE:PICKUP','VIEW','" + AComponent.Encode(cPK_DATA) + "')\">");
                foreach (AttributeMapping objMapping in _Wxf.Columns)
                {
                    objTextWriter.Write("<td>" + AComponent.Encode(objRow.getValue(objMapping.Name)) + "</td>");
                }
                objTextWriter.Write("</tr>");
            }
            objTextWriter.Write("</table>");
            // Written under the name the page buttons set through this.form, and read back by
            // OnInit.
            AComponent.WriteHidden(objTextWriter, Name + "_PAGE", _Page.ToString());
            WritePageButton(objTextWriter, "PREV", _Page - 1, "&lt;");
            objTextWriter.Write(" " + _Page + " / " + _Pages + " ");
            WritePageButton(objTextWriter, "NEXT", _Page + 1, "&gt;");
        }

        private void WritePageButton(HtmlTextWriter objTextWriter, string cCode, int iPage, string cText)
        {
            // No button is written for a page outside 1.._Pages, so page 1 has no PREV and the
            // last page has no NEXT.
            if (iPage >= 1 && iPage <= _Pages)
            {
                // The button sets the hidden page field before posting RETRIEVE:PAGE with this
                // list's VIEW_STATUS_CODE.
                objTextWriter.Write("<button type=\"button\" name=\"" + AComponent.Encode(Name) + "_" + cCode + "\" onclick=\"this.form." + AComponent.Encode(Name) + "_PAGE.value='" + iPage
                    + "';zzPost('RETRIEVE:PAGE','" + AComponent.Encode(VIEW_STATUS_CODE) + "','')\">" + cText + "</button>");
            }
        }
    }
}
