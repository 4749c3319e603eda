/*
 * Shows an image button that opens a client-side date picker which fills another control on the
 * page. Init resolves the bound control by ID and emits what the picker needs: a stylesheet link,
 * three shared script files, and a setup call that ties together the bound control's client ID,
 * this image's client ID and DateFormat. The three properties are plain fields rather than view
 * state, so they must be set before Init, typically as markup attributes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace PelveNex
{
	/// <summary>
	/// Calendar 的摘要说明。
	/// </summary>
	[DefaultProperty("Text")]
	[ToolboxData("<{0}:BLCalendar runat=\"server\"  DateFormat=\"%Y-%m-%d %H:%M:%S\" ></{0}:BLCalendar>")]
	public class BLCalendar : System.Web.UI.WebControls.Image
	{
		/// <summary>
		/// Passed unchanged to the client script as its input format, so it uses that script's
		/// percent tokens rather than .NET format strings.
		/// </summary>
		private string _DateFormat = "%Y-%m-%d %H:%M:%S";
		private string _SourcePath;
		private string _TargetBox;

		[Description("绑定TextBox对象ID")]
		public string TargetBox
		{
			
			get { return _TargetBox; }
			set
			{
				_TargetBox = value;
			}
		}

		[Description("源路径")]
		public string SourcePath
		{
			get { return _SourcePath; }
			set
			{
				_SourcePath = value;
			}
		}


		[DefaultValue("%Y-%m-%d %H:%M:%S")]
		public string DateFormat
		{
			get { return _DateFormat; }
			set
			{
				_DateFormat = value;
			}
		}

		#region Protected Methods
		/// <summary>
		/// 重载初始化方法
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// SourcePath is a plain prefix and needs a trailing separator: "~/js/" gives
			// "~/js/Jscalendar/calendar2.gif".
			if(this.ImageUrl.Length < 1)
				this.ImageUrl = _SourcePath + "Jscalendar/calendar2.gif";
			this.CssClass = "ms-crm-DateTime";
			Control ctrl = this.Page.FindControl(_TargetBox);

			// Page.FindControl only searches the page's own naming container, so a target inside a
			// user control or template is looked up again under this control's parent.
			if (ctrl==null & this.Parent!=null)
				ctrl = this.Parent.FindControl(_TargetBox);

			if (ctrl==null) throw new NullReferenceException("绑定控件为空！");

			string txtboxid = ctrl.ClientID;
			string calcontrolid = this.ClientID;
			string startupScriptTemp =
				"<script type=\"text/javascript\">\r\n" +
				"<!--\r\n\tCalendar.setup({ \r\n" +
				"\t\t inputField    : \"" + txtboxid + "\", \r\n" +
				"\t\t ifFormat    : \"" + this.DateFormat + "\", \r\n" +
				"\t\t button        : \"" + calcontrolid + "\" ,\r\n" +
				"\t\t align         : \"B1\" ,\r\n" +
				"\t\t singleClick   : \"true\" \r\n" +
				"\t}); \r\n" +
				"// -->\r\n" +
				"</script>\r\n"; 
			string calendarJS = _SourcePath + "Jscalendar/calendar.js";
			string setupJS = _SourcePath + "Jscalendar/calendar-setup.js";
			string enJS = _SourcePath + "Jscalendar/lang/calendar-en.js";
			string cssLink = "<link title=\"Aqua\"  href=\"" + _SourcePath + "Jscalendar/skins/aqua/theme.css\" type=\"text/css\" rel=\"stylesheet\">";

			this.Page.ClientScript.RegisterStartupScript(this.GetType(), "css", cssLink);

			// Keys are this type plus a name, so several calendars on one page add each shared
			// file and the stylesheet once, while the setup script is keyed by ClientID so each
			// calendar gets its own call.
			if (!this.Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(),"BLControlscalendarJS"))
				this.Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "BLControlscalendarJS", calendarJS);
			if (!this.Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(),"BLControlscalendarsetupJS"))
				this.Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "BLControlscalendarsetupJS", setupJS);
			if (!this.Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(),"BLControlscalendarenJS"))
				this.Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "BLControlscalendarenJS", enJS);
			if (!this.Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(),this.ClientID))
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), this.ClientID, startupScriptTemp);
		}
		#endregion
	}
}
