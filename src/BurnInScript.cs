/*
 * Keeps burn-in values (level, time, enabled flag and two default flags) in five single-column
 * tables, each stored in FeatureData under its feature key. Every Read and Queue method first
 * empties the matching table, then passes QueueAction a lambda that calls an abstract per-variant
 * method, tagged with the key, read or write status and node. Variants override those methods to
 * reach the device and put results back through the Add*Row helpers, which append to the same
 * tables. Level and time are range-checked before anything is cleared or queued.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FeatureGenerics;
using FeatureGenerics.Scripts;
using NetworkLayout;
using Utility;

/// <summary>
/// Abstract base class for all supported BurnIn variants
/// </summary>
internal abstract class BurnInScript : FeatureScript
{
    /// <summary>
    /// Lower bound of the inclusive range that QueueBurnInLevel accepts; the upper bound is
    /// Limits.Percent.
    /// </summary>
    const byte BURNIN_ABSOLUTE_MIN_LEVEL = 229;
    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="commManager"></param>
    protected BurnInScript(CommLayer.ICommunicationManager commManager)
        : base(commManager)
    {
        // Define columns for feature set data tables
        DataTable burnInLevelTable = new DataTable(FeatureSet.BurnIn.BurnInLevel);
        // Each table is named after its feature key and holds one column of the same name; level
        // and time use int, while enabled and the two default tables store bool flags.
        burnInLevelTable.Columns.Add(FeatureSet.BurnIn.BurnInLevel, typeof(int));

        DataTable burnInTimeTable = new DataTable(FeatureSet.BurnIn.BurnInTime);
        burnInTimeTable.Columns.Add(FeatureSet.BurnIn.BurnInTime, typeof(int));

        DataTable burnInEnabledTable = new DataTable(FeatureSet.BurnIn.BurnInEnabled);
        burnInEnabledTable.Columns.Add(FeatureSet.BurnIn.BurnInEnabled, typeof(bool));

        DataTable defaultBurnInLevelTable = new DataTable(FeatureSet.BurnIn.DefaultBurnInLevel);
        defaultBurnInLevelTable.Columns.Add(FeatureSet.BurnIn.DefaultBurnInLevel, typeof(bool));

        DataTable defaultBurnInTimeTable = new DataTable(FeatureSet.BurnIn.DefaultBurnInTime);
        defaultBurnInTimeTable.Columns.Add(FeatureSet.BurnIn.DefaultBurnInTime, typeof(bool));

        // Create all feature data tables
        FeatureData.Add(FeatureSet.BurnIn.BurnInLevel, burnInLevelTable);
        // All five keys are registered here in the constructor, so the later lookups by key in the
        // Read, Queue and Add*Row methods find a table on any instance.
        FeatureData.Add(FeatureSet.BurnIn.BurnInTime, burnInTimeTable);
        FeatureData.Add(FeatureSet.BurnIn.BurnInEnabled, burnInEnabledTable);
        FeatureData.Add(FeatureSet.BurnIn.DefaultBurnInLevel, defaultBurnInLevelTable);
        FeatureData.Add(FeatureSet.BurnIn.DefaultBurnInTime, defaultBurnInTimeTable);
    }

    #region Feature Commands/Queries

    /// <summary>
    /// Each read method follows one pattern: empty the table, then hand QueueAction a lambda
    /// calling the abstract reader, tagged with the feature key, ReadFromDevice and the node.
    /// </summary>
    internal void ReadBurnInEnabled(NetworkNode node)
    {
        // Clearing first leaves no stale row from an earlier read or write; the table stays empty
        // until a helper such as AddEnabledRow appends a row.
        FeatureData[FeatureSet.BurnIn.BurnInEnabled].Clear();

        QueueAction(() => { ReadEnabledOnNode(node); }, 
            FeatureSet.BurnIn.BurnInEnabled, 
            CommLayerInterface.ReadWriteStatus.ReadFromDevice, node);
    }

    internal void ReadBurnInLevel(NetworkNode node)
    {
        FeatureData[FeatureSet.BurnIn.BurnInLevel].Clear();

        QueueAction(() => { ReadLevelOnNode(node); },
            FeatureSet.BurnIn.BurnInLevel,
            CommLayerInterface.ReadWriteStatus.ReadFromDevice, node);
    }

    internal void ReadBurnInTime(NetworkNode node)
    {
        FeatureData[FeatureSet.BurnIn.BurnInTime].Clear();

        // Runs ReadTimeOnNode, which subclasses implement for this read request.
        QueueAction(() => { ReadTimeOnNode(node); },
            FeatureSet.BurnIn.BurnInTime,
            CommLayerInterface.ReadWriteStatus.ReadFromDevice, node);
    }

    internal void ReadDefaultBurnInTime(NetworkNode node)
    {
        FeatureData[FeatureSet.BurnIn.DefaultBurnInTime].Clear();

        // Runs ReadDefaultTimeOnNode, which subclasses implement for this read request.
        QueueAction(() => { ReadDefaultTimeOnNode(node); },
            FeatureSet.BurnIn.DefaultBurnInTime,
            CommLayerInterface.ReadWriteStatus.ReadFromDevice, node);
    }

    internal void ReadDefaultBurnInLevel(NetworkNode node)
    {
        FeatureData[FeatureSet.BurnIn.DefaultBurnInLevel].Clear();

        QueueAction(() => { ReadDefaultLevelOnNode(node); },
            FeatureSet.BurnIn.DefaultBurnInLevel,
            CommLayerInterface.ReadWriteStatus.ReadFromDevice, node);
    }

    /// <summary>
    /// Default flags are plain bools, so unlike level and time there is no value check before the
    /// table is cleared.
    /// </summary>
    internal void QueueDefaultBurnInLevel(bool defaultBurnInLevel, NetworkNode node)
    {
        // Clear old data prior to writing
        FeatureData[FeatureSet.BurnIn.DefaultBurnInLevel].Clear();

        // Queue write
        QueueAction(() => SetDefaultBurnInLevel(defaultBurnInLevel, node),
            FeatureSet.BurnIn.DefaultBurnInLevel,
            CommLayerInterface.ReadWriteStatus.WriteToDevice, node);
    }

    internal void QueueDefaultBurnInTime(bool defaultBurnInTime, NetworkNode node)
    {
        // Clear old data prior to writing
        FeatureData[FeatureSet.BurnIn.DefaultBurnInTime].Clear();

        // Queue write
        QueueAction(() => SetDefaultBurnInTime(defaultBurnInTime, node),
            FeatureSet.BurnIn.DefaultBurnInTime,
            CommLayerInterface.ReadWriteStatus.WriteToDevice, node);
    }

    /// <summary>
    /// Validation comes first, so a rejected value throws ArgumentException without clearing the
    /// existing level row or queueing a write.
    /// </summary>
    internal void QueueBurnInLevel(int burnInLevel, NetworkNode node)
    {
        // Validate burn-in level, throws on invalid value
        if (burnInLevel < BURNIN_ABSOLUTE_MIN_LEVEL || burnInLevel > Limits.Percent)
        {
            // The message is formatted with both bounds, BURNIN_ABSOLUTE_MIN_LEVEL and
            // Limits.Percent, as the allowed range.
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange,
                                                       BURNIN_ABSOLUTE_MIN_LEVEL, Limits.Percent));
        }

        // Clear old data prior to writing
        FeatureData[FeatureSet.BurnIn.BurnInLevel].Clear();

        // Queue write
        QueueAction(() => SetBurnInLevel(burnInLevel, node),
            FeatureSet.BurnIn.BurnInLevel,
            CommLayerInterface.ReadWriteStatus.WriteToDevice, node);
    }

    /// <summary>
    /// Only values above ushort.MaxValue are rejected here: 65535 is queued while 65536 throws, and
    /// the message reports 0 to 65535 as the range.
    /// </summary>
    internal void QueueBurnInTime(int burnInTime, NetworkNode node)
    {
        if (burnInTime > ushort.MaxValue)
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, ushort.MinValue, ushort.MaxValue));

        // Clear old data prior to writing
        FeatureData[FeatureSet.BurnIn.BurnInTime].Clear();

        // Queue write
        QueueAction(() => SetBurnInTime(burnInTime, node),
            FeatureSet.BurnIn.BurnInTime,
                    CommLayerInterface.ReadWriteStatus.WriteToDevice, node);
    }

    internal void QueueBurnInEnabled(bool featureEnabled, NetworkNode node)
    {
        // Clear old data prior to writing
        FeatureData[FeatureSet.BurnIn.BurnInEnabled].Clear();

        // Queue write
        QueueAction(() => SetBurnInEnabled(featureEnabled, node),
            FeatureSet.BurnIn.BurnInEnabled,
            CommLayerInterface.ReadWriteStatus.WriteToDevice, node);
    }

    #endregion

    #region Abstract Interface

    /// <summary>
    /// Variants implement these device calls; the lambdas queued by the Read and Queue methods
    /// above are what invoke them.
    /// </summary>
    protected abstract void ReadEnabledOnNode(NetworkNode node);

    protected abstract void ReadTimeOnNode(NetworkNode node);

    protected abstract void ReadDefaultTimeOnNode(NetworkNode node);

    protected abstract void ReadLevelOnNode(NetworkNode node);

    protected abstract void ReadDefaultLevelOnNode(NetworkNode node);

    /// <summary>
    /// For level and time, the value reaching these setters has already passed the range check in
    /// its Queue method.
    /// </summary>
    protected abstract void SetBurnInLevel(int burnInLevel, NetworkNode node);

    protected abstract void SetBurnInTime(int burnInTime, NetworkNode node);

    protected abstract void SetBurnInEnabled(bool featureEnabled, NetworkNode node);

    protected abstract void SetDefaultBurnInLevel(bool value, NetworkNode node);

    protected abstract void SetDefaultBurnInTime(bool value, NetworkNode node);

    #endregion

    #region Device Response Processing

    /// <summary>
    /// Each helper appends one row to the table its matching Read or Queue method emptied, so one
    /// response leaves a single value; a second call without a clear in between adds a second row.
    /// </summary>
    protected void AddEnabledRow(bool featureEnabled)
    {
        FeatureData[FeatureSet.BurnIn.BurnInEnabled].Rows.Add(featureEnabled);
    }

    protected void AddLevelRow(byte burnInLevel)
    {
        // The byte argument is added to a table whose column is typed int.
        FeatureData[FeatureSet.BurnIn.BurnInLevel].Rows.Add(burnInLevel);
    }

    protected void AddTimeRow(int burnInTime)
    {
        FeatureData[FeatureSet.BurnIn.BurnInTime].Rows.Add(burnInTime);
    }

    protected void AddDefaultTimeRow(bool defaultTime)
    {
        FeatureData[FeatureSet.BurnIn.DefaultBurnInTime].Rows.Add(defaultTime);
    }

    protected void AddDefaultLevelRow(bool defaultLevel)
    {
        FeatureData[FeatureSet.BurnIn.DefaultBurnInLevel].Rows.Add(defaultLevel);
    }

    #endregion 
}
