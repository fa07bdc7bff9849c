// Stand-in for the host program's FeatureGenerics.ViewModel library: only what the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// One setting of a feature, keyed in FeatureViewModel.Parameters.
    /// </summary>
    public abstract class Parameter
    {
        protected Parameter(string key, string name)
        {
            Key = key;
            Name = name;
        }

        public string Key { get; }
        public string Name { get; }
        public string Unit { get; set; }

        public event EventHandler ValueChanged;

        public abstract bool IsValid { get; }

        internal abstract void CopyFrom(Parameter other);

        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A typed setting: valid while Min &lt;= Value &lt;= Max, for each limit that was set; equal to
    /// another Parameter&lt;T&gt; with an equal Value.
    /// </summary>
    public class Parameter<T> : Parameter
    {
        private T _value, _min, _max;
        private bool _hasMin, _hasMax;

        public Parameter(string key, string name) : base(key, name)
        {
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                    return;
                _value = value;
                OnValueChanged();
            }
        }

        public T Min
        {
            get { return _min; }
            set { _min = value; _hasMin = true; }
        }

        public T Max
        {
            get { return _max; }
            set { _max = value; _hasMax = true; }
        }

        public override bool IsValid =>
            (!_hasMin || Comparer<T>.Default.Compare(_min, _value) <= 0) &&
            (!_hasMax || Comparer<T>.Default.Compare(_value, _max) <= 0);

        internal override void CopyFrom(Parameter other)
        {
            Parameter<T> source = (Parameter<T>)other;
            _min = source._min;
            _max = source._max;
            _hasMin = source._hasMin;
            _hasMax = source._hasMax;
            Value = source.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is Parameter<T> other && EqualityComparer<T>.Default.Equals(_value, other._value);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T>.Default.GetHashCode(_value);
        }
    }

    /// <summary>
    /// Base of a feature's view model: its identity, enabled flag and parameters.
    /// </summary>
    public abstract class FeatureViewModel
    {
        protected bool _enabled;

        protected FeatureViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        public string FeatureId { get; }
        public string ReadableName { get; }
        public int FeatureVersion { get; }
        public int? FeatureIdExtension { get; }
        public Dictionary<string, Parameter> Parameters { get; set; }

        public bool FeatureEnabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool HasEnabled => true;

        public bool IsValid { get; private set; }

        /// <summary>
        /// Raised with the argument of InvokeViewModelChanged, or true when a subscribed parameter
        /// changes.
        /// </summary>
        public event EventHandler<bool> ViewModelChanged;

        public abstract object Clone();

        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);

        public abstract void InitializeParameterDictionary();

        public void Validate()
        {
            IsValid = Parameters.Values.All(parameter => parameter.IsValid);
        }

        /// <summary>
        /// Copies the enabled flag and each parameter's value and limits by key, then validates.
        /// </summary>
        public virtual void Copy(FeatureViewModel model)
        {
            _enabled = model._enabled;
            foreach (KeyValuePair<string, Parameter> parameter in Parameters)
                parameter.Value.CopyFrom(model.Parameters[parameter.Key]);
            Validate();
        }

        protected void InvokeViewModelChanged(bool value)
        {
            ViewModelChanged?.Invoke(this, value);
        }

        protected void SubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
                parameter.ValueChanged += OnParameterChanged;
        }

        protected void UnsubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
                parameter.ValueChanged -= OnParameterChanged;
        }

        private void OnParameterChanged(object sender, EventArgs e)
        {
            InvokeViewModelChanged(true);
        }
    }
}
