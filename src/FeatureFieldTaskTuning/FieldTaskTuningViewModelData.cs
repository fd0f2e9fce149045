/*
 * Holds the feature's single integer parameter, a percentage, in the inherited Parameters
 * dictionary. The constructor sets its range and default from NetworkConstants. The
 * FieldTaskTuningValue property looks that entry up by key on every access, so the dictionary must
 * be built before any parameter is touched. Clone goes through a private constructor that first
 * builds an instance with the same identity and defaults, then copies the source's values over
 * them.
 */
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using System.Collections.Generic;
using Utility;

namespace FeatureFieldTaskTuning
{
    public class FieldTaskTuningViewModelData : FeatureViewModel
    {
        public FieldTaskTuningViewModelData(string featureId, string readableName, int featureVersion = 1,
            int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            // This must come before the Min, Max and Value assignments, because
            // FieldTaskTuningValue reads the entry created here and the lookup would fail without
            // it.
            InitializeParameterDictionary();

            HasEnabled = true;
            FieldTaskTuningValue.Min = NetworkConstants.FieldTaskTuningValueMin;
            FieldTaskTuningValue.Max = NetworkConstants.FieldTaskTuningValueMax;
            FieldTaskTuningValue.Value = NetworkConstants.FieldTaskTuningValueDefault;
        }

        private FieldTaskTuningViewModelData(FieldTaskTuningViewModelData model) : 
            this(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            // The chained constructor has already applied the defaults. Copy then overwrites them
            // with the source's values and raises the change event.
            Copy(model);
        }

        public Parameter<int> FieldTaskTuningValue => (Parameter<int>)Parameters[ParameterNames.ValueKey];
        public override object Clone() => new FieldTaskTuningViewModelData(this);

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable,
            bool compareConfiguration)
        {
            // Another type never matches, even if its parameters would compare equal.
            return other is FieldTaskTuningViewModelData && EqualsWithParams(other, compareEnable, compareConfiguration);
        }

        public override void Copy(FeatureViewModel model)
        {
            base.Copy(model);
            InvokeViewModelChanged();
        }

        public sealed override void InitializeParameterDictionary()
        {
            Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
            parameters.Add(ParameterNames.ValueKey, new Parameter<int>(ParameterNames.ValueKey, Strings.ParameterDescription)
            {
                Unit = FeatureGenericStrings.ViewModel_Percentage
            });
            // The whole dictionary is replaced, so any entries set before this call are dropped.
            Parameters = parameters;
        }

        private static class ParameterNames
        {
            /// <summary>
            /// nameof yields the member name, so the key is the text "FieldTaskTuningValue", not
            /// the constant's value.
            /// </summary>
            public static string ValueKey => nameof(NetworkConstants.FieldTaskTuningValue);
        }

    }
}
