/*
 * Business logic for SEGMTBM rows behind the UID02141A screen: it checks document rights,
 * validates and defaults a UID02141AE entity, lists rows through the QID02141A query, steps
 * through records one at a time, and adds, updates or deletes a single row by SEGM_CODE. The
 * caller sets ZZLiveBlock, Trans and ZZLOGON_ID from BLogic, then calls Initialize, which passes
 * that context to the helper objects that every other method relies on. Each public operation
 * reports problems by adding LogisticException items to the entity's Exceptions list rather than
 * throwing. It returns the same entity with fields copied back from the stored row and
 * DATA_STATUS_CODE set to "Verified" on success.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Entity;
 
namespace Ixlelin.UserPanel

{
    public class UID02141AM : BLogic
    {
        /// <summary>
        /// Used as the tag for ZZTrace.Debug messages in Retrieves.
        /// </summary>
        private const string ZFILE_NAME = "UID02141AM";
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Query object reused by Update and Delete; Retrieves builds its own local one instead, so
        /// this field only ever holds the last Update or Delete query.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        /// <summary>
        /// Shared condition that Retrieves, Update and Delete each overwrite with a fresh one
        /// before use, so no filter carries over between calls.
        /// </summary>
        private Condition objCondition;

        /// <summary>
        /// Helpers are created with the instance, but they are only usable after Initialize has
        /// given them the transaction and logon context.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();

        public UID02141AM()
        {
            // Set in the constructor so the default lookups in Default are tied to UID02141A even
            // before Initialize runs.
            objDefault.UID_CODE = "UID02141A";
        }

        /// <summary>
        /// Must run after ZZLiveBlock, Trans and ZZLOGON_ID have been set on this object and before
        /// any other method, because it copies those values into the helpers; calling it earlier
        /// leaves the helpers with unset values.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;
 
            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;


            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            // The table name is set before DataAccessRight so the rights it loads apply to
            // SEGMTBM; AddNew later reads ACCESS_AUTH from this same helper.
            _DataPermission.TABLE_NAME = "SEGMTBM";
            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            _DataPermission.DataAccessRight();
 
            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans = this.Trans;


            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;
        }

        /// <summary>
        /// Changes the entity in place and returns the same reference, so callers may ignore the
        /// return value. SEGM_CODE is trimmed first, so a code of only spaces is checked as empty,
        /// and the trimmed value is what later queries and saves use. Each missing required field
        /// adds its own DataMiss exception, so both can be reported at once.
        /// </summary>
        public UID02141AE Verify(UID02141AE _Entity)
        {
            if (_Entity.SEGM_CODE != null)
            {
                _Entity.SEGM_CODE = _Entity.SEGM_CODE.Trim();
            }
            if (Util.IsNullOrEmpty(_Entity.SEGM_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.SEGM_NAME01))
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_NAME01", "DataMiss", ""));
            }


            return _Entity;
        }

        /// <summary>
        /// Returns a new list holding the same entity instances, so the entities in the input list
        /// are changed as well.
        /// </summary>
        public List<UID02141AE> Verify(List<UID02141AE> _Entitys)
        {
            List<UID02141AE> _NewEntitys = new List<UID02141AE>();
            foreach (UID02141AE _Entity in _Entitys)
            {
                _NewEntitys.Add(Verify(_Entity));
            }
            return _NewEntitys;
        }

        /// <summary>
        /// Each field's current value is passed to objDefault.getDefault together with the field
        /// name, and whatever comes back replaces the field. Only the eight stored columns are
        /// handled; audit and security fields are left alone.
        /// </summary>
        public UID02141AE Default(UID02141AE _Entity)
        {

            _Entity.SEGM_CODE = objDefault.getDefault("SEGM_CODE", _Entity.SEGM_CODE);
            _Entity.SEGM_NAME01 = objDefault.getDefault("SEGM_NAME01", _Entity.SEGM_NAME01);
            _Entity.SEGN_CODE = objDefault.getDefault("SEGN_CODE", _Entity.SEGN_CODE);
            _Entity.SEGN_NAME01 = objDefault.getDefault("SEGN_NAME01", _Entity.SEGN_NAME01);
            _Entity.SEGN_NAME02 = objDefault.getDefault("SEGN_NAME02", _Entity.SEGN_NAME02);
            _Entity.SEGN_NAME03 = objDefault.getDefault("SEGN_NAME03", _Entity.SEGN_NAME03);
            _Entity.SEGN_NAME04 = objDefault.getDefault("SEGN_NAME04", _Entity.SEGN_NAME04);
            _Entity.VERSION_BIT = objDefault.getDefault("VERSION_BIT", _Entity.VERSION_BIT);

            return _Entity;
        }

        public List<UID02141AE> Default(List<UID02141AE> _Entitys)
        {
            List<UID02141AE> _NewEntitys = new List<UID02141AE>();
            foreach (UID02141AE _Entity in _Entitys)
            {
                _NewEntitys.Add(Default(_Entity));
            }

            return _NewEntitys;
        }

        /// <summary>
        /// Search
        /// </summary>
        public UID02141AE Search(XEventArgs objEventArgs, UID02141AE _Entity)
        {

            // Without the ACCESS right the entity comes back with NotAccessRight and no Wxf set.
            if (_DocsPermission.AccessRight("UID02141A", ZZLOGON_ID, "ACCESS") == false)
            {
                _Entity.Exceptions.Add(new LogisticException("UID02141A", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objSQL = new ZZSQLStatement();

            objSQL.Trans = this.Trans;
            objSQL.UID_CODE = "UID02141A";
            objSQL.ZZLiveBlock = this.ZZLiveBlock;
            // The SQL limit is one more than the requested Top, while the reader below is given
            // Top itself; for Top 50 the statement is limited to 51 rows and qr.Top is 50.
            objSQL.Restrict = objEventArgs.Top + 1;
            objSQL.Process("QID02141A");

            ZZQLite objQLite = objSQL.oZZQLite;


            // Three filter pairs are always added, so the event data must contain keys T1–T3 and
            // V1–V3 even when a filter is not used.
            objQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			 
			objQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			 
			objQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			  

            objQLite.Make();

           

 
            QueryRows qr = new QueryRows(Trans);

            qr.CommandText = objQLite.SQLStatement;
            qr.Top = objEventArgs.Top;
            qr.Open();


 
            // The Wxf column layout is declared from the query's attribute mappings before any row
            // is added; AddNew and Update on it come only after XDeclareFinal.
            Wxf swxf = new Wxf();

            swxf.XDeclareStart();
            foreach (AttributeMapping attributemapping in objQLite.AttributeMappings)
            {
                swxf.XDeclare(attributemapping);
            }
            swxf.XDeclareFinal();

            // Data

            ZZCOLUMN objPrimaryKeyDefault = new ZZCOLUMN();

            objPrimaryKeyDefault.Trans = this.Trans;

            string cPK_DATA;
            object objValue;
            int i;

            // Each row is copied into the Wxf by column position: the value at index i goes to the
            // i-th attribute mapping, so the mappings must follow the same order as the
            // statement's selected columns.
            while (!qr.EOF)
            {

                cPK_DATA = "";
 
                swxf.AddNew();

                i = 0;

                foreach (AttributeMapping attributemapping in objQLite.AttributeMappings)
                {
                    objValue = qr[i];
                    swxf[attributemapping.Name] = objValue;

                    // getDefault loads column metadata for this table and column into
                    // objPrimaryKeyDefault, and PK_COLUMN_BIT is read from it right after, so that
                    // call must stay before the check.
                    objPrimaryKeyDefault.getDefault(attributemapping.TableName, attributemapping.ColumnName);
                    if (objPrimaryKeyDefault.PK_COLUMN_BIT == true)
                    {
                        if (cPK_DATA != "")
                        {
                            cPK_DATA += "|";
                        }
                        // Each key column is encoded as Base64 of "name=value" and the parts are
                        // joined with "|"; for key columns A=1 and C=x with non-key B between
                        // them, PK_DATA becomes Base64("A=1") + "|" + Base64("C=x"), and a row
                        // with no key columns gets an empty string.
                        cPK_DATA += ZZGeneral.Base64Encoder(attributemapping.ColumnName + "=" + objValue);
                    }

                    i++;

                }

                swxf.PK_DATA = cPK_DATA;

                swxf.Update();

                qr.MoveNext();

            }

            // The reader is closed only after all rows are copied; the finished Wxf is handed back
            // on the entity.
            qr.Close();



            _Entity.Wxf = swxf;

            return _Entity;
        }
        
        #region "Methods"


        /// <summary>
        /// Fetches at most Top SEGMTBM rows matching the navigation action in UDEF_CODE and loads
        /// only the first of them into the entity.
        /// </summary>
        public UID02141AE Retrieves(XEventArgs objEventArgs, UID02141AE _Entity)
        {
            if (_DocsPermission.AccessRight("UID02141A", ZZLOGON_ID, "ACCESS") == false)
            {
                _Entity.Exceptions.Add(new LogisticException("UID02141A", "NotAccessRight", ""));
                return _Entity;
            }
            CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(SEGMTBMEntity));


            objRetrieveEntity.Top = objEventArgs.Top;

            objCondition = objRetrieveEntity.NewCondition();

            // Sort direction comes from the ZZOrderByAsc setting, read with the fallback "YES";
            // every branch sorts on SEGM_CODE and flips direction for LAST and PREV.
            bool bOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    objRetrieveEntity.OrderBy("SEGM_CODE", bOrderByAsc);
                    break;
                case "LAST":
                    objRetrieveEntity.OrderBy("SEGM_CODE", !bOrderByAsc);
                    break;
                case "NEXT":
                    // Only an empty string selects SEGM_CODE as the start point; any other P_DATA,
                    // null included, is used as the bound instead.
                    if (_Entity.P_DATA == "")
                    {
                        if (bOrderByAsc)
                        {
                            // With ascending order and current code "B", this asks for codes above
                            // "B" sorted ascending, so the first row is the code just after "B";
                            // with descending order the bound and direction both flip.
                            objCondition.GreaterThan("SEGM_CODE", _Entity.SEGM_CODE);
                        }
                        else
                        {
                            objCondition.LessThan("SEGM_CODE", _Entity.SEGM_CODE);
                        }

                    }
                    else
                    {
                        if (bOrderByAsc)
                        {
                            objCondition.GreaterThan("SEGM_CODE", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("SEGM_CODE", _Entity.P_DATA);
                        }

                    }

                    objRetrieveEntity.OrderBy("SEGM_CODE", bOrderByAsc);
                    break;
                case "PREV":
                    // Ascending with current code "B" gives codes below "B" sorted descending, so
                    // the first row is the nearest lower code, for example "A" before anything
                    // smaller.
                    if (bOrderByAsc)
                    {
                        objCondition.LessThan("SEGM_CODE", _Entity.SEGM_CODE);
                    }
                    else
                    {
                        objCondition.GreaterThan("SEGM_CODE", _Entity.SEGM_CODE);
                    }

                    objRetrieveEntity.OrderBy("SEGM_CODE", !bOrderByAsc);
                    break;
                case "CANCEL":
                    objRetrieveEntity.OrderBy("SEGM_CODE", bOrderByAsc);
                    break;
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

                    // LOOKUP_COLUMN_NAME holds column names separated by ";", and each name is
                    // matched against the same LOOKUP_DATA text through Expression.
                    string LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];

                    LOOKUP_COLUMN_NAME += ";";
                    string[] columnnames = LOOKUP_COLUMN_NAME.Split(';');
                    for (int i = 0; i < columnnames.Length; i++)
                    {
                        string columnname = columnnames[i];
                        // When the event data holds more than one entry, each column's expression
                        // is placed in a nested condition made from objCondition; otherwise it is
                        // added to objCondition directly.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition inCondition;
                            inCondition = objCondition.NewCondition();
                            inCondition.Expression(columnname, LOOKUP_DATA);
                        }
                        else
                        {
                            objCondition.Expression(columnname, LOOKUP_DATA);
                        }
                    }
                    objRetrieveEntity.OrderBy("SEGM_CODE", bOrderByAsc);
                    break;

                case "ACTIVETAB":

                    // An empty SEGM_CODE adds no filter, so the first row in SEGM_CODE order is
                    // loaded; a null SEGM_CODE is not equal to "" and is passed to Equals.
                    if (_Entity.SEGM_CODE != "")
                    {
                        objCondition.Equals("SEGM_CODE", _Entity.SEGM_CODE);

                    }

                    objRetrieveEntity.OrderBy("SEGM_CODE", bOrderByAsc);
                    break;


                default:
                    if (_Entity.SEGM_CODE != "")
                    {
                        objCondition.Equals("SEGM_CODE", _Entity.SEGM_CODE);

                    }

                    objRetrieveEntity.OrderBy("SEGM_CODE", bOrderByAsc);
                    break;
            }


            // The data permission helper is given the finished condition before the retrieval, so
            // whatever it adds applies to every navigation branch alike.
            _DataPermission.AccessCondition(objCondition);

            List<SEGMTBMEntity> _SEGMTBMEntitys = Trans.RetrieveEntitys<SEGMTBMEntity>(objRetrieveEntity);



            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + _SEGMTBMEntitys.Count);

            // An empty result maps to a different exception per action: NEXT gives DataEOF, PREV
            // gives DataBOF, FIRST and LAST give DataBlank. LOOKUP and ACTIVETAB return the entity
            // unchanged with no exception.
            if (_SEGMTBMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (_SEGMTBMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (_SEGMTBMEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (_SEGMTBMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {

            }
            else if (_SEGMTBMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {

            }
            else
            {
                if (_SEGMTBMEntitys.Count == 0)
                {
                    // CANCEL with no rows still marks the entity Verified; other actions with no
                    // rows return it untouched.
                    if (objEventArgs.UDEF_CODE == "CANCEL")
                    {
                        _Entity.DATA_STATUS_CODE = "Verified";
                    }
                }
                else
                {

                    // Only the first row is used, which for NEXT and PREV is the neighbour nearest
                    // the current code because of the ordering set above.
                    SEGMTBMEntity objEntity = _SEGMTBMEntitys[0];


                    ZZTrace.IXLELIN_DEBUG_LOG = true;
                    _Entity.SEGM_CODE = objEntity.SEGM_CODE;
                    _Entity.SEGM_NAME01 = objEntity.SEGM_NAME01;
                    _Entity.SEGN_CODE = objEntity.SEGN_CODE;
                    _Entity.SEGN_NAME01 = objEntity.SEGN_NAME01;
                    _Entity.SEGN_NAME02 = objEntity.SEGN_NAME02;
                    _Entity.SEGN_NAME03 = objEntity.SEGN_NAME03;
                    _Entity.SEGN_NAME04 = objEntity.SEGN_NAME04;

                    _Entity.VERSION_BIT = objEntity.VERSION_BIT;



                    // Audit dates are turned into strings through XConvert for the U-prefixed
                    // display fields, while the user and security codes are copied as they are.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objEntity.ZADD_USER;

                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objEntity.ZCHG_USER;

                    _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;

                    _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

                     


                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }



            return _Entity;

        }

        /// <summary>
        /// Requires the ADDNEW right, a passing Verify and no existing row with the same SEGM_CODE;
        /// any failure returns early with an exception and nothing is saved.
        /// </summary>
        public UID02141AE AddNew(UID02141AE _Entity)
        {
            if (_DocsPermission.AccessRight("UID02141A", ZZLOGON_ID, "ADDNEW") == false)
            {
                _Entity.Exceptions.Add(new LogisticException("UID02141A", "NotAddnewRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "ADDNEW";

            _Entity = Verify(_Entity);

            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            SEGMTBMEntity _SEGMTBMEntity = new SEGMTBMEntity();

            ZZHDKeyLib _HeadKeyLib = new ZZHDKeyLib();
            _HeadKeyLib.Trans = this.Trans;
             
            _SEGMTBMEntity.SEGM_CODE = _Entity.SEGM_CODE;
            // The key lookup fills the same SEGMTBMEntity object that is later saved; Verified on
            // it means a row with this code was found, which is reported as DataExist with the
            // code.
            Trans.RetrieveEntity(_SEGMTBMEntity);
			 
            if (_SEGMTBMEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataExist", _Entity.SEGM_CODE));
                return _Entity;
            }

            _SEGMTBMEntity.ZADD_DATE = DateTime.Now;
            _SEGMTBMEntity.ZADD_USER = this.ZZLOGON_ID;

            // DataAccessRight is run again so ACCESS_AUTH is current when the six security codes
            // and the security right are stamped on the new row.
            _DataPermission.TABLE_NAME = "SEGMTBM";
            _DataPermission.DataAccessRight();

            _SEGMTBMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            _SEGMTBMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            _SEGMTBMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");

            _SEGMTBMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            _SEGMTBMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            _SEGMTBMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");

            _SEGMTBMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");


            _Entity.UZADD_DATE = _Convert.ToDateTimeString(_SEGMTBMEntity.ZADD_DATE);
            _Entity.UZADD_USER = _SEGMTBMEntity.ZADD_USER;

            // The change date and user are copied from the new row before it is saved, so they are
            // whatever a fresh SEGMTBMEntity holds.
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_SEGMTBMEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = _SEGMTBMEntity.ZCHG_USER;

            _Entity.USECURITY_CODE1 = _SEGMTBMEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = _SEGMTBMEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = _SEGMTBMEntity.ZSECURITY_CODE3;

            _Entity.USECURITY_CODE4 = _SEGMTBMEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = _SEGMTBMEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = _SEGMTBMEntity.ZSECURITY_CODE6;


            _SEGMTBMEntity.SEGM_CODE = _Entity.SEGM_CODE;
            _SEGMTBMEntity.SEGM_NAME01 = _Entity.SEGM_NAME01;
            _SEGMTBMEntity.SEGN_CODE = _Entity.SEGN_CODE;
            _SEGMTBMEntity.SEGN_NAME01 = _Entity.SEGN_NAME01;
            _SEGMTBMEntity.SEGN_NAME02 = _Entity.SEGN_NAME02;
            _SEGMTBMEntity.SEGN_NAME03 = _Entity.SEGN_NAME03;
            _SEGMTBMEntity.SEGN_NAME04 = _Entity.SEGN_NAME04;
            _SEGMTBMEntity.VERSION_BIT = _Entity.VERSION_BIT;

            

            // The row is saved only after the audit and security stamps and all eight field values
            // are set on it; the entity is marked Verified once SaveChanges returns.
            Trans.SaveChanges(_SEGMTBMEntity);

            _Entity.DATA_STATUS_CODE = "Verified";

           

            return _Entity;

        }

        /// <summary>
        /// Requires the UPDATE right and a row that still matches both the SEGM_CODE and the update
        /// permission condition.
        /// </summary>
        public UID02141AE Update(UID02141AE _Entity)
        {
            if (_DocsPermission.AccessRight("UID02141A", ZZLOGON_ID, "UPDATE") == false)
            {
                _Entity.Exceptions.Add(new LogisticException("UID02141A", "NotUpdateRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "UPDATE";

            if (_Entity.SEGM_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataMiss", ""));
            }

            // Verify runs after the empty-code check and trims SEGM_CODE, so the lookup below uses
            // the trimmed value.
            _Entity = Verify(_Entity);

            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(SEGMTBMEntity));

            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("SEGM_CODE", _Entity.SEGM_CODE);

            // UpdateCondition is applied to the key condition, so a row the user may not update is
            // treated the same as a missing one.
            _DataPermission.UpdateCondition(objCondition);

            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);

            // Both a null result and a result that is not Verified are reported as DataNotFd.
            if (objEntity != null)
            {
                SEGMTBMEntity _SEGMTBMEntity = (SEGMTBMEntity)objEntity;

                if (_SEGMTBMEntity.Verified)
                {
                    _SEGMTBMEntity.ZCHG_DATE = DateTime.Now;
                    _SEGMTBMEntity.ZCHG_USER = this.ZZLOGON_ID;

                    _SEGMTBMEntity.SEGM_CODE = _Entity.SEGM_CODE;
                    _SEGMTBMEntity.SEGM_NAME01 = _Entity.SEGM_NAME01;
                    _SEGMTBMEntity.SEGN_CODE = _Entity.SEGN_CODE;
                    _SEGMTBMEntity.SEGN_NAME01 = _Entity.SEGN_NAME01;
                    _SEGMTBMEntity.SEGN_NAME02 = _Entity.SEGN_NAME02;
                    _SEGMTBMEntity.SEGN_NAME03 = _Entity.SEGN_NAME03;
                    _SEGMTBMEntity.SEGN_NAME04 = _Entity.SEGN_NAME04;
                    _SEGMTBMEntity.VERSION_BIT = _Entity.VERSION_BIT;

                  

                    // Audit and security fields are copied back only after SaveChanges, so the
                    // entity shows the saved ZCHG_DATE and ZCHG_USER.
                    Trans.SaveChanges(_SEGMTBMEntity);

                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(_SEGMTBMEntity.ZADD_DATE);
                    _Entity.UZADD_USER = _SEGMTBMEntity.ZADD_USER;

                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_SEGMTBMEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = _SEGMTBMEntity.ZCHG_USER;

                    _Entity.USECURITY_CODE1 = _SEGMTBMEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = _SEGMTBMEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = _SEGMTBMEntity.ZSECURITY_CODE3;

                    _Entity.USECURITY_CODE4 = _SEGMTBMEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = _SEGMTBMEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = _SEGMTBMEntity.ZSECURITY_CODE6;

                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataNotFd", ""));
            }

            return _Entity;
        }

        /// <summary>
        /// Unlike Update, Delete does not call Verify, so SEGM_CODE is not trimmed and a null code
        /// gets past the empty-string check.
        /// </summary>
        public UID02141AE Delete(UID02141AE _Entity)
        {
            if (_DocsPermission.AccessRight("UID02141A", ZZLOGON_ID, "DELETE") == false)
            {
                _Entity.Exceptions.Add(new LogisticException("UID02141A", "NotDeleteRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "DELETE";
            if (_Entity.SEGM_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataMiss", ""));
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(SEGMTBMEntity));

            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("SEGM_CODE", _Entity.SEGM_CODE);

            // DeleteCondition narrows the key lookup, so a row outside the user's delete rights is
            // reported as DataNotFd.
            _DataPermission.DeleteCondition(objCondition);

            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);

            if (objEntity != null)
            {
                if (objEntity.Verified)
                {
                    // On success the entity comes back with no exception and its DATA_STATUS_CODE
                    // is left as it was.
                    Trans.DeleteEntity(objEntity);
                }
                else
                {

                    _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("SEGM_CODE", "DataNotFd", ""));
            }

            return _Entity;
        }
        #endregion



        #region "User Define"


        /// <summary>
        /// Placeholder for screen-specific actions; it returns the entity unchanged and ignores the
        /// event arguments.
        /// </summary>
        public UID02141AE UserDefine(XEventArgs objEventArgs, UID02141AE _Entity)
        {
            return _Entity;
        }
        #endregion


    }
}
