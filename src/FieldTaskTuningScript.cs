using CommLayerInterface;
using NetworkLayout;

/// <summary>
/// Reads and writes the tuning value on a device node through the communication manager.
/// </summary>
internal class FieldTaskTuningScript : FieldTaskTuningScriptBase
{
    public FieldTaskTuningScript(CommLayer.ICommunicationManager commManager)
        : base(commManager)
    { }

    protected override void ReadFromDevice(NetworkNode node)
    {
        SendMessage(new CommunicationMessage(node, NetworkConstants.FieldTaskTuningValue));
    }

    protected override void WriteToDevice(int fieldTaskTuningValue, NetworkNode node)
    {
        SendMessage(new CommunicationMessage(node, NetworkConstants.FieldTaskTuningValue, fieldTaskTuningValue));
    }

    /// <summary>
    /// Sends the message and keeps the value that the device's reply carries.
    /// </summary>
    protected override void SendMessage(CommunicationMessage message)
    {
        AddRow(CommunicationManager.SendMessage(message).Value.Value);
    }
}
