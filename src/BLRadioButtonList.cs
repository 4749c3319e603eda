/*
 * Radio button list bound to the rows of the Sys_Parm table for one type, queried directly on a
 * named database, that also serves as a page validator. Init binds the rows and joins the page's
 * validator list, and Unload leaves it. Validate checks the chosen value and reports a failure
 * through ErrorMessage, a browser alert, focus and IsValid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Text.RegularExpressions;

using SRV;
using DMN.Admin;
using SRV.Admin;

namespace PelveNex
{
	/// <summary>
	/// Summary description for BLRadioButtonList.
	/// </summary>
	public class BLRadioButtonList : System.Web.UI.WebControls.RadioButtonList, IValidator
	{
    private string _AlertMessages = "";
    private string _ErrorMessage = "";
    private int _MinLength = 0;
    private string _Name = "";
    private bool _NullAllowed = true;
    private string _RegularExpression = "";
    private bool _Valid = true;
    private const string SYS_PARM = "Sys_Parm";

    public string strType
    {
      set
      {
        ViewState["strType"] = value;
      }
      get
      {
        return ViewState["strType"] == null ? "" : ViewState["strType"].ToString();
      }
    }

    /// <summary>
    /// Database name passed to the query; stored in view state and empty until set.
    /// </summary>
    public string strDB
    {
      set
      {
        ViewState["strDB"] = value;
      }
      get
      {
        return ViewState["strDB"] == null ? "" : ViewState["strDB"].ToString();
      }
    }

    public void BindDDL()
    {
      if (strType != null && strType != "")
      {
        // An empty strDB is replaced by a fixed default before the query and, being stored in view
        // state, stays for later postbacks.
        if (strDB.Length == 0)
        {
          strDB = "evvera";
        }
        // Only rows of this type whose Remark is '1' are listed, in Sort order. Single quotes in
        // strType are doubled so the value stays inside the SQL string literal: a'b becomes
        // 'a''b'.
        DataSet ds = SQLSrv.GeneralQuery("select * from Sys_Parm d where d.Type = '" + strType.Replace("'", "''") + "' and d.Remark='1' order by d.Sort", strDB);
        this.DataSource = ds;
        // Unlike the code-type lists, the item value here is the row's Code column, not a Tag.
        this.DataTextField="Name";
        this.DataValueField = "Code";
        this.DataBind();
      }
    }

    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
      // Binding in Init, before posted data is applied, lets the submitted choice select one of
      // these rows.
      BindDDL();
      this.Page.Validators.Add(this);
    }

    protected override void OnUnload(EventArgs e)
    {
      if (this.Page != null)
      {
        this.Page.Validators.Remove(this);
      }
      base.OnUnload(e);
    }

    #region IValidator Members
		[Browsable(false)]
    public string ErrorMessage
    {
      get
      {
        return _ErrorMessage;
      }
      set
      {
        _ErrorMessage = value;
      }
    }

    public bool IsValid
    {
      get
      {
        return _Valid;
      }
      set
      {
        _Valid = value;
      }
    }

    public int MinLength
    {
      get
      {
        return _MinLength;
      }
      set
      {
        _MinLength = value;
      }
    }

    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        _Name = value;
      }
    }

    public bool NullAllowed
    {
      get
      {
        return _NullAllowed;
      }
      set
      {
        _NullAllowed = value;
      }
    }

    public string RegularExpression
    {
      get
      {
        return _RegularExpression;
      }
      set
      {
        _RegularExpression = value;
      }
    }

    public string AlertMessages
    {
      get
      {
        return _AlertMessages;
      }
      set
      {
        _AlertMessages = value;
      }
    }

    public virtual void Validate()
    {
      string script;
      if (this.Page.IsValid && this.Visible)
      {
	    // Text is the selected item's value, which is the Code of the chosen row, or empty when no
	    // button is chosen.
	    string str = this.Text.Trim();
        // Only a required list (NullAllowed false) with no button chosen fails here.
        if (!(NullAllowed || !str.Equals("")))
        {
          ErrorMessage = string.Format("'{0}' 不允许为空", Name);
          // Apostrophes in Name are swapped for a typographic quote so they cannot close the
          // JavaScript string passed to alert.
          script = "<script type=\"text/javascript\">\r\n" +
                   "<!--\r\n  var obj =  document.getElementById('" + this.ClientID + "'); " +
                   "\r\n  if(obj != null) " +
           "\r\n\t{\r\n\t\t alert('" + string.Format("{0} 不允许为空", Name.Replace("'", "‘")) + "'); " +
           "\r\n\r\t}\r\n// -->\r\n</script>\r\n";
          this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(),
            System.Guid.NewGuid().ToString(), script);
          this.Page.SetFocus(this);        
          IsValid = false;
        }
		// Validate against RegularExpression
		else if(str.Length > 0 && RegularExpression.Trim().Length > 0
			&& !Regex.IsMatch(str, RegularExpression))
		{
          ErrorMessage = string.Format("'{0}' 验证不通过", _Name);
		  // The \r escape splits the alert into two lines: the name with a fixed prompt first,
		  // then AlertMessages.
		  script = "<script type=\"text/javascript\">\r\n" +
		           "<!--\r\n  var obj =  document.getElementById('" + this.ClientID + "'); " +
		           "\r\n  if(obj != null) " +
               "\r\n\t{\r\n\t\talert('" + string.Format("{0}\\r{1}", Name.Replace("'", "‘") + "请确认：", AlertMessages.Replace("'", "‘")) + "'); " +
		           "\r\n\r\t}\r\n// -->\r\n</script>\r\n";
		  this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(),
          System.Guid.NewGuid().ToString(), script);
		  this.Page.SetFocus(this);        		  
		  IsValid = false;
		}
      }
    }

    #endregion

    #region 成员

    public string GetTypeName
    {
      get
      {
        return this.SelectedItem == null ? "" : this.SelectedItem.Text;
      }
    }

    public string GetTypeCode
    {
      get
      {
        return this.SelectedValue;
      }
    }

    /// <summary>
    /// Changes the label of the selected button only; the selection itself stays.
    /// </summary>
    public string SetTypeName
    {
      set
      {
        if (this.SelectedItem != null)
          this.SelectedItem.Text = value;
      }
    }

    public string SetTypeCode
    {
      set
      {
        this.SelectedValue = value;
      }
    }

    #endregion

	}
}
