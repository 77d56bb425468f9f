/*
 * Holds the options used when generating model and viewmodel code, each exposed as a property that
 * raises a change notification only when the new value differs from the stored one. The two folder
 * paths work differently from the rest: setting ModelPath or ViewmodelPath also copies the value
 * into the shared application settings and saves them at once, so the last chosen folder is
 * remembered. The constructor seeds both paths from those saved settings. Because the backing
 * fields start empty, each seeded path that differs from the empty string triggers an immediate
 * save of the value just read.
 */
using System.Windows;

namespace EntityFactory.ViewModels
{
    /// <summary>
    /// Holds settings for how the generator class
    /// should create model and viewmodel code.
    /// </summary>
    public class GeneratorSettings : WpfCommon.ViewModelNotifiable
    {
        /// <summary>
        /// Returns the one shared settings object rather than a copy, so a path saved here is what
        /// other code later reads from LastModelPath and LastViewmodelPath.
        /// </summary>
        public VMAppSettings AppSettings => VMAppSettings.Settings;

        # region - Model Settings

        public bool GenModelFiles
        {
            get { return genModelFiles; }
            set
            {
                if ( value != genModelFiles)
                {
                    genModelFiles = value;
                    NotifyPropertyChanged(nameof(GenModelFiles));
                }
            }
        }
        private bool genModelFiles = true;

        public string ModelPath
        {
            get { return modelPath; }
            set
            {
                if ( value != modelPath)
                {
                    modelPath = value;
                    // SaveModelPath reads the property, so the field must already hold the new
                    // value when it runs; a change therefore reaches the stored settings before
                    // listeners are notified.
                    SaveModelPath();
                    NotifyPropertyChanged(nameof(ModelPath));
                }
            }
        }
        private string modelPath = string.Empty;

        /// <summary>
        /// The field starts false, but the constructor sets it to true, so a new instance begins
        /// with overwriting enabled.
        /// </summary>
        public bool OverwriteModelFiles
        {
            get { return overwriteModelFiles; }
            set
            {
                if ( value != overwriteModelFiles)
                {
                    overwriteModelFiles = value;
                    NotifyPropertyChanged(nameof(OverwriteModelFiles));
                }
            }
        }
        private bool overwriteModelFiles = false;

        public bool CreateSqlParams
        {
            get { return createSqlParams; }
            set
            {
                if ( value != createSqlParams)
                {
                    createSqlParams = value;
                    NotifyPropertyChanged(nameof(CreateSqlParams));
                }
            }
        }
        private bool createSqlParams = false;

        public string ModelAttributes
        {
            get { return modelAttributes; }
            set
            {
                if ( value != modelAttributes)
                {
                    modelAttributes = value;
                    NotifyPropertyChanged(nameof(ModelAttributes));
                }
            }
        }
        private string modelAttributes = string.Empty;

        public bool SqlParamsByAttribute
        {
            get { return sqlParamsByAttribute; }
            set
            {
                if ( value != sqlParamsByAttribute)
                {
                    sqlParamsByAttribute = value;
                    NotifyPropertyChanged(nameof(SqlParamsByAttribute));
                }
            }
        }
        private bool sqlParamsByAttribute = false;

        public string SqlParamsAttributes
        {
            get { return sqlParamsAttributes; }
            set
            {
                if ( value != sqlParamsAttributes)
                {
                    sqlParamsAttributes = value;
                    NotifyPropertyChanged(nameof(SqlParamsAttributes));
                }
            }
        }
        private string sqlParamsAttributes = string.Empty;

        # endregion

        # region - Viewmodel Settings

        public bool GenViewmodelFiles
        {
            get { return genViewmodelFiles; }
            set
            {
                if ( value != genViewmodelFiles)
                {
                    genViewmodelFiles = value;
                    NotifyPropertyChanged(nameof(GenViewmodelFiles));
                }
            }
        }
        /// <summary>
        /// Viewmodel generation starts off, both here and in the constructor, while model
        /// generation starts on.
        /// </summary>
        private bool genViewmodelFiles = false;

        public string ViewmodelPath
        {
            get { return viewmodelPath; }
            set
            {
                if ( value != viewmodelPath)
                {
                    viewmodelPath = value;
                    // Same order as ModelPath: assign the field, persist it, then notify.
                    SaveViewmodelPath();
                    NotifyPropertyChanged(nameof(ViewmodelPath));
                }
            }
        }
        private string viewmodelPath = string.Empty;

        public bool OverwriteViewmodelFiles
        {
            get { return overwriteViewmodelFiles; }
            set
            {
                if (value != overwriteViewmodelFiles)
                {
                    overwriteViewmodelFiles = value;
                    NotifyPropertyChanged(nameof(OverwriteViewmodelFiles));
                }
            }
        }
        private bool overwriteViewmodelFiles = false;

        public string ViewmodelAttributes
        {
            get { return viewmodelAttributes; }
            set
            {
                if ( value != viewmodelAttributes)
                {
                    viewmodelAttributes = value;
                    NotifyPropertyChanged(nameof(ViewmodelAttributes));
                }
            }
        }
        private string viewmodelAttributes = string.Empty;

        # endregion

        /// <summary>
        /// Assigning through the properties rather than the fields means a loaded path that differs
        /// from the empty default is saved straight back. A null stored path also counts as
        /// different and is saved.
        /// </summary>
        public GeneratorSettings()
        {
            GenModelFiles = true;
            ModelPath = AppSettings.LastModelPath;
            OverwriteModelFiles = true;
            GenViewmodelFiles = false;
            ViewmodelPath = AppSettings.LastViewmodelPath;
            OverwriteViewmodelFiles = true;
        }

        /// <summary>
        /// Saves the whole settings object on every change, so each path picked in a browse dialog
        /// is written immediately.
        /// </summary>
        private void SaveModelPath()
        {
            AppSettings.LastModelPath = ModelPath;
            AppSettings.Save();
        }

        private void SaveViewmodelPath()
        {
            AppSettings.LastViewmodelPath = ViewmodelPath;
            AppSettings.Save();
        }
    }
}
