using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework
{
    /// <summary>
    /// A page's action as the web host calls it: OnInit, Process (one handler for the posted
    /// event), then Render.
    /// </summary>
    public abstract class BaseAction : IHttpHandler
    {
        public StreamContext Trans { get; set; }

        public string DbName { get; set; }

        public string ZZEventArgs { get; set; }

        public string ZZVIEW_STATUS_CODE { get; set; }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext objHttpContext)
        {
            objHttpContext.Response.ContentType = "text/html";
            OnInit(objHttpContext);
            Process();
            HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
            Render(objTextWriter);
            objTextWriter.Flush();
        }

        public abstract void OnInit(HttpContext objHttpContext);

        public abstract void Render(HtmlTextWriter objTextWriter);

        public abstract void OnRetrieve(string cDefined_Code);

        public abstract void OnDefault();

        public abstract void OnAddNew();

        public abstract void OnUpdate();

        public abstract void OnDelete();

        public abstract void OnUserDef(string cAction_Code, string cDefined_Code);

        /// <summary>
        /// ZZEventArgs is EVENT or EVENT:CODE. RETRIEVE and the empty event of the first request
        /// retrieve; ADDNEW, UPDATE, DELETE and DEFAULT go to their handler; any other event is
        /// user-defined.
        /// </summary>
        public virtual void Process()
        {
            string cEvent = ZZEventArgs ?? "";
            string cCode = "";
            int i = cEvent.IndexOf(':');
            if (i >= 0)
            {
                cCode = cEvent.Substring(i + 1);
                cEvent = cEvent.Substring(0, i);
            }
            switch (cEvent)
            {
                case "":
                case "RETRIEVE":
                    OnRetrieve(cCode);
                    break;
                case "ADDNEW":
                    OnAddNew();
                    break;
                case "UPDATE":
                    OnUpdate();
                    break;
                case "DELETE":
                    OnDelete();
                    break;
                case "DEFAULT":
                    OnDefault();
                    break;
                default:
                    OnUserDef(cEvent, cCode);
                    break;
            }
        }
    }

    /// <summary>
    /// The request's state fields; rendered back as hidden fields, the event fields empty.
    /// </summary>
    public class XStatus
    {
        private static readonly string[] _Fields = { "ZZLiveBlock", "LOGON_LANG", "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" };
        private VContexts _Values = new VContexts();

        public string this[string cName]
        {
            get { return _Values[cName]; }
            set { _Values[cName] = value; }
        }

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string cField in _Fields)
            {
                _Values[cField] = ZZGeneral.XRequest(cField);
            }
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            foreach (string cField in _Fields)
            {
                string cValue = cField == "IsPostBack" ? "YES" : cField.StartsWith("ZZEvent") ? "" : _Values[cField];
                AComponent.WriteHidden(objTextWriter, cField, cValue);
            }
        }
    }

    /// <summary>
    /// The live blocks of signed-in users, kept in ZZLIVE_BLOCK: LOGON_ID, LOGON_LANG.
    /// </summary>
    public class XLiveManagement
    {
        private static XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance()
        {
            return _Instance;
        }

        public string DbName { get; set; }

        public VContexts this[string cZZLiveBlock]
        {
            get
            {
                List<VContexts> objRows = VContexts.Rows(new StreamContext(DbName), "SELECT * FROM ZZLIVE_BLOCK WHERE LIVE_BLOCK = @p0", cZZLiveBlock);
                return objRows.Count > 0 ? objRows[0] : new VContexts();
            }
        }
    }

    /// <summary>
    /// The captions kept in ZZCAPTION; a label without one reads as itself.
    /// </summary>
    public class ZZCaptions
    {
        private VContexts _Captions = new VContexts();

        public string DbName { get; set; }

        public void LoadCaption()
        {
            foreach (VContexts objRow in VContexts.Rows(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
            {
                _Captions[objRow.getValue("UID_CODE") + "." + objRow.getValue("LABEL_ID")] = objRow.getValue("CAPTION");
            }
        }

        public string Caption(string cUID_CODE, string cLabel)
        {
            string cCaption = _Captions[cUID_CODE + "." + cLabel];
            return cCaption != "" ? cCaption : cLabel;
        }
    }

    /// <summary>
    /// Makes the panels of a page from its tabs kept in ZZTAB.
    /// </summary>
    public class dbTab
    {
        public string UID_CODE { get; set; }

        public StreamContext Trans { get; set; }

        public WebPanels Panels { get; private set; }

        public void Create()
        {
            Panels = new WebPanels();
            foreach (VContexts objRow in VContexts.Rows(Trans, "SELECT TAB_CODE, CAPTION FROM ZZTAB WHERE UID_CODE = @p0 ORDER BY SEQ", UID_CODE))
            {
                Panels.Tabs.Add(objRow);
            }
        }
    }

    /// <summary>
    /// A page's tabs, and the values that it keeps by tab and key from one request to the next.
    /// </summary>
    public class WebPanels
    {
        private Dictionary<string, VContexts> _Values = new Dictionary<string, VContexts>(StringComparer.OrdinalIgnoreCase);

        public WebPanels()
        {
            Tabs = new List<VContexts>();
        }

        public List<VContexts> Tabs { get; private set; }

        public string this[string cTab, string cKey]
        {
            get { return _Values.ContainsKey(cTab) ? _Values[cTab][cKey] : ""; }
            set
            {
                if (!_Values.ContainsKey(cTab))
                {
                    _Values[cTab] = new VContexts();
                }
                _Values[cTab][cKey] = value;
            }
        }

        public VContexts getVContexts(string cTab, string cKey)
        {
            return VContexts.Parse(this[cTab, cKey]);
        }

        public void setValue(string cTab, string cKey, VContexts objValues)
        {
            this[cTab, cKey] = objValues.ToString();
        }

        /// <summary>
        /// The kept values as one text, as Load reads them back.
        /// </summary>
        public string Save()
        {
            VContexts objAll = new VContexts();
            foreach (KeyValuePair<string, VContexts> objTab in _Values)
            {
                objAll[objTab.Key] = objTab.Value.ToString();
            }
            return objAll.ToString();
        }

        public void Load(string cText)
        {
            VContexts objAll = VContexts.Parse(cText);
            foreach (string cTab in objAll.Names)
            {
                _Values[cTab] = VContexts.Parse(objAll[cTab]);
            }
        }
    }

    public class XOption
    {
        public string UID_CODE { get; set; }

        public StreamContext Trans { get; set; }
    }

    /// <summary>
    /// Reads a page's field dependencies kept in ZZDEPEND.
    /// </summary>
    public class XDepend
    {
        public string UID_CODE { get; set; }

        public StreamContext Trans { get; set; }

        public List<VContexts> Depends { get; private set; }

        public void Process()
        {
            Depends = VContexts.Rows(Trans, "SELECT * FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
        }
    }

    /// <summary>
    /// Reads a page's custom fields kept in ZZCDF.
    /// </summary>
    public class ZZCDF
    {
        public string UID_CODE { get; set; }

        public StreamContext Trans { get; set; }

        public List<VContexts> ZZCDFS { get; private set; }

        public void Process()
        {
            ZZCDFS = VContexts.Rows(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    /// <summary>
    /// Reads the buttons of the sets in BTNS_CODE (';' list) and of class BTN_CLASS_CODE, kept in
    /// ZZBTNS, that show for DATA_STATUS_CODE.
    /// </summary>
    public class ZZBTNS
    {
        public ZZBTNS()
        {
            BTN_CLASS_CODE = "";
        }

        public string BTNS_CODE { get; set; }

        public string UID_CODE { get; set; }

        public string BTN_CLASS_CODE { get; set; }

        public StreamContext Trans { get; set; }

        public string DATA_STATUS_CODE { get; set; }

        public string VIEW_STAGEU_CODE { get; set; }

        public List<VContexts> BTNS { get; private set; }

        public Ixlelin.Framework.UI.WebBTNS XWebBTNS
        {
            get { return new Ixlelin.Framework.UI.WebBTNS { BTNS = BTNS }; }
        }

        public void Process()
        {
            BTNS = new List<VContexts>();
            string[] cSets = BTNS_CODE.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (VContexts objRow in VContexts.Rows(Trans, "SELECT * FROM ZZBTNS WHERE BTNS_CODE = ANY(@p0) AND BTN_CLASS_CODE = @p1 ORDER BY SEQ", cSets, BTN_CLASS_CODE))
            {
                if (Array.IndexOf(objRow.getValue("DATA_STATUS_CODE").Split(','), DATA_STATUS_CODE) >= 0)
                {
                    BTNS.Add(objRow);
                }
            }
        }
    }

    /// <summary>
    /// The toolbar's buttons: those of class TOOLBAR.
    /// </summary>
    public class dbToolbar : ZZBTNS
    {
        public dbToolbar()
        {
            BTN_CLASS_CODE = "TOOLBAR";
        }
    }
}
