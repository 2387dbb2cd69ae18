/*
 * Drives the user panel page end to end over HTTP, checking both the returned HTML and the stored
 * rows. Get opens the page. Post names the event first, such as RETRIEVE:NEXT or UPDATE, then two
 * status codes, then alternating field names and values; PostAs sends the same under another
 * logon. Code reads back the segment the page shows, ListRows counts the rows in the lookup list,
 * and Value reads one form field. Each test seeds its own segments, and rows added to ZZDEFAULT or
 * ZZCDF are deleted in finally blocks, so other tests see the page as configured.
 */
using System;
using Ixlelin.Framework;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>
    /// The page's jobs, driven as a browser does, against the page that run.sh started.
    /// </summary>
    public class PageTests : TestBase
    {
        [Fact]
        public void Open_ShowsThePageOnTheFirstOrTheLinkedSegment()
        {
            // The segments are seeded out of order, yet the page opens on ZT1, so the first
            // segment is picked by code and not by insert order.
            Seed("ZT2", "ZT1");
            string cHtml = Get("ZZLiveBlock=ZZTEST");
            Assert.Equal("ZT1", Code(cHtml));
            // The page marks the required code with "*", offers Add, selects the any-column lookup
            // by default, carries the version bit, and lists ZT2.
            Assert.Contains("<td>Segment code*</td>", cHtml);
            Assert.Contains("name=\"btn_ADD\"", cHtml);
            Assert.Contains("<option value=\"ZZLOOKUP_ANY_COLUMN\" selected>", cHtml);
            Assert.Contains("name=\"Txt_SEGMTBM_VERSION_BIT\"", cHtml);
            Assert.Contains("<td>ZT2</td>", cHtml);
            // A lnk_ parameter opens the named segment in place of the first one.
            Assert.Equal("ZT2", Code(Get("ZZLiveBlock=ZZTEST&lnk_SEGMTBM_SEGM_CODE=ZT2")));
        }

        [Fact]
        public void AddNew_StoresAStampedSegment_AndRefusesAMissingOrExistingOne()
        {
            // The DEFAULT event renders an empty code box limited to 8 characters.
            Assert.Contains("name=\"Txt_SEGMTBM_SEGM_CODE\" value=\"\" maxlength=\"8\">", Post("DEFAULT", "ADDNEW", "VIEW"));
            string cHtml = Post("ADDNEW", "VIEW", "ADDNEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_SEGMTBM_SEGM_NAME01", "First");
            // Saving stores the name and stamps the adding user, the ZZTEST security code and an
            // add date.
            Assert.Equal("First/ZZTESTER/ZZTEST/true", Scalar("SELECT SEGM_NAME01 || '/' || ZADD_USER || '/' || ZSECURITY_CODE1 || '/' || (ZADD_DATE IS NOT NULL) FROM SEGMTBM WHERE SEGM_CODE = 'ZT1'"));
            Assert.Contains("<span id=\"Txt_SEGMTBM_UZADD_USER\">ZZTESTER</span>", cHtml);
            // Adding a code that already exists is refused with DataExist and the code.
            Assert.Contains("SEGM_CODE DataExist ZT1", Post("ADDNEW", "VIEW", "ADDNEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_SEGMTBM_SEGM_NAME01", "Again"));
            // A missing name is refused, but the entered code stays on the form.
            cHtml = Post("ADDNEW", "VIEW", "ADDNEW", "Txt_SEGMTBM_SEGM_CODE", "ZT2", "Txt_SEGMTBM_SEGM_NAME01", "");
            Assert.Contains("SEGM_NAME01 DataMiss", cHtml);
            Assert.Equal("ZT2", Code(cHtml));
            Assert.Contains("SEGM_CODE DataMiss", Post("ADDNEW", "VIEW", "ADDNEW", "Txt_SEGMTBM_SEGM_NAME01", "Name"));
            // None of the refused attempts stored ZT2.
            Assert.Null(Scalar("SELECT 1 FROM SEGMTBM WHERE SEGM_CODE = 'ZT2'"));
            // The nine-character code "ZT3456789" is longer than the 8-character limit and comes
            // back as a page exception, not as a field error.
            Assert.Contains("UID02141A Exception", Post("ADDNEW", "VIEW", "ADDNEW", "Txt_SEGMTBM_SEGM_CODE", "ZT3456789", "Txt_SEGMTBM_SEGM_NAME01", "Long"));
        }

        [Fact]
        public void Update_SavesTheChange_OrSaysDataNotFd()
        {
            Seed("ZT1");
            // The bare "RETRIEVE:" event loads the posted code into a form that shows the stored
            // name.
            Assert.Contains("name=\"Txt_SEGMTBM_SEGM_NAME01\" value=\"ZZ name ZT1\" maxlength=\"40\">", Post("RETRIEVE:", "UPDATE", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1"));
            Post("UPDATE", "VIEW", "UPDATE", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_SEGMTBM_SEGM_NAME01", "Changed");
            // The update also stamps the changing user.
            Assert.Equal("Changed/ZZTESTER", Scalar("SELECT SEGM_NAME01 || '/' || ZCHG_USER FROM SEGMTBM WHERE SEGM_CODE = 'ZT1'"));
            // An empty name is refused, and the page keeps Save so the next post can correct it.
            string cHtml = Post("UPDATE", "VIEW", "UPDATE", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_SEGMTBM_SEGM_NAME01", "");
            Assert.Contains("SEGM_NAME01 DataMiss", cHtml);
            Assert.Contains("name=\"btn_SAVE\"", cHtml);
            Post("UPDATE", "VIEW", "UPDATE", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_SEGMTBM_SEGM_NAME01", "Put right");
            Assert.Equal("Put right", Scalar("SELECT SEGM_NAME01 FROM SEGMTBM WHERE SEGM_CODE = 'ZT1'"));
            // Updating a code that is not stored reports DataNotFd.
            Assert.Contains("SEGM_CODE DataNotFd", Post("UPDATE", "VIEW", "UPDATE", "Txt_SEGMTBM_SEGM_CODE", "ZT9", "Txt_SEGMTBM_SEGM_NAME01", "X"));
        }

        [Fact]
        public void Delete_RemovesTheSegment_AndShowsTheNextOne()
        {
            Seed("ZT1", "ZT2", "ZT3");
            // After ZT2 is deleted, the page shows the following segment, ZT3.
            Assert.Equal("ZT3", Code(Post("DELETE", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT2", "Txt_SEGMTBM_SEGM_NAME01", "ZZ name ZT2")));
            Assert.Null(Scalar("SELECT 1 FROM SEGMTBM WHERE SEGM_CODE = 'ZT2'"));
        }

        [Fact]
        public void Browse_WalksTheSegments_AndSaysWhereTheyEnd()
        {
            // Before any segment exists, FIRST finds nothing and reports DataBlank.
            Assert.Contains("DataBlank", Post("RETRIEVE:FIRST", "VIEW", "VIEW"));
            Seed("ZT1", "ZT2", "ZT3");
            // From the posted ZT2, FIRST and LAST ignore the posted code, while NEXT and PREV step
            // one from it.
            Assert.Equal("ZT1", Code(Post("RETRIEVE:FIRST", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT2")));
            Assert.Equal("ZT3", Code(Post("RETRIEVE:LAST", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT2")));
            Assert.Equal("ZT3", Code(Post("RETRIEVE:NEXT", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT2")));
            Assert.Equal("ZT1", Code(Post("RETRIEVE:PREV", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT2")));
            // PREV from the first segment reports DataBOF and stays on ZT1. NEXT from ZT3 reports
            // DataEOF.
            string cHtml = Post("RETRIEVE:PREV", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1");
            Assert.Contains("SEGM_CODE DataBOF", cHtml);
            Assert.Equal("ZT1", Code(cHtml));
            Assert.Contains("SEGM_CODE DataEOF", Post("RETRIEVE:NEXT", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT3"));
            // CANCEL sent while the status is UPDATE shows ZT1, not the posted ZT3.
            Assert.Equal("ZT1", Code(Post("RETRIEVE:CANCEL", "VIEW", "UPDATE", "Txt_SEGMTBM_SEGM_CODE", "ZT3")));
        }

        [Fact]
        public void Lookup_ShowsTheFirstMatch_AndNarrowsTheList()
        {
            Seed("ZT1", "ZT2", "ZT3");
            // ZT2 and ZT3 get SEGN_CODE ZZSUB, so the any-column lookup finds both, shows the
            // first (ZT2) and lists 2 rows.
            Sql("UPDATE SEGMTBM SET SEGN_CODE = 'ZZSUB' WHERE SEGM_CODE IN ('ZT2', 'ZT3')");
            string cHtml = Post("RETRIEVE:LOOKUP", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_Quick_Field", "ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Data", "ZZSUB");
            Assert.Equal("ZT2", Code(cHtml));
            Assert.Equal(2, ListRows(cHtml));
            // A lookup on the name column narrows the list to ZT3 alone.
            cHtml = Post("RETRIEVE:LOOKUP", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_Quick_Field", "SEGMTBM.SEGM_NAME01", "Txt_Quick_Data", "ZZ name ZT3");
            Assert.Equal("ZT3", Code(cHtml));
            Assert.Equal(1, ListRows(cHtml));
            // "ZZSUB" is in no name, so the list is empty and the page stays on the posted ZT1.
            cHtml = Post("RETRIEVE:LOOKUP", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_Quick_Field", "SEGMTBM.SEGM_NAME01", "Txt_Quick_Data", "ZZSUB");
            Assert.Equal("ZT1", Code(cHtml));
            Assert.Equal(0, ListRows(cHtml));
        }

        [Fact]
        public void Pickup_ShowsTheClickedSegment_AndPagingShowsTheNextRows()
        {
            // Seventeen two-digit codes, ZT01 to ZT17, sort in numeric order and fill more than
            // one page.
            for (int i = 1; i <= 17; i++)
            {
                Seed("ZT" + i.ToString("00"));
            }
            // This is the key in the same Base64 form the list rows carry.
            string cPK_DATA = ZZGeneral.Base64Encoder("SEGM_CODE=ZT05");
            string cHtml = Post("RETRIEVE:PICKUP", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT01", "ZZEventOpts", cPK_DATA);
            Assert.Equal("ZT05", Code(cHtml));
            // The clicked row is marked current, and its click posts the same event and key.
            Assert.Contains("class=\"current\" onclick=\"zzPost('RETRIEVE:PICKUP','VIEW','" + cPK_DATA + "')", cHtml);
            // Page 2 holds 2 rows, ZT16 and ZT17, so a page holds 15 of the 17 segments.
            cHtml = Post("RETRIEVE:PAGE", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT01", "Txt_Quick_Data", "ZZ name ZT", "Wxf_PAGE", "2");
            Assert.Equal(2, ListRows(cHtml));
            Assert.Contains("<td>ZT16</td>", cHtml);
        }

        [Fact]
        public void ActiveTab_BringsBackTheSameSegmentAndLookup()
        {
            Seed("ZT1", "ZT2");
            string cHtml = Post("RETRIEVE:LOOKUP", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_Quick_Data", "ZZ name ZT2");
            // Only the ZZPANELS value from the first reply is posted back, and it restores both
            // the shown segment and the lookup text.
            cHtml = Post("RETRIEVE:ACTIVETAB", "VIEW", "VIEW", "ZZPANELS", Value(cHtml, "ZZPANELS"));
            Assert.Equal("ZT2", Code(cHtml));
            Assert.Equal("ZZ name ZT2", Value(cHtml, "Txt_Quick_Data"));
        }

        [Fact]
        public void Add_FillsTheStoredDefaults()
        {
            // A stored default for SEGN_NAME01 fills that field on the add form.
            Sql("INSERT INTO ZZDEFAULT VALUES ('UID02141A', 'SEGN_NAME01', 'ZZ default')");
            try
            {
                Assert.Equal("ZZ default", Value(Post("DEFAULT", "ADDNEW", "VIEW"), "Txt_SEGMTBM_SEGN_NAME01"));
            }
            finally
            {
                Sql("DELETE FROM ZZDEFAULT WHERE UID_CODE = 'UID02141A' AND COLUMN_NAME = 'SEGN_NAME01'");
            }
        }

        [Fact]
        public void UserEvent_PassesThroughUserDefine()
        {
            // A user event such as PRINT:ZZ keeps the posted values, and the page comes back with
            // status VIEW even though UPDATE was posted.
            string cHtml = Post("PRINT:ZZ", "VIEW", "UPDATE", "Txt_SEGMTBM_SEGM_CODE", "ZT7", "Txt_SEGMTBM_SEGM_NAME01", "Kept");
            Assert.Equal("Kept", Value(cHtml, "Txt_SEGMTBM_SEGM_NAME01"));
            Assert.Equal("VIEW", Value(cHtml, "ZZVIEW_STATUS_CODE"));
        }

        [Fact]
        public void Rights_RefuseWhatTheLogonMayNotDo()
        {
            // A logon without access is refused with NotAccessRight and does not see the audit
            // fields, which ZZTEST does see.
            string cHtml = Get("ZZLiveBlock=ZZNOBODY");
            Assert.Contains("UID02141A NotAccessRight", cHtml);
            Assert.DoesNotContain("Txt_SEGMTBM_UZADD_USER", cHtml);
            Assert.Contains("Txt_SEGMTBM_UZADD_USER", Get("ZZLiveBlock=ZZTEST"));
            Seed("ZT1");
            string[] cFields = { "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_SEGMTBM_SEGM_NAME01", "X" };
            // ZZLIMITED can open the page but cannot add, update or delete, and the stored name
            // stays unchanged.
            Assert.Contains("NotAddnewRight", PostAs("ZZLIMITED", "ADDNEW", "VIEW", "ADDNEW", cFields));
            Assert.Contains("NotUpdateRight", PostAs("ZZLIMITED", "UPDATE", "VIEW", "UPDATE", cFields));
            Assert.Contains("NotDeleteRight", PostAs("ZZLIMITED", "DELETE", "VIEW", "VIEW", cFields));
            Assert.Equal("ZZ name ZT1", Scalar("SELECT SEGM_NAME01 FROM SEGMTBM WHERE SEGM_CODE = 'ZT1'"));
        }

        [Fact]
        public void DataPermission_KeepsTheLogonToTheRowsOfItsSecurityCodes()
        {
            Seed("ZT2");
            // ZT1 sorts first but belongs to another security code, so FIRST shows ZT2.
            Sql("INSERT INTO SEGMTBM (SEGM_CODE, SEGM_NAME01, ZSECURITY_CODE1) VALUES ('ZT1', 'Other', 'ZZOTHER')");
            Assert.Equal("ZT2", Code(Post("RETRIEVE:FIRST", "VIEW", "VIEW")));
            // Update and delete of the other code's row report DataNotFd as if the row were
            // absent, and its name stays "Other".
            Assert.Contains("SEGM_CODE DataNotFd", Post("UPDATE", "VIEW", "UPDATE", "Txt_SEGMTBM_SEGM_CODE", "ZT1", "Txt_SEGMTBM_SEGM_NAME01", "Mine"));
            Assert.Contains("SEGM_CODE DataNotFd", Post("DELETE", "VIEW", "VIEW", "Txt_SEGMTBM_SEGM_CODE", "ZT1"));
            Assert.Equal("Other", Scalar("SELECT SEGM_NAME01 FROM SEGMTBM WHERE SEGM_CODE = 'ZT1'"));
        }

        [Fact]
        public void CustomField_AppearsAsTheControlOfItsType()
        {
            // A custom field of type D renders as a date input named Txt_CDF_ plus its code,
            // labelled with its name.
            Sql("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_NAME01, CDF_TP_CODE, ORDINAL) VALUES ('UID02141A', 'ZZDAY', 'ZZ day', 'D', 104000)");
            try
            {
                Assert.Contains("<td>ZZ day</td><td><input type=\"date\" name=\"Txt_CDF_ZZDAY\"", Get("ZZLiveBlock=ZZTEST"));
            }
            finally
            {
                Sql("DELETE FROM ZZCDF WHERE UID_CODE = 'UID02141A' AND CDF_CODE = 'ZZDAY'");
            }
        }
    }
}
