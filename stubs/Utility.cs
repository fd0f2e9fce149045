// Stand-in for the host's utility, network layout and device layer libraries.
namespace NetworkLayout
{
    /// <summary>
    /// A node of the device network, known by its address.
    /// </summary>
    public class NetworkNode
    {
        public NetworkNode(int address)
        {
            Address = address;
        }

        public int Address { get; }
    }

    /// <summary>
    /// The device parameter number of the tuning value and its bounds in percent.
    /// </summary>
    public static class NetworkConstants
    {
        public const int FieldTaskTuningValue = 1201;
        public const int FieldTaskTuningValueMin = 0;
        public const int FieldTaskTuningValueMax = 100;
        public const int FieldTaskTuningValueDefault = 50;
    }
}

namespace DeviceLayerInterface
{
    public interface IDeviceProperties
    {
    }
}

namespace Utility
{
    /// <summary>
    /// A feature of the device, known by its id and short name.
    /// </summary>
    public class Feature
    {
        public Feature(string featureId, string shortName)
        {
            FeatureId = featureId;
            ShortName = shortName;
        }

        public string FeatureId { get; }
        public string ShortName { get; }
    }

    /// <summary>
    /// The host's features; this plug-in's one, with the name of its item, table and column.
    /// </summary>
    public static class FeatureSet
    {
        public static FieldTaskTuningFeature FieldTaskTuning { get; } = new FieldTaskTuningFeature();

        public class FieldTaskTuningFeature : Feature
        {
            public FieldTaskTuningFeature() : base("FieldTaskTuning", "Field Task Tuning")
            {
            }

            public string FieldTaskTuningValue => "FieldTaskTuningValue";
        }
    }

    public interface IFeatures
    {
    }

    public class PrivilegesData
    {
    }
}

namespace Utility.Types
{
    public enum ReadWriteStatus
    {
        Get,
        Set
    }
}
