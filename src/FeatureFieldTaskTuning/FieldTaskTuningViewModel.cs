using FeatureGenerics.ViewModel;

namespace FeatureFieldTaskTuning
{
    /// <summary>
    /// Adds change notification to the data model for use by the user interface.
    /// </summary>
    public sealed class FieldTaskTuningViewModel : FieldTaskTuningViewModelData
    {  
        public FieldTaskTuningViewModel(string featureId, string readableName, int featureVersion = 1,
            int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            SubscribeEvents();
        }

        public override void Copy(FeatureViewModel model)
        {
            // Events are detached during the copy so the per-field changes don't each fire; the
            // change event is raised at the end instead.
            UnsubscribeEvents();
            base.Copy(model);
            InvokeViewModelChanged();
            SubscribeEvents();
        }
    }
}
