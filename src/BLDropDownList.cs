/*
 * Drop-down list filled from a named system code type, optionally headed by a placeholder item,
 * that also acts as a page validator. Init binds the items and adds the control to the page's
 * validator list, and Unload takes it out. Validate tests the selected value against NullAllowed
 * and RegularExpression and reports a failure through ErrorMessage, a queued browser alert, focus
 * and IsValid.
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
using DMN;
using DMN.Admin;
using SRV.Admin;

namespace PelveNex
{
    /// <summary>
    /// Summary description for BLDropDownList.
    /// </summary>
    public class BLDropDownList : System.Web.UI.WebControls.DropDownList, IValidator
    {
        private string _AlertMessages = "";
        private string _ErrorMessage = "";
        private int _MinLength = 0;
        private string _Name = "";
        private bool _NullAllowed = true;
        private string _RegularExpression = "";
        private bool _Valid = true;
        /// <summary>
        /// Backs IsSelect. Being a plain field, it must be set before Init, as in markup, to affect
        /// the binding done there.
        /// </summary>
        private bool _Select = true;
        private const string SYS_PARM = "Sys_Parm";

        /// <summary>
        /// Stored in view state so it survives postbacks; empty when never set.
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
                this.DataSource = ct.SysCodes;
                // The placeholder has an empty Tag, so choosing it posts an empty value; with
                // NullAllowed false that fails Validate, which is how a required choice is
                // enforced. It goes into the service's own collection, and the check on the first
                // item's Name keeps a collection that already starts with it from gaining a
                // second. An empty collection gets no placeholder.
                if (IsSelect && ct.SysCodes != null && ct.SysCodes.Count > 0 && (ct.SysCodes[0] as DMNSysCode).Name != "***请选择***")
                {
                    DMNSysCode dmncode = new DMNSysCode();
                    dmncode.Name = "***请选择***";
                    dmncode.Tag = "";
                    ct.SysCodes.Insert(0, dmncode);
                }
                // Items show Name and carry Tag as their value.
                this.DataTextField = "Name";
                this.DataValueField = "Tag";
                this.DataBind();
            }
        }
        public bool IsSelect
        {
            set
            {
                _Select = value;
            }
            get { return _Select; }
        }
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Runs in Init, ahead of view state and posted data, so the posted selection is
            // applied to the list bound here.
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
            // Skipped for a hidden list and once any earlier validator on the page has already
            // failed, which limits the alert and focus to the first failing control.
            if (this.Page.IsValid && this.Visible)
            {
                // Text on a list control is its SelectedValue: the chosen Tag, or empty with
                // nothing selected.
                string str = this.Text.Trim();
                // Same as !NullAllowed with an empty value: NullAllowed=false with the placeholder
                // chosen gives "" and lands here.
                if (!(NullAllowed || !str.Equals("")))
                {
                    ErrorMessage = string.Format("'{0}' 不允许为空", Name);
                    script = "<script type=\"text/javascript\">\r\n" +
                             "<!--\r\n  var obj =  document.getElementById('" + this.ClientID + "'); " +
                             "\r\n  if(obj != null) " +
                     "\r\n\t{\r\n\t\t alert('" + string.Format("{0} 不允许为空", Name.Replace("'", "‘")) + "'); " +
                     "\r\n\r\t}\r\n// -->\r\n</script>\r\n";
                    // A fresh GUID key per call keeps the framework from dropping this alert as a
                    // duplicate of another registered script.
                    this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(),
                      System.Guid.NewGuid().ToString(), script);
                    this.Page.SetFocus(this);
                    IsValid = false;
                }
                else if (str.Length > 0 && RegularExpression.Trim().Length > 0
                    && !Regex.IsMatch(str, RegularExpression))
                {
                    // Regex.IsMatch succeeds on a match anywhere in the value, so a pattern such
                    // as \d accepts "a1"; anchor it with ^ and $ to test the whole Tag.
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

        public string GetTypeName
        {
            get
            {
                // Reads as an empty string when nothing is selected, like SelectedValue.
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
        /// Renames the selected item's text without changing the selection; with nothing selected
        /// it does nothing.
        /// </summary>
        public string SetTypeName
        {
            set
            {
                if (this.SelectedItem != null)
                    this.SelectedItem.Text = value;
            }
        }

        /// <summary>
        /// Setting a value that matches no item throws once the list holds items.
        /// </summary>
        public string SetTypeCode
        {
            set
            {
                this.SelectedValue = value;
            }
        }


    }
}
