/*
 * Tests the valuation setup list and detail pages through Browser, with Flows.AddSetup adding
 * setups through the detail form and returning the browser it used. Grid rows show use group,
 * construction type, modifier, multiplier, the active flag and, when set, the two effective dates,
 * in that order. The tests cover reaching the list from the home page, the duplicate check on the
 * three codes, rejected input, editing and deleting.
 */
using Xunit;

namespace Welririx.Tests
{
    public class ValuationSetupTests
    {
        [Fact]
        public void TheHomePageStartsTheSetupListWhichShowsStoredSetups()
        {
            Flows.AddSetup("M", "IA", "FS", "77", true);

            Browser browser = new Browser().Open("/");
            // The link is read from the home page's HTML rather than built by hand, so the test
            // also proves that the home page offers the start link for this applet.
            string link = System.Text.RegularExpressions.Regex.Match(browser.Html, "href=\"(Start.axd[^\"]*UseValuationSetupApplet)\"").Groups[1].Value;
            browser.Open("/" + link);

            Assert.Equal("/UseValuationSetup.aspx", browser.Page);
            Assert.Contains("<td>M</td><td>IA</td><td>FS</td><td>77</td><td>True</td>", browser.Html);
        }

        [Fact]
        public void AddStoresASetupAndRefusesTheSameCodesAgain()
        {
            Browser browser = Flows.AddSetup("M", "VB", "FS", "95.5", true, "2026-01-01", "2030-12-31");
            Assert.Contains("<td>M</td><td>VB</td><td>FS</td><td>95.5</td><td>True</td><td>2026-01-01</td><td>2030-12-31</td>", browser.Html);

            // The codes differ only in case and the other values differ too, so the duplicate
            // check compares the three codes alone and ignores case; the refused save stays on the
            // detail page.
            browser = Flows.AddSetup("m", "vb", "fs", "10", false);
            Assert.Equal("/UseValuationSetupDetail.aspx", browser.Page);
            Assert.Contains("Use and Project Valuation Setup already exists.", browser.Messages);
        }

        [Fact]
        public void SaveRefusesValuesThatCannotBeTakenOrStored()
        {
            Browser browser = Flows.AddSetup("B", "VB", "FS", "abc", true);
            Assert.Contains("The value \"abc\" of EBMultiplier is not valid.", browser.Messages);

            // The multiplier is now valid, so this failure comes from storing an unknown use
            // group, surfaced as the database's foreign key message while the detail page stays
            // open.
            browser.Press("Save", "EBMultiplier=12", "EBUseGroup=NOSUCH");
            Assert.Equal("/UseValuationSetupDetail.aspx", browser.Page);
            Assert.Contains(browser.Messages, m => m.Contains("FOREIGN KEY constraint failed"));

            browser.Press("Close");
            // Closing shows the list without NOSUCH, so the failed save left nothing behind.
            Assert.DoesNotContain("NOSUCH", browser.Html);
        }

        [Fact]
        public void UpdateKeepsTheSameCodesButRefusesThoseOfAnotherSetup()
        {
            Flows.AddSetup("M", "IIB", "HS", "60", true);
            Browser browser = Flows.AddSetup("M", "IIB", "FS", "61", true);

            // Saving a setup under its own unchanged codes must not count as a duplicate of
            // itself.
            browser.PressInRow("<td>M</td><td>IIB</td><td>FS</td>", "Edit").Press("Save", "EBMultiplier=65");
            Assert.Contains("<td>M</td><td>IIB</td><td>FS</td><td>65</td>", browser.Html);

            // Changing the modifier to HS makes the codes equal to those of the M/IIB/HS setup
            // added first, so the save is refused.
            browser.PressInRow("<td>M</td><td>IIB</td><td>FS</td>", "Edit").Press("Save", "EBValuationModifier=HS");
            Assert.Contains("Use and Project Valuation Setup already exists.", browser.Messages);
        }

        [Fact]
        public void DeleteRemovesAnUnusedSetupAndKeepsOneThatAnEstimateUses()
        {
            Browser browser = Flows.AddSetup("B", "IIB", "HS", "33", true);
            browser.PressInRow("<td>B</td><td>IIB</td><td>HS</td>", "Delete");
            Assert.DoesNotContain("<td>B</td><td>IIB</td><td>HS</td>", browser.Html);

            // The last part of the detail string is the area, so this estimate's detail uses the
            // B/IA/STD setup, and that makes the setup undeletable.
            Flows.SaveEstimate("Uses B/IA/STD", "Building", "B/IA/STD/10");
            browser = new Browser().Start("UseValuationSetupApplet").PressInRow("<td>B</td><td>IA</td><td>STD</td>", "Delete");
            // Comparing the whole array checks that this is the only message shown.
            Assert.Equal(new[] { "This record is still in use and cannot be deleted." }, browser.Messages);
            Assert.Contains("<td>B</td><td>IA</td><td>STD</td>", browser.Html);
        }
    }
}
