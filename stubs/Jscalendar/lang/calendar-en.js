/* Stand-in for the DHTML Calendar's lang/calendar-en.js (outside code, not served here): names. */
Calendar._MN = ["January", "February", "March", "April", "May", "June", "July", "August",
  "September", "October", "November", "December"];
Calendar._SDN = ["Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat"];
