/*
 * Builds the plug-in's view model, script and data handler the way the host program does, with a
 * fresh DeviceStandIn behind the script. It collects every error message in Errors, and gives
 * typed access to the handler's TempModel and to its file interface.
 */
using System.Collections.Generic;
using Device;
using FeatureBurnIn;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using NetworkLayout;

/// <summary>
/// Joins the plug-in's classes as the host program does, with the device stand-in behind the script.
/// </summary>
class Host
{
    public readonly FeatureBurnIn.FeatureBurnIn Plugin = new FeatureBurnIn.FeatureBurnIn();
    public readonly DeviceStandIn Device = new DeviceStandIn();
    public readonly BurnInViewModelData Model;
    public readonly FeatureScript Script;
    public readonly FeatureDataHandlerBase Handler;
    public readonly List<string> Errors = new List<string>();

    public Host()
    {
        Model = (BurnInViewModelData)Plugin.GetViewModel(1);
        Script = Plugin.GetScript("Burn-In", Device);
        Handler = Plugin.GetDataHandler(Model);
        // Script has to be set before any read, so that the handler hears the script's read
        // notifications.
        Handler.Script = Script;
        Handler.ReadNode = Handler.WriteNode = new NetworkNode();
        // Errors.Add is subscribed directly, so each message is kept in the order it was raised.
        Handler.ErrorMessage += Errors.Add;
    }

    /// <summary>
    /// This is where ReadConfiguration puts device values; Model stays untouched by reads.
    /// </summary>
    public BurnInViewModelData Temp => (BurnInViewModelData)Handler.TempModel;

    public IFileDataHandler File => (IFileDataHandler)Handler;
}
