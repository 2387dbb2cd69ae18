/*
 * Checks the segment model and the framework pieces under it by calling them directly in the test
 * process, with no page in between. Each fact seeds its own segments. Tests that need a model
 * build a new one through Model, and every such model shares the one writeable stream context the
 * test object holds until Dispose closes it. Tests that insert a setting row delete it again in a
 * finally block, so other tests keep the default ordering.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>
    /// The model and the rules that the jobs rest on, in this process.
    /// </summary>
    public class ModelTests : TestBase
    {
        /// <summary>
        /// xUnit builds a new instance of the test class for each fact, so each test gets its own
        /// context, and Dispose closes it.
        /// </summary>
        private StreamContext _Trans = new StreamContext(ZZGeneral.DbName());

        /// <summary>
        /// The context and the ZZTESTER logon are set before Initialize runs, so Initialize already
        /// has them in place.
        /// </summary>
        private UID02141AM Model()
        {
            _Trans.Writeable = true;
            UID02141AM objModel = new UID02141AM();
            objModel.Trans = _Trans;
            objModel.ZZLOGON_ID = "ZZTESTER";
            objModel.Initialize();
            return objModel;
        }

        public override void Dispose()
        {
            // The shared context is closed before the base cleanup runs.
            _Trans.Close();
            base.Dispose();
        }

        [Fact]
        public void Search_GivesTheRowsOfTheStatementThatMatch_WithTheirKeys()
        {
            // All three seeded names start with "ZZ name ZT", so the T1/V1 filter matches all
            // three until Top caps the count at 2.
            Seed("ZT1", "ZT2", "ZT3");
            XEventArgs objArgs = new XEventArgs();
            objArgs.Top = 10;
            objArgs.Data["T1"] = "SEGMTBM.SEGM_NAME01";
            objArgs.Data["V1"] = "ZZ name ZT";
            Assert.Equal(3, Model().Search(objArgs, new UID02141AE()).Wxf.Rows.Count);
            objArgs.Top = 2;
            Assert.Equal(2, Model().Search(objArgs, new UID02141AE()).Wxf.Rows.Count);
            // Adding the T2/V2 pair narrows the rows to ZT2, so "T2" matches part of the code.
            objArgs.Data["T2"] = "SEGM_CODE";
            objArgs.Data["V2"] = "T2";
            List<VContexts> objRows = Model().Search(objArgs, new UID02141AE()).Wxf.Rows;
            Assert.Single(objRows);
            Assert.Equal("ZZ name ZT2", objRows[0].getValue("SEGM_NAME01"));
            // PK_DATA holds the row's key as the Base64 of "SEGM_CODE=ZT2", the form Spliter
            // decodes below.
            Assert.Equal(ZZGeneral.Base64Encoder("SEGM_CODE=ZT2"), objRows[0].getValue("PK_DATA"));
        }

        [Fact]
        public void Verify_TrimsTheCode_AndRequiresCodeAndName()
        {
            // Verify runs on a bare model with no context and no Initialize. A code of only spaces
            // trims to empty and counts as missing, so the code and the absent name are both
            // reported, in that order.
            UID02141AE objEntity = new UID02141AM().Verify(new UID02141AE { SEGM_CODE = "  " });
            Assert.Equal("", objEntity.SEGM_CODE);
            Assert.Equal(new[] { "SEGM_CODE DataMiss", "SEGM_NAME01 DataMiss" }, objEntity.Exceptions.ConvertAll(objException => objException.Name + " " + objException.Logistic));
            // Surrounding spaces are trimmed from a real code, and when both fields are present no
            // exception is raised.
            objEntity = new UID02141AM().Verify(new UID02141AE { SEGM_CODE = " ZT1 ", SEGM_NAME01 = "Name" });
            Assert.Equal("ZT1", objEntity.SEGM_CODE);
            Assert.Empty(objEntity.Exceptions);
        }

        [Fact]
        public void OrderByAscNo_TurnsFirstAndNextAround()
        {
            Seed("ZT1", "ZT2", "ZT3");
            // With ZZOrderByAsc set to NO the order runs descending. FIRST then gives ZT3, and
            // NEXT after ZT2 gives ZT1.
            Sql("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            try
            {
                Assert.Equal("ZT3", Model().Retrieves(new XEventArgs { UDEF_CODE = "FIRST" }, new UID02141AE()).SEGM_CODE);
                Assert.Equal("ZT1", Model().Retrieves(new XEventArgs { UDEF_CODE = "NEXT" }, new UID02141AE { SEGM_CODE = "ZT2" }).SEGM_CODE);
            }
            finally
            {
                Sql("DELETE FROM ZZSETTING WHERE SETTING_NAME = 'ZZOrderByAsc'");
            }
        }

        [Fact]
        public void Condition_AndsItsTerms_OrsItsSubConditions_AndSkipsUnmappedColumns()
        {
            Seed("ZT1", "ZT2", "ZT3");
            CriteriaRetrieve objCriteria = new CriteriaRetrieve(typeof(SEGMTBMEntity));
            Condition objCondition = objCriteria.NewCondition();
            // The terms of one condition are ANDed and its sub-conditions are ORed. The result is
            // ZT1 or ZT3, and both pass the ZZTEST security term. The NO_SUCH_COLUMN term is
            // skipped; if it were applied as a filter on ZT2, it would shut out ZT1 and ZT3.
            objCondition.Equals("ZSECURITY_CODE1", "ZZTEST");
            objCondition.Equals("NO_SUCH_COLUMN", "ZT2");
            // Both the table-qualified name and the bare column name map to SEGM_CODE. The empty
            // sub-condition after them adds nothing.
            objCondition.NewCondition().Equals("SEGMTBM.SEGM_CODE", "ZT1");
            objCondition.NewCondition().Equals("SEGM_CODE", "ZT3");
            objCondition.NewCondition();
            // Descending order is why ZT3 comes before ZT1.
            objCriteria.OrderBy("SEGM_CODE", false);
            Assert.Equal(new[] { "ZT3", "ZT1" }, Db.RetrieveEntitys<SEGMTBMEntity>(objCriteria).ConvertAll(objEntity => objEntity.SEGM_CODE));
        }

        [Fact]
        public void ZZQLite_AddsWhereClausesOnlyOnItsOwnColumns()
        {
            Seed("ZT1", "ZT2");
            ZZSQLStatement objSQL = new ZZSQLStatement();
            objSQL.Trans = Db;
            objSQL.Process("QID02141A");
            ZZQLite objQLite = objSQL.oZZQLite;
            // The name prefix keeps both seeded rows. The any-column lookup searches the
            // semicolon-listed columns for "ZT2". An empty value adds no restriction.
            // ZSECURITY_CODE1 is not one of the query's own columns, so its "NONE" clause is
            // ignored and ZT2 survives.
            objQLite.AddXWhereClause("", "SEGMTBM.SEGM_NAME01", "ZZ name ZT");
            objQLite.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", ";SEGMTBM.SEGM_CODE;SEGMTBM.ZADD_USER", "ZT2");
            objQLite.AddXWhereClause("", "SEGMTBM.SEGM_CODE", "");
            objQLite.AddXWhereClause("", "SEGMTBM.ZSECURITY_CODE1", "NONE");
            objQLite.Make();
            QueryRows objRows = new QueryRows(Db);
            objRows.CommandText = objQLite.SQLStatement;
            objRows.Open();
            // The first column holds ZT2. After one MoveNext the reader is at EOF, so exactly one
            // row matched.
            Assert.Equal("ZT2", objRows[0]);
            objRows.MoveNext();
            Assert.True(objRows.EOF);
        }

        [Fact]
        public void Spliter_DecodesEachPairOfAKey()
        {
            // Each '|'-separated part is Base64-decoded before it is split. Only the first '='
            // splits, so "SEGM_CODE=A=1" gives "A=1". A key that is not present reads as an empty
            // string.
            Spliter objSpliter = new Spliter(ZZGeneral.Base64Encoder("SEGM_CODE=A=1") + "|" + ZZGeneral.Base64Encoder("SEGN_CODE=B"));
            objSpliter.Separator = '|';
            objSpliter.Separatorb = '=';
            objSpliter.DecodeBase64 = true;
            objSpliter.Split();
            Assert.Equal("A=1", objSpliter["SEGM_CODE"]);
            Assert.Equal("B", objSpliter["SEGN_CODE"]);
            Assert.Equal("", objSpliter["SEGM_NAME01"]);
        }

        [Fact]
        public void Toolbar_ShowsTheButtonsOfTheDataStatus()
        {
            // A record with status Unproven offers SAVENEW but neither EDIT nor DELETE. A Verified
            // record offers EDIT and DELETE in place of SAVENEW.
            Assert.Equal(new[] { "ADD", "SAVENEW", "SAVE", "FIRST", "PREV", "NEXT", "LAST", "CANCEL" }, Buttons("Unproven"));
            Assert.Equal(new[] { "ADD", "EDIT", "SAVE", "DELETE", "FIRST", "PREV", "NEXT", "LAST", "CANCEL" }, Buttons("Verified"));
        }

        /// <summary>
        /// Runs the toolbar for the BASIC button set under the given data status and returns the
        /// button codes in display order.
        /// </summary>
        private List<string> Buttons(string cDATA_STATUS_CODE)
        {
            dbToolbar objToolbar = new dbToolbar();
            objToolbar.BTNS_CODE = "BASIC;";
            objToolbar.Trans = Db;
            objToolbar.DATA_STATUS_CODE = cDATA_STATUS_CODE;
            objToolbar.Process();
            return objToolbar.BTNS.ConvertAll(objButton => objButton.getValue("BTN_CODE"));
        }
    }
}
