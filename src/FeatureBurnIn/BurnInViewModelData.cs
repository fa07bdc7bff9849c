/*
 * Holds burn-in settings as four entries in the base Parameters dictionary: an integer level with
 * a percentage unit, an integer time with a minutes unit, and two boolean default flags. Typed
 * properties read them by casting dictionary entries. The public constructor builds the
 * dictionary, then sets ranges and starting values. Clone goes through a private copy constructor
 * that builds fresh entries before copying. Device comparison always checks HasEnabled and
 * version, optionally the enabled state, and optionally level and time.
 */
using FeatureGenerics.ViewModel;
using System;
using System.Collections.Generic;

namespace FeatureBurnIn
{
    public class BurnInViewModelData : FeatureViewModel
    {
        /// <summary>
        /// Each key is both the dictionary key and the id passed to its Parameter.
        /// </summary>
        private static class ParameterKeys
        {
            public static string TimeKey => "BurnInTime";
            public static string LevelKey => "BurnInLevel";
            public static string DefaultLevelKey => "DefaultLevel";
            public static string DefaultTimeKey => "DefaultTime";
        }

        public BurnInViewModelData(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null) :
            base(featureId, readableName, featureVersion, featureIdExtension)
        {
            // Must run first, because the casts below look up entries that only exist once the
            // dictionary is built.
            InitializeParameterDictionary();

            ((Parameter<int>)Parameters[ParameterKeys.LevelKey]).Min = ConstantTable.ct(6);
            ((Parameter<int>)Parameters[ParameterKeys.LevelKey]).Max = ConstantTable.ct(14);

            ((Parameter<int>)Parameters[ParameterKeys.TimeKey]).Min = 0;
            ((Parameter<int>)Parameters[ParameterKeys.TimeKey]).Max = ConstantTable.ct(8);

            ((Parameter<int>)Parameters[ParameterKeys.LevelKey]).Value = ConstantTable.ct(15);
            ((Parameter<int>)Parameters[ParameterKeys.TimeKey]).Value = ConstantTable.ct(16);
            ((Parameter<bool>)Parameters[ParameterKeys.DefaultLevelKey]).Value = false;
            ((Parameter<bool>)Parameters[ParameterKeys.DefaultTimeKey]).Value = false;
            _enabled = false;
        }

        private BurnInViewModelData(BurnInViewModelData model) : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            // Gives the clone its own new Parameter objects before copying; calling base.Copy
            // directly skips this class's override, so cloning raises no change notification.
            InitializeParameterDictionary();
            base.Copy(model);
        }

        /// <summary>
        /// Each access casts anew, so an entry of another type would throw InvalidCastException
        /// here.
        /// </summary>
        public Parameter<int> BurnInLevel => (Parameter<int>)Parameters[ParameterKeys.LevelKey];
        public Parameter<int> BurnInTime => (Parameter<int>)Parameters[ParameterKeys.TimeKey];
        public Parameter<bool> DefaultLevel => (Parameter<bool>)Parameters[ParameterKeys.DefaultLevelKey];
        public Parameter<bool> DefaultTime => (Parameter<bool>)Parameters[ParameterKeys.DefaultTimeKey];

        public override object Clone()
        {
            return new BurnInViewModelData(this);
        }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            var otherData = other as BurnInViewModelData;
            // A null or non-burn-in model is never equal.
            if (otherData == null)
                return false;
            bool equals = HasEnabled == otherData.HasEnabled;
            equals &= FeatureVersion == otherData.FeatureVersion;

            if (compareEnable)
            {
                equals &= FeatureEnabled == otherData.FeatureEnabled;
            }
            if (compareConfiguration)
            {

                // Only this instance's flags decide what is skipped: if DefaultLevel is true here,
                // differing levels still compare equal, whatever the other model's flag says.
                if (!DefaultLevel.Value)
                {
                    equals &= BurnInLevel.Equals(otherData.BurnInLevel);
                }
                if (!DefaultTime.Value)
                {
                    equals &= BurnInTime.Equals(otherData.BurnInTime);
                }
            }
            return equals;
        }

        /// <summary>
        /// Copies through the base, then raises the change event so listeners see the new values.
        /// </summary>
        public override void Copy(FeatureViewModel model)
        {
            base.Copy(model);
            InvokeViewModelChanged(false);
        }

        /// <summary>
        /// Sealed because the constructors call it; no subclass can override it to run before its
        /// own fields are set up.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
            parameters.Add(ParameterKeys.LevelKey, new Parameter<int>(ParameterKeys.LevelKey, Strings.LevelParameterName) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage });
            parameters.Add(ParameterKeys.TimeKey, new Parameter<int>(ParameterKeys.TimeKey, Strings.TimeParameterName) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Minutes });
            parameters.Add(ParameterKeys.DefaultLevelKey, new Parameter<bool>(ParameterKeys.DefaultLevelKey, Strings.DefaultLevelParameterName));
            parameters.Add(ParameterKeys.DefaultTimeKey, new Parameter<bool>(ParameterKeys.DefaultTimeKey, Strings.DefaultTimeParameterName));

            // Replaces any earlier dictionary, so calling this again discards current values.
            Parameters = parameters;
        }
    }
}
