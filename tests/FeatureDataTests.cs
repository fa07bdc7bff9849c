/*
 * Checks the file side of the handler and the model's compare and copy. Saving a valid model gives
 * five one-row items, while an invalid one gives no items and one error. Loading gives a model
 * that is already validated, or null when an item is missing. Comparing can leave out defaulted
 * values and the enabled flag, and copying carries limits and raises change events.
 */
using FeatureBurnIn;
using Xunit;

public class FeatureDataTests
{
    /// <summary>
    /// Validate has to run here, because IsDataValidForSaving depends on IsValid, which only
    /// Validate updates.
    /// </summary>
    static Host ValidHost()
    {
        var host = new Host();
        host.Model.BurnInLevel.Value = 240;
        host.Model.BurnInTime.Value = 90;
        host.Model.DefaultTime.Value = true;
        host.Model.FeatureEnabled = true;
        host.Model.Validate();
        return host;
    }

    [Fact]
    public void SaveGivesFiveOneRowItemsOfAValidModelAndNoneOfAnInvalidOne()
    {
        var host = ValidHost();

        Assert.True(host.File.IsDataValidForSaving());
        var data = host.File.GetFeatureData(true);
        Assert.Equal(5, data.ItemData.Count);
        // DefaultBurnInLevel is saved as false because the model's DefaultLevel was never set.
        foreach (var (name, value) in new (string, object)[] { ("BurnInLevel", 240), ("BurnInTime", 90), ("BurnInEnabled", true), ("DefaultBurnInLevel", false), ("DefaultBurnInTime", true) })
        {
            Assert.Equal(1, data.ItemData[name].FeatureData.Rows.Count);
            Assert.Equal(value, data.ItemData[name].FeatureData.Rows[0][name]);
        }

        // 65536 is one above the time maximum of 65535.
        host.Model.BurnInTime.Value = 65536;
        host.Model.Validate();
        Assert.False(host.File.IsDataValidForSaving());
        Assert.Empty(host.File.GetFeatureData(true).ItemData);
        Assert.Single(host.Errors);
    }

    [Fact]
    public void LoadGivesAValidatedCloneOrAnErrorWhenAnItemIsMissing()
    {
        var host = ValidHost();
        var data = host.File.GetFeatureData(true);

        // The load goes into a second Host's handler, so it cannot rely on state left by the save.
        var loaded = (BurnInViewModelData)new Host().File.SetFeatureData(data, true, true);
        Assert.True(loaded.IsValid);
        Assert.Equal(240, loaded.BurnInLevel.Value);
        Assert.Equal(90, loaded.BurnInTime.Value);
        Assert.True(loaded.FeatureEnabled);
        Assert.False(loaded.DefaultLevel.Value);
        Assert.True(loaded.DefaultTime.Value);

        // 100 is below the level minimum of 229, so the model still loads but is not valid.
        data.ItemData["BurnInLevel"].FeatureData.Rows[0][0] = 100;
        Assert.False(host.File.SetFeatureData(data, true, true).IsValid);

        data.ItemData.Remove("DefaultBurnInLevel");
        // Only this missing-item load reports an error on host, which is why exactly one is
        // expected.
        Assert.Null(host.File.SetFeatureData(data, true, true));
        Assert.Single(host.Errors);
    }

    [Fact]
    public void CompareLeavesOutDefaultedValuesAndTheEnabledFlagWhenAsked()
    {
        var host = new Host();
        var other = (BurnInViewModelData)host.Model.Clone();
        Assert.True(host.Model.EqualsViewModelFromDevice(other, true, true));

        other.BurnInLevel.Value = 240;
        Assert.False(host.Model.EqualsViewModelFromDevice(other, true, true));
        host.Model.DefaultLevel.Value = true;
        // Once host.Model's DefaultLevel is set, neither the differing level nor the differing
        // DefaultLevel flag counts.
        Assert.True(host.Model.EqualsViewModelFromDevice(other, true, true));

        other.FeatureEnabled = true;
        Assert.False(host.Model.EqualsViewModelFromDevice(other, true, true));
        Assert.True(host.Model.EqualsViewModelFromDevice(other, false, true));
    }

    [Fact]
    public void CopyCarriesValuesAndNotifiesAndACloneKeepsTheLimits()
    {
        var host = new Host();
        var source = (BurnInViewModelData)host.Model.Clone();
        source.BurnInLevel.Value = 228;
        source.FeatureEnabled = true;
        int changes = 0;
        host.Model.ViewModelChanged += (sender, value) => changes++;

        host.Model.Copy(source);

        // Copy changes parameter values, and every change raises ViewModelChanged.
        Assert.NotEqual(0, changes);
        Assert.Equal(228, host.Model.BurnInLevel.Value);
        Assert.True(host.Model.FeatureEnabled);
        // Copy validates at the end, and the copied level 228 is below the minimum of 229.
        Assert.False(host.Model.IsValid);
        Assert.Equal(229, source.BurnInLevel.Min);
        Assert.Equal(65535, source.BurnInTime.Max);
    }
}
