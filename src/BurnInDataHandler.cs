/*
 * Moves burn-in settings between a view-model data object, a file-level FeatureData made of
 * one-row tables, and a script that reads from and queues writes to the device nodes.
 * SetFeatureData turns loaded tables into a validated model copy, and GetFeatureData does the
 * reverse for saving, using the same item names and column types so the two round-trip. Device
 * reading is two-stage: ReadConfiguration asks only for the enabled flag, and when that value
 * arrives as true HandleFeatureDataReceived requests the four remaining items. Received values go
 * into TempModel, while writes take their values from Model.
 */
using FeatureBurnIn;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using System.Linq;
using Utility;

class BurnInDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    public BurnInDataHandler(BurnInViewModel viewModel) : base(viewModel, FeatureSet.BurnIn)
    {
    }

    /// <summary>
    /// Model and TempModel are exposed as the burn-in data type, so the base model must be a
    /// BurnInViewModelData or the cast throws.
    /// </summary>
    private BurnInViewModelData Data
    {
        get { return (BurnInViewModelData)Model; }
    }

    private BurnInViewModelData DataTemp
    {
        get { return (BurnInViewModelData)TempModel; }
    }

    #region IFileDataHandler Members

    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        if (!VerifySetFeatureDataRequirements(data))
        {
            string errorMessage = string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, FeatureId);
            InvokeErrorMessage(errorMessage);
            return null;
        }

        // Loaded values are written into the object returned by Model.Clone(), and that object,
        // not Model, is what the caller gets back.
        BurnInViewModelData featureData = (BurnInViewModelData)Model.Clone();

        FeatureItemData featureItemData = data.ItemData[FeatureSet.BurnIn.BurnInLevel];
        // Each item is read from row 0 of its table, in the column named after the item; unboxing
        // with (int) or (bool) throws if the stored value has another type, for example a long.
        featureData.BurnInLevel.Value = (int)featureItemData.FeatureData.Rows[0][FeatureSet.BurnIn.BurnInLevel];

        featureItemData = data.ItemData[FeatureSet.BurnIn.BurnInTime];
        featureData.BurnInTime.Value = (int)featureItemData.FeatureData.Rows[0][FeatureSet.BurnIn.BurnInTime];

        featureItemData = data.ItemData[FeatureSet.BurnIn.BurnInEnabled];
        featureData.FeatureEnabled = (bool)featureItemData.FeatureData.Rows[0][FeatureSet.BurnIn.BurnInEnabled];

        featureItemData = data.ItemData[FeatureSet.BurnIn.DefaultBurnInLevel];
        featureData.DefaultLevel.Value = (bool)featureItemData.FeatureData.Rows[0][FeatureSet.BurnIn.DefaultBurnInLevel];

        featureItemData = data.ItemData[FeatureSet.BurnIn.DefaultBurnInTime];
        featureData.DefaultTime.Value = (bool)featureItemData.FeatureData.Rows[0][FeatureSet.BurnIn.DefaultBurnInTime];

        // Validation runs after all five values are set, so IsValid on the returned object
        // reflects the loaded values.
        featureData.Validate();
        return featureData;
    }

    public FeatureData GetFeatureData(bool allowSaving)
    {
        // On invalid data the error is reported but a FeatureData with only id, extension and
        // version and no items is still returned, not null.
        FeatureData featureData = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        if (!Data.IsValid)
        {
            string errorMessage = string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);
            InvokeErrorMessage(errorMessage);
            return featureData;
        }

        // Each table has one column named after its item and one row, matching what SetFeatureData
        // reads back with Rows[0][name].
        System.Data.DataTable burnInLevelTable = new System.Data.DataTable(FeatureSet.BurnIn.BurnInLevel);
        burnInLevelTable.Columns.Add(FeatureSet.BurnIn.BurnInLevel, typeof(int));
        burnInLevelTable.Rows.Add(Data.BurnInLevel.Value);

        System.Data.DataTable burnInTimeTable = new System.Data.DataTable(FeatureSet.BurnIn.BurnInTime);
        burnInTimeTable.Columns.Add(FeatureSet.BurnIn.BurnInTime, typeof(int));
        burnInTimeTable.Rows.Add(Data.BurnInTime.Value);

        System.Data.DataTable enabledTable = new System.Data.DataTable(FeatureSet.BurnIn.BurnInEnabled);
        enabledTable.Columns.Add(FeatureSet.BurnIn.BurnInEnabled, typeof(bool));
        enabledTable.Rows.Add(Data.FeatureEnabled);

        System.Data.DataTable defaultLevelTable = new System.Data.DataTable(FeatureSet.BurnIn.DefaultBurnInLevel);
        defaultLevelTable.Columns.Add(FeatureSet.BurnIn.DefaultBurnInLevel, typeof(bool));
        defaultLevelTable.Rows.Add(Data.DefaultLevel.Value);

        System.Data.DataTable defaultTimeTable = new System.Data.DataTable(FeatureSet.BurnIn.DefaultBurnInTime);
        defaultTimeTable.Columns.Add(FeatureSet.BurnIn.DefaultBurnInTime, typeof(bool));
        defaultTimeTable.Rows.Add(Data.DefaultTime.Value);

        FeatureItemData featureItemData;

        featureItemData = new FeatureItemData()
        {
            ItemName = FeatureSet.BurnIn.BurnInLevel,
            FeatureData = burnInLevelTable
        };
        // Item keys are the same five names VerifySetFeatureDataRequirements demands, so a file
        // saved here passes that check when reloaded.
        featureData.ItemData.Add(featureItemData.ItemName, featureItemData);

        featureItemData = new FeatureItemData()
        {
            ItemName = FeatureSet.BurnIn.BurnInTime,
            FeatureData = burnInTimeTable
        };
        featureData.ItemData.Add(featureItemData.ItemName, featureItemData);

        featureItemData = new FeatureItemData()
        {
            ItemName = FeatureSet.BurnIn.BurnInEnabled,
            FeatureData = enabledTable
        };
        featureData.ItemData.Add(featureItemData.ItemName, featureItemData);

        featureItemData = new FeatureItemData()
        {
            ItemName = FeatureSet.BurnIn.DefaultBurnInLevel,
            FeatureData = defaultLevelTable
        };
        featureData.ItemData.Add(featureItemData.ItemName, featureItemData);

        featureItemData = new FeatureItemData()
        {
            ItemName = FeatureSet.BurnIn.DefaultBurnInTime,
            FeatureData = defaultTimeTable
        };
        featureData.ItemData.Add(featureItemData.ItemName, featureItemData);

        return featureData;
    }

    public override void ReadConfiguration()
    {
        // Only the enabled flag is requested here; the other four reads are issued from
        // HandleFeatureDataReceived once the flag comes back true.
        ExecuteReadWriteFunction(() => ((BurnInScript)Script).ReadBurnInEnabled(ReadNode), FeatureSet.BurnIn.BurnInEnabled);
    }

    public override void WriteEnabled()
    {
        ExecuteReadWriteFunction(()=>((BurnInScript)Script).QueueBurnInEnabled(Data.FeatureEnabled,WriteNode), FeatureSet.BurnIn.BurnInEnabled);
    }

    public override void WriteConfiguration()
    {
        // For level and for time, exactly one item is queued: the default flag when it is true,
        // otherwise the explicit value. Example: DefaultLevel true and BurnInLevel 5 queues only
        // QueueDefaultBurnInLevel(true), so 5 is not sent.
        if (Data.DefaultLevel.Value)
            ExecuteReadWriteFunction(()=> ((BurnInScript)Script).QueueDefaultBurnInLevel(Data.DefaultLevel.Value,WriteNode), FeatureSet.BurnIn.DefaultBurnInLevel);
        else
            ExecuteReadWriteFunction(() => ((BurnInScript)Script).QueueBurnInLevel(Data.BurnInLevel.Value,WriteNode), FeatureSet.BurnIn.BurnInLevel);

        if (Data.DefaultTime.Value)
            ExecuteReadWriteFunction(()=> ((BurnInScript)Script).QueueDefaultBurnInTime(Data.DefaultTime.Value, WriteNode), FeatureSet.BurnIn.DefaultBurnInTime);
        else
            ExecuteReadWriteFunction(() => ((BurnInScript)Script).QueueBurnInTime(Data.BurnInTime.Value, WriteNode), FeatureSet.BurnIn.BurnInTime);
    }

    public override void HandleFeatureDataReceived(string featureName)
    {
        // The row is dispatched by feature name; a name matching none of the five branches is
        // ignored.
        System.Data.DataTable data = Script.GetData(featureName);
        if (featureName == FeatureSet.BurnIn.BurnInEnabled)
        {
            DataTemp.FeatureEnabled = (bool)data.Rows[0][FeatureSet.BurnIn.BurnInEnabled];
            // When the flag arrives as false, the level, time and default reads are never issued,
            // so DataTemp keeps whatever values it held before.
            if (DataTemp.FeatureEnabled)
                ReadConfigurationAfterEnabled();
        }
        else if (featureName == FeatureSet.BurnIn.BurnInLevel)
            DataTemp.BurnInLevel.Value = (int)data.Rows[0][FeatureSet.BurnIn.BurnInLevel];
        else if (featureName == FeatureSet.BurnIn.BurnInTime)
            DataTemp.BurnInTime.Value = (int)data.Rows[0][FeatureSet.BurnIn.BurnInTime];

        else if (featureName == FeatureSet.BurnIn.DefaultBurnInLevel)
            DataTemp.DefaultLevel.Value = (bool)data.Rows[0][FeatureSet.BurnIn.DefaultBurnInLevel];
        else if (featureName == FeatureSet.BurnIn.DefaultBurnInTime)
            DataTemp.DefaultTime.Value = (bool)data.Rows[0][FeatureSet.BurnIn.DefaultBurnInTime];
    }

    #endregion

    private void ReadConfigurationAfterEnabled()
    {
        BurnInScript script = (BurnInScript)Script;
        ExecuteReadWriteFunction(() => script.ReadBurnInLevel(ReadNode), FeatureSet.BurnIn.BurnInLevel);
        ExecuteReadWriteFunction(() => script.ReadBurnInTime(ReadNode), FeatureSet.BurnIn.BurnInTime);
        ExecuteReadWriteFunction(() => script.ReadDefaultBurnInLevel(ReadNode), FeatureSet.BurnIn.DefaultBurnInLevel);
        ExecuteReadWriteFunction(() => script.ReadDefaultBurnInTime(ReadNode), FeatureSet.BurnIn.DefaultBurnInTime);
    }

    /// <summary>
    /// Every one of the five item names must be a key in ItemData; All stops at the first missing
    /// one, and an ItemData with none of them gives false.
    /// </summary>
    private static bool VerifySetFeatureDataRequirements(FeatureData data)
    {
        var requiredConfigurations = new[]
        {
            FeatureSet.BurnIn.BurnInEnabled,
            FeatureSet.BurnIn.BurnInTime,
            FeatureSet.BurnIn.DefaultBurnInLevel,
            FeatureSet.BurnIn.DefaultBurnInTime,
            FeatureSet.BurnIn.BurnInLevel,

        };

        return requiredConfigurations.All(data.ItemData.ContainsKey);
    }
}
