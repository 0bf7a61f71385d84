using System.Text.RegularExpressions;

namespace Welririx.Tests
{
    /// <summary>Steps that several tests take through the pages.</summary>
    public static class Flows
    {
        private static bool s_SharedSetups;

        /// <summary>Adds a valuation setup through the setup pages; the browser is left on the page it reaches.</summary>
        public static Browser AddSetup(string useGroup, string constructionType, string modifier, string multiplier, bool squareFootage,
            string effectiveDate = "", string expireDate = "")
        {
            return new Browser().Start("UseValuationSetupApplet").Press("Add").Press("Save", "EBUseGroup=" + useGroup,
                "EBConstructionType=" + constructionType, "EBValuationModifier=" + modifier, "EBMultiplier=" + multiplier,
                "ddbUseSF=" + squareFootage, "ebEffectiveDate=" + effectiveDate, "ebExpireDate=" + expireDate);
        }

        /// <summary>
        /// The setups that the estimate tests use: R-3/VB/HS at 120 a unit of area (modifier 1.1), and
        /// B/IA/STD at 5000, which does not use square footage.
        /// </summary>
        public static void SharedSetups()
        {
            if (s_SharedSetups)
                return;
            AddSetup("R-3", "VB", "HS", "120", true);
            AddSetup("B", "IA", "STD", "5000", false);
            s_SharedSetups = true;
        }

        /// <summary>Adds a detail line on an open estimate page: "use group/construction type/modifier/area".</summary>
        public static Browser AddDetail(Browser browser, string detail)
        {
            string[] part = detail.Split('/');
            return browser.Press("Add detail").Change("ebModifier", part[2], "EBUseGroup=" + part[0], "EBConstructionType=" + part[1],
                "EBUseArea=" + part[3]).Press("Save");
        }

        /// <summary>Enters and saves an estimate; the browser is left on the page after the save.</summary>
        public static Browser SaveEstimate(string name, string applicationType, params string[] details)
        {
            SharedSetups();
            Browser browser = new Browser().Start("UseEstimatedValuationApplet");
            foreach (string detail in details)
                AddDetail(browser, detail);
            return browser.Press("Save", "EBName=" + name, "EBApplicationType=" + applicationType);
        }

        /// <summary>The estimate key that the page after a save shows.</summary>
        public static int SavedKey(Browser afterSave)
        {
            return int.Parse(Regex.Match(afterSave.Html, "job estimation #(\\d+) for").Groups[1].Value);
        }
    }
}
