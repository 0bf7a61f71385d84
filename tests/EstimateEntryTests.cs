/*
 * Tests the job estimation pages end to end through Browser: detail lines valued from the
 * valuation setups, the application type search popup, the save and its refusal, and the pages
 * that follow a save. The first two tests call Flows.SharedSetups for the R-3/VB/HS and B/IA/STD
 * setups, and Flows.SaveEstimate adds those setups too. All tests share one hosted application and
 * database, so setups and estimate keys carry over from one test to the next.
 */
using Xunit;

namespace Welririx.Tests
{
    public class EstimateEntryTests
    {
        [Fact]
        public void DetailsAreValuedFromTheirSetupAndAreaAndTheTotalsFollowThem()
        {
            // The setups are added only on the first call in a run, because Flows keeps a static
            // flag and the database is shared.
            Flows.SharedSetups();
            Browser browser = new Browser().Start("UseEstimatedValuationApplet").Press("Add detail");

            // 120 x 1500 x 1.1
            browser.Change("ebModifier", "HS", "EBUseGroup=R-3", "EBConstructionType=VB", "EBUseArea=1500");
            Assert.Equal("120", browser.Field("EBMultiplier"));
            Assert.Equal("198000.0", browser.Field("EBCalculatedValuation"));
            // 120 x 1000 x 1.1 = 132000.
            browser.Change("EBUseArea", "1000");
            Assert.Equal("132000.0", browser.Field("EBCalculatedValuation"));
            browser.Press("Save");

            // A setup that does not use square footage gives 0, and its area is left out of the total area.
            Flows.AddDetail(browser, "B/IA/STD/40");
            Assert.Equal(2, browser.RowCount);
            // The total area and valuation stay at the R-3 line's 1000 and 132000, because the B
            // line counts toward neither.
            Assert.Equal("1000", browser.Field("EBUseArea"));
            Assert.Equal("132000.0", browser.Field("EBCalculatedValuation"));

            browser.PressInRow("<td>R-3</td>", "Edit").Change("EBUseArea", "2000").Press("Save");
            Assert.Equal("2000", browser.Field("EBUseArea"));
            // 120 x 2000 x 1.1 = 264000.
            Assert.Equal("264000.0", browser.Field("EBCalculatedValuation"));

            browser.PressInRow("<td>R-3</td>", "Delete");
            Assert.Equal(1, browser.RowCount);
            // Only the B line remains, and it adds nothing to area or valuation.
            Assert.Equal("0", browser.Field("EBUseArea"));
            Assert.Equal("0", browser.Field("EBCalculatedValuation"));
        }

        [Fact]
        public void CodesOfNoSetupGiveNoValuation()
        {
            Flows.SharedSetups();
            Browser browser = new Browser().Start("UseEstimatedValuationApplet").Press("Add detail");
            browser.Change("ebModifier", "HS", "EBUseGroup=R-3", "EBConstructionType=VB", "EBUseArea=10");
            // 120 x 10 x 1.1 = 1320.
            Assert.Equal("1320.0", browser.Field("EBCalculatedValuation"));

            // The setups include R-3/VB/HS and B/IA/STD but not R-3/IA/HS, so the line is valued
            // 0.
            browser.Change("EBConstructionType", "IA");
            Assert.Equal("0", browser.Field("EBCalculatedValuation"));
        }

        [Fact]
        public void TheApplicationTypePopupFillsTheTypeOfTheEstimate()
        {
            Browser browser = new Browser().Start("UseEstimatedValuationApplet").Press("...", "EBName=Typed first");
            Assert.Equal("/Search.aspx", browser.Page);
            Assert.Equal(3, browser.RowCount);

            // The search page loads the applet's control with ID uc, so its boxes post as uc$
            // names. A non-empty box becomes a Like criterion.
            browser.Press("Search", "uc$ebApplType=dem");
            Assert.Equal(1, browser.RowCount);
            // Row checks the Demolition row's box, so Select hands that row back.
            browser.Press("Select", browser.Row("Demolition"));

            Assert.Equal("/UseEstimatedValuation.aspx", browser.Page);
            Assert.Equal("Demolition", browser.Field("EBApplicationType"));
            // The name typed before the popup opened survives the round trip.
            Assert.Equal("Typed first", browser.Field("EBName"));
        }

        [Fact]
        public void SaveRefusesATypeNotForEstimationAndShowsTheSavedEstimateWithItsFees()
        {
            Browser browser = Flows.SaveEstimate("Refused", "Sign", "R-3/VB/HS/1500");
            Assert.Equal("/UseEstimatedValuation.aspx", browser.Page);
            Assert.Contains("This Application Type is not defined to use in Job Estimation", browser.Messages);

            browser.Press("Save", "EBName=Smith house", "EBApplicationType=Building");
            Assert.Equal("/UseEstimatedValuationAfterSave.aspx", browser.Page);
            Assert.Matches("Successfully added job estimation #\\d+ for </span><span id=\"lbName\">Smith house<", browser.Html);
            // Plan review 50 + 0.002 x 198000, building permit 100 + 0.005 x 198000
            Assert.Contains("<td>Plan review</td><td>446.00</td>", browser.Html);
            // 446 + (100 + 990) = 1536.00 in unpaid fees.
            Assert.Equal("1536.00", browser.Field("ebUnpaidFees"));
        }

        [Fact]
        public void TheSavedEstimateLeadsToANewOneACopyTheViewerTheFeesAndAnApplication()
        {
            Browser browser = Flows.SaveEstimate("Follow-ups", "Building", "R-3/VB/HS/1500", "B/IA/STD/40");
            int key = Flows.SavedKey(browser);

            browser.Press("View job estimation");
            Assert.Equal(key.ToString(), browser.Field("ebKey"));
            browser.Press("Close").Press("Estimate fees");
            // The B line is valued 0, so the fees equal those of the one-line estimate.
            Assert.Equal("1536.00", browser.Field("ebUnpaidFees"));
            browser.Press("Close");
            Assert.Equal("1536.00", browser.Field("ebUnpaidFees"));

            browser.Press("Start application");
            Assert.Contains("Started from job estimation #" + key, browser.Html);
            Assert.Equal("Building", browser.Field("EBApplicationType"));
            Assert.Contains("<td>R-3</td><td>VB</td><td>HS</td><td>1500</td><td>198000.0</td>", browser.Html);
            Assert.Contains("<td>B</td><td>IA</td><td>STD</td><td>40</td><td>0</td>", browser.Html);

            browser.Press("Close").Press("New job estimation with the same information");
            Assert.Equal("Follow-ups", browser.Field("EBName"));
            Assert.Equal(2, browser.RowCount);
            browser.Press("Save", "EBName=Follow-ups copy");
            // The copy takes the next key, provided no other estimate is saved in between.
            Assert.Equal(key + 1, Flows.SavedKey(browser));
            Assert.Equal("1536.00", browser.Field("ebUnpaidFees"));

            browser.Press("New job estimation");
            Assert.Equal("", browser.Field("EBName"));
            Assert.Equal(0, browser.RowCount);
        }
    }
}
