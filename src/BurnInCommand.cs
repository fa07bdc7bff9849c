/*
 * Reads and writes burn-in settings of a network node through the base script. Each Read method
 * requests bytes from memory bank ct(9) and passes a callback that decodes message.Data and adds a
 * row through the base class's Add...Row methods. The two default reads contact no node and add
 * their row straight away. Each Set method builds a small request array and sends it as a command
 * entry to the same ct(11)/ct(12) address, so only the request contents differ between the five
 * writes.
 */
using CommLayer;
using CommLayerInterface;
using DeviceLayerInterface;
using NetworkLayout;
using System;
using System.Collections.Generic;

class BurnInCommand : BurnInScript
{
    public BurnInCommand(ICommunicationManager commManager) : base(commManager)
    {
    }

    #region Private Methods
    public override List<ushort> UsedMemoryBanks()
    {
        // This must list every bank the Read methods read, since they all use ct(9).
        return new List<ushort>() { (ushort)ConstantTable.ct(9) };
    }

    protected override void ReadEnabledOnNode(NetworkNode node)
    {
        // The three node reads differ only in their two byte arguments and in which callback
        // decodes the reply.
        ReadMemoryBank((ushort)ConstantTable.ct(9), (byte)ConstantTable.ct(5), (byte)ConstantTable.ct(1), processResponse_ModeStatus, node);
    }

    protected override void ReadLevelOnNode(NetworkNode node)
    {
        ReadMemoryBank((ushort)ConstantTable.ct(9), (byte)ConstantTable.ct(2), (byte)ConstantTable.ct(1), processResponse_BurnInLevel, node);
    }

    protected override void ReadTimeOnNode(NetworkNode node)
    {
        ReadMemoryBank((ushort)ConstantTable.ct(9), (byte)ConstantTable.ct(10), (byte)ConstantTable.ct(3), processResponse_BurnInTime, node);
    }

    protected override void ReadDefaultTimeOnNode(NetworkNode node)
    {
        processDefault_BurnInTime();
    }

    protected override void ReadDefaultLevelOnNode(NetworkNode node)
    {
        processDefault_BurnInLevel();
    }

    protected override void SetBurnInEnabled(bool featureEnabled, NetworkNode node)
    {
        byte[] request = new byte[ConstantTable.ct(1)];
        // The flag is written as ct(3) or ct(4), while processResponse_ModeStatus reports enabled
        // only when the byte read back equals ct(1).
        request[ConstantTable.ct(0)] = (byte)(featureEnabled ? ConstantTable.ct(3) : ConstantTable.ct(4));
        WriteCommandEntry((ushort)ConstantTable.ct(11), (byte)ConstantTable.ct(12), request, node, ConstantTable.ct(1) != 0);
    }

    protected override void SetBurnInLevel(int burnInLevel, NetworkNode node)
    {
        // Holds ct(3) bytes: index ct(1) carries the fixed marker ct(5) and index ct(0) the level;
        // Convert.ToByte throws OverflowException for levels below 0 or above 255, so nothing is
        // written then.
        byte[] request = new byte[ConstantTable.ct(3)];
        request[ConstantTable.ct(1)] = (byte)ConstantTable.ct(5);
        request[ConstantTable.ct(0)] = Convert.ToByte(burnInLevel);
        WriteCommandEntry((ushort)ConstantTable.ct(11), (byte)ConstantTable.ct(12), request, node, ConstantTable.ct(1) != 0);
    }

    /// <summary>
    /// The time is split into a high byte, placed into request[0],
    /// and a low byte, placed into request[1].
    /// request[3] always stays 0.
    /// </summary>        
    protected override void SetBurnInTime(int burnInTime, NetworkNode node)
    {
        byte[] request = new byte[ConstantTable.ct(4)];
        // Convert.ToByte throws OverflowException for a negative time or when the quotient by
        // ct(13) exceeds 255, so such times are never sent.
        request[ConstantTable.ct(0)] = Convert.ToByte(burnInTime / ConstantTable.ct(13));
        request[ConstantTable.ct(1)] = Convert.ToByte(burnInTime % ConstantTable.ct(13));
        request[ConstantTable.ct(3)] = (byte)ConstantTable.ct(0);
        WriteCommandEntry((ushort)ConstantTable.ct(11), (byte)ConstantTable.ct(12), request, node, ConstantTable.ct(1) != 0);
    }

    protected override void SetDefaultBurnInLevel(bool value, NetworkNode node)
    {
        byte[] request = new byte[ConstantTable.ct(1)];
        // Default level and default time requests differ only in this marker byte, ct(2) here and
        // ct(1) in SetDefaultBurnInTime; the bool value parameter is not used.
        request[ConstantTable.ct(0)] = (byte)ConstantTable.ct(2);
        WriteCommandEntry((ushort)ConstantTable.ct(11), (byte)ConstantTable.ct(12), request, node, ConstantTable.ct(1) != 0);
    }

    protected override void SetDefaultBurnInTime(bool value, NetworkNode node)
    {
        byte[] request = new byte[ConstantTable.ct(1)];
        request[ConstantTable.ct(0)] = (byte)ConstantTable.ct(1);
        WriteCommandEntry((ushort)ConstantTable.ct(11), (byte)ConstantTable.ct(12), request, node, ConstantTable.ct(1) != 0);
    }
    #endregion
    #region Process Responses

    private void processResponse_ModeStatus(CommunicationMessage message)
    {
        byte response = message.Data[ConstantTable.ct(0)];
        // Any byte other than ct(1) becomes a disabled row.
        AddEnabledRow(response == ConstantTable.ct(1));
    }

    private void processResponse_BurnInLevel(CommunicationMessage message)
    {
        byte response = message.Data[ConstantTable.ct(0)];
        // The raw byte, 0 to 255, is reported as the level without scaling.
        AddLevelRow(response);
    }

    private void processResponse_BurnInTime(CommunicationMessage message)
    {
        // Rebuilds the time from the two bytes written by SetBurnInTime: the first byte is the
        // quotient by ct(13) and the second is the remainder, so both methods must use the same
        // ct(13).
        int response = ConstantTable.ct(13) * message.Data[ConstantTable.ct(0)] + message.Data[ConstantTable.ct(1)];
        AddTimeRow(response);
    }

    private void processDefault_BurnInTime()
    {
        // Both default rows get the same bool, ct(0) != 0, with no data from the node.
        AddDefaultTimeRow(ConstantTable.ct(0) != 0);
    }

    private void processDefault_BurnInLevel()
    {
        AddDefaultLevelRow(ConstantTable.ct(0) != 0);
    }
    #endregion
}
