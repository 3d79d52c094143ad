using GALDERO.Observatory;

namespace Evaluator.Tests
{
    public class SupportTests
    {
        [Fact]
        public void ColourStrings_ReadArgbAndRgb_AndFallBackToMagenta()
        {
            Assert.Equal(Color.FromArgb(0x80, 255, 0, 16), Utils.StringToColor("#80FF0010"));
            Assert.Equal(Color.FromArgb(255, 0, 255, 0), Utils.StringToColor("00ff00"));
            Assert.Equal(Color.Magenta.ToArgb(), Utils.StringToColor("#12345").ToArgb());
            Assert.Equal(Color.Magenta.ToArgb(), Utils.StringToColor("GGHHIIJJ").ToArgb());
            Assert.Equal("FF00FF00", Utils.SanitizeStringToARGBString("#00FF00"));
            Assert.Equal("FFFF00FF", Utils.SanitizeStringToARGBString("not a colour"));
        }

        [Fact]
        public void SanitizeTextToInt_KeepsValuesInBounds_AndReplacesTheRest()
        {
            var box = new TextBox { Text = "10" };
            Assert.Equal(10, Utils.SanitizeTextToInt(box, 10, 100, 80, false));
            box.Text = "101";
            Assert.Equal(80, Utils.SanitizeTextToInt(box, 10, 100, 80, false));
            Assert.Equal("80", box.Text);
            box.Text = "";
            Assert.Equal(80, Utils.SanitizeTextToInt(box, 10, 100, 80, false));
            Assert.Equal("80", box.Text);

            box.Text = "";
            Assert.Equal(0, Utils.SanitizeTextToInt(box, 0, 255, 0, true));
            Assert.Equal("", box.Text);
            box.Text = "x";
            Utils.SanitizeTextToInt(box, 0, 255, 0, true);
            Assert.Equal(("0", 1), (box.Text, box.SelectionStart));
        }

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
