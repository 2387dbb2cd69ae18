/*
 * Writes a whole page as one post form. XForm puts the form's controls in a table, sorted by
 * Index, with the AuthObject captions after them. Window writes the status fields, tabs, toolbar,
 * lookup, exceptions, form and list in that order. Its zzPost script fills the ZZEventArgs,
 * ZZEventStatus and ZZEventOpts hidden fields written by WindowsStatus and submits. OnInit reads
 * the kept panel values and the posted control values back. So the Add methods must run before
 * OnInit, and WindowsStatus and Exceptions must be set before Render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// The controls of a page's form, written by Index; NEW_LINE starts a row. The captions added
    /// by AuthObject follow them.
    /// </summary>
    public class XForm
    {
        private List<AComponent> _Objects = new List<AComponent>();
        /// <summary>
        /// Kept in the order added and always written after the sorted Objects; Window.OnInit does
        /// not fill their Text.
        /// </summary>
        private List<AComponent> _AuthObjects = new List<AComponent>();

        public string UID_CODE { get; set; }

        public string DbName { get; set; }

        public List<VContexts> Depends { get; private set; }

        public List<AComponent> Objects
        {
            get { return _Objects; }
        }

        public void AddObject(AComponent objComponent)
        {
            _Objects.Add(objComponent);
        }

        public void AuthObject(AComponent objComponent)
        {
            _AuthObjects.Add(objComponent);
        }

        /// <summary>
        /// Replaces any earlier list rather than adding to it.
        /// </summary>
        public void AddXDepend(List<VContexts> objDepends)
        {
            Depends = objDepends;
        }

        public void Render(HtmlTextWriter objTextWriter, string cVIEW_STATUS_CODE)
        {
            objTextWriter.Write("<table class=\"form\"><tr>");
            bool bFirst = true;
            // OrderBy is stable, so controls with the same Index keep the order in which they were
            // added.
            foreach (AComponent objComponent in _Objects.OrderBy(objObject => objObject.Index).Concat(_AuthObjects))
            {
                objComponent.VIEW_STATUS_CODE = cVIEW_STATUS_CODE;
                // Hidden controls get no caption cell and do not count as the first cell, so they
                // never start a row.
                if (objComponent.STATUS_CODE == "HIDDEN")
                {
                    objComponent.Render(objTextWriter);
                    continue;
                }
                // NEW_LINE on the first visible control is ignored, so the table never opens with
                // an empty row.
                if (objComponent.NEW_LINE && !bFirst)
                {
                    objTextWriter.Write("</tr><tr>");
                }
                bFirst = false;
                objTextWriter.Write("<td>" + AComponent.Encode(objComponent.Caption) + (objComponent.Compulsory ? "*" : "") + "</td><td>");
                objComponent.Render(objTextWriter);
                objTextWriter.Write("</td>");
            }
            objTextWriter.Write("</tr></table>");
        }
    }

    /// <summary>
    /// One page: the status fields, the tabs, the toolbar, the quick lookup, the exceptions, the
    /// form and the list, in one post form. Each button calls zzPost(event, status, options).
    /// </summary>
    public class Window
    {
        /// <summary>
        /// Panels, form and toolbar start as empty instances so Render works without their Add
        /// call; lookup and list start null and are skipped.
        /// </summary>
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form = new XForm();
        private WebCellsPanel _WxfPanel;
        private WebBTNS _ToolBar = new WebBTNS();

        public StreamContext Trans { get; set; }

        public string ZZLiveBlock { get; set; }

        public string LOGON_LANG { get; set; }

        public string DbName { get; set; }

        public string VIEW_STATUS_CODE { get; set; }

        public string VIEW_STAGEU_CODE { get; set; }

        public XStatus WindowsStatus { get; set; }

        public string UID_CODE { get; set; }

        public string Template { get; set; }

        public List<LogisticException> Exceptions { get; set; }

        public void AddPanels(WebPanels objPanels)
        {
            _Panels = objPanels;
        }

        public void AddLookUp(WebLookup objLookup)
        {
            _Lookup = objLookup;
        }

        public void AddWebForm(XForm objForm)
        {
            _Form = objForm;
        }

        public void AddWxfPanel(WebCellsPanel objWxfPanel)
        {
            _WxfPanel = objWxfPanel;
        }

        public void AddToolBar(WebBTNS objToolBar)
        {
            _ToolBar = objToolBar;
        }

        /// <summary>
        /// Reads the panels' kept values and the posted values of the form and the lookup.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            // Reads back what Render wrote from _Panels.Save(); AddPanels after this would drop
            // the loaded values.
            _Panels.Load(ZZGeneral.XRequest("ZZPANELS"));
            foreach (AComponent objComponent in _Form.Objects)
            {
                objComponent.Text = ZZGeneral.XRequest(objComponent.Name);
            }
            if (_Lookup != null)
            {
                _Lookup.Text = ZZGeneral.XRequest(_Lookup.Name);
                _Lookup.XWebOption.Text = ZZGeneral.XRequest(_Lookup.XWebOption.Name);
            }
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            // zzPost sets event, status and options on the first form and submits; e.g.
            // zzPost('RETRIEVE:PAGE','V','') posts ZZEventArgs=RETRIEVE:PAGE.
            objTextWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + AComponent.Encode(UID_CODE) + "</title>"
                + "<script>function zzPost(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}</script>"
                + "<style>.current{background:#ddf}.exceptions{color:#c00}</style></head><body><form method=\"post\">");
            // Must come inside the form, since it writes the hidden event fields that zzPost
            // fills.
            WindowsStatus.Render(objTextWriter);
            AComponent.WriteHidden(objTextWriter, "ZZPANELS", _Panels.Save());
            objTextWriter.Write("<div class=\"tabs\">");
            foreach (VContexts objTab in _Panels.Tabs)
            {
                // A tab posts RETRIEVE:ACTIVETAB with its TAB_CODE as the options.
                objTextWriter.Write("<button type=\"button\" name=\"tab_" + AComponent.Encode(objTab.getValue("TAB_CODE")) + "\" onclick=\"zzPost('RETRIEVE:ACTIVETAB','"
                    + AComponent.Encode(VIEW_STATUS_CODE) + "','" + AComponent.Encode(objTab.getValue("TAB_CODE")) + "')\">" + AComponent.Encode(objTab.getValue("CAPTION")) + "</button>");
            }
            objTextWriter.Write("</div><div class=\"toolbar\">");
            _ToolBar.Render(objTextWriter);
            objTextWriter.Write("</div><div class=\"lookup\">");
            if (_Lookup != null)
            {
                _Lookup.Render(objTextWriter);
            }
            objTextWriter.Write("</div><ul class=\"exceptions\">");
            // Exceptions must not be null; an empty list writes an empty ul.
            foreach (LogisticException objException in Exceptions)
            {
                objTextWriter.Write("<li>" + AComponent.Encode(objException.Name + " " + objException.Logistic + " " + objException.Refx) + "</li>");
            }
            objTextWriter.Write("</ul>");
            _Form.Render(objTextWriter, VIEW_STATUS_CODE);
            if (_WxfPanel != null)
            {
                _WxfPanel.Render(objTextWriter);
            }
            objTextWriter.Write("</form></body></html>");
        }
    }
}
