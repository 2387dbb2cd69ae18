/*
 * Runs one web panel's events for a single SEGMTBM record and carries that record between the page
 * view (UID02141AV) and the model object (UID02141AM). Process opens a writeable StreamContext,
 * hands it to the model, initializes the model and then runs base.Process(). The OnDefault,
 * OnUpdate, OnAddNew and OnDelete handlers pass the view's entity to the model and commit only
 * when the returned entity has no exceptions. OnRetrieve and OnUserDef also copy a clean result
 * back to the view. OnInit must run before Process, because it copies the database name and event
 * settings out of the view. UID02141AE is the record those calls exchange.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.CS;
using Ixlelin.Framework.Security;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
  /// <summary>
  /// Page action whose handlers share the fields below within one request, so state set in one
  /// handler is visible to any handler it calls.
  /// </summary>
  public class UID02141AUI : BaseAction
  {
    /// <summary>
    /// Source name passed to every ZZTrace call in this class.
    /// </summary>
    const string ZFILE_NAME = "UID02141AC";
    const string IXLELIN_EDITION = "MIN";
    /// <summary>
    /// Shared by OnRetrieve and OnUserDef, which set UDEF_CODE and other members without clearing
    /// them first; anything OnRetrieve puts in Data stays there for later calls on this instance.
    /// </summary>
    private XEventArgs _XEventArgs = new XEventArgs();
    private UID02141AM _UID02141AM = new UID02141AM();
    private WebLookup objWebLookup = new WebLookup();
    private WebOption objWebOption = new WebOption();
    /// <summary>
    /// Gets its VIEW_STATUS only in the ACTIVETAB branch of OnRetrieve.
    /// </summary>
    private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
    private ZZCaptions _Captions = new ZZCaptions();
    private UID02141AV _UID02141AV = new UID02141AV();
    
    public UID02141AUI()
    {
    }

    /// <summary>
    /// The defined code decides how the search input is prepared before the model's Retrieves runs.
    /// LOOKUP sets search data and columns, PICKUP takes the key from event options, and ACTIVETAB
    /// restores saved panel values. Any other code, such as "NEXT" from OnDelete, goes straight to
    /// Retrieves with the view's entity as it is.
    /// </summary>
    public override void OnRetrieve(string cDefined_Code)
    {
      _XEventArgs.UDEF_CODE = cDefined_Code;
      // PICKUP and ACTIVETAB set SEGM_CODE on this object, so it is the key the model receives.
      UID02141AE _Param   = _UID02141AV.Entity;

      if (cDefined_Code == "LOOKUP")
      {
        if (_UID02141AV.ZZWebOption != "")
        {
          // The ZZLOOKUP_ANY_COLUMN option searches several columns; any other non-empty option is
          // taken as the single column name.
          if (_UID02141AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
          {
            _XEventArgs.Data["LOOKUP_DATA"]        = _UID02141AV.ZZLookup;
            _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02141AV.ZZWebOption;
            _UID02141AV.ZZPanels["UID02141A", "lookup"] = _UID02141AV.ZZLookup;
            _UID02141AV.ZZPanels["UID02141A", "column"] = _UID02141AV.ZZWebOption;
          }
          else
          {
            // Each column is added with a leading ';', so the result begins with a separator:
            // ";SEGMTBM.SEGM_CODE;SEGMTBM.SEGM_NAME01;..." through SEGN_NAME04, seven columns in
            // all.
            string lookupcolumn = "";
            lookupcolumn += ";SEGMTBM.SEGM_CODE";
            lookupcolumn += ";SEGMTBM.SEGM_NAME01";
            lookupcolumn += ";SEGMTBM.SEGN_CODE";
            lookupcolumn += ";SEGMTBM.SEGN_NAME01";
            lookupcolumn += ";SEGMTBM.SEGN_NAME02";
            lookupcolumn += ";SEGMTBM.SEGN_NAME03";
            lookupcolumn += ";SEGMTBM.SEGN_NAME04";
            
            _XEventArgs.Data["LOOKUP_DATA"]        = _UID02141AV.ZZLookup;
            _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = lookupcolumn;
            _UID02141AV.ZZPanels["UID02141A", "lookup"] = _UID02141AV.ZZLookup;
            // The panel stores the option name, not the built list, so after ACTIVETAB restores it
            // the next LOOKUP takes this branch again and rebuilds the list.
            _UID02141AV.ZZPanels["UID02141A", "column"] = "ZZLOOKUP_ANY_COLUMN";
          }
        }
        else
        {
          // With no option chosen, the search runs against SEGM_CODE alone.
          _XEventArgs.Data["LOOKUP_DATA"]        = _UID02141AV.ZZLookup;
          _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "SEGM_CODE";
          _UID02141AV.ZZPanels["UID02141A", "lookup"] = _UID02141AV.ZZLookup;
          // The panel keeps the empty web option under "column", so ACTIVETAB restores no column
          // and the next lookup falls back to SEGM_CODE again.
          _UID02141AV.ZZPanels["UID02141A", "column"] = _UID02141AV.ZZWebOption;
        }
      }
      else if (cDefined_Code == "PICKUP")
      {
        // ZZEventOpts holds pairs separated by '|', with '=' between name and value and Base64
        // decoding on; only the SEGM_CODE entry is read.
        Spliter objSpliter = new Spliter(_UID02141AV.ZZEventOpts);
        objSpliter.Separator    = '|';
        objSpliter.Separatorb   = '=';
        objSpliter.DecodeBase64 = true;
        objSpliter.Split();
        _Param.SEGM_CODE      = objSpliter["SEGM_CODE"]; 
      }
      else if (cDefined_Code == "ACTIVETAB")
      {
        // Restores lookup text, column option and stage that were saved in the panel store under
        // "UID02141A", along with the key kept under "XSEGM_CODE".
        _UID02141AV.ZZLookup      = _UID02141AV.ZZPanels["UID02141A", "lookup"];
        _UID02141AV.ZZWebOption   = _UID02141AV.ZZPanels["UID02141A", "column"];
        _UID02141AV.ZZEventStage  = _UID02141AV.ZZPanels["UID02141A", "stage"];
        oWebWxfPanel.VIEW_STATUS  = _UID02141AV.ZZPanels.getVContexts("UID02141A", "view_status");        
        _Param.SEGM_CODE          = _UID02141AV.ZZPanels["UID02141A", "XSEGM_CODE"];        
      }
      ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");  
      // Retrieves receives the shared event args, which carry lookup data only on the LOOKUP path,
      // and the key held in _Param.
      UID02141AE _Entity  = _UID02141AM.Retrieves(_XEventArgs, _Param);
      ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 "+_Entity.DATA_STATUS_CODE);
            
      foreach (LogisticException objException in _Entity.Exceptions)
      {
        ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "+objException.Name+" - "+objException.Logistic+" - "+objException.Refx);
      }
      ZZTrace.Debug(ZFILE_NAME, "...123456...Count "+_Entity.Exceptions.Count);
      ZZTrace.Debug(ZFILE_NAME, _Entity.SEGM_CODE);
      // Both branches act the same way: the view takes the new entity and the event status and
      // stage only when the model marked it "Verified". An entity left at its default "Unproven"
      // leaves the view showing the previous record.
      if (cDefined_Code == "LOOKUP")
      {
        if (_Entity.DATA_STATUS_CODE == "Verified")
        {
          _UID02141AV.Entity          = _Entity;
          _UID02141AV.ZZVIEW_STATUS_CODE  = _UID02141AV.ZZEventStatus;
          _UID02141AV.ZZVIEW_STAGEU_CODE  = _UID02141AV.ZZEventStage;
        }
      }
      else
      {
        if (_Entity.DATA_STATUS_CODE == "Verified")
        {
          _UID02141AV.Entity          = _Entity;
          _UID02141AV.ZZVIEW_STATUS_CODE  = _UID02141AV.ZZEventStatus;
          _UID02141AV.ZZVIEW_STAGEU_CODE  = _UID02141AV.ZZEventStage;
        }
      }
      // Runs whatever the status, so the view always shows the retrieve's exceptions; no commit
      // happens here.
      _UID02141AV.Exceptions  = _Entity.Exceptions;
    }

    /// <summary>
    /// Asks the model for a defaulted entity built from the current one. The commit and the view
    /// update happen only when no exceptions came back.
    /// </summary>
    public override void OnDefault()
    {
      UID02141AE _Entity  = _UID02141AM.Default(_UID02141AV.Entity);
      if (_Entity.Exceptions.Count == 0)
      {
        Trans.Commit();
        _UID02141AV.Entity          = _Entity;
        _UID02141AV.ZZVIEW_STATUS_CODE  = _UID02141AV.ZZEventStatus;
        _UID02141AV.ZZVIEW_STAGEU_CODE  = _UID02141AV.ZZEventStage;
      }
      _UID02141AV.Exceptions  = _Entity.Exceptions;
    }

    /// <summary>
    /// Same commit rule as OnDefault: an exception-free result is committed, then becomes the
    /// view's entity and sets its status and stage. Otherwise the view keeps its entity and only
    /// shows the exceptions.
    /// </summary>
    public override void OnUpdate()
    {
      UID02141AE _Entity  = _UID02141AM.Update(_UID02141AV.Entity);
      ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 "+_Entity.DATA_STATUS_CODE);

      foreach (LogisticException objException in _Entity.Exceptions)
      {
        ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "+objException.Name+" - "+objException.Logistic+" - "+objException.Refx);
      }
      ZZTrace.Debug(ZFILE_NAME, "...123456...Count "+_Entity.Exceptions.Count);
      if (_Entity.Exceptions.Count == 0)
      {
        Trans.Commit();
        _UID02141AV.Entity              = _Entity;
        _UID02141AV.ZZVIEW_STATUS_CODE  = _UID02141AV.ZZEventStatus;
        _UID02141AV.ZZVIEW_STAGEU_CODE  = _UID02141AV.ZZEventStage;
      }
      _UID02141AV.Exceptions      = _Entity.Exceptions;
    }

    /// <summary>
    /// Follows the same pattern as OnUpdate, using the model's AddNew.
    /// </summary>
    public override void OnAddNew()
    {
      UID02141AE _Entity  = _UID02141AM.AddNew(_UID02141AV.Entity);
      ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 "+_Entity.DATA_STATUS_CODE);
      
      foreach (LogisticException objException in _Entity.Exceptions)
      {
        ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "+objException.Name+" - "+objException.Logistic+" - "+objException.Refx);
      }
      ZZTrace.Debug(ZFILE_NAME, "...123456...Count "+_Entity.Exceptions.Count);
      if (_Entity.Exceptions.Count == 0)
      {
        Trans.Commit();
        _UID02141AV.Entity              = _Entity;
        _UID02141AV.ZZVIEW_STATUS_CODE  = _UID02141AV.ZZEventStatus;
        _UID02141AV.ZZVIEW_STAGEU_CODE  = _UID02141AV.ZZEventStage;
      }
      _UID02141AV.Exceptions = _Entity.Exceptions;
    }

    /// <summary>
    /// After a clean delete and commit, OnRetrieve("NEXT") loads a record on the same transaction,
    /// with UDEF_CODE set to "NEXT". Status and stage are then set even if that retrieve was not
    /// "Verified". The exceptions OnRetrieve stored are replaced by the delete's own empty list.
    /// </summary>
    public override void OnDelete()
    {
      UID02141AE _Entity  = _UID02141AM.Delete(_UID02141AV.Entity);
      if (_Entity.Exceptions.Count == 0)
      {
        Trans.Commit();
        OnRetrieve("NEXT");
        _UID02141AV.ZZVIEW_STATUS_CODE  = _UID02141AV.ZZEventStatus;
        _UID02141AV.ZZVIEW_STAGEU_CODE  = _UID02141AV.ZZEventStage;
      }
      _UID02141AV.Exceptions = _Entity.Exceptions;
    }

    /// <summary>
    /// Fills the shared event args with the action, defined code, current view status and a fixed
    /// sender before calling the model. Unlike the data-changing handlers, this method does not
    /// commit.
    /// </summary>
    public override void OnUserDef(string cAction_Code, string cDefined_Code)
    {
      _XEventArgs.UDEF_CODE = cDefined_Code;
      _XEventArgs.Events    = cAction_Code;
      _XEventArgs.STATUS_CODE = _UID02141AV.ZZVIEW_STATUS_CODE;
      _XEventArgs.Sender      = "UID02141A";
      UID02141AE _Entity = _UID02141AM.UserDefine(_XEventArgs, _UID02141AV.Entity);
      
      if (_Entity.Exceptions.Count == 0)
      {
        _UID02141AV.Entity = _Entity;
        _UID02141AV.ZZVIEW_STATUS_CODE = _UID02141AV.ZZEventStatus;
        _UID02141AV.ZZVIEW_STAGEU_CODE = _UID02141AV.ZZEventStage;
        ZZTrace.Debug(ZFILE_NAME, cAction_Code+","+cDefined_Code);
      }
      _UID02141AV.Exceptions = _Entity.Exceptions;
    }

    /// <summary>
    /// The order matters: Trans must exist and be handed to the model before Initialize and
    /// base.Process, since the handlers call Trans.Commit.
    /// </summary>
    public override void Process()
    {
      try
      {
        Trans = new StreamContext(DbName);     
        Trans.Writeable      = true;
        _UID02141AM.Trans    = Trans;
        _UID02141AM.ZZLiveBlock = _UID02141AV.ZZLiveBlock;
        _UID02141AM.Initialize();
        base.Process();

        ZZTrace.Debug(ZFILE_NAME, "Process");
      }
      catch (LogisticException objException)
      {
        // A LogisticException goes to the view as it is; a failed rollback is logged.
        _UID02141AV.Exceptions.Add(objException);
        ZZTrace.Error(ZFILE_NAME, objException);
        try
        {
          Trans.RollBack();
        }
        catch (Exception e)
        {
          ZZTrace.Error(ZFILE_NAME, e);
        }
      }
      catch (Exception objException) 
      {
        // Any other exception is wrapped as a LogisticException with sender "UID02141A" so the
        // view shows it like business errors. Here a failed rollback is silently ignored.
        _UID02141AV.Exceptions.Add(new LogisticException("UID02141A", "Exception", objException.Message));
        ZZTrace.Error(ZFILE_NAME, objException);
        try
        {
          Trans.RollBack();
        }
        catch (Exception)
        {
        }
      }
      finally
      {
        // Closes the context on success and on failure.
        Trans.Close();
        ZZTrace.Debug(ZFILE_NAME, "Finally");
      }
    }

    /// <summary>
    /// The view must be initialized first, because DbName, event args, view status and logon id are
    /// read from it. DbName is what Process later uses to open the StreamContext.
    /// </summary>
    public override void OnInit(HttpContext objHttpContext)
    {
      _UID02141AV.OnInit(objHttpContext);
      DbName          = _UID02141AV.DbName;
      ZZEventArgs     = _UID02141AV.ZZEventArgs;
      ZZVIEW_STATUS_CODE  = _UID02141AV.ZZVIEW_STATUS_CODE;
      _UID02141AM.ZZLOGON_ID = _UID02141AV.ZZLOGON_ID;
      
      _UID02141AV.setValue();
    }
    
    /// <summary>
    /// getValue runs before the view renders its output.
    /// </summary>
    public override void Render(HtmlTextWriter objTextWriter)
    {
      _UID02141AV.getValue();
      _UID02141AV.Render(objTextWriter);
    }
  }

  /// <summary>
  /// Record for the SEGMTBM table; AttributeMapping ties each mapped property to its column. The
  /// properties after Exceptions carry no mapping and hold status, security and audit values.
  /// </summary>
  public class UID02141AE : EntityObject
  {
    private string _SEGM_CODE = "";
    [AttributeMapping(TableName="SEGMTBM", ColumnName = "SEGM_CODE")]
    public string SEGM_CODE
    {
      get { return _SEGM_CODE; }
      set { _SEGM_CODE = value; }
    }

    private string _SEGM_NAME01 = "";
    [AttributeMapping(TableName="SEGMTBM", ColumnName = "SEGM_NAME01")]
    public string SEGM_NAME01
    {
      get { return _SEGM_NAME01; }
      set { _SEGM_NAME01 = value; }
    }

    private string _SEGN_CODE = "";
    [AttributeMapping(TableName="SEGMTBM", ColumnName = "SEGN_CODE")]
    public string SEGN_CODE
    {
      get { return _SEGN_CODE; }
      set { _SEGN_CODE = value; }
    }

    private string _SEGN_NAME01 = "";
    [AttributeMapping(TableName="SEGMTBM", ColumnName = "SEGN_NAME01")]
    public string SEGN_NAME01
    {
      get { return _SEGN_NAME01; }
      set { _SEGN_NAME01 = value; }
    }

    private string _SEGN_NAME02 = "";
    [AttributeMapping(TableName="SEGMTBM", ColumnName = "SEGN_NAME02")]
    public string SEGN_NAME02
    {
      get { return _SEGN_NAME02; }
      set { _SEGN_NAME02 = value; }
    }

    private string _SEGN_NAME03 = "";
    [AttributeMapping(TableName="SEGMTBM", ColumnName = "SEGN_NAME03")]
    public string SEGN_NAME03
    {
      get { return _SEGN_NAME03; }
      set { _SEGN_NAME03 = value; }
    }

    private string _SEGN_NAME04 = "";
    [AttributeMapping(TableName="SEGMTBM", ColumnName = "SEGN_NAME04")]
    public string SEGN_NAME04
    {
      get { return _SEGN_NAME04; }
      set { _SEGN_NAME04 = value; }
    }

    private bool   _VERSION_BIT = false;
    [AttributeMapping(TableName="SEGMTBM", ColumnName = "VERSION_BIT")]
    public bool   VERSION_BIT
    {
      get { return _VERSION_BIT; }
      set { _VERSION_BIT = value; }
    }
    
    /// <summary>
    /// The handlers treat an empty list as success: only then do they commit and copy the entity
    /// into the view.
    /// </summary>
    public List<LogisticException> Exceptions = new List<LogisticException>();

    private string _DATA_ATVT_CODE = "";
    public string DATA_ATVT_CODE
    {
      get { return _DATA_ATVT_CODE; }
      set { _DATA_ATVT_CODE = value; }
    }

    /// <summary>
    /// Starts as "Unproven"; OnRetrieve accepts an entity only after the model sets this to
    /// "Verified".
    /// </summary>
    private string _DATA_STATUS_CODE = "Unproven";
    
    public string DATA_STATUS_CODE
    {
      get { return _DATA_STATUS_CODE; }
      set { _DATA_STATUS_CODE = value; }
    }
    
    private string _ATVT_CODE        = "";
    public string ATVT_CODE
    {
      get { return _ATVT_CODE; }
      set { _ATVT_CODE = value; }
    }

    private string _P_DATA        = "";
    public string P_DATA
    {
      get { return _P_DATA; }
      set { _P_DATA = value; }
    }

    private Wxf _Wxf          = new Wxf();
    public Wxf Wxf
    {
      get { return _Wxf; }
      set { _Wxf = value; }
    }

    /// <summary>
    /// Rebuilt on each read from the current key: SEGM_CODE "A1" gives the Base64 encoding of
    /// "SEGM_CODE=A1".
    /// </summary>
    public string PK_DATA
    {
      get { return ZZGeneral.Base64Encoder("SEGM_CODE="+SEGM_CODE); }
    }
    
    private string _USECURITY_CODE1  = "";
    
    public string USECURITY_CODE1
    {
      get { return _USECURITY_CODE1; }
      set { _USECURITY_CODE1 = value; }
    }
    
    private string _USECURITY_CODE2  = "";
    
    public string USECURITY_CODE2
    {
      get { return _USECURITY_CODE2; }
      set { _USECURITY_CODE2 = value; }
    }

    private string _USECURITY_CODE3  = "";
    
    public string USECURITY_CODE3
    {
      get { return _USECURITY_CODE3; }
      set { _USECURITY_CODE3 = value; }
    }
    
    private string _USECURITY_CODE4  = "";
    
    public string USECURITY_CODE4
    {
      get { return _USECURITY_CODE4; }
      set { _USECURITY_CODE4 = value; }
    }
    
    private string _USECURITY_CODE5  = "";
    public string USECURITY_CODE5
    {
      get { return _USECURITY_CODE5; }
      set { _USECURITY_CODE5 = value; }
    }
    
    private string _USECURITY_CODE6  = "";
    
    public string USECURITY_CODE6
    {
      get { return _USECURITY_CODE6; }
      set { _USECURITY_CODE6 = value; }
    }
    
    private int    _USECURITY_RIGHT  = 50;
    public int USECURITY_RIGHT
    {
      get { return _USECURITY_RIGHT; }
      set { _USECURITY_RIGHT = value; }
    }
    
    private string _UZADD_DATE       = "";
    public string UZADD_DATE
    {
      get { return _UZADD_DATE; }
      set { _UZADD_DATE = value; }
    }
    
    private string _UZADD_USER       = "";
    public string UZADD_USER
    {
      get { return _UZADD_USER; }
      set { _UZADD_USER = value; }
    }

    private string _UZCHG_DATE       = "";
    public string UZCHG_DATE
    {
      get { return _UZCHG_DATE; }
      set { _UZCHG_DATE = value; }
    }
    
    private string _UZCHG_USER       = "";
    public string UZCHG_USER
    {
      get { return _UZCHG_USER; }
      set { _UZCHG_USER = value; }
    }
  }
     
}
