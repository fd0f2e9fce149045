/*
 * Moves the tuning value between the view model, FeatureData item tables and the device script.
 * SetFeatureData reads one int into a clone of Model, validates the clone and returns it, leaving
 * Model untouched. GetFeatureData does the reverse and builds a one-row, one-column table from
 * Model. Reads and writes queue script operations through ExecuteReadWriteFunction.
 * HandleFeatureDataReceived copies the value the script reports into TempModel, not Model.
 */
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;
using System.Data;
using FeatureGenerics;
using FeatureFieldTaskTuning;

internal class FieldTaskTuningDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    public FieldTaskTuningDataHandler(FeatureViewModel viewModel)
        : base(viewModel, FeatureSet.FieldTaskTuning)
    { }

    private FieldTaskTuningViewModelData ViewModelData => (FieldTaskTuningViewModelData)Model;

    private FieldTaskTuningViewModelData TempViewModelData => (FieldTaskTuningViewModelData)TempModel;

    public bool IsDataValidForSaving() => Model.IsValid;
    
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // When the item is missing, an error message is raised and null is returned, so the caller
        // gets no model to apply.
        if (!data.ItemData.ContainsKey(FeatureSet.FieldTaskTuning.FieldTaskTuningValue))
        {
            string errorMessage = string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues,
                FeatureId);
            InvokeErrorMessage(errorMessage);
            return null;
        }
        
        FieldTaskTuningViewModelData modelClone = (FieldTaskTuningViewModelData)Model.Clone();
        FeatureItemData itemData = data.ItemData[FeatureSet.FieldTaskTuning.FieldTaskTuningValue];
        // Only the first row is read. An empty table makes Rows[0] throw, and a DBNull cell makes
        // Field<int> throw.
        modelClone.FieldTaskTuningValue.Value = itemData.FeatureData.Rows[0].Field<int>
            (FeatureSet.FieldTaskTuning.FieldTaskTuningValue);
        
        // Validation runs on the clone after the value is set, so loading never changes Model
        // itself.
        modelClone.Validate();
        
        return modelClone;
    }

    public FeatureData GetFeatureData(bool allowSaving)
    {
        FeatureData data = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);
        // For an invalid model, the returned FeatureData keeps its id and version but has no
        // items, rather than being null.
        if (!Model.IsValid)
        {
            string errorMessage = string.Format(
                FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid,
                FeatureId);
            InvokeErrorMessage(errorMessage);
            return data;
        }
        
        FeatureItemData itemData = new FeatureItemData();

        itemData.ItemName = FeatureSet.FieldTaskTuning.FieldTaskTuningValue;           
        itemData.FeatureData = CreateFieldTaskTuningValueDataTable();

        data.ItemData.Add(itemData.ItemName, itemData); 
        
        return data;
    }

    public override void ReadConfiguration()
    {
        ExecuteReadWriteFunction(() =>
        {
            ((FieldTaskTuningScript)Script).
                QueueRead(ReadNode);
        }, FeatureSet.FieldTaskTuning.FieldTaskTuningValue);
    }

    public override void WriteConfiguration()
    {
        // The lambda reads the value from Model when it runs. QueueWrite then throws for values
        // outside NetworkConstants' Min to Max.
        ExecuteReadWriteFunction(() =>
        {
            ((FieldTaskTuningScript)Script).
                QueueWrite(ViewModelData.FieldTaskTuningValue.Value, WriteNode);
        }, FeatureSet.FieldTaskTuning.FieldTaskTuningValue);
    }
    
    public override void HandleFeatureDataReceived(string featureName)
    {
        DataTable featureData = Script.GetData(featureName);
        // GetData is still called for other feature names, but their data is ignored.
        if (featureName == FeatureSet.FieldTaskTuning.FieldTaskTuningValue)
        {
            // Only TempModel receives the value; Model is left as it was.
            TempViewModelData.FieldTaskTuningValue.Value = featureData.Rows[0].Field<int>(FeatureSet.FieldTaskTuning.FieldTaskTuningValue);
        }
    }
    private DataTable CreateFieldTaskTuningValueDataTable()
    {
        DataTable fieldTaskValueData = new DataTable(FeatureSet.FieldTaskTuning.FieldTaskTuningValue);
        fieldTaskValueData.Columns.Add(FeatureSet.FieldTaskTuning.FieldTaskTuningValue, typeof(int));
        // The result is a single row holding the current Model value. For example, a value of 40
        // gives a table named after the item key, with one column of that name and one row
        // containing 40.
        fieldTaskValueData.Rows.Add(ViewModelData.FieldTaskTuningValue.Value);

        return fieldTaskValueData;
    }
}
