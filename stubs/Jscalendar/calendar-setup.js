/* Stand-in for the DHTML Calendar's calendar-setup.js (outside code, not served here): a click on
   params.button opens this month's grid for the text box params.inputField. */
Calendar.setup = function (params) {
  var button = document.getElementById(params.button);
  var cal = new Calendar(document.getElementById(params.inputField), params.ifFormat);
  button.onclick = function () {
    var now = new Date();
    cal.show(button, now.getFullYear(), now.getMonth());
    return false;
  };
};
