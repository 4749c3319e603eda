/* Stand-in for the DHTML Calendar's calendar.js (outside code, not served here): a month grid
   next to a button; a click on a day writes that date into the text box in the given format. */
function Calendar(input, format) {
  this.input = input;
  this.format = format;
  this.grid = null;
}

Calendar.prototype.show = function (button, year, month) {
  var cal = this, first = new Date(year, month, 1);
  year = first.getFullYear();
  month = first.getMonth();
  this.close();
  var grid = this.grid = document.createElement("table");
  grid.className = "calendar";
  var row = grid.insertRow(-1);
  Calendar.cell(row, "\u00ab", function () { cal.show(button, year, month - 1); });
  Calendar.cell(row, Calendar._MN[month] + " " + year).colSpan = 5;
  Calendar.cell(row, "\u00bb", function () { cal.show(button, year, month + 1); });
  row = grid.insertRow(-1);
  for (var i = 0; i < 7; i++)
    Calendar.cell(row, Calendar._SDN[i]);
  row = grid.insertRow(-1);
  for (i = 0; i < first.getDay(); i++)
    Calendar.cell(row, "");
  var days = new Date(year, month + 1, 0).getDate();
  for (var day = 1; day <= days; day++) {
    if (row.cells.length == 7)
      row = grid.insertRow(-1);
    Calendar.cell(row, day, cal.pick(year, month, day)).className = "day";
  }
  var box = button.getBoundingClientRect();
  grid.style.left = (box.left + window.pageXOffset) + "px";
  grid.style.top = (box.bottom + window.pageYOffset) + "px";
  document.body.appendChild(grid);
};

Calendar.prototype.pick = function (year, month, day) {
  var cal = this;
  return function () {
    var date = new Date();
    date.setFullYear(year, month, day);
    cal.input.value = Calendar.print(date, cal.format);
    cal.close();
  };
};

Calendar.prototype.close = function () {
  if (this.grid)
    this.grid.parentNode.removeChild(this.grid);
  this.grid = null;
};

Calendar.cell = function (row, text, onclick) {
  var cell = row.insertCell(-1);
  cell.appendChild(document.createTextNode(text));
  if (onclick)
    cell.onclick = onclick;
  return cell;
};

Calendar.print = function (date, format) {
  function two(n) { return (n < 10 ? "0" : "") + n; }
  var parts = { Y: date.getFullYear(), m: two(date.getMonth() + 1), d: two(date.getDate()),
    H: two(date.getHours()), M: two(date.getMinutes()), S: two(date.getSeconds()), "%": "%" };
  return format.replace(/%([YmdHMS%])/g, function (s, c) { return parts[c]; });
};
