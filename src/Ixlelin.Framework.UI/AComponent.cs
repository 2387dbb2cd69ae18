/*
 * Writes form controls as HTML input, select, span and button markup. AComponent.Render either
 * emits a hidden field or calls RenderControl with whether the control is editable. Each subclass
 * overrides either the input type or RenderControl as a whole. Values, names and captions pass
 * through Encode before being written. WebLookup and WebBTNS call a client function zzPost from
 * their buttons.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Business
{
    /// <summary>
    /// A control of a form. It can be edited only in the view statuses that its STATUS_CODE lists;
    /// elsewhere it is shown read-only, and still posted. STATUS_CODE HIDDEN makes a hidden field.
    /// </summary>
    public abstract class AComponent
    {
        /// <summary>
        /// Strings start empty so Render and RenderControl can compare and split them without null
        /// checks. The numeric properties stay 0, which leaves out maxlength.
        /// </summary>
        public AComponent()
        {
            Name = "";
            OnBlurEvents = "";
            STATUS_CODE = "";
            Caption = "";
            Text = "";
            VIEW_STATUS_CODE = "";
        }

        public string Name { get; set; }

        public string OnBlurEvents { get; set; }

        public int Length { get; set; }

        public int Height { get; set; }

        public int Decimal_Point { get; set; }

        public string STATUS_CODE { get; set; }

        public bool Compulsory { get; set; }

        public string Caption { get; set; }

        public int COLSPAN { get; set; }

        public int ROWSPAN { get; set; }

        public int Index { get; set; }

        public bool NEW_LINE { get; set; }

        public bool NEW_CELL { get; set; }

        public bool LINE_REVEAL { get; set; }

        public virtual string Text { get; set; }

        public string VIEW_STATUS_CODE { get; set; }

        public string VIEW_STAGEU_CODE { get; set; }

        public void Render(HtmlTextWriter objTextWriter)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                WriteHidden(objTextWriter, Name, Text);
            }
            else
            {
                // Editable only when the view status is set and equals one entry of the comma list
                // exactly. STATUS_CODE "NEW,EDIT" with VIEW_STATUS_CODE "EDIT" is editable; with
                // "VIEW" or " EDIT" it is read-only.
                RenderControl(objTextWriter, VIEW_STATUS_CODE != "" && Array.IndexOf(STATUS_CODE.Split(','), VIEW_STATUS_CODE) >= 0);
            }
        }

        protected virtual string InputType
        {
            get { return "text"; }
        }

        protected internal virtual void RenderControl(HtmlTextWriter objTextWriter, bool bEditable)
        {
            // readonly, unlike disabled, still sends the value with the form. A Length of 0 writes
            // no maxlength.
            objTextWriter.Write("<input type=\"" + InputType + "\" name=\"" + Encode(Name) + "\" value=\"" + Encode(Text) + "\""
                + (Length > 0 ? " maxlength=\"" + Length + "\"" : "")
                + (OnBlurEvents != "" ? " onblur=\"" + Encode(OnBlurEvents) + "\"" : "")
                + (bEditable ? "" : " readonly") + ">");
        }

        public static void WriteHidden(HtmlTextWriter objTextWriter, string cName, string cValue)
        {
            objTextWriter.Write("<input type=\"hidden\" name=\"" + Encode(cName) + "\" value=\"" + Encode(cValue) + "\">");
        }

        public static string Encode(string cText)
        {
            // A null is written as an empty string rather than failing.
            return HttpUtility.HtmlEncode(cText ?? "");
        }
    }
}

namespace Ixlelin.Framework.UI
{
    public class WebTextBox : AComponent
    {
    }

    public class WebDateBox : AComponent
    {
        protected override string InputType
        {
            get { return "date"; }
        }
    }

    public class WebFloatBox : AComponent
    {
        protected override string InputType
        {
            get { return "number"; }
        }
    }

    /// <summary>
    /// A check box whose value, True or False, goes in a hidden field of its name.
    /// </summary>
    public class WebCheckBox : AComponent
    {
        protected internal override void RenderControl(HtmlTextWriter objTextWriter, bool bEditable)
        {
            // The hidden field is written directly before the checkbox with nothing in between, so
            // this.previousSibling in onclick is that field. It carries the value even when the
            // checkbox is disabled and so is not posted.
            WriteHidden(objTextWriter, Name, Text);
            objTextWriter.Write("<input type=\"checkbox\" onclick=\"this.previousSibling.value=this.checked?'True':'False'\""
                + (new XConvert().ToBoolean(Text) ? " checked" : "") + (bEditable ? "" : " disabled") + ">");
        }
    }

    public class WebHideBox : AComponent
    {
        protected internal override void RenderControl(HtmlTextWriter objTextWriter, bool bEditable)
        {
            // Always written as a hidden field, whatever the status.
            WriteHidden(objTextWriter, Name, Text);
        }
    }

    /// <summary>
    /// A value shown as text.
    /// </summary>
    public class WebCaption : AComponent
    {
        protected internal override void RenderControl(HtmlTextWriter objTextWriter, bool bEditable)
        {
            // A span is not a form field, so the value is shown but not posted.
            objTextWriter.Write("<span id=\"" + Encode(Name) + "\">" + Encode(Text) + "</span>");
        }
    }

    /// <summary>
    /// A list of options; an empty Text stands on the first option, as a select does.
    /// </summary>
    public class WebOption : AComponent
    {
        /// <summary>
        /// Pairs of value and caption, written in the order they were added.
        /// </summary>
        private List<string[]> _Options = new List<string[]>();

        public override string Text
        {
            // With an empty Text the first option's value is returned, so that option is the one
            // marked selected; e.g. options A and B with Text "" select A.
            get { return base.Text != "" || _Options.Count == 0 ? base.Text : _Options[0][0]; }
            // A null is stored as "", so the getter's comparison holds.
            set { base.Text = value ?? ""; }
        }

        public void Add(string cValue, string cCaption)
        {
            _Options.Add(new string[] { cValue, cCaption });
        }

        protected internal override void RenderControl(HtmlTextWriter objTextWriter, bool bEditable)
        {
            objTextWriter.Write("<select name=\"" + Encode(Name) + "\"" + (bEditable ? "" : " disabled") + ">");
            foreach (string[] cOption in _Options)
            {
                // Values are compared with Text exactly and case-sensitively.
                objTextWriter.Write("<option value=\"" + Encode(cOption[0]) + "\"" + (cOption[0] == Text ? " selected" : "") + ">" + Encode(cOption[1]) + "</option>");
            }
            objTextWriter.Write("</select>");
        }
    }

    /// <summary>
    /// The quick lookup: the list of columns, always shown as a list, a text box and the button
    /// that posts RETRIEVE:LOOKUP.
    /// </summary>
    public class WebLookup : AComponent
    {
        public WebLookup()
        {
            Name = "Txt_Quick_Data";
        }

        public string UGET_CODE { get; set; }

        public StreamContext Trans { get; set; }

        public string DbName { get; set; }

        public WebOption XWebOption { get; set; }

        protected internal override void RenderControl(HtmlTextWriter objTextWriter, bool bEditable)
        {
            // bEditable is ignored: the list and the box are always editable. XWebOption must be
            // set before rendering.
            XWebOption.RenderControl(objTextWriter, true);
            // The base input is named by Name, which is Txt_Quick_Data unless changed.
            base.RenderControl(objTextWriter, true);
            objTextWriter.Write("<button type=\"button\" name=\"btn_LOOKUP\" onclick=\"zzPost('RETRIEVE:LOOKUP','VIEW','')\">Search</button>");
        }
    }

    /// <summary>
    /// Buttons; each posts its EVENT_ARGS with EVENT_STATUS.
    /// </summary>
    public class WebBTNS
    {
        public WebBTNS()
        {
            BTNS = new List<VContexts>();
        }

        public List<VContexts> BTNS { get; set; }

        public void Render(HtmlTextWriter objTextWriter)
        {
            foreach (VContexts objButton in BTNS)
            {
                // Each button's code, arguments, status and caption come from its context by key.
                // All of them are HTML-encoded before they go into the name, the onclick arguments
                // and the label.
                objTextWriter.Write("<button type=\"button\" name=\"btn_" + AComponent.Encode(objButton.getValue("BTN_CODE")) + "\" onclick=\"zzPost('"
                    + AComponent.Encode(objButton.getValue("EVENT_ARGS")) + "','" + AComponent.Encode(objButton.getValue("EVENT_STATUS")) + "','')\">"
                    + AComponent.Encode(objButton.getValue("CAPTION")) + "</button>");
            }
        }
    }
}
