<%@ Page Language="C#" %>
<script runat="server">
void Page_Load(object sender, EventArgs e)
{
    if (IsPostBack) return;
    Plain.SetTypeCode = "G";
    Plain.SetTypeName = "Verde";
    Checks.SetTypeCode = "G";
    Checks.SetTypeName = "Verde";
    Sizes.SetTypeCode = "L";
    Sizes.SetTypeName = "Big";
}
void Go_Click(object sender, EventArgs e)
{
    Result.Text = IsValid ? "valid" : "invalid";
    Picked.Text = "[" + Checks.GetTypeName + Quoted.GetTypeName + "]";
}
</script>
<html>
<body>
<form runat="server">
  <bl:BLTextBox id="Note" runat="server" Name="Bob's note" RegularExpression="^\d+$" AlertMessages="digits only"/>
  <bl:BLTextBox id="Pic" runat="server" ImagePreview="true" PropertyChangeCommand="preview(this)"/>
  <bl:BLCalendar id="NoteDay" runat="server" TargetBox="Note"/>
  <bl:BLCalendar id="PicDay" runat="server" TargetBox="Pic"/>
  <bl:BLDropDownList id="Plain" runat="server" strType="Color" IsSelect="false"/>
  <bl:BLCheckBoxList id="Checks" runat="server" strType="Color"/>
  <bl:BLRadioButtonList id="Sizes" runat="server" strType="Size"/>
  <bl:BLRadioButtonList id="Quoted" runat="server" strType="x' or Type='Size"/>
  <asp:Button id="Go" runat="server" Text="Go" OnClick="Go_Click"/>
  <asp:Label id="Result" runat="server"/>
  <asp:Label id="Picked" runat="server"/>
</form>
</body>
</html>
