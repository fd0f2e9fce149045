/*
 * Builds the plug-in's view model, data handler and script the way the host joins them, over one
 * SimulatedDevice at node 1. It then checks what the plug-in hands out, editing and comparing the
 * model, read, write, save and load. xUnit makes a new instance for each test, so every test
 * starts with the value 50, an empty device and no errors. The constructor sets the script and
 * both nodes before any test reads or writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommLayer;
using CommLayerInterface;
using FeatureFieldTaskTuning;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Xunit;

/// <summary>
/// The six jobs of the plug-in, joined as the host joins it, against a simulated device.
/// </summary>
public class FeatureFieldTaskTuningTests
{
    private readonly FeatureFieldTaskTuning.FeatureFieldTaskTuning plugin = new FeatureFieldTaskTuning.FeatureFieldTaskTuning();
    private readonly SimulatedDevice device = new SimulatedDevice();
    private readonly NetworkNode node = new NetworkNode(1);
    /// <summary>
    /// Collects the handler's ErrorMessage texts so tests can count how many were raised.
    /// </summary>
    private readonly List<string> errors = new List<string>();
    private readonly FieldTaskTuningViewModel viewModel;
    private readonly FeatureDataHandlerBase handler;
    private readonly IFileDataHandler fileHandler;

    public FeatureFieldTaskTuningTests()
    {
        viewModel = (FieldTaskTuningViewModel)plugin.GetViewModel(1);
        handler = plugin.GetDataHandler(viewModel);
        handler.Script = plugin.GetScript("Configurable", device);
        handler.ReadNode = node;
        handler.WriteNode = node;
        handler.ErrorMessage += (sender, text) => errors.Add(text);
        fileHandler = (IFileDataHandler)handler;
    }

    [Fact]
    public void PluginHandsOutItsParts()
    {
        Assert.Equal("FieldTaskTuning", plugin.FeatureId);
        Assert.Equal(("FieldTaskTuning", "Field Task Tuning", 1), (viewModel.FeatureId, viewModel.ReadableName, viewModel.FeatureVersion));
        Parameter<int> value = viewModel.FieldTaskTuningValue;
        Assert.Equal((50, 0, 100, "%", "Field Task Tuning Value"), (value.Value, value.Min, value.Max, value.Unit, value.Description));
        Assert.NotNull(handler.Script);
        // A script id other than "Configurable" gives null.
        Assert.Null(plugin.GetScript("Other", device));
    }

    [Fact]
    public void EditingTheValueValidatesAndComparesTheModel()
    {
        int changes = 0;
        viewModel.ViewModelChanged += (sender, e) => changes++;
        // 101 is one over Max and raises a single change event with IsValid false; 100, the
        // inclusive upper bound, makes the model valid again.
        viewModel.FieldTaskTuningValue.Value = 101;
        Assert.Equal(1, changes);
        Assert.False(viewModel.IsValid);
        viewModel.FieldTaskTuningValue.Value = 100;
        Assert.True(viewModel.IsValid);

        // The clone is a separate object: setting its value to 30 leaves the view model at 100 and
        // makes the comparison fail.
        FieldTaskTuningViewModelData clone = (FieldTaskTuningViewModelData)viewModel.Clone();
        Assert.True(viewModel.EqualsViewModelFromDevice(clone, true, true));
        clone.FieldTaskTuningValue.Value = 30;
        Assert.Equal(100, viewModel.FieldTaskTuningValue.Value);
        Assert.False(viewModel.EqualsViewModelFromDevice(clone, true, true));
        // This model has the same parameter objects and values but another type, and it still
        // compares unequal, so the comparison checks more than the values.
        Assert.False(viewModel.EqualsViewModelFromDevice(new OtherViewModel(viewModel.Parameters), true, true));

        viewModel.Copy(clone);
        Assert.Equal(30, viewModel.FieldTaskTuningValue.Value);
        // Copy moves the value to 30, which raises events beyond the two from 101 and 100.
        Assert.True(changes > 2);
    }

    [Fact]
    public void ReadPutsTheDeviceValueIntoTheTempModel()
    {
        // Stores 42 on the device directly, without the plug-in, so the read below has a known
        // value to fetch.
        device.SendMessage(new CommunicationMessage(node, NetworkConstants.FieldTaskTuningValue, 42));
        handler.ReadConfiguration();
        Assert.Equal(42, ((FieldTaskTuningViewModelData)handler.TempModel).FieldTaskTuningValue.Value);
        // The read leaves the shown model at its default of 50.
        Assert.Equal(50, viewModel.FieldTaskTuningValue.Value);
    }

    [Fact]
    public void WriteStoresTheValueAndRefusesOneOutOfRange()
    {
        viewModel.FieldTaskTuningValue.Value = 100;
        handler.WriteConfiguration();
        Assert.Equal(100, DeviceValue());

        viewModel.FieldTaskTuningValue.Value = 101;
        // 101 is refused with ArgumentException and never reaches the device, which still holds
        // 100.
        Assert.Throws<ArgumentException>(() => handler.WriteConfiguration());
        Assert.Equal(100, DeviceValue());
    }

    [Fact]
    public void SaveGivesOneRowAndNothingForAnInvalidModel()
    {
        FeatureItemData item = Assert.Single(fileHandler.GetFeatureData(true).ItemData.Values);
        // The one saved item holds one row with the default 50 in an int column named
        // FieldTaskTuningValue.
        Assert.Equal(50, Assert.Single(item.FeatureData.Rows.Cast<DataRow>()).Field<int>("FieldTaskTuningValue"));

        viewModel.FieldTaskTuningValue.Value = -1;
        // An out-of-range model saves no items and raises exactly one error message.
        Assert.Empty(fileHandler.GetFeatureData(true).ItemData);
        Assert.Single(errors);
    }

    [Fact]
    public void LoadGivesAValidatedCopyAndRefusesAFileWithoutTheItem()
    {
        FieldTaskTuningViewModelData loaded = (FieldTaskTuningViewModelData)fileHandler.SetFeatureData(File(42), true, true);
        Assert.Equal(42, loaded.FieldTaskTuningValue.Value);
        Assert.True(loaded.IsValid);
        Assert.Equal(50, viewModel.FieldTaskTuningValue.Value);

        // A loaded 101 is not rejected; the returned model is only marked invalid.
        Assert.False(fileHandler.SetFeatureData(File(101), true, true).IsValid);

        // FeatureData without any items gives null and one error message.
        Assert.Null(fileHandler.SetFeatureData(new FeatureData("FieldTaskTuning", null, 1), true, true));
        Assert.Single(errors);
    }

    /// <summary>
    /// A message without a value reads from the SimulatedDevice, which answers with the value it
    /// holds, or 0 if none was stored.
    /// </summary>
    private int? DeviceValue() => device.SendMessage(new CommunicationMessage(node, NetworkConstants.FieldTaskTuningValue)).Value;

    /// <summary>
    /// Builds file data the way the example's load does: one table and one int column, both named
    /// FieldTaskTuningValue, keyed by the table name and holding a single row.
    /// </summary>
    private static FeatureData File(int value)
    {
        DataTable table = new DataTable("FieldTaskTuningValue");
        table.Columns.Add("FieldTaskTuningValue", typeof(int));
        table.Rows.Add(value);
        FeatureData data = new FeatureData("FieldTaskTuning", null, 1);
        data.ItemData.Add(table.TableName, new FeatureItemData { ItemName = table.TableName, FeatureData = table });
        return data;
    }

    /// <summary>
    /// A model of another feature, with the same parameters.
    /// </summary>
    private sealed class OtherViewModel : FeatureViewModel
    {
        public OtherViewModel(Dictionary<string, Parameter> parameters) : base("Other", "Other", 1, null)
        {
            Parameters = parameters;
        }

        public override void InitializeParameterDictionary() { }

        public override object Clone() => this;

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration) => false;
    }
}
