// Stand-in for the host program's FeatureGenerics.DataHandler library: only what the plug-in calls.
using System;
using System.Collections.Generic;
using System.Data;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// Base of a feature's data handler: reads and writes through Script, and lands device values
    /// in TempModel, a clone of Model.
    /// </summary>
    public abstract class FeatureDataHandlerBase
    {
        private FeatureScript _script;

        protected FeatureDataHandlerBase(FeatureViewModel viewModel, IFeatures featureSet)
        {
            Model = viewModel;
            TempModel = (FeatureViewModel)viewModel.Clone();
            FeatureId = featureSet.FeatureId;
        }

        public event Action<string> ErrorMessage;

        public FeatureViewModel Model { get; }
        public FeatureViewModel TempModel { get; }
        public string FeatureId { get; }
        public NetworkNode ReadNode { get; set; }
        public NetworkNode WriteNode { get; set; }

        public FeatureScript Script
        {
            get { return _script; }
            set
            {
                _script = value;
                _script.FeatureDataReceived += HandleFeatureDataReceived;
            }
        }

        public abstract void ReadConfiguration();

        public abstract void WriteEnabled();

        public abstract void WriteConfiguration();

        public abstract void HandleFeatureDataReceived(string featureName);

        protected void InvokeErrorMessage(string message)
        {
            ErrorMessage?.Invoke(message);
        }

        /// <summary>
        /// Runs the function; an exception it throws is reported as an error message for the item.
        /// </summary>
        protected void ExecuteReadWriteFunction(Action function, string name)
        {
            try
            {
                function();
            }
            catch (Exception exception)
            {
                InvokeErrorMessage(name + ": " + exception.Message);
            }
        }
    }

    public interface IFileDataHandler
    {
        bool IsDataValidForSaving();

        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);

        FeatureData GetFeatureData(bool allowSaving);
    }

    /// <summary>
    /// A feature's saved settings: one item a setting, keyed by its name.
    /// </summary>
    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            FeatureId = featureId;
            FeatureIdExtension = featureIdExtension;
            FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }
        public int? FeatureIdExtension { get; }
        public int FeatureVersion { get; }
        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    public class FeatureItemData
    {
        public string ItemName { get; set; }
        public DataTable FeatureData { get; set; }
    }
}
