/*
 * Imports alert definitions written one per line as type|classification|persistence|description.
 * The NoSuchAlert line names no UIAlertType and is skipped, so 2 of the 3 lines count, and a type
 * never imported reports the classification None.
 */
using GALDERO.Observatory;

namespace Evaluator.Tests
{
    public class SupportTests
    {
        [Fact]
        public void AlertDefinitions_ImportTypeClassificationPersistenceAndText()
        {
            var alerts = new UIAlert();
            int imported = alerts.ImportFromText("UpdateAvailable|Warn0|persistent|Update\nNoSuchAlert|OK|once|x\nReadAllCompleted|OK|once|Done\n");

            Assert.Equal(2, imported);
            Assert.True(alerts.IsPersistent(UIAlertType.UpdateAvailable));
            Assert.False(alerts.IsPersistent(UIAlertType.ReadAllCompleted));
            Assert.Equal("Warn0", alerts.GetClassification(UIAlertType.UpdateAvailable));
            Assert.Equal("Done", alerts.GetDescription(UIAlertType.ReadAllCompleted));
            Assert.Equal("None", alerts.GetClassification(UIAlertType.UpdateInstalled));
        }
    }
}
