/*
 * Check box list that loads its items from a named system code type and registers itself as a page
 * validator. Init binds the items and joins the page's validator list, and Unload leaves it.
 * Validate checks the current value and, on failure, queues a one-off browser alert, focuses the
 * list and clears IsValid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Text.RegularExpressions;

using DMN.Admin;
using SRV.Admin;

namespace PelveNex
{
	/// <summary>
	/// Summary description for BLCheckBoxList.
	/// </summary>
	public class BLCheckBoxList : System.Web.UI.WebControls.CheckBoxList, IValidator
	{
    private string _AlertMessages = "";
    private string _ErrorMessage = "";
    private int _MinLength = 0;
    private string _Name = "";
    private bool _NullAllowed = true;
    private string _RegularExpression = "";
    private bool _Valid = true;
    private const string SYS_PARM = "Sys_Parm";

    /// <summary>
    /// Held in view state; an unset value reads as empty, which makes BindDDL bind nothing and
    /// leave the items as they are.
    /// </summary>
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
        if (strDB.Length == 0)
        {
          strDB = "evvera";
        }
        DMNSysCodeType ct = SRVSysCodeType.GetSysCodeTypeByName(strType);
        // Each code's Name is shown and its Tag becomes the item value.
        this.DataSource = ct.SysCodes;
        this.DataTextField="Name";
        this.DataValueField = "Tag";
        this.DataBind();
      }
    }

    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
      // Binding happens in Init, before view state and posted data are applied, so strType must
      // already be set by then, for example in markup; the posted checks are then matched against
      // these freshly bound items.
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
      // Page.IsValid turns false once any validator has failed, so a control validated after the
      // first failure skips its checks and adds no second alert or focus change. IsValid is only
      // ever set false here.
      if (this.Page.IsValid && this.Visible)
      {
	    // On a list control Text is the value of the first checked item, or empty when none is
	    // checked, so with several boxes checked only the lowest-index one is tested.
	    string str = this.Text.Trim();
        // Fails only when NullAllowed is false and the value is empty, i.e. nothing is checked.
        if (!(NullAllowed || !str.Equals("")))
        {
          ErrorMessage = string.Format("'{0}' 不允许为空", Name);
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
          // Reached only with a non-empty value and a pattern set; the \r escape puts the name and
          // a fixed prompt on the alert's first line and AlertMessages on the next.
          ErrorMessage = string.Format("'{0}' 验证不通过", _Name);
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
        // Like the other accessors here, this reads only the first checked item.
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
