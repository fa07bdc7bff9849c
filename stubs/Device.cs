// Stand-in for the device: memory banks given by the caller, and a record of every command entry
// sent. It knows nothing of burn-in.
using System.Collections.Generic;
using System.Linq;
using CommLayer;
using NetworkLayout;

namespace Device
{
    public class DeviceStandIn : ICommunicationManager
    {
        /// <summary>
        /// Memory banks by number.
        /// </summary>
        public Dictionary<ushort, byte[]> Banks { get; } = new Dictionary<ushort, byte[]>();

        public List<(ushort Entry, byte Index, byte[] Data)> Sent { get; } = new List<(ushort, byte, byte[])>();

        /// <summary>
        /// Answers the bank's bytes from offset, as many as asked and the bank has.
        /// </summary>
        public CommunicationMessage ReadMemoryBank(ushort bank, byte offset, byte length, NetworkNode node)
        {
            return new CommunicationMessage { Data = Banks[bank].Skip(offset).Take(length).ToArray() };
        }

        public void SendCommandEntry(ushort entry, byte index, byte[] data, NetworkNode node)
        {
            Sent.Add((entry, index, data));
        }
    }
}
