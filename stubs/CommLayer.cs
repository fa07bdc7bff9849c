// Stand-in for the host program's communication libraries (CommLayer, CommLayerInterface, NetworkLayout,
// DeviceLayerInterface): only what the plug-in calls.
using NetworkLayout;

namespace CommLayer
{
    /// <summary>
    /// The host's link to a device: reads a memory bank and sends command entries.
    /// </summary>
    public interface ICommunicationManager
    {
        CommunicationMessage ReadMemoryBank(ushort bank, byte offset, byte length, NetworkNode node);

        void SendCommandEntry(ushort entry, byte index, byte[] data, NetworkNode node);
    }

    public class CommunicationMessage
    {
        public byte[] Data { get; set; }
    }
}

namespace CommLayerInterface
{
    public enum ReadWriteStatus { ReadFromDevice, WriteToDevice }
}

namespace NetworkLayout
{
    public class NetworkNode
    {
    }
}

namespace DeviceLayerInterface
{
    public interface IDeviceProperties
    {
    }
}
