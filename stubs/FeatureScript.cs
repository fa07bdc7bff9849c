// Stand-in for the host program's FeatureGenerics.Scripts library: only what the plug-in calls.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;

namespace FeatureGenerics.Scripts
{
    /// <summary>
    /// Base of a feature's device script. Its queue runs each action at once, in call order.
    /// </summary>
    public abstract class FeatureScript
    {
        private readonly ICommunicationManager _commManager;

        protected FeatureScript(ICommunicationManager commManager)
        {
            _commManager = commManager;
        }

        /// <summary>
        /// Raised with the item's name after a read action has run.
        /// </summary>
        public event Action<string> FeatureDataReceived;

        protected Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        public DataTable GetData(string name)
        {
            return FeatureData[name];
        }

        public virtual List<ushort> UsedMemoryBanks()
        {
            return new List<ushort>();
        }

        protected void QueueAction(Action action, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            action();
            if (status == ReadWriteStatus.ReadFromDevice)
                FeatureDataReceived?.Invoke(featureName);
        }

        protected void ReadMemoryBank(ushort bank, byte offset, byte length, Action<CommunicationMessage> callback, NetworkNode node)
        {
            callback(_commManager.ReadMemoryBank(bank, offset, length, node));
        }

        protected void WriteCommandEntry(ushort entry, byte index, byte[] data, NetworkNode node, bool waitForReply)
        {
            _commManager.SendCommandEntry(entry, index, data, node);
        }
    }
}
