// Stand-in for the device: a simulated device that the communication manager talks to.
using System.Collections.Generic;
using CommLayerInterface;

namespace CommLayer
{
    /// <summary>
    /// Keeps one value per node address and parameter; a message with a value stores it, and every
    /// reply carries the value now held (0 where nothing was written yet).
    /// </summary>
    public class SimulatedDevice : ICommunicationManager
    {
        private readonly Dictionary<(int, int), int> values = new Dictionary<(int, int), int>();

        public CommunicationMessage SendMessage(CommunicationMessage message)
        {
            (int, int) key = (message.Node.Address, message.Parameter);
            if (message.Value.HasValue)
            {
                values[key] = message.Value.Value;
            }

            values.TryGetValue(key, out int value);
            return new CommunicationMessage(message.Node, message.Parameter, value);
        }
    }
}
