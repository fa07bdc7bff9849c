/*
 * Checks the starting values of a new view model and that a level below its minimum fails
 * validation.
 */
using FeatureBurnIn;
using Xunit;

public class ViewModelTests
{
    [Fact]
    public void StartingValuesValidateAndALevelBelowTheLimitDoesNot()
    {
        var model = (BurnInViewModelData)new FeatureBurnIn.FeatureBurnIn().GetViewModel(1);

        // IsValid is only updated by Validate, so the call comes before each check.
        model.Validate();
        Assert.True(model.IsValid);
        Assert.Equal(254, model.BurnInLevel.Value);
        Assert.Equal(6000, model.BurnInTime.Value);
        Assert.False(model.DefaultLevel.Value);
        Assert.False(model.DefaultTime.Value);
        Assert.False(model.FeatureEnabled);
        Assert.Equal("Level", model.BurnInLevel.Name);

        // 228 is one below the level minimum of 229.
        model.BurnInLevel.Value = 228;
        model.Validate();
        Assert.False(model.IsValid);
    }
}
