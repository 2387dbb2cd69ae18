/*
 * Builds and renders a web page for maintaining SEGMTBM records (code, name, SEGN code and names,
 * version flag), with a searchable paged grid beside the form. OnInit reads the per-request status
 * store and the live session block, opens a StreamContext, and lays out the form: fixed controls,
 * controls generated from ZZCDF definitions, and caption fields added only with the SECURITY_CODE
 * right. setValue copies control text into the UID02141AE entity, and getValue copies the entity
 * back onto the controls. Render builds the toolbar, applies any lookup filter to the grid and
 * writes the window. OnInit has to run first, because Render relies on the Trans, panels, grid and
 * window it sets up.
 */
using Dot.StreamObject;
using System.Collections.Generic;
using System;
using System.Web;
using System.Web.UI;
using System.IO;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
/*
 * UID: UID02141AV，工作啟始Version: 1.1.0.0.12，工作啟始時間: 2019/06/09下午 05:34:45
 */
namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Wires one form (oXForm), one lookup, one grid (_WebCellsPanel) and the toolbar into a single
	/// Window. The entity, the controls and the view and stage codes are instance state shared by
	/// all of its methods.
	/// </summary>
	public class UID02141AV
	{
        #region≡≡表單元件宣告　Forms components declaration≡≡≡≡≡≡≡≡
        #endregion
        #region≡≡表單元件宣告　Forms control objects declaration≡≡≡≡≡≡≡≡
        #endregion
        #region≡≡Finally Variable　Const arguments

        /// <summary>
        /// Used as the tag for ZZTrace output from this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02141AV";                               // 程式檔名稱
        /// <summary>
        /// Passed to the grid as its ZZMUKI_EDITION in OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN"; // 版次

        #endregion region容器與變數宣告 Convert and Variable　Define

        #region≡≡Finally Variable　Assignment

        private string _ATVT_CODE = "";
        /// <summary>
        /// OnInit assigns this again with the same value, and every form, caption, toolbar and
        /// dependency lookup is keyed by it.
        /// </summary>
        private string UID_CODE = "UID02141A";                               // 程式檔名稱
        private string _DbName = "";
        /// <summary>
        /// Starts as "NONE" and is only reachable through the DATA_STATUS_CODE property. The
        /// toolbars in Render read the entity's DATA_STATUS_CODE, not this field.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        /// <summary>
        /// Loaded from and saved back to _STATUS_DATA under the same key, so the value carries from
        /// Render into the next OnInit.
        /// </summary>
        private string _ZZVIEW_STATUS_CODE = "";                 // 主檔資料狀態 (INI, EDIT, APPR)
        private string _ZZVIEW_STAGEU_CODE = "";                 // 簽核檔關卡
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";
        private string _ZZLOGON_ID = "";

        #endregion

        #region≡≡Finalli Variable　Define

        /// <summary>
        /// Created in OnInit. It holds every input control, the generated ZZCDF controls and the
        /// auth-only captions.
        /// </summary>
        private XForm oXForm;                                                  // WEB表單
        /// <summary>
        /// Created in OnInit from DbName and then handed to every helper that needs data access.
        /// Nothing in this class assigns it before OnInit.
        /// </summary>
        private StreamContext Trans;
        /// <summary>
        /// Replaced in OnInit by the panels that dbTab builds, so the instance created here is only
        /// a placeholder.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();

        // 封裝使用者的動作(用以在事件的前、中、後，使用 objXEventArgs 接受並保存當時的狀態)
        private XEventArgs objXEventArgs = new XEventArgs();
        /// <summary>
        /// Decides in OnInit whether the security and audit caption fields are added at all.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Keyed request state. Its OnInit has to run before any key is read, and Render writes the
        /// view status and stage back into it.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        private XConvert _Convert = new XConvert();
        private WebLookup _WebLookup = new WebLookup();
        private WebOption _WebOption = new WebOption();
        /// <summary>
        /// Replaced in OnInit by a new instance with DbName set and captions loaded.
        /// </summary>
        private ZZCaptions _Captions = new ZZCaptions();
        private Window oWindow = new Window();       // WEB 視窗(一個視窗包含多個 WEB控件)
        /// <summary>
        /// Replaced in Render by the buttons that dbToolbar builds.
        /// </summary>
        private WebBTNS objWebBTNS = new WebBTNS();       // WEB按鈕 
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        /// <summary>
        /// These caption controls are filled by getValue on every call. They join the form only
        /// when the user holds the SECURITY_CODE right.
        /// </summary>
        private WebCaption objSEGMTBM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objSEGMTBM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objSEGMTBM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objSEGMTBM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objSEGMTBM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objSEGMTBM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objSEGMTBM_UZADD_DATE = new WebCaption();
        private WebCaption objSEGMTBM_UZADD_USER = new WebCaption();
        private WebCaption objSEGMTBM_UZCHG_DATE = new WebCaption();
        private WebCaption objSEGMTBM_UZCHG_USER = new WebCaption();
        private WebCaption objSEGMTBM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objSEGMTBM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// A hidden control placed right after the SEGM_CODE box (Index 102002 against 102000).
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objSEGMTBM_XUID_CODE = new WebCaption();

        /// <summary>
        /// Collects every control generated from ZZCDF rows, in the same order they were added to
        /// the form.
        /// </summary>
        private List<AComponent> _ZZCDFElect = new List<AComponent>();

        #endregion

        #region≡≡Component Variable　Exceptions

        /// <summary>
        /// Public and handed to the window in Render as the same list object, so exceptions added
        /// to it before Render reach the rendered window.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        /// <summary>
        /// The record behind the form. setValue fills it from the controls and getValue pushes it
        /// back onto them.
        /// </summary>
        private UID02141AE _UID02141AEntity = new UID02141AE();
        private WebTextBox objSEGMTBM_SEGM_CODE = new WebTextBox();
        private WebTextBox objSEGMTBM_SEGM_NAME01 = new WebTextBox();
        private WebTextBox objSEGMTBM_SEGN_CODE = new WebTextBox();
        private WebTextBox objSEGMTBM_SEGN_NAME01 = new WebTextBox();
        private WebTextBox objSEGMTBM_SEGN_NAME02 = new WebTextBox();
        private WebTextBox objSEGMTBM_SEGN_NAME03 = new WebTextBox();
        private WebTextBox objSEGMTBM_SEGN_NAME04 = new WebTextBox();
        private WebCheckBox objSEGMTBM_VERSION_BIT = new WebCheckBox();

        #endregion

        // 建構式
        public UID02141AV()
        {

        }

        #region ≡≡≡≡以下表單轉換class 與 Entity 變數轉換 ≡≡≡≡

        // 表單轉換 變數
        public void setValue()
        {
            // The code is taken from the text box first. It can then be replaced by the request
            // value below.
            _UID02141AEntity.SEGM_CODE = _Convert.ToString(objSEGMTBM_SEGM_CODE.Text);
            // An empty IsPostBack entry lets a non-empty "lnk_SEGMTBM_SEGM_CODE" request value
            // replace the typed code. An empty request value leaves the text box value in place.
            if (_STATUS_DATA["IsPostBack"] == "")
            {
            	if (ZZGeneral.XRequest("lnk_SEGMTBM_SEGM_CODE") != "")
            	{
            		_UID02141AEntity.SEGM_CODE = ZZGeneral.XRequest("lnk_SEGMTBM_SEGM_CODE");
            	}
            }
			
            _UID02141AEntity.SEGM_NAME01 = _Convert.ToString(objSEGMTBM_SEGM_NAME01.Text);
            _UID02141AEntity.SEGN_CODE = _Convert.ToString(objSEGMTBM_SEGN_CODE.Text);
            _UID02141AEntity.SEGN_NAME01 = _Convert.ToString(objSEGMTBM_SEGN_NAME01.Text);
            _UID02141AEntity.SEGN_NAME02 = _Convert.ToString(objSEGMTBM_SEGN_NAME02.Text);
            _UID02141AEntity.SEGN_NAME03 = _Convert.ToString(objSEGMTBM_SEGN_NAME03.Text);
            _UID02141AEntity.SEGN_NAME04 = _Convert.ToString(objSEGMTBM_SEGN_NAME04.Text);
            // The checkbox's Text is turned into a boolean. getValue writes it back with ToString,
            // so both directions go through XConvert.
            _UID02141AEntity.VERSION_BIT = _Convert.ToBoolean(objSEGMTBM_VERSION_BIT.Text);
        }

        // 表單轉換 class
        public void getValue()
        {
            // Also publishes the current code to the "UID02141A" panel under "XSEGM_CODE",
            // alongside filling the text box.
            objWebPanels["UID02141A", "XSEGM_CODE"] = _Convert.ToString(_UID02141AEntity.SEGM_CODE);
            objSEGMTBM_SEGM_CODE.Text = _Convert.ToString(_UID02141AEntity.SEGM_CODE);
            objSEGMTBM_SEGM_NAME01.Text = _Convert.ToString(_UID02141AEntity.SEGM_NAME01);
            objSEGMTBM_SEGN_CODE.Text = _Convert.ToString(_UID02141AEntity.SEGN_CODE);
            objSEGMTBM_SEGN_NAME01.Text = _Convert.ToString(_UID02141AEntity.SEGN_NAME01);
            objSEGMTBM_SEGN_NAME02.Text = _Convert.ToString(_UID02141AEntity.SEGN_NAME02);
            objSEGMTBM_SEGN_NAME03.Text = _Convert.ToString(_UID02141AEntity.SEGN_NAME03);
            objSEGMTBM_SEGN_NAME04.Text = _Convert.ToString(_UID02141AEntity.SEGN_NAME04);
            objSEGMTBM_VERSION_BIT.Text = _Convert.ToString(_UID02141AEntity.VERSION_BIT);

            // The security and audit captions are display-only. They are filled here whether or
            // not OnInit added them to the form.
            objSEGMTBM_USECURITY_CODE1.Text = _UID02141AEntity.USECURITY_CODE1;
            objSEGMTBM_USECURITY_CODE2.Text = _UID02141AEntity.USECURITY_CODE2;
            objSEGMTBM_USECURITY_CODE3.Text = _UID02141AEntity.USECURITY_CODE3;
            objSEGMTBM_USECURITY_CODE4.Text = _UID02141AEntity.USECURITY_CODE4;
            objSEGMTBM_USECURITY_CODE5.Text = _UID02141AEntity.USECURITY_CODE5;
            objSEGMTBM_USECURITY_CODE6.Text = _UID02141AEntity.USECURITY_CODE6;
            objSEGMTBM_USECURITY_RIGHT.Text = _UID02141AEntity.USECURITY_RIGHT.ToString();
            objSEGMTBM_UZADD_DATE.Text = _UID02141AEntity.UZADD_DATE;
            objSEGMTBM_UZADD_USER.Text = _UID02141AEntity.UZADD_USER;
            objSEGMTBM_UZCHG_DATE.Text = _UID02141AEntity.UZCHG_DATE;
            objSEGMTBM_UZCHG_USER.Text = _UID02141AEntity.UZCHG_USER;
        }

        #endregion class

        // Page 初始
        public void OnInit(System.Web.HttpContext objHttpContext)
        {
            UID_CODE = "UID02141A";
            // Overwrites any DbName set through the property before OnInit.
            DbName = ZZGeneral.DbName();
            // Must run before the reads below, since every other value in this method comes from
            // _STATUS_DATA or from the session block it names.
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            // Same query code as the grid's USQL_CODE further down.
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02141A"; 
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];

            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            // Opened only after DbName is known. Every helper below that takes Trans shares this
            // one context.
            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            XLiveManagement xLive = XLiveManagement.getInstance();
            xLive.DbName = DbName;
            // The logon id comes from the live block named by ZZLiveBlock and is used later for
            // the SECURITY_CODE access check.
            ZZLOGON_ID = xLive[ZZLiveBlock].getValue("LOGON_ID");
            // A language found in the status data wins, and the live block's language is only the
            // fallback when it is empty.
            if (LOGON_LANG == "")
            {
                LOGON_LANG = xLive[ZZLiveBlock].getValue("LOGON_LANG");
            }
            // Set the attributes of the converter.
            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            // Replaces the field's instance. LoadCaption is called further down, before the first
            // Caption lookup.
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;
            _DocsPermission.Trans = Trans;

            dbTab objTab = new dbTab();
            objTab.UID_CODE = UID_CODE;
            objTab.Trans = Trans;
            // Create fills objTab.Panels, which then replaces objWebPanels. That is why ZZPanels
            // set before OnInit does not survive.
            objTab.Create();
            this.objWebPanels = objTab.Panels;


            oWindow.AddPanels(objWebPanels);
            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;

            ZZSetting objZZSetting = new ZZSetting();
            objZZSetting.Trans = Trans;
            _Captions.LoadCaption();
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
            // Reads the ZZLOOKUP_ANY_COLUMN setting with "YES" passed as its second argument.
            bool bZZLOOKUP_ANY_COLUMN = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            // When the setting is true, "ZZLOOKUP_ANY_COLUMN" becomes the first search option.
            // STATUS_CODE and VIEW_STAGEU_CODE are then changed to "HIDDEN", replacing the "VIEW"
            // status set above.
            if (bZZLOOKUP_ANY_COLUMN)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }

            // These seven column keys match the list that Render builds for the any-column search,
            // so the two places must change together.
            _WebOption.Add("SEGMTBM.SEGM_CODE", _Captions.Caption(UID_CODE, "lbl_SEGM_CODE"));
            _WebOption.Add("SEGMTBM.SEGM_NAME01", _Captions.Caption(UID_CODE, "lbl_SEGM_NAME01"));
            _WebOption.Add("SEGMTBM.SEGN_CODE", _Captions.Caption(UID_CODE, "lbl_SEGN_CODE"));
            _WebOption.Add("SEGMTBM.SEGN_NAME01", _Captions.Caption(UID_CODE, "lbl_SEGN_NAME01"));
            _WebOption.Add("SEGMTBM.SEGN_NAME02", _Captions.Caption(UID_CODE, "lbl_SEGN_NAME02"));
            _WebOption.Add("SEGMTBM.SEGN_NAME03", _Captions.Caption(UID_CODE, "lbl_SEGN_NAME03"));
            _WebOption.Add("SEGMTBM.SEGN_NAME04", _Captions.Caption(UID_CODE, "lbl_SEGN_NAME04"));
            // The lookup box uses query "QDD02141A" and offers the options above as the column
            // chooser.
            _WebLookup.UGET_CODE = "QDD02141A";
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);

            XOption objXOption = new XOption();
            objXOption.UID_CODE = UID_CODE;
            objXOption.Trans = Trans;
            
            // Processed only after every control has been added, so the dependencies are applied
            // to the complete form.
            XDepend objXDepend = new XDepend();
            objXDepend.UID_CODE = UID_CODE;
            objXDepend.Trans = Trans;

            ZZCDF objZZCDF = new ZZCDF();
            objZZCDF.UID_CODE = UID_CODE;
            objZZCDF.Trans = Trans;

            // ◆ 表單物件宣告
            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;
            // The SEGM code is editable only in ADDNEW status, is required and is 8 characters
            // long. Every other fixed field also allows UPDATE.
            objSEGMTBM_SEGM_CODE.Name = "Txt_SEGMTBM_SEGM_CODE";
            objSEGMTBM_SEGM_CODE.OnBlurEvents = "";
            objSEGMTBM_SEGM_CODE.Length = 8;
            objSEGMTBM_SEGM_CODE.Height = 0;
            objSEGMTBM_SEGM_CODE.Decimal_Point = 0;
            objSEGMTBM_SEGM_CODE.STATUS_CODE = "ADDNEW";
            objSEGMTBM_SEGM_CODE.Compulsory = true;
            objSEGMTBM_SEGM_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_SEGM_CODE");
            objSEGMTBM_SEGM_CODE.COLSPAN = 1;
            objSEGMTBM_SEGM_CODE.ROWSPAN = 1;
            // The fixed fields use Index values from 102000 to 112000 in steps of 1000, with
            // 104000 to 106000 left unused.
            objSEGMTBM_SEGM_CODE.Index = 102000;
            objSEGMTBM_SEGM_CODE.NEW_LINE = true;
            objSEGMTBM_SEGM_CODE.NEW_CELL = true;
            objSEGMTBM_SEGM_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objSEGMTBM_SEGM_CODE);
            objSEGMTBM_SEGM_NAME01.Name = "Txt_SEGMTBM_SEGM_NAME01";
            objSEGMTBM_SEGM_NAME01.OnBlurEvents = "";
            objSEGMTBM_SEGM_NAME01.Length = 40;
            objSEGMTBM_SEGM_NAME01.Height = 0;
            objSEGMTBM_SEGM_NAME01.Decimal_Point = 0;
            objSEGMTBM_SEGM_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objSEGMTBM_SEGM_NAME01.Compulsory = true;
            objSEGMTBM_SEGM_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_SEGM_NAME01");
            objSEGMTBM_SEGM_NAME01.COLSPAN = 1;
            objSEGMTBM_SEGM_NAME01.ROWSPAN = 1;
            objSEGMTBM_SEGM_NAME01.Index = 103000;
            objSEGMTBM_SEGM_NAME01.NEW_LINE = true;
            objSEGMTBM_SEGM_NAME01.NEW_CELL = true;
            objSEGMTBM_SEGM_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objSEGMTBM_SEGM_NAME01);
            objSEGMTBM_SEGN_CODE.Name = "Txt_SEGMTBM_SEGN_CODE";
            objSEGMTBM_SEGN_CODE.OnBlurEvents = "";
            objSEGMTBM_SEGN_CODE.Length = 8;
            objSEGMTBM_SEGN_CODE.Height = 0;
            objSEGMTBM_SEGN_CODE.Decimal_Point = 0;
            objSEGMTBM_SEGN_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            objSEGMTBM_SEGN_CODE.Compulsory = false;
            objSEGMTBM_SEGN_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_SEGN_CODE");
            objSEGMTBM_SEGN_CODE.COLSPAN = 1;
            objSEGMTBM_SEGN_CODE.ROWSPAN = 1;
            objSEGMTBM_SEGN_CODE.Index = 107000;
            objSEGMTBM_SEGN_CODE.NEW_LINE = true;
            objSEGMTBM_SEGN_CODE.NEW_CELL = true;
            objSEGMTBM_SEGN_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objSEGMTBM_SEGN_CODE);
            objSEGMTBM_SEGN_NAME01.Name = "Txt_SEGMTBM_SEGN_NAME01";
            objSEGMTBM_SEGN_NAME01.OnBlurEvents = "";
            objSEGMTBM_SEGN_NAME01.Length = 20;
            objSEGMTBM_SEGN_NAME01.Height = 0;
            objSEGMTBM_SEGN_NAME01.Decimal_Point = 0;
            objSEGMTBM_SEGN_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objSEGMTBM_SEGN_NAME01.Compulsory = false;
            objSEGMTBM_SEGN_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_SEGN_NAME01");
            objSEGMTBM_SEGN_NAME01.COLSPAN = 1;
            objSEGMTBM_SEGN_NAME01.ROWSPAN = 1;
            objSEGMTBM_SEGN_NAME01.Index = 108000;
            objSEGMTBM_SEGN_NAME01.NEW_LINE = true;
            objSEGMTBM_SEGN_NAME01.NEW_CELL = true;
            objSEGMTBM_SEGN_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objSEGMTBM_SEGN_NAME01);
            objSEGMTBM_SEGN_NAME02.Name = "Txt_SEGMTBM_SEGN_NAME02";
            objSEGMTBM_SEGN_NAME02.OnBlurEvents = "";
            objSEGMTBM_SEGN_NAME02.Length = 20;
            objSEGMTBM_SEGN_NAME02.Height = 0;
            objSEGMTBM_SEGN_NAME02.Decimal_Point = 0;
            objSEGMTBM_SEGN_NAME02.STATUS_CODE = "ADDNEW,UPDATE";
            objSEGMTBM_SEGN_NAME02.Compulsory = false;
            objSEGMTBM_SEGN_NAME02.Caption = _Captions.Caption(UID_CODE, "lbl_SEGN_NAME02");
            objSEGMTBM_SEGN_NAME02.COLSPAN = 1;
            objSEGMTBM_SEGN_NAME02.ROWSPAN = 1;
            objSEGMTBM_SEGN_NAME02.Index = 109000;
            objSEGMTBM_SEGN_NAME02.NEW_LINE = true;
            objSEGMTBM_SEGN_NAME02.NEW_CELL = true;
            objSEGMTBM_SEGN_NAME02.LINE_REVEAL = false;
            oXForm.AddObject(objSEGMTBM_SEGN_NAME02);
            objSEGMTBM_SEGN_NAME03.Name = "Txt_SEGMTBM_SEGN_NAME03";
            objSEGMTBM_SEGN_NAME03.OnBlurEvents = "";
            objSEGMTBM_SEGN_NAME03.Length = 20;
            objSEGMTBM_SEGN_NAME03.Height = 0;
            objSEGMTBM_SEGN_NAME03.Decimal_Point = 0;
            objSEGMTBM_SEGN_NAME03.STATUS_CODE = "ADDNEW,UPDATE";
            objSEGMTBM_SEGN_NAME03.Compulsory = false;
            objSEGMTBM_SEGN_NAME03.Caption = _Captions.Caption(UID_CODE, "lbl_SEGN_NAME03");
            objSEGMTBM_SEGN_NAME03.COLSPAN = 1;
            objSEGMTBM_SEGN_NAME03.ROWSPAN = 1;
            objSEGMTBM_SEGN_NAME03.Index = 110000;
            objSEGMTBM_SEGN_NAME03.NEW_LINE = true;
            objSEGMTBM_SEGN_NAME03.NEW_CELL = true;
            objSEGMTBM_SEGN_NAME03.LINE_REVEAL = false;
            oXForm.AddObject(objSEGMTBM_SEGN_NAME03);
            objSEGMTBM_SEGN_NAME04.Name = "Txt_SEGMTBM_SEGN_NAME04";
            objSEGMTBM_SEGN_NAME04.OnBlurEvents = "";
            objSEGMTBM_SEGN_NAME04.Length = 20;
            objSEGMTBM_SEGN_NAME04.Height = 0;
            objSEGMTBM_SEGN_NAME04.Decimal_Point = 0;
            objSEGMTBM_SEGN_NAME04.STATUS_CODE = "ADDNEW,UPDATE";
            objSEGMTBM_SEGN_NAME04.Compulsory = false;
            objSEGMTBM_SEGN_NAME04.Caption = _Captions.Caption(UID_CODE, "lbl_SEGN_NAME04");
            objSEGMTBM_SEGN_NAME04.COLSPAN = 1;
            objSEGMTBM_SEGN_NAME04.ROWSPAN = 1;
            objSEGMTBM_SEGN_NAME04.Index = 111000;
            objSEGMTBM_SEGN_NAME04.NEW_LINE = true;
            objSEGMTBM_SEGN_NAME04.NEW_CELL = true;
            objSEGMTBM_SEGN_NAME04.LINE_REVEAL = false;
            oXForm.AddObject(objSEGMTBM_SEGN_NAME04);
            // The version flag is a checkbox, so Length stays 0, unlike the text boxes.
            objSEGMTBM_VERSION_BIT.Name = "Txt_SEGMTBM_VERSION_BIT";
            objSEGMTBM_VERSION_BIT.OnBlurEvents = "";
            objSEGMTBM_VERSION_BIT.Length = 0;
            objSEGMTBM_VERSION_BIT.Height = 0;
            objSEGMTBM_VERSION_BIT.Decimal_Point = 0;
            objSEGMTBM_VERSION_BIT.STATUS_CODE = "ADDNEW,UPDATE";
            objSEGMTBM_VERSION_BIT.Compulsory = false;
            objSEGMTBM_VERSION_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_VERSION_BIT");
            objSEGMTBM_VERSION_BIT.COLSPAN = 1;
            objSEGMTBM_VERSION_BIT.ROWSPAN = 1;
            objSEGMTBM_VERSION_BIT.Index = 112000;
            objSEGMTBM_VERSION_BIT.NEW_LINE = true;
            objSEGMTBM_VERSION_BIT.NEW_CELL = true;
            objSEGMTBM_VERSION_BIT.LINE_REVEAL = false;
            oXForm.AddObject(objSEGMTBM_VERSION_BIT); 
            // Process loads the ZZCDF definitions for this UID. Each row becomes one extra form
            // control.
            objZZCDF.Process();
            foreach (VContexts vc in objZZCDF.ZZCDFS)
            {
                // #創資料字典轉換共用欄位
                AComponent _WebControl;
                // CDF_TP_CODE picks the control type: "D" makes a date box, "L" a checkbox, "N" a
                // float box, and any other value, including an empty one, a text box.
                if (vc.getValue("CDF_TP_CODE") == "D")
                {
                    _WebControl = new WebDateBox();
                }
                else if (vc.getValue("CDF_TP_CODE") == "L")
                {
                    _WebControl = new WebCheckBox();
                }
                else if (vc.getValue("CDF_TP_CODE") == "N")
                {
                    _WebControl = new WebFloatBox();
                }
                else
                {
                    _WebControl = new WebTextBox();
                }

                // The name is "Txt_CDF_" plus the row's CDF_CODE, so a row with code X becomes
                // "Txt_CDF_X".
                _WebControl.Name = "Txt_CDF_" + vc.getValue("CDF_CODE");
                _WebControl.Length = vc.getInteger("CDF_LENGTH");
                _WebControl.Height = 1;
                _WebControl.Decimal_Point = vc.getInteger("DECIMAL_POINT");
                _WebControl.STATUS_CODE = vc.getValue("STATUS_CODE");
                // A column marked nullable is optional. Any other column is compulsory.
                _WebControl.Compulsory = !vc.getBoolean("COLUMN_NULLABLE");

                // A LABEL_ID is looked up in the captions for this UID. Without one, the raw
                // CDF_NAME01 text is shown.
                if (vc.getValue("LABEL_ID") != "")
                {
                    _WebControl.Caption = _Captions.Caption(UID_CODE, vc.getValue("LABEL_ID"));
                }
                else
                {
                    _WebControl.Caption = vc.getValue("CDF_NAME01");
                }

                _WebControl.COLSPAN = 1;
                _WebControl.ROWSPAN = 1;
                // Index comes from ORDINAL, so the row controls the generated field's position
                // among the fixed fields' 102000-range indexes.
                _WebControl.Index = vc.getInteger("ORDINAL");
                _WebControl.NEW_LINE = true;
                _WebControl.NEW_CELL = true;
                _WebControl.LINE_REVEAL = false;
                _ZZCDFElect.Add(_WebControl);
                oXForm.AddObject(_WebControl);
            }

            // Without the SECURITY_CODE right, none of the security, stage or audit captions below
            // are added to the form.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            { 
                // ◆ 表單物件宣告
                objSEGMTBM_USECURITY_CODE1.NEW_LINE = true;
                objSEGMTBM_USECURITY_CODE1.Name = "Txt_SEGMTBM_USECURITY_CODE1"; 
                objSEGMTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                // These go in through AuthObject, unlike the input controls, which use AddObject.
                oXForm.AuthObject(objSEGMTBM_USECURITY_CODE1);
                objSEGMTBM_USECURITY_CODE2.Name = "Txt_SEGMTBM_USECURITY_CODE2"; 
                objSEGMTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objSEGMTBM_USECURITY_CODE2);
                objSEGMTBM_USECURITY_CODE3.NEW_LINE = true;
                objSEGMTBM_USECURITY_CODE3.Name = "Txt_SEGMTBM_USECURITY_CODE3"; 
                objSEGMTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objSEGMTBM_USECURITY_CODE3);
                objSEGMTBM_USECURITY_CODE4.Name = "Txt_SEGMTBM_USECURITY_CODE4"; 
                objSEGMTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objSEGMTBM_USECURITY_CODE4);
                objSEGMTBM_USECURITY_CODE5.NEW_LINE = true;
                objSEGMTBM_USECURITY_CODE5.Name = "Txt_SEGMTBM_USECURITY_CODE5"; 
                objSEGMTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objSEGMTBM_USECURITY_CODE5);
                objSEGMTBM_USECURITY_CODE6.Name = "Txt_SEGMTBM_USECURITY_CODE6"; 
                objSEGMTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objSEGMTBM_USECURITY_CODE6);
                objSEGMTBM_USECURITY_RIGHT.NEW_LINE = true;
                objSEGMTBM_USECURITY_RIGHT.Name = "Txt_SEGMTBM_USECURITY_RIGHT"; 
                objSEGMTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objSEGMTBM_USECURITY_RIGHT);
                objSEGMTBM_USTAGE_CODE.NEW_LINE = false;
                objSEGMTBM_USTAGE_CODE.Name = "Txt_SEGMTBM_USTAGE_CODE"; 
                objSEGMTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objSEGMTBM_USTAGE_CODE);
                objSEGMTBM_UZADD_DATE.NEW_LINE = true;
                objSEGMTBM_UZADD_DATE.Name = "Txt_SEGMTBM_UZADD_DATE"; 
                objSEGMTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objSEGMTBM_UZADD_DATE);
                objSEGMTBM_UZADD_USER.Name = "Txt_SEGMTBM_UZADD_USER"; 
                objSEGMTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objSEGMTBM_UZADD_USER);
                objSEGMTBM_UZCHG_DATE.NEW_LINE = true;
                objSEGMTBM_UZCHG_DATE.Name = "Txt_SEGMTBM_UZCHG_DATE"; 
                objSEGMTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objSEGMTBM_UZCHG_DATE);
                objSEGMTBM_UZCHG_USER.Name = "Txt_SEGMTBM_UZCHG_USER"; 
                objSEGMTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objSEGMTBM_UZCHG_USER);
				
            }
            
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            // ◆ 表單物件宣告
            objSEGMTBM_XUID_CODE.NEW_LINE = true;
            objSEGMTBM_XUID_CODE.Name = "Txt_SEGMTBM_XUID_CODE"; 
            objSEGMTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            // Unlike the permission-gated captions, this UID caption is always added, with a fixed
            // text.
            objSEGMTBM_XUID_CODE.Text = "UID02141A";
            oXForm.AuthObject(objSEGMTBM_XUID_CODE);

			
            // Dependencies are attached only after every fixed, generated and caption control is
            // in the form. The form is then handed to the window.
            objXDepend.Process();
            oXForm.AddXDepend(objXDepend.Depends);
            oWindow.AddWebForm(oXForm);

            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            // Same query code stored in _STATUS_DATA["ZZUSQL_CODE"]. The grid pages 15 rows at a
            // time.
            _WebCellsPanel.USQL_CODE = "QID02141A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;
            // The grid's OnInit runs before WxfLook_Up is switched on.
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            // USQL_CODE was set non-empty just above, so the grid is always added here. The same
            // test guards the filter code in Render.
            if (_WebCellsPanel.USQL_CODE != "")
            {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }
            oWindow.DbName = DbName;
            // The window is initialised last, after every panel, lookup, form and grid has been
            // added.
            oWindow.OnInit(objHttpContext);
        }

        // Tag 處理
        public void Render(HtmlTextWriter objTextWriter)
        {
            // Publishes the grid's view status to the "UID02141A" panel before the toolbar is
            // built.
            objWebPanels.setValue("UID02141A", "view_status", _WebCellsPanel.VIEW_STATUS);

            // 讀取狀態管控畫面按鈕權限設定
            objWebPanels["UID02141A", "stage"] = ZZVIEW_STAGEU_CODE;

            // The basic toolbar is chosen by the entity's DATA_STATUS_CODE, so it reflects the
            // record that setValue or Entity loaded. Its buttons replace objWebBTNS.
            dbToolbar objZZBTNS = new dbToolbar();
            objZZBTNS.BTNS_CODE = "BASIC;";
            objZZBTNS.UID_CODE = UID_CODE;
            objZZBTNS.Trans = Trans;
            objZZBTNS.DATA_STATUS_CODE = _UID02141AEntity.DATA_STATUS_CODE;
            objZZBTNS.Process();
            this.objWebBTNS = objZZBTNS.XWebBTNS;

            // Built from "UID02141A_FUNS;Basic_VFS" as class FUNS, using the same data status.
            ZZBTNS objZZFUNS = new ZZBTNS();
            objZZFUNS.BTNS_CODE = "UID02141A_FUNS;Basic_VFS";
            objZZFUNS.UID_CODE = UID_CODE;
            objZZFUNS.BTN_CLASS_CODE = "FUNS";
            objZZFUNS.Trans = Trans;
            objZZFUNS.DATA_STATUS_CODE = _UID02141AEntity.DATA_STATUS_CODE;
            objZZFUNS.Process();
            if (objZZFUNS.BTNS != null)
            {
            }

            // The PRINT class buttons also receive the current view stage, which the FUNS set does
            // not.
            ZZBTNS objZZPRINT = new ZZBTNS();
            objZZPRINT.BTNS_CODE = "ADVANCE;UID02141A";
            objZZPRINT.UID_CODE = UID_CODE;
            objZZPRINT.BTN_CLASS_CODE = "PRINT";
            objZZPRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objZZPRINT.Trans = Trans;
            objZZPRINT.DATA_STATUS_CODE = _UID02141AEntity.DATA_STATUS_CODE;
            objZZPRINT.Process();
            if (objZZPRINT.BTNS != null)
            {
            }

            oWindow.AddToolBar(objWebBTNS);
            // The stage code is shown in its caption and saved back to the status store with the
            // view status. OnInit reads both again on the next request.
            objSEGMTBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;

            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // The grid is given the entity's PK_DATA as its pointer value before it processes.
            _WebCellsPanel.Pointer_Value = _UID02141AEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "")
            {
                // A filter is added only when both a search column option and lookup text are
                // present. If either is empty, the grid processes unfiltered.
                if ((_WebOption.Text != "") && (_WebLookup.Text != ""))
                {
                    // The all-columns list starts with a semicolon:
                    // ";SEGMTBM.SEGM_CODE;...;SEGMTBM.SEGN_NAME04", seven columns in all.
                    string strWebOption = "";
                    strWebOption += ";SEGMTBM.SEGM_CODE";
                    strWebOption += ";SEGMTBM.SEGM_NAME01";
                    strWebOption += ";SEGMTBM.SEGN_CODE";
                    strWebOption += ";SEGMTBM.SEGN_NAME01";
                    strWebOption += ";SEGMTBM.SEGN_NAME02";
                    strWebOption += ";SEGMTBM.SEGN_NAME03";
                    strWebOption += ";SEGMTBM.SEGN_NAME04";


                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);

                    // An option text that already holds a ";" is treated as a column list and
                    // searched as any-column.
                    if (_WebOption.Text.IndexOf(";") >= 0)
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    }
                    else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", strWebOption, _WebLookup.Text);
                    }
                    else
                    {
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                    }
                }
            }

            // Runs after the view codes, pointer and any filter are set, so they all apply to this
            // pass.
            _WebCellsPanel.Process();

            // The window gets the status store that now holds the updated view codes, plus the
            // shared Exceptions list, and then writes the page.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = "UID02141A";
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);
        }

        #region ≡≡Getter　Setter Function declaration　本程式變數描述　Local Var declaration

        /// <summary>
        /// Lets the caller swap in a whole entity. getValue and Render use whatever instance is
        /// held here.
        /// </summary>
        public UID02141AE Entity
        {
            get
            {
                return _UID02141AEntity;
            }
            set
            {
                _UID02141AEntity = value;
            }
        }

        /// <summary>
        /// Lookup text that Render uses as the search value when building the grid filter.
        /// </summary>
        public string ZZLookup
        {
            get
            {
                return _WebLookup.Text;
            }
            set
            {
                _WebLookup.Text = value;
            }
        }

        /// <summary>
        /// Selected search column or columns. Render reads it to choose between a single-column and
        /// an any-column filter.
        /// </summary>
        public string ZZWebOption
        {
            get
            {
                return _WebOption.Text;
            }
            set
            {
                _WebOption.Text = value;
            }
        }

        /// <summary>
        /// OnInit overwrites this with the dbTab panels, so only a value set after OnInit survives.
        /// </summary>
        public WebPanels ZZPanels
        {
            get
            {
                return objWebPanels;
            }
            set
            {
                objWebPanels = value;
            }
        }

        /// <summary>
        /// OnInit overwrites this with ZZGeneral.DbName() before opening Trans.
        /// </summary>
        public string DbName
        {
            get
            {
                return _DbName;
            }
            set
            {
                _DbName = value;
            }
        }

        /// <summary>
        /// Names the live session block that OnInit reads the logon id and language from. OnInit
        /// loads it from the status store.
        /// </summary>
        public string ZZLiveBlock
        {
            get
            {
                return _ZZLiveBlock;
            }
            set
            {
                _ZZLiveBlock = value;
            }
        }


        /// <summary>
        /// Filled in OnInit from the live block and used for the SECURITY_CODE access check.
        /// </summary>
        public string ZZLOGON_ID
        {
            get
            {
                return _ZZLOGON_ID;
            }
            set
            {
                _ZZLOGON_ID = value;
            }
        }
        /// <summary>
        /// Loaded from the status store in OnInit. No other method shown here reads it.
        /// </summary>
        public string ZZEventOpts
        {
            get
            {
                return _ZZEventOpts;
            }
            set
            {
                _ZZEventOpts = value;
            }
        }
        /// <summary>
        /// Read in OnInit, then written back to the status store and given to the window and grid
        /// in Render.
        /// </summary>
        public string ZZVIEW_STATUS_CODE
        {
            get
            {
                return _ZZVIEW_STATUS_CODE;
            }
            set
            {
                _ZZVIEW_STATUS_CODE = value;
            }
        }

        /// <summary>
        /// The stage is shown in the USTAGE_CODE caption and passed to the print buttons, the
        /// window and the grid.
        /// </summary>
        public string ZZVIEW_STAGEU_CODE
        {
            get
            {
                return _ZZVIEW_STAGEU_CODE;
            }
            set
            {
                _ZZVIEW_STAGEU_CODE = value;
            }
        }

        /// <summary>
        /// Loaded from the status store in OnInit, together with ZZEventStage.
        /// </summary>
        public string ZZEventStatus
        {
            get
            {
                return _ZZEventStatus;
            }
            set
            {
                _ZZEventStatus = value;
            }
        }
        public string ZZEventStage
        {
            get
            {
                return _ZZEventStage;
            }
            set
            {
                _ZZEventStage = value;
            }
        }
        /// <summary>
        /// Loaded in OnInit and handed to the grid in Render.
        /// </summary>
        public string ZZEventArgs
        {
            get
            {
                return _ZZEventArgs;
            }
            set
            {
                _ZZEventArgs = value;
            }
        }
        /// <summary>
        /// OnInit sets this from the status store, or from the live block when the store's value is
        /// empty.
        /// </summary>
        public string LOGON_LANG
        {
            get
            {
                return _LOGON_LANG;
            }
            set
            {
                _LOGON_LANG = value;
            }
        }

        /// <summary>
        /// Not read or set by any other member shown here.
        /// </summary>
        public string ATVT_CODE
        {
            get
            {
                return _ATVT_CODE;
            }
            set
            {
                _ATVT_CODE = value;
            }
        }

        /// <summary>
        /// Separate from the entity's DATA_STATUS_CODE, which is the value the toolbars in Render
        /// use.
        /// </summary>
        public string DATA_STATUS_CODE
        {
            get
            {
                return _DATA_STATUS_CODE;
            }
            set
            {
                _DATA_STATUS_CODE = value;
            }
        }

        #endregion
    }
}
