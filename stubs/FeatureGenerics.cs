// Stand-in for the host program's FeatureGenerics library (texts and plug-in interfaces): only what
// the plug-in calls.
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

namespace FeatureGenerics
{
    public static class FeatureGenericStrings
    {
        public const string Script_FeatureValueNotWithinRange = "The value must lie between {0} and {1}.";
        public const string DataHandler_Error_WhileLoadingFeatureValues = "The values of feature {0} could not be loaded.";
        public const string DataHandler_Error_FeatureDataIsInvalid = "The data of feature {0} is not valid.";
        public const string ViewModel_Percentage = "%";
        public const string ViewModel_Minutes = "min";
    }
}

namespace FeatureGenerics.Interfaces
{
    public interface IFeatures
    {
        string FeatureId { get; }
    }

    /// <summary>
    /// What the host asks of a feature plug-in.
    /// </summary>
    public interface IFeaturePlugin
    {
        string FeatureId { get; }

        FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null);

        FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null);

        void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null);

        FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null);
    }
}
