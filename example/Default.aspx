<%@ Page Language="C#" %>
<script runat="server">
void Submit_Click(object sender, EventArgs e)
{
    if (IsValid)
        Result.Text = Kind.GetTypeName + "=" + Kind.GetTypeCode + " " + Tags.GetTypeName + "=" + Tags.GetTypeCode
            + " " + Size.GetTypeName + "=" + Size.GetTypeCode;
}
</script>
<html>
<head><meta charset="utf-8"/></head>
<body>
<form runat="server">
  <bl:BLTextBox id="Day" runat="server" Name="Day" NullAllowed="false"
    RegularExpression="^\d{4}-\d{2}-\d{2}$" AlertMessages="a date such as 2026-12-13"/>
  <bl:BLCalendar id="DayPicker" runat="server" TargetBox="Day" SourcePath="/" DateFormat="%Y-%m-%d"/>
  <bl:BLDropDownList id="Kind" runat="server" strType="Color" Name="Color" NullAllowed="false"/>
  <bl:BLCheckBoxList id="Tags" runat="server" strType="Color" Name="Colors" NullAllowed="false"/>
  <bl:BLRadioButtonList id="Size" runat="server" strType="Size" Name="Size" NullAllowed="false"/>
  <asp:Button id="Submit" runat="server" Text="Submit" OnClick="Submit_Click"/>
  <asp:Label id="Result" runat="server"/>
</form>
</body>
</html>
