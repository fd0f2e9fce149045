// The example host: loads the plug-in as the host program does and runs its command-line arguments
// in order against a simulated device: set N, read, write, verify, save FILE, load FILE.
using System;
using System.Data;
using CommLayer;
using FeatureFieldTaskTuning;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using NetworkLayout;

FeatureFieldTaskTuning.FeatureFieldTaskTuning plugin = new FeatureFieldTaskTuning.FeatureFieldTaskTuning();
FieldTaskTuningViewModel viewModel = (FieldTaskTuningViewModel)plugin.GetViewModel(1);
FeatureDataHandlerBase handler = plugin.GetDataHandler(viewModel);
IFileDataHandler fileHandler = (IFileDataHandler)handler;
// The script talks to a new SimulatedDevice, so each run starts with nothing stored, and a read
// before any write gives 0.
handler.Script = plugin.GetScript("Configurable", new SimulatedDevice());
handler.ReadNode = new NetworkNode(1);
// Reads and writes share node 1, so a later read returns what a write stored.
handler.WriteNode = handler.ReadNode;

// Fires when the tuning value changes, so "set", and a read or load that changes the value, each
// print a line. The suffix appears when IsDataValidForSaving is false.
viewModel.ViewModelChanged += (sender, e) => Console.WriteLine(
    $"{viewModel.ReadableName}: {viewModel.FieldTaskTuningValue.Value} {viewModel.FieldTaskTuningValue.Unit}"
    + (fileHandler.IsDataValidForSaving() ? "" : " (out of range)"));
handler.ErrorMessage += (sender, text) => Console.WriteLine("error: " + text);

for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "set":
            // The value is taken as given, even outside 0 to 100; only write and save check the
            // range.
            viewModel.FieldTaskTuningValue.Value = int.Parse(args[++i]);
            break;
        case "read":
            handler.ReadConfiguration();
            // Reading fills only TempModel, so the shown model changes only through this Copy.
            viewModel.Copy(handler.TempModel);
            break;
        case "write":
            try
            {
                handler.WriteConfiguration();
            }
            catch (ArgumentException exception)
            {
                Console.WriteLine("error: " + exception.Message);
            }
            break;
        case "verify":
            // TempModel holds the last read, so this compares against the device as it was at the
            // last "read".
            Console.WriteLine(viewModel.EqualsViewModelFromDevice(handler.TempModel, true, true) ? "device matches" : "device differs");
            break;
        case "save":
            DataSet saved = new DataSet(plugin.FeatureId);
            // An invalid model yields no items, so the file then holds no tables.
            foreach (FeatureItemData item in fileHandler.GetFeatureData(true).ItemData.Values)
            {
                saved.Tables.Add(item.FeatureData);
            }
            saved.WriteXml(args[++i], XmlWriteMode.WriteSchema);
            break;
        case "load":
            DataSet loaded = new DataSet();
            loaded.ReadXml(args[++i]);
            FeatureData data = new FeatureData(plugin.FeatureId, viewModel.FeatureIdExtension, viewModel.FeatureVersion);
            foreach (DataTable table in loaded.Tables)
            {
                data.ItemData.Add(table.TableName, new FeatureItemData { ItemName = table.TableName, FeatureData = table });
            }
            FeatureViewModel model = fileHandler.SetFeatureData(data, true, true);
            // A file without the item gives null, and the shown model keeps its value.
            if (model != null)
            {
                viewModel.Copy(model);
            }
            break;
    }
}
