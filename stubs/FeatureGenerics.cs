// Stand-in for the host's feature framework: the plug-in interface and the base classes of view
// models, scripts and data handlers, with only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;
using Utility.Types;

namespace FeatureGenerics
{
    public static class FeatureGenericStrings
    {
        public const string ViewModel_Percentage = "%";
        public const string DataHandler_Error_WhileLoadingFeatureValues = "The values of feature {0} could not be loaded.";
        public const string DataHandler_Error_FeatureDataIsInvalid = "The data of feature {0} is invalid.";
        public const string Script_FeatureValueNotWithinRange = "{0} is not within {1} and {2}.";
    }
}

namespace FeatureGenerics.Interfaces
{
    /// <summary>
    /// What the host takes from a feature plug-in.
    /// </summary>
    public interface IFeaturePlugin
    {
        string FeatureId { get; }

        FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null);

        FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null,
            object specialParametersObject = null);

        void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null);

        FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null,
            PrivilegesData privilegesData = null);
    }
}

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// A named value of a view model; lets a model copy and compare values without knowing their type.
    /// </summary>
    public abstract class Parameter
    {
        protected Parameter(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public event EventHandler ValueChanged;

        public string Name { get; }
        public string Description { get; }
        public string Unit { get; set; }
        public abstract object ObjectValue { get; set; }
        public abstract bool IsWithinRange { get; }

        protected void InvokeValueChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A value with inclusive bounds.
    /// </summary>
    public class Parameter<T> : Parameter where T : IComparable<T>
    {
        private T value;

        public Parameter(string name, string description) : base(name, description)
        {
        }

        public T Min { get; set; }
        public T Max { get; set; }

        public T Value
        {
            get => value;
            set
            {
                if (!EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    this.value = value;
                    InvokeValueChanged();
                }
            }
        }

        public override object ObjectValue
        {
            get => Value;
            set => Value = (T)value;
        }

        public override bool IsWithinRange => Value.CompareTo(Min) >= 0 && Value.CompareTo(Max) <= 0;
    }

    /// <summary>
    /// The model of one feature that the host shows: its parameters, their validity and change events.
    /// </summary>
    public abstract class FeatureViewModel : ICloneable
    {
        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        public event EventHandler ViewModelChanged;

        public string FeatureId { get; }
        public string ReadableName { get; }
        public int FeatureVersion { get; }
        public int? FeatureIdExtension { get; }
        public bool HasEnabled { get; set; }
        public bool Enabled { get; set; }
        public bool IsValid { get; private set; } = true;
        public Dictionary<string, Parameter> Parameters { get; protected set; }

        public abstract void InitializeParameterDictionary();

        public abstract object Clone();

        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);

        public virtual void Copy(FeatureViewModel model)
        {
            Enabled = model.Enabled;
            foreach (KeyValuePair<string, Parameter> parameter in model.Parameters)
            {
                Parameters[parameter.Key].ObjectValue = parameter.Value.ObjectValue;
            }

            Validate();
        }

        public void Validate()
        {
            IsValid = Parameters.Values.All(parameter => parameter.IsWithinRange);
        }

        public bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            if (compareEnable && HasEnabled && Enabled != other.Enabled)
            {
                return false;
            }

            return !compareConfiguration || Parameters.All(parameter =>
                Equals(parameter.Value.ObjectValue, other.Parameters[parameter.Key].ObjectValue));
        }

        public void InvokeViewModelChanged() => ViewModelChanged?.Invoke(this, EventArgs.Empty);

        public void SubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
            {
                parameter.ValueChanged += OnParameterChanged;
            }
        }

        public void UnsubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
            {
                parameter.ValueChanged -= OnParameterChanged;
            }
        }

        private void OnParameterChanged(object sender, EventArgs e)
        {
            Validate();
            InvokeViewModelChanged();
        }
    }
}

namespace FeatureGenerics.Scripts
{
    /// <summary>
    /// Talks to the device for one feature and keeps what it reports in named tables.
    /// </summary>
    public abstract class FeatureScript
    {
        protected FeatureScript(ICommunicationManager commManager)
        {
            CommunicationManager = commManager;
        }

        public Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();
        protected ICommunicationManager CommunicationManager { get; }

        public DataTable GetData(string name) => FeatureData[name];

        /// <summary>
        /// The host queues the action for its communication thread; this stand-in runs it at once.
        /// </summary>
        protected void QueueAction(Action action, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            action();
        }
    }
}

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// Moves a feature's values between its view model, its script and the host.
    /// </summary>
    public abstract class FeatureDataHandlerBase
    {
        protected FeatureDataHandlerBase(FeatureViewModel viewModel, Feature feature)
        {
            Model = viewModel;
            TempModel = (FeatureViewModel)viewModel?.Clone();
            FeatureId = feature.FeatureId;
        }

        /// <summary>
        /// Raised with a text that the host shows to the user.
        /// </summary>
        public event EventHandler<string> ErrorMessage;

        public FeatureViewModel Model { get; }
        public FeatureViewModel TempModel { get; }
        public string FeatureId { get; }
        public FeatureScript Script { get; set; }
        public NetworkNode ReadNode { get; set; }
        public NetworkNode WriteNode { get; set; }

        public abstract void ReadConfiguration();

        public abstract void WriteConfiguration();

        public abstract void HandleFeatureDataReceived(string featureName);

        protected void InvokeErrorMessage(string text) => ErrorMessage?.Invoke(this, text);

        protected void ExecuteReadWriteFunction(Action action, string featureName)
        {
            action();
            HandleFeatureDataReceived(featureName);
        }
    }

    public interface IFileDataHandler
    {
        bool IsDataValidForSaving();

        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);

        FeatureData GetFeatureData(bool allowSaving);
    }

    /// <summary>
    /// A feature's values as a file holds them: one table an item.
    /// </summary>
    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            FeatureId = featureId;
            FeatureIdExtension = featureIdExtension;
            FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }
        public int? FeatureIdExtension { get; }
        public int FeatureVersion { get; }
        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    public class FeatureItemData
    {
        public string ItemName { get; set; }
        public DataTable FeatureData { get; set; }
    }
}
