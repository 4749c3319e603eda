/*
 * xUnit tests that drive the example site through one shared Site fixture and check the HTML it
 * returns: the date picker's scripts and setup, the required and pattern alerts raised on
 * postback, and lists filled from the database. Because of IClassFixture, xUnit starts one Site
 * for the whole class and passes it to the constructor, so every test talks to the same running
 * server and none may depend on another's postback. Get checks a first render, while Post sends
 * the page's hidden fields back with the given fields and returns the postback response.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace BLControls.Tests
{
    public class ControlTests : IClassFixture<Site>
    {
        private readonly Site site;

        public ControlTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Escapes the text so that dots and other characters count literally, then counts the
        /// non-overlapping occurrences in the page.
        /// </summary>
        private static int Count(string page, string text)
        {
            return Regex.Matches(page, Regex.Escape(text)).Count;
        }

        [Fact]
        public void DatePickerWritesItsScriptsAndSetupForTheTextBox()
        {
            string page = site.Get("");
            Assert.Contains("<script src=\"/Jscalendar/calendar.js\"", page);
            Assert.Contains("<script src=\"/Jscalendar/calendar-setup.js\"", page);
            Assert.Contains("<script src=\"/Jscalendar/lang/calendar-en.js\"", page);
            Assert.Contains("href=\"/Jscalendar/skins/aqua/theme.css\"", page);
            Assert.Contains("<img id=\"DayPicker\" class=\"ms-crm-DateTime\" src=\"/Jscalendar/calendar2.gif\"", page);
            // Allows any run of whitespace between each setup key and its colon. The pattern
            // checks that the setup binds the Day box, the date-only format and the DayPicker
            // image.
            Assert.Matches("Calendar.setup\\(\\{\\s+inputField\\s+: \"Day\",\\s+ifFormat\\s+: \"%Y-%m-%d\",\\s+button\\s+: \"DayPicker\"", page);
        }

        [Fact]
        public void TwoCalendarsShareTheScriptsAndGetOneSetupEach()
        {
            string page = site.Get("tests/Rules.aspx");
            // The page has two calendars, yet each script and the theme must appear exactly once,
            // while each calendar still gets its own setup below.
            Assert.Equal(1, Count(page, "Jscalendar/calendar.js"));
            Assert.Equal(1, Count(page, "Jscalendar/calendar-setup.js"));
            Assert.Equal(1, Count(page, "Jscalendar/lang/calendar-en.js"));
            Assert.Equal(1, Count(page, "theme.css"));
            Assert.Contains("inputField    : \"Note\"", page);
            Assert.Contains("inputField    : \"Pic\"", page);
            Assert.Contains("ifFormat    : \"%Y-%m-%d %H:%M:%S\"", page);
        }

        [Fact]
        public void CalendarWithoutItsTargetBoxStopsThePage()
        {
            // Uses Client directly, because GetStringAsync would throw on the 500 status instead
            // of returning the error page.
            var response = site.Client.GetAsync("tests/Missing.aspx").Result;
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Contains("绑定控件为空", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void EmptyRequiredBoxAlertsTakesFocusAndStopsTheSubmit()
        {
            string page = site.Post("", "Submit=Submit");
            Assert.Contains("alert('Day 不允许为空')", page);
            Assert.Contains("WebForm_AutoFocus('Day')", page);
            // Color is left empty as well, but only Day's alert is expected, so checking stops at
            // the first empty required box.
            Assert.DoesNotContain("Color 不允许为空", page);
            Assert.Contains("<span id=\"Result\"></span>", page);
        }

        [Fact]
        public void BoxNotMatchingThePatternAlertsWithNameAndMessage()
        {
            // Every required field is filled, and Day is in a format its pattern rejects, so the
            // only alert left is the pattern message. The \r is a literal backslash and r inside
            // the page script.
            string page = site.Post("", "Submit=Submit", "Day=13.12.2026", "Kind=G", "Tags$0=R", "Size=L");
            Assert.Contains("alert('Day请确认：\\ra date such as 2026-12-13')", page);
            Assert.Contains("<span id=\"Result\"></span>", page);
        }

        [Fact]
        public void QuotesInNameAndMessageStayInsideTheAlert()
        {
            string page = site.Post("tests/Rules.aspx", "Go=Go", "Note=abc");
            // The name's apostrophe must come out as a typographic quote, so it cannot close the
            // single-quoted alert string.
            Assert.Contains("alert('Bob‘s note请确认：\\rdigits only')", page);
            Assert.Contains(">invalid<", page);
        }

        [Fact]
        public void EmptyOptionalBoxPasses()
        {
            Assert.Contains(">valid<", site.Post("tests/Rules.aspx", "Go=Go", "Note="));
        }

        [Fact]
        public void ImagePreviewPutsTheCommandOnPropertyChange()
        {
            Assert.Contains("id=\"Pic\" onpropertychange=\"preview(this)\"", site.Get("tests/Rules.aspx"));
        }

        [Fact]
        public void ListsShowTheirRowsFromTheDatabase()
        {
            string page = site.Get("");
            Assert.Matches("<option value=\"\">\\*\\*\\*请选择\\*\\*\\*</option>\\s*<option value=\"R\">Red</option>\\s*<option value=\"G\">Green</option>", page);
            Assert.Contains("name=\"Tags$0\" value=\"R\" /><label for=\"Tags_0\">Red", page);
            Assert.Contains("name=\"Tags$1\" value=\"G\" /><label for=\"Tags_1\">Green", page);
            Assert.Matches("value=\"S\" /><label for=\"Size_0\">Small</label>.*\\s.*\\s.*value=\"L\" /><label for=\"Size_1\">Large", page);
            Assert.DoesNotContain("Retired", page);
        }

        /// <summary>
        /// Each row fills one more field than the row before, so the named list is the first one
        /// still empty. The count check then makes sure exactly one alert is raised.
        /// </summary>
        [Theory]
        [InlineData("Color", "Submit=Submit", "Day=2026-12-13")]
        [InlineData("Colors", "Submit=Submit", "Day=2026-12-13", "Kind=G")]
        [InlineData("Size", "Submit=Submit", "Day=2026-12-13", "Kind=G", "Tags$0=R")]
        public void RequiredListLeftEmptyAlerts(string name, params string[] fields)
        {
            string page = site.Post("", fields);
            Assert.Contains("alert('" + name + " 不允许为空')", page);
            Assert.Equal(1, Count(page, "不允许为空"));
        }

        [Fact]
        public void GoodSubmitReadsEachListsChoice()
        {
            string page = site.Post("", "Submit=Submit", "Day=2026-12-13", "Kind=G", "Tags$0=R", "Size=L");
            // Each list's choice is written as Name=Tag, in form order.
            Assert.Contains("<span id=\"Result\">Green=G Red=R Large=L</span>", page);
        }

        [Fact]
        public void ListsWithNothingChosenReadAnEmptyName()
        {
            // With nothing chosen, the name read from the lists is empty, so only the brackets
            // remain.
            Assert.Contains("<span id=\"Picked\">[]</span>", site.Post("tests/Rules.aspx", "Go=Go"));
        }

        [Fact]
        public void SetTypeCodeSelectsAndSetTypeNameRenames()
        {
            string page = site.Get("tests/Rules.aspx");
            // Verde and Big replace the database names Green and Large, and G and L are the ones
            // marked as chosen.
            Assert.Matches("<select name=\"Plain\" id=\"Plain\">\\s*<option value=\"R\">Red</option>\\s*<option selected=\"selected\" value=\"G\">Verde</option>", page);
            Assert.Contains("name=\"Checks$1\" checked=\"checked\" value=\"G\" /><label for=\"Checks_1\">Verde", page);
            Assert.Contains("value=\"L\" checked=\"checked\" /><label for=\"Sizes_1\">Big", page);
        }

        [Fact]
        public void QuoteInParameterTypeStaysInItsLiteral()
        {
            string page = site.Get("tests/Rules.aspx");
            // A type name that holds a quote must match no code, so no first item with the id
            // Quoted_0 is rendered.
            Assert.DoesNotContain("Quoted_0", page);
        }
    }
}
