/*
 * Plugin entry point that hands out the field task tuning pieces: a script for the "Configurable"
 * script id, a view model, and a data handler that wraps that view model. The view model's id and
 * short name always come from FeatureSet.FieldTaskTuning. The featureId, readableName and special
 * parameter arguments are not used.
 */
using CommLayer;
using CommLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using DeviceLayerInterface;
using NetworkLayout;
using Utility;

namespace FeatureFieldTaskTuning
{
    public class FeatureFieldTaskTuning : IFeaturePlugin
    {
        public string FeatureId => FeatureSet.FieldTaskTuning.FeatureId;

        public FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
        {
            switch (scriptId)
            {
                case "Configurable":
                    return new FieldTaskTuningScript(commManager);
            }

            // Any script id other than "Configurable", null included, falls through to here, so
            // the caller gets no script.
            return null;
        }

        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null,
            object specialParametersObject = null)
        {
            return new FieldTaskTuningViewModel(FeatureSet.FieldTaskTuning.FeatureId, FeatureSet.FieldTaskTuning.ShortName, featureVersion);
        }
        
        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
        }

        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, 
            IFeatures featureSet = null,
            PrivilegesData privilegesData = null)
        {
            // The as cast gives null when the passed view model is not a FieldTaskTuningViewModel,
            // and that null goes on to the handler.
            return new FieldTaskTuningDataHandler(viewModel as FieldTaskTuningViewModel);
        }
    }
}
