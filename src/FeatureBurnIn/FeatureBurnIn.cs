/*
 * Plugs the burn-in feature into the host. It reports the feature id from FeatureSet.BurnIn and
 * returns a BurnInCommand script for the "Burn-In" id. It also creates a BurnInViewModel, and a
 * BurnInDataHandler wrapped around such a view model.
 */
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using Utility;
using CommLayer;
using DeviceLayerInterface;
using NetworkLayout;

namespace FeatureBurnIn
{
    // Implementation of Feature
    public partial class FeatureBurnIn : IFeaturePlugin
    {
        public string FeatureId
        {
            get
            { return FeatureSet.BurnIn.FeatureId; }
        }

        /// <summary>
        /// Matching is exact and case-sensitive; any other id, including null, returns null.
        /// specialParametersObject is not used.
        /// </summary>
        public FeatureGenerics.Scripts.FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
        {
            switch (scriptId)
            {
                case "Burn-In":
                    return new BurnInCommand(commManager);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The featureId and readableName arguments are ignored; id and name always come from
        /// FeatureSet.BurnIn, and only featureVersion is passed on.
        /// </summary>
        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null)
        {
            return new BurnInViewModel(FeatureSet.BurnIn.FeatureId, FeatureSet.BurnIn.ShortName, featureVersion);
        }

        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
        }

        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null)
        {
            // If viewModel is not a BurnInViewModel, `as` passes null to the handler; featureSet
            // and privilegesData are not used.
            return new BurnInDataHandler(viewModel as BurnInViewModel);
        }
    }
}
