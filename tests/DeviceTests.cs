using System.Linq;
using Xunit;

public class DeviceTests
{
    /// <summary>
    /// The tests expect the level at byte 2, the enabled flag at byte 5 and the time in bytes 10
    /// and 11, read high byte first: 0x17 * 256 + 0x71 = 6001.
    /// </summary>
    static byte[] Bank(byte enabled) => new byte[] { 0, 0, 240, 0, 0, enabled, 0, 0, 0, 0, 0x17, 0x71, 0 };

    [Fact]
    public void ReadOfAnEnabledDeviceFillsTempModel()
    {
        var host = new Host();
        host.Device.Banks[9] = Bank(1);

        host.Handler.ReadConfiguration();

        Assert.Empty(host.Errors);
        Assert.True(host.Temp.FeatureEnabled);
        Assert.Equal(240, host.Temp.BurnInLevel.Value);
        Assert.Equal(6001, host.Temp.BurnInTime.Value);
        Assert.False(host.Temp.DefaultLevel.Value);
        Assert.False(host.Temp.DefaultTime.Value);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void ReadOfADisabledDeviceLeavesLevelAndTime(byte enabled)
    {
        var host = new Host();
        host.Device.Banks[9] = Bank(enabled);
        // Starting from true proves that the read turns the flag off, rather than leaving it at
        // its default.
        host.Temp.FeatureEnabled = true;

        host.Handler.ReadConfiguration();

        Assert.False(host.Temp.FeatureEnabled);
        // The level and time stay at their starting values of 254 and 6000, even though the bank
        // holds 240 and 6001.
        Assert.Equal(254, host.Temp.BurnInLevel.Value);
        Assert.Equal(6000, host.Temp.BurnInTime.Value);
    }

    [Theory]
    [InlineData(true, 3)]
    [InlineData(false, 4)]
    public void WriteEnabledSendsTheEnableOrDisableRequest(bool enabled, byte request)
    {
        var host = new Host();
        host.Model.FeatureEnabled = enabled;

        host.Handler.WriteEnabled();

        var sent = Assert.Single(host.Device.Sent);
        Assert.Equal((ushort)11, sent.Entry);
        Assert.Equal((byte)12, sent.Index);
        Assert.Equal(new[] { request }, sent.Data);
    }

    [Fact]
    public void WriteConfigurationSendsValuesOrDefaultFlags()
    {
        var host = new Host();
        host.Model.BurnInLevel.Value = 240;
        host.Model.BurnInTime.Value = 6001;

        host.Handler.WriteConfiguration();

        // Level and time go as two requests in that order. The time 6001 is sent as 0x17, 0x71
        // followed by two zero bytes.
        Assert.Equal(new[] { new byte[] { 240, 5, 0 }, new byte[] { 0x17, 0x71, 0, 0 } }, host.Device.Sent.Select(s => s.Data));

        host.Device.Sent.Clear();
        host.Model.DefaultLevel.Value = true;
        host.Model.DefaultTime.Value = true;

        host.Handler.WriteConfiguration();

        // With both default flags set, each request shrinks to one byte and the values are not
        // sent.
        Assert.Equal(new[] { new byte[] { 2 }, new byte[] { 1 } }, host.Device.Sent.Select(s => s.Data));
        Assert.Empty(host.Errors);
    }

    /// <summary>
    /// 228 is one below the level minimum of 229 and 255 is above 254, so only the 4-byte time
    /// request goes out. A time of 65536 or -1 leaves only the 3-byte level request.
    /// </summary>
    [Theory]
    [InlineData(228, 6000, 4)]
    [InlineData(255, 6000, 4)]
    [InlineData(254, 65536, 3)]
    [InlineData(254, -1, 3)]
    public void RefusedValueIsReportedAndNotSent(int level, int time, int lengthOfTheRequestSent)
    {
        var host = new Host();
        host.Model.BurnInLevel.Value = level;
        host.Model.BurnInTime.Value = time;

        host.Handler.WriteConfiguration();

        Assert.Single(host.Errors);
        Assert.Equal(lengthOfTheRequestSent, Assert.Single(host.Device.Sent).Data.Length);
    }

    [Fact]
    public void ScriptById()
    {
        var host = new Host();

        Assert.Null(host.Plugin.GetScript("Other", host.Device));
        Assert.Equal(new ushort[] { 9 }, host.Script.UsedMemoryBanks());
    }
}
