// Stand-in for the host program's Utility library: only what the plug-in calls.
using FeatureGenerics.Interfaces;

namespace Utility
{
    public static class FeatureSet
    {
        public static readonly BurnInFeature BurnIn = new BurnInFeature();

        /// <summary>
        /// The Burn-In feature's id, short name and the names of its five data items.
        /// </summary>
        public class BurnInFeature : IFeatures
        {
            public string FeatureId => "BurnIn";
            public string ShortName => "Burn-In";
            public string BurnInLevel => "BurnInLevel";
            public string BurnInTime => "BurnInTime";
            public string BurnInEnabled => "BurnInEnabled";
            public string DefaultBurnInLevel => "DefaultBurnInLevel";
            public string DefaultBurnInTime => "DefaultBurnInTime";
        }
    }

    public static class Limits
    {
        /// <summary>
        /// The device level that stands for 100 %.
        /// </summary>
        public const byte Percent = 254;
    }

    public class PrivilegesData
    {
    }
}
