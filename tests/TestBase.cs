/*
 * Sets up database rows for integration tests that drive a web page over HTTP, and gives helpers
 * to post forms and read the returned HTML. The constructor clears and then inserts a live block,
 * document rights and data authorization for two logons. Dispose clears the same rows again, so
 * each test starts and ends without them. Seed adds segment rows, Get, Post and PostAs send
 * requests to the configured PageUrl, and Value, Code and ListRows read results back out of the
 * HTML. Tests run one at a time because they share these rows.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>
    /// Each test runs as the logon ZZTESTER (live block ZZTEST), whose security code ZZTEST keeps
    /// it to the segments stamped ZZTEST; the logon ZZLIMITED (live block ZZLIMITED) has only
    /// the ACCESS right. All of it is removed after each test.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        protected StreamContext Db = new StreamContext(ZZGeneral.DbName());

        protected TestBase()
        {
            // Clearing first removes rows left by an earlier run that never reached Dispose,
            // before the inserts below.
            Clean();
            Sql("INSERT INTO ZZLIVE_BLOCK VALUES ('ZZTEST', 'ZZTESTER', 'en'), ('ZZLIMITED', 'ZZLIMITED', 'en')");
            // ZZTESTER gets all five rights on document UID02141A, while ZZLIMITED gets only
            // ACCESS.
            foreach (string cRight in new string[] { "ACCESS", "ADDNEW", "UPDATE", "DELETE", "SECURITY_CODE" })
            {
                Sql("INSERT INTO ZZDOCS_AUTH VALUES ('UID02141A', 'ZZTESTER', @p0)", cRight);
            }
            Sql("INSERT INTO ZZDOCS_AUTH VALUES ('UID02141A', 'ZZLIMITED', 'ACCESS')");
            // Both logons are limited on SEGMTBM to security code ZZTEST.
            Sql("INSERT INTO ZZDATA_AUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('ZZTESTER', 'SEGMTBM', 'ZZTEST'), ('ZZLIMITED', 'SEGMTBM', 'ZZTEST')");
        }

        public virtual void Dispose()
        {
            Clean();
        }

        private void Clean()
        {
            // Only segments stamped ZZTEST or ZZOTHER are deleted. Other segment rows are left as
            // they are.
            Sql("DELETE FROM SEGMTBM WHERE ZSECURITY_CODE1 IN ('ZZTEST', 'ZZOTHER')");
            Sql("DELETE FROM ZZLIVE_BLOCK WHERE LIVE_BLOCK IN ('ZZTEST', 'ZZLIMITED')");
            Sql("DELETE FROM ZZDOCS_AUTH WHERE LOGON_ID IN ('ZZTESTER', 'ZZLIMITED')");
            Sql("DELETE FROM ZZDATA_AUTH WHERE LOGON_ID IN ('ZZTESTER', 'ZZLIMITED')");
        }

        protected int Sql(string cSQL, params object[] objValues)
        {
            return Db.Execute(cSQL, objValues);
        }

        protected object Scalar(string cSQL, params object[] objValues)
        {
            var objTable = Db.Fill(cSQL, objValues);
            // Gives the first column of the first row, or null when the query returns no rows.
            return objTable.Rows.Count > 0 ? objTable.Rows[0][0] : null;
        }

        /// <summary>
        /// Segments of the test logon, named "ZZ name " and their code.
        /// </summary>
        protected void Seed(params string[] cCodes)
        {
            foreach (string cCode in cCodes)
            {
                // For example, Seed("A1") inserts SEGM_CODE A1 with the name "ZZ name A1", stamped
                // ZZTEST.
                Sql("INSERT INTO SEGMTBM (SEGM_CODE, SEGM_NAME01, ZSECURITY_CODE1) VALUES (@p0, @p1, 'ZZTEST')", cCode, "ZZ name " + cCode);
            }
        }

        protected static string Url
        {
            get { return ConfigurationManager.AppSettings["PageUrl"]; }
        }

        protected static string Get(string cQuery)
        {
            using (WebClient objClient = new WebClient())
            {
                objClient.Encoding = Encoding.UTF8;
                // The query is appended after "?" exactly as given, with no encoding.
                return objClient.DownloadString(Url + "?" + cQuery);
            }
        }

        /// <summary>
        /// Posts what a button posts, with the form fields given as name, value pairs.
        /// </summary>
        protected static string PostAs(string cBlock, string cEvent, string cStatus, string cViewStatus, params string[] cFields)
        {
            NameValueCollection objForm = new NameValueCollection();
            // These fixed fields are set first, so a pair in cFields with the same name overrides
            // them.
            objForm["ZZLiveBlock"] = cBlock;
            objForm["IsPostBack"] = "YES";
            objForm["ZZEventArgs"] = cEvent;
            objForm["ZZEventStatus"] = cStatus;
            objForm["ZZVIEW_STATUS_CODE"] = cViewStatus;
            // Fields are read in pairs. For example, ("Txt_A", "1", "Txt_B", "2") sets Txt_A to 1
            // and Txt_B to 2.
            for (int i = 0; i < cFields.Length; i += 2)
            {
                objForm[cFields[i]] = cFields[i + 1];
            }
            using (WebClient objClient = new WebClient())
            {
                return Encoding.UTF8.GetString(objClient.UploadValues(Url, objForm));
            }
        }

        protected static string Post(string cEvent, string cStatus, string cViewStatus, params string[] cFields)
        {
            // Live block ZZTEST makes the request run as the ZZTESTER logon.
            return PostAs("ZZTEST", cEvent, cStatus, cViewStatus, cFields);
        }

        /// <summary>
        /// The value of the page's input of that name, or null.
        /// </summary>
        protected static string Value(string cHtml, string cName)
        {
            // Only the first match counts. It needs the name attribute directly followed by the
            // value attribute, with one space between them.
            Match objMatch = Regex.Match(cHtml, "name=\"" + cName + "\" value=\"([^\"]*)\"");
            return objMatch.Success ? WebUtility.HtmlDecode(objMatch.Groups[1].Value) : null;
        }

        protected static string Code(string cHtml)
        {
            return Value(cHtml, "Txt_SEGMTBM_SEGM_CODE");
        }

        protected static int ListRows(string cHtml)
        {
            // Each occurrence of RETRIEVE:PICKUP in the HTML is counted as one row of the list.
            return Regex.Matches(cHtml, "RETRIEVE:PICKUP").Count;
        }
    }
}
