// Stand-in for the host's communication libraries: the message and the manager that sends it.
using NetworkLayout;

namespace CommLayerInterface
{
    /// <summary>
    /// A message to or a reply from one node, for one device parameter; a write carries a value.
    /// </summary>
    public class CommunicationMessage
    {
        public CommunicationMessage(NetworkNode node, int parameter, int? value = null)
        {
            Node = node;
            Parameter = parameter;
            Value = value;
        }

        public NetworkNode Node { get; }
        public int Parameter { get; }
        public int? Value { get; }
    }
}

namespace CommLayer
{
    /// <summary>
    /// Sends a message to the device and returns its reply.
    /// </summary>
    public interface ICommunicationManager
    {
        CommLayerInterface.CommunicationMessage SendMessage(CommLayerInterface.CommunicationMessage message);
    }
}
