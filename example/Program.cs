// Does the host program's part: creates the plug-in's classes as a host would, with the device
// stand-in behind the script, and runs one job: read, write, save or load.
using System;
using System.Data;
using System.Linq;
using Device;
using FeatureBurnIn;
using FeatureGenerics.DataHandler;
using NetworkLayout;
using Utility;

// The version argument 1 is the feature version; the cast assumes the plug-in returns its own
// BurnInViewModelData.
var plugin = new FeatureBurnIn.FeatureBurnIn();
var model = (BurnInViewModelData)plugin.GetViewModel(1);
var device = new DeviceStandIn();
// The script id must be "Burn-In". The tests expect null for any other id, and then the read case
// fails on the script.
var script = plugin.GetScript("Burn-In", device);
var handler = plugin.GetDataHandler(model);
// Setting Script hooks the handler to the script's read notifications, so it has to happen before
// ReadConfiguration.
handler.Script = script;
handler.ReadNode = handler.WriteNode = new NetworkNode();
// Refused values and failed device calls show up here as printed messages and do not stop the
// program.
handler.ErrorMessage += message => Console.WriteLine("error: " + message);
// The cast throws InvalidCastException unless the handler also implements IFileDataHandler.
var fileHandler = (IFileDataHandler)handler;

switch (args.FirstOrDefault())
{
    case "read":
        // Each further argument is one hex byte, and Convert.ToByte throws for text that is not
        // hex or is above ff. For example, "read 0 0 f0 0 0 1 0 0 0 0 17 71 0" is the enabled bank
        // used in DeviceTests.
        byte[] bytes = args.Skip(1).Select(value => Convert.ToByte(value, 16)).ToArray();
        // The same array goes into every bank the script reads, which the tests give as bank 9
        // alone; a short array just gives the script fewer bytes.
        foreach (ushort bank in script.UsedMemoryBanks())
            device.Banks[bank] = bytes;
        // ReadConfiguration fills the handler's TempModel, not model, so Copy is what brings the
        // values and limits over and validates them.
        handler.ReadConfiguration();
        model.Copy(handler.TempModel);
        Print(model);
        break;
    case "write":
        Set(args.Skip(1).ToArray());
        handler.WriteEnabled();
        handler.WriteConfiguration();
        foreach (var sent in device.Sent)
            Console.WriteLine($"entry {sent.Entry}, index {sent.Index}: {string.Join(" ", sent.Data)}");
        break;
    case "save":
        // args[1] is the file name, so the settings start at args[2].
        Set(args.Skip(2).ToArray());
        // IsValid changes only when Validate runs, so this call must come before the saving check.
        model.Validate();
        if (!fileHandler.IsDataValidForSaving())
        {
            Console.WriteLine("not valid for saving");
            break;
        }
        var items = new DataSet();
        // A DataTable can belong to only one DataSet, and Tables.Add throws if a table is already
        // in another one.
        foreach (FeatureItemData item in fileHandler.GetFeatureData(true).ItemData.Values)
            items.Tables.Add(item.FeatureData);
        // Writing the schema keeps the column types, so a later ReadXml does not read every column
        // back as a string.
        items.WriteXml(args[1], XmlWriteMode.WriteSchema);
        Console.WriteLine($"saved {items.Tables.Count} items to {args[1]}");
        break;
    case "load":
        var loaded = new DataSet();
        loaded.ReadXml(args[1]);
        var data = new FeatureData(FeatureSet.BurnIn.FeatureId, null, 1);
        foreach (DataTable table in loaded.Tables)
            data.ItemData.Add(table.TableName, new FeatureItemData { ItemName = table.TableName, FeatureData = table });
        // The tests expect null when an item is missing, so then nothing is printed and only the
        // error message appears.
        if (fileHandler.SetFeatureData(data, true, true) is BurnInViewModelData result)
            Print(result);
        break;
    default:
        Console.WriteLine("usage: read <hex byte>... | write <level> <time> [default-level] [default-time] [off]");
        Console.WriteLine("       save <file> <level> <time> [default-level] [default-time] [off] | load <file>");
        break;
}

// The first two values must be the level and time as decimal integers; otherwise an index or
// format exception is thrown. The flags match exactly and may come in any order, and leaving out
// "off" enables the feature.
void Set(string[] values)
{
    model.BurnInLevel.Value = int.Parse(values[0]);
    model.BurnInTime.Value = int.Parse(values[1]);
    model.DefaultLevel.Value = values.Contains("default-level");
    model.DefaultTime.Value = values.Contains("default-time");
    model.FeatureEnabled = !values.Contains("off");
}

// The valid field is only as fresh as the last Validate or Copy on the model.
static void Print(BurnInViewModelData settings)
{
    Console.WriteLine($"enabled: {settings.FeatureEnabled}, level: {settings.BurnInLevel.Value}, time: {settings.BurnInTime.Value} min, " +
        $"default level: {settings.DefaultLevel.Value}, default time: {settings.DefaultTime.Value}, valid: {settings.IsValid}");
}
