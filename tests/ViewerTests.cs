/*
 * Opens saved estimates in the info viewer and checks what it shows and stores: the header, detail
 * rows edited through a dialog, the recomputed area and valuation totals, fee estimates and
 * starting an application. Each test saves its own estimate with Flows.SaveEstimate, takes its key
 * with Flows.SavedKey and passes that key to Start. Whenever a change must be shown to be stored,
 * the test reopens the estimate in a new Browser.
 */
using Xunit;

namespace Welririx.Tests
{
    public class ViewerTests
    {
        [Fact]
        public void TheViewerShowsASavedEstimateAndSavesItsHeader()
        {
            // The detail string reads use group, construction type, modifier and area, matching
            // the row asserted below.
            int key = Flows.SavedKey(Flows.SaveEstimate("Viewed", "Building", "R-3/VB/HS/1500"));

            Browser browser = new Browser().Start("UseEstimatedValuationInfoViewerApplet", key);
            Assert.Equal("Viewed", browser.Field("EBName"));
            // 198000 for 1500 of area is 132 per unit of area for R-3/VB/HS, and the later totals
            // in this file follow the same rate.
            Assert.Equal("198000", browser.Field("EBCalculatedValuation"));
            Assert.Contains("<td>R-3</td><td>VB</td><td>HS</td><td>1500</td>", browser.Html);

            browser.Press("Save", "EBName=Renamed", "HTMLComments1=Two floors");
            Assert.Contains("The record was saved.", browser.Messages);

            // A new Browser reads the estimate afresh, so the rename and the comment must have
            // been stored.
            browser = new Browser().Start("UseEstimatedValuationInfoViewerApplet", key);
            Assert.Equal("Renamed", browser.Field("EBName"));
            Assert.Contains(">Two floors</textarea>", browser.Html);
        }

        [Fact]
        public void DetailsAddedChangedAndDeletedThroughTheDialogAreStoredWithTheTotals()
        {
            int key = Flows.SavedKey(Flows.SaveEstimate("Viewer details", "Building", "R-3/VB/HS/1000"));
            Browser browser = new Browser().Start("UseEstimatedValuationInfoViewerApplet", key);

            browser.Press("Add detail").Change("ebModifier", "STD", "EBUseGroup=B", "EBConstructionType=IA", "EBUseArea=50").Press("Save");
            Assert.Equal(2, browser.RowCount);
            // Close discards this second dialog, so the row count stays at two.
            browser.Press("Add detail").Change("EBUseArea", "500", "EBUseGroup=R-3", "EBConstructionType=VB", "ebModifier=HS").Press("Close");
            Assert.Equal(2, browser.RowCount);

            browser.PressInRow("<td>1000</td>", "Edit");
            Assert.Equal("1000", browser.Field("EBUseArea"));
            browser.Change("EBUseArea", "2000").Press("Save");

            browser = new Browser().Start("UseEstimatedValuationInfoViewerApplet", key);
            Assert.Contains("<td>R-3</td><td>VB</td><td>HS</td><td>2000</td>", browser.Html);
            Assert.Equal("2000", browser.Field("EBUseArea"));
            // 264000 is 2000 x 132 and the area total is 2000 rather than 2050, so per these
            // asserts the B/IA/STD detail of 50 adds to neither total.
            Assert.Equal("264000", browser.Field("EBCalculatedValuation"));

            browser.PressInRow("<td>2000</td>", "Delete");
            browser = new Browser().Start("UseEstimatedValuationInfoViewerApplet", key);
            Assert.Equal(1, browser.RowCount);
            // After the R-3 row is deleted one detail remains, yet both totals read 0.
            Assert.Equal("0", browser.Field("EBUseArea"));
            Assert.Equal("0", browser.Field("EBCalculatedValuation"));
        }

        [Fact]
        public void TheViewerEstimatesFeesAndStartsAnApplication()
        {
            int key = Flows.SavedKey(Flows.SaveEstimate("Viewer fees", "Demolition", "R-3/VB/HS/1000"));
            Browser browser = new Browser().Start("UseEstimatedValuationInfoViewerApplet", key);

            // Demolition permit 75 + 0.001 x 132000
            browser.Press("Estimate fees");
            Assert.Equal("207.00", browser.Field("ebUnpaidFees"));

            // The application form is expected to carry over the estimate's type and its detail
            // with the valuation 132000, that is 1000 x 132.
            browser.Press("Close").Press("Start application");
            Assert.Equal("Demolition", browser.Field("EBApplicationType"));
            Assert.Contains("<td>R-3</td><td>VB</td><td>HS</td><td>1000</td><td>132000</td>", browser.Html);
        }

        [Fact]
        public void TheFeePageShowsTheFeeTotalOfAStoredEstimate()
        {
            int key = Flows.SavedKey(Flows.SaveEstimate("Fees only", "Building", "R-3/VB/HS/1500"));

            Browser browser = new Browser().Start("UseEstimateFeesApplet", true, key);
            Assert.Contains("<td>Building permit</td><td>1090.00</td>", browser.Html);
            // The unpaid total is asserted apart from the building permit row and exceeds it by
            // 446.00.
            Assert.Equal("1536.00", browser.Field("ebUnpaidFees"));
        }
    }
}
