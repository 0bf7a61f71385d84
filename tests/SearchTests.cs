/*
 * Drives the estimate search pages end to end through Browser, after seeding setups and estimates
 * with Flows. One test checks that the setup popup, opened from a detail row, hides setups not in
 * effect today until the effective-only field is pressed, and that choosing a row fills the detail
 * page. The other tests cover search by name and by application type, a delete that only happens
 * once confirmed, and the application-type filter of the estimate popup.
 */
using System;
using Xunit;

namespace Welririx.Tests
{
    public class SearchTests
    {
        [Fact]
        public void TheSetupPopupFindsSetupsInEffectAndFillsTheChosenOneIntoTheDetail()
        {
            // Dates are built from today so the effective-date checks hold on any day the test
            // runs: 81 ends today, 82 starts today, 83 starts tomorrow and 84 has no dates.
            string today = DateTime.Today.ToString("yyyy-MM-dd"), tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            Flows.AddSetup("R-3", "IIB", "FS", "81", true, "2020-01-01", today);
            Flows.AddSetup("R-3", "IA", "FS", "82", true, today, tomorrow);
            Flows.AddSetup("R-3", "IIB", "STD", "83", true, tomorrow, "");
            Flows.AddSetup("R-3", "IA", "STD", "84", true);

            Browser browser = new Browser().Start("UseEstimatedValuationApplet").Press("Add detail").Press("...", "EBUseArea=10");
            // The group is typed in lower case, so the R-3 setups are expected to match regardless
            // of case.
            browser.Press("Search", "uc$ebUseGroup=r-3");
            // Per these asserts, a setup ending today is already out of effect while one starting
            // today is in, and a setup with no dates counts as in effect.
            Assert.DoesNotContain("<td>81</td>", browser.Html);
            Assert.Contains("<td>82</td>", browser.Html);
            Assert.DoesNotContain("<td>83</td>", browser.Html);
            Assert.Contains("<td>84</td>", browser.Html);

            // Pressing the effective-only field along with the filters brings back the expired
            // setup 81, and modifier F matches FS but not STD, which leaves 81 as the single IIB
            // row.
            browser.Press("Search", "uc$ckEffectiveOnly", "uc$ebConstType=IIB", "uc$ebModifier=F");
            Assert.Equal(1, browser.RowCount);
            // Row locates the grid row holding that cell, and Select carries its codes and
            // multiplier back to the detail page.
            browser.Press("Select", browser.Row("<td>81</td>"));

            Assert.Equal("/UseEstimatedValuationDetail.aspx", browser.Page);
            Assert.Equal("IIB", browser.Field("EBConstructionType"));
            Assert.Equal("FS", browser.Field("ebModifier"));
            Assert.Equal("81", browser.Field("EBMultiplier"));
        }

        [Fact]
        public void EstimatesAreFoundByNameAndByApplicationType()
        {
            Flows.SaveEstimate("Search Alpha", "Building", "R-3/VB/HS/1");
            Flows.SaveEstimate("Search Beta", "Demolition", "R-3/VB/HS/1");

            // The lower-case "search a" matches only Search Alpha, so name search ignores case and
            // does not match Search Beta.
            Browser browser = new Browser().Start("UseEstimatedValuationSearchApplet").Press("Search", "uc$ebName=search a");
            Assert.Equal(1, browser.RowCount);
            Assert.Contains("<td>Search Alpha</td><td>Building</td>", browser.Html);

            // Both names contain Search, so the application type alone narrows the result to one
            // row.
            browser.Press("Search", "uc$ebName=Search", "uc$ebApplType=Demolition");
            Assert.Equal(1, browser.RowCount);
            Assert.Contains("<td>Search Beta</td><td>Demolition</td>", browser.Html);
        }

        [Fact]
        public void AnEstimateIsDeletedOnlyAfterTheConfirmDialogIsAccepted()
        {
            Flows.SaveEstimate("Delete me", "Building", "R-3/VB/HS/1");
            Browser browser = new Browser().Start("UseEstimatedValuationSearchApplet").Press("Search", "uc$ebName=Delete me");

            // With no row chosen, the delete is refused with a message and no confirm dialog.
            browser.Press("Delete");
            Assert.Contains("Select a row from the grid.", browser.Messages);

            browser.Press("Delete", browser.Row("Delete me"));
            Assert.Contains("Delete selected estimated valuation?", browser.Html);
            browser.Press("Cancel");
            // Cancel must leave the estimate stored, seen as the one row still in the grid.
            Assert.Equal(1, browser.RowCount);

            browser.Press("Delete", browser.Row("Delete me")).Press("OK");
            Assert.Contains("Job Estimation deleted successfully", browser.Messages);
            Assert.Equal(0, browser.RowCount);
            // A fresh search confirms that the delete reached storage and did not just clear the
            // grid shown after OK.
            browser.Press("Search");
            Assert.Equal(0, browser.RowCount);
        }

        [Fact]
        public void TheEstimatePopupListsOnlyEstimatesOfItsApplicationType()
        {
            Flows.SaveEstimate("Popup building", "Building", "R-3/VB/HS/1");
            Flows.SaveEstimate("Popup demolition", "Demolition", "R-3/VB/HS/1");

            // With these arguments after the applet name, the popup is expected to list the
            // demolition estimate and no Building row at all, even from estimates saved by other
            // tests.
            Browser browser = new Browser().Start("UseEstimatedValuationPopupApplet", true, 3);
            Assert.Contains("Popup demolition", browser.Html);
            Assert.DoesNotContain("Popup building", browser.Html);
            Assert.DoesNotContain("<td>Building</td>", browser.Html);
        }
    }
}
