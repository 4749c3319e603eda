<%@ Page Language="C#" %>
<html>
<body>
<form runat="server">
  <bl:BLCalendar id="Lost" runat="server" TargetBox="Nowhere"/>
</form>
</body>
</html>
