/*
 * Text box that registers itself as a page validator and can attach a client-side property-change
 * handler. Init adds it to the page's validator list and Unload removes it. Load adds the
 * onpropertychange attribute when ImagePreview is on. Validate trims the text, checks it against
 * NullAllowed and RegularExpression, and reports a failure through ErrorMessage, a queued alert,
 * focus and IsValid.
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

namespace PelveNex
{
    /// <summary>
    /// Summary description for BLTextBox.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:BLTextBox runat=server></{0}:BLTextBox>")]
    public class BLTextBox : System.Web.UI.WebControls.TextBox, IValidator
    {
        private string _AlertMessages = "";
        private string _ErrorMessage = "";
        /// <summary>
        /// Backs ImagePreview, which only decides whether PropertyChangeCommand is written out as
        /// the box's onpropertychange handler.
        /// </summary>
        private bool _isImageUrl = false;
        private int _MinLength = 0;
        private string _Name = "";
        private bool _NullAllowed = true;
        private string _propertyChangeCommand = "";
        private string _RegularExpression = "";
        private bool _Valid = true;

        #region Properties

        /// <summary>
        /// 错误信息
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// 验证是否通过
        /// </summary>
        public bool IsValid
        {
            get { return _Valid; }
            set
            {
                _Valid = value;
            }
        }

        /// <summary>
        /// A minimum length that the underlying value must have.
        /// </summary>
        public int MinLength
        {
            get { return _MinLength; }
            set { _MinLength = value; }
        }

        /// <summary>
        /// The human readable name of the field being validated.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 是否许为空
        /// </summary>
        public bool NullAllowed
        {
            get { return _NullAllowed; }
            set { _NullAllowed = value; }
        }

        /// <summary>
        /// A regular expression that should be matched.
        /// </summary>
        public string RegularExpression
        {
            get { return _RegularExpression; }
            set { _RegularExpression = value; }
        }

        /// <summary>
        /// The alert message shown when the regular expression is not matched.
        /// </summary>
        public string AlertMessages
        {
            get { return _AlertMessages; }
            set { _AlertMessages = value; }
        }
        #endregion

        /// <summary>
        /// 重载初始化方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Joining Page.Validators is what makes Page.Validate call this control's Validate;
            // OnUnload takes it out again.
            this.Page.Validators.Add(this);  //添加到Validators
        }

        /// <summary>
        /// 图片预览控制器
        /// </summary>
        public bool ImagePreview
        {
            get { return _isImageUrl; }
            set { _isImageUrl = value; }
        }

        /// <summary>
        /// Client script placed verbatim in the onpropertychange attribute when ImagePreview is
        /// true; it has no effect otherwise.
        /// </summary>
        public string PropertyChangeCommand
        {
            get { return _propertyChangeCommand; }
            set { _propertyChangeCommand = value; }
        }

        /// <summary>
        /// 重载事件处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            //图片文本控制
            if (_isImageUrl)
            {
                // Runs on each load and reads ImagePreview and PropertyChangeCommand as set for
                // this request, since both are plain fields.
                this.Attributes.Add("onpropertychange", this.PropertyChangeCommand);
            } 
        } 

        /// <summary>
        /// 重载卸载事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnUnload(EventArgs e) //卸载时移除
        {
            if (this.Page != null)
            {
                this.Page.Validators.Remove(this);
            }
            base.OnUnload(e);
        }

        #region IValidator Methods
        /// <summary>
        /// 验证方法
        /// </summary>
        public virtual void Validate()
        {
            string script;

            // Page.IsValid is false once any validator has failed, so later controls skip their
            // checks and only the first failure alerts and takes focus.
            if (this.Page.IsValid && this.Visible)
            {
                // Surrounding spaces are ignored: "  " counts as empty and " 42 " is tested as
                // "42".
                string str = this.Text.Trim();

                // An empty value with NullAllowed true passes at once, so the pattern is tried
                // only on non-empty text.
                if (NullAllowed)
                {
                    if (str.Equals(""))
                        return;
                }

                // After the early return this is true exactly when NullAllowed is false and the
                // trimmed text is empty.
                if (!(NullAllowed || !str.Equals("")))
                {
                    ErrorMessage = string.Format("'{0}' 不允许为空", Name);
                    script = "<script type=\"text/javascript\">\r\n" +
                             "<!--\r\n  var obj =  document.getElementById('" + this.ClientID + "'); " +
                             "\r\n  if(obj != null) " +
                             "\r\n\t{\r\n\t\t alert('" + string.Format("{0} 不允许为空", Name.Replace("'", "‘")) + "'); " +
                             "\r\n\r\t}\r\n// -->\r\n</script>\r\n";

                    // A new GUID per call gives each alert its own key, so none is suppressed as a
                    // duplicate registration.
                    this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(),
                                                                 System.Guid.NewGuid().ToString(), script);
                    this.Page.SetFocus(this);
                    IsValid = false;
                }
                else if (RegularExpression.Trim().Length > 0
                           && !Regex.IsMatch(str, RegularExpression))
                {
                    // Reached with non-empty text and a pattern set. IsMatch finds a match
                    // anywhere, so with pattern \d+ the text "ab12" passes; anchors ^ and $ are
                    // needed to require the whole text to match.
                    ErrorMessage = string.Format("'{0}' 验证不通过", _Name);
                    // The \r escape puts AlertMessages on a second line of the alert, under the
                    // name and a fixed prompt.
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
    }
}
