namespace FeatureBurnIn
{
    /// <summary>
    /// Concrete BurnIn View Model
    /// </summary>
    public sealed class BurnInViewModel : BurnInViewModelData
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="featureId">Defined Type of the feature this view model is associated with</param>
        /// <param name="readableName">Feature name</param>
        /// <param name="featureVersion">Defined version number for the feature</param>
        /// <param name="featureIdExtension">If the Feature Id is an enum, the value must be stored here since feature Id must be serializable</param>
        public BurnInViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            // Subscribes in the constructor so change notification is active from creation.
            SubscribeEvents();
        }

        /// <summary>
        /// Copies data from another view model
        /// </summary>
        /// <param name="model">Model to copy from</param>
        public override void Copy(FeatureGenerics.ViewModel.FeatureViewModel model)
        {
            // Unsubscribing before copying keeps the bulk copy from raising a change event per
            // property.
            UnsubscribeEvents();

            base.Copy(model);

            // Raises a single change notification after the copy, with false passed through as the
            // argument.
            InvokeViewModelChanged(false);

            // Resubscribes last so later edits notify again; the same subscription is restored
            // whether or not the copy changed anything.
            SubscribeEvents();
        }
    }
}
