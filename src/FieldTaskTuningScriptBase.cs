/*
 * Base for the feature's device scripts. It owns one DataTable in the inherited FeatureData, and
 * both the table and its single int column are named by the item key. Derived classes supply the
 * transport through SendMessage, ReadFromDevice and WriteToDevice, and report values back through
 * AddRow. QueueRead and QueueWrite clear the table before queuing the derived read or write, so
 * rows from an earlier operation are gone. QueueWrite rejects out-of-range values before anything
 * is cleared or queued.
 */
using System;
using System.Data;
using CommLayerInterface;
using FeatureGenerics.Scripts;
using Utility;
using Utility.Types;
using FeatureGenerics;
using NetworkLayout;

internal abstract class FieldTaskTuningScriptBase : FeatureScript
{
    protected FieldTaskTuningScriptBase(CommLayer.ICommunicationManager commManager)
        : base(commManager)
    {
        DataTable data = new DataTable(FeatureSet.FieldTaskTuning.FieldTaskTuningValue);
        data.Columns.Add(FeatureSet.FieldTaskTuning.FieldTaskTuningValue, typeof(int));
        FeatureData.Add(FeatureSet.FieldTaskTuning.FieldTaskTuningValue, data);
    }

    protected abstract void SendMessage(CommunicationMessage message);

    protected abstract void ReadFromDevice(NetworkNode node);
    internal void QueueRead(NetworkNode node)
    {
        FeatureData[FeatureSet.FieldTaskTuning.FieldTaskTuningValue].Clear();
        // The node is captured by the lambda, and ReadFromDevice runs only when the queue executes
        // the action.
        QueueAction(() => ReadFromDevice(node), FeatureSet.FieldTaskTuning.FieldTaskTuningValue, ReadWriteStatus.Get, node);
    }
    
    protected abstract void WriteToDevice(int fieldTaskTuningValue, NetworkNode node);
    internal void QueueWrite(int fieldTaskTuningValue, NetworkNode node)
    {
        // The bounds are inclusive: Min and Max themselves pass. Min minus 1 or Max plus 1 throws
        // ArgumentException right away.
        if (fieldTaskTuningValue < NetworkConstants.FieldTaskTuningValueMin ||
            fieldTaskTuningValue > NetworkConstants.FieldTaskTuningValueMax)
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange,
                nameof(fieldTaskTuningValue), NetworkConstants.FieldTaskTuningValueMin,
                NetworkConstants.FieldTaskTuningValueMax));
        }

        FeatureData[FeatureSet.FieldTaskTuning.FieldTaskTuningValue].Clear();
        QueueAction(() => WriteToDevice(fieldTaskTuningValue, node), FeatureSet.FieldTaskTuning.FieldTaskTuningValue, ReadWriteStatus.Set, node);
    }       
    
    protected void AddRow(int fieldTaskTuningValue)
    {
        // Each call appends another row, while the data handler reads only Rows[0].
        FeatureData[FeatureSet.FieldTaskTuning.FieldTaskTuningValue].Rows.Add(fieldTaskTuningValue);
    }
}
