using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using Jalterex.Functional;
using UI.Core.EventMessenger;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Factory.Controls;
using FMB.Portation;
using Unity;

namespace UI.Core.Factory
{
    public sealed class PropertyVault
    {
        public static PropertyVault Default
        {
            get
            {
                if (_default is not null)
                {
                    return _default;
                }

                lock (Lock)
                {
                    if (_default is null)
                    {
                        _default = new PropertyVault();
                    }
                }

                return _default;
            }
        }

        public Hashtable DynamicProperties { get; } = new();

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool _loadedFromDevice = false;
        private static readonly object Lock = new();
        private static PropertyVault _default;
        private readonly Dictionary<int, Action<object>> _dependencies;
        private readonly IRuleDependencyCreator _ruleDependencyCreator;

        public PropertyVault()
        {
            _dependencies = new Dictionary<int, Action<object>>();
            _ruleDependencyCreator = Container.DependencyFactory.Container.Resolve<IRuleDependencyCreator>();
        }

        public void Clear()
        {
            DynamicProperties.Clear();
            _loadedFromDevice = false;
        }

        public void Add(DynamicPropertyBase property)
        {
            if (DynamicProperties[property.Id] is DynamicPropertyBase) return;

            DynamicProperties.Add(property.Id, property);
        }

        public void AssignRules(IEnumerable<PropertyRule> rules)
        {
            if (rules is null)
            {
                return;
            }

            foreach (var rule in rules)
            {
                if (DynamicProperties[rule.ParameterId] is not DynamicPropertyBase target)
                {
                    continue;
                }

                foreach (var dependency in rule.Dependencies)
                {
                    if (DynamicProperties[dependency.ParameterId] is not DynamicPropertyBase dependencyProperty)
                    {
                        continue;
                    }

                    var dependencyAction = _ruleDependencyCreator.Create(rule.Value, dependency, target);
                    dependencyProperty.AddDependency(dependencyAction);
                }
            }
        }

        public DynamicPropertyBase GenerateProperty(UiControl uiControl)
        {
            if (DynamicProperties[uiControl.ParameterId] is DynamicPropertyBase dynamicProperty)
            {
                return dynamicProperty;
            }

            try
            {
                switch (uiControl.ParameterType.ToLower())
                {
                    case "object":
                        return HandleObjectDynamicPropertyGeneration(uiControl);
                    case "mac":
                    case "pin":
                    case "string":
                    case "lls":
                        return HandleStringDynamicPropertyGeneration(uiControl);
                    case "byte":
                        return HandleByteDynamicPropertyGeneration(uiControl);
                    case "int16":
                        return HandleInt16DynamicPropertyGeneration(uiControl);
                    case "uint16":
                        return HandleUInt16DynamicPropertyGeneration(uiControl);
                    case "int32":
                        return HandleInt32DynamicPropertyGeneration(uiControl);
                    case "uint32":
                        return HandleUInt32DynamicPropertyGeneration(uiControl);
                    case "int64":
                    case "bitmask":
                        return HandleInt64DynamicPropertyGeneration(uiControl);
                    case "uint64":
                        return HandleUInt64DynamicPropertyGeneration(uiControl);
                    case "float":
                        return HandleFloatDynamicPropertyGeneration(uiControl);
                    case "double":
                        return HandleDoubleDynamicPropertyGeneration(uiControl);
                    default:
                        return null;
                }
            }
            finally
            {
                var dependenciesUpdate = new List<int>();
                foreach (var dependency in _dependencies)
                {
                    if (DynamicProperties[dependency.Key] is DynamicPropertyBase dProp)
                    {
                        dProp.AddDependency(dependency.Value);
                        dependenciesUpdate.Add(dependency.Key);
                    }
                }

                foreach (var update in dependenciesUpdate)
                {
                    _dependencies.Remove(update);
                }
            }
        }

        public void ClearDependenciesList()
        {
            _dependencies.Clear();
        }

        // Controls that take their limit from the same parameter, before it is generated, all wait for it.
        private void AddDependency(int parameterId, Action<object> dependency)
        {
            _dependencies[parameterId] = _dependencies.TryGetValue(parameterId, out var dependencies) ? dependencies + dependency : dependency;
        }

        private ObjectDynamicProperty HandleObjectDynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateObjectDynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);
            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private StringDynamicProperty HandleStringDynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateStringDynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (Controls.Generators.DetectControlType(uiControl) != ControlType.Button)
            {
                Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            }

            return dynamicProperty;
        }

        private ByteDynamicProperty HandleByteDynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateByteDynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);
            
            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    var min1 = uiControl.Min.Equals(decimal.MinValue) ? byte.MinValue : (byte)uiControl.Min;

                    dynamicProperty.MinValue = min1 > (byte)min2 ? min1 : (byte)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    var max1 = uiControl.Max.Equals(decimal.MaxValue) ? byte.MaxValue : (byte)uiControl.Max;

                    dynamicProperty.MaxValue = max1 < (byte)max2 ? max1 : (byte)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private Int16DynamicProperty HandleInt16DynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateInt16DynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    var min1 = uiControl.Min.Equals(decimal.MinValue) ? short.MinValue : (short)uiControl.Min;

                    dynamicProperty.MinValue = min1 > (short)min2 ? min1 : (short)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    var max1 = uiControl.Max.Equals(decimal.MaxValue) ? short.MaxValue : (short)uiControl.Max;

                    dynamicProperty.MaxValue = max1 < (short)max2 ? max1 : (short)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private UInt16DynamicProperty HandleUInt16DynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateUInt16DynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    var min1 = uiControl.Min.Equals(decimal.MinValue) ? ushort.MinValue : (ushort)uiControl.Min;

                    dynamicProperty.MinValue = min1 > (ushort)min2 ? min1 : (ushort)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    var max1 = uiControl.Max.Equals(decimal.MaxValue) ? ushort.MaxValue : (ushort)uiControl.Max;

                    dynamicProperty.MaxValue = max1 < (ushort)max2 ? max1 : (ushort)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private Int32DynamicProperty HandleInt32DynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateInt32DynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    var min1 = uiControl.Min.Equals(decimal.MinValue) ? Int32.MinValue : (int)uiControl.Min;

                    dynamicProperty.MinValue = min1 > (Int32)min2 ? min1 : (Int32)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    var max1 = uiControl.Max.Equals(decimal.MaxValue) ? Int32.MaxValue : (int)uiControl.Max;

                    dynamicProperty.MaxValue = max1 < (Int32)max2 ? max1 : (Int32)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private UInt32DynamicProperty HandleUInt32DynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateUInt32DynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    var min1 = uiControl.Min.Equals(decimal.MinValue) ? UInt32.MinValue : (uint)uiControl.Min;

                    dynamicProperty.MinValue = min1 > (UInt32)min2 ? min1 : (UInt32)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    var max1 = uiControl.Max.Equals(decimal.MaxValue) ? UInt32.MaxValue : (uint)uiControl.Max;

                    dynamicProperty.MaxValue = max1 < (UInt32)max2 ? max1 : (UInt32)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private Int64DynamicProperty HandleInt64DynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateInt64DynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    var min1 = uiControl.Min.Equals(decimal.MinValue) ? Int64.MinValue : (long)uiControl.Min;

                    dynamicProperty.MinValue = min1 > (Int64)min2 ? min1 : (Int64)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    var max1 = uiControl.Max.Equals(decimal.MaxValue) ? Int64.MaxValue : (long)uiControl.Max;

                    dynamicProperty.MaxValue = max1 < (Int64)max2 ? max1 : (Int64)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private UInt64DynamicProperty HandleUInt64DynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateUInt64DynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    var min1 = uiControl.Min.Equals(decimal.MinValue) ? UInt64.MinValue : (ulong)uiControl.Min;

                    dynamicProperty.MinValue = min1 > (UInt64)min2 ? min1 : (UInt64)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    var max1 = uiControl.Max.Equals(decimal.MaxValue) ? UInt64.MaxValue : (ulong)uiControl.Max;

                    dynamicProperty.MaxValue = max1 < (UInt64)max2 ? max1 : (UInt64)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private FloatDynamicProperty HandleFloatDynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateFloatDynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    float min1 = uiControl.Min.Equals(decimal.MinValue) ? float.MinValue : (float)uiControl.Min;

                    dynamicProperty.MinValue = min1 > (float)min2 ? min1 : (float)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    float max1 = uiControl.Max.Equals(decimal.MaxValue) ? float.MaxValue : (float)uiControl.Max;

                    dynamicProperty.MaxValue = max1 < (float)max2 ? max1 : (float)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        private DoubleDynamicProperty HandleDoubleDynamicPropertyGeneration(UiControl uiControl)
        {
            var dynamicProperty = PropertyObjectCreator.CreateDoubleDynamicProperty(uiControl);
            DynamicProperties.Add(uiControl.ParameterId, dynamicProperty);

            if (uiControl.MinId != 0)
            {
                AddDependency(uiControl.MinId, min2 =>
                {
                    var min1 = uiControl.Min;

                    dynamicProperty.MinValue = (double)min1 > (double)min2 ? (double)min1 : (double)min2;
                });
            }

            if (uiControl.MaxId != 0)
            {
                AddDependency(uiControl.MaxId, max2 =>
                {
                    var max1 = uiControl.Max;

                    dynamicProperty.MaxValue = (double)max1 < (double)max2 ? (double)max1 : (double)max2;
                });
            }

            Messenger.Instance.Register(dynamicProperty, c => c.Value, uiControl.ParameterId);
            return dynamicProperty;
        }

        public DynamicPropertyBase GenerateProperty(int parameterId, UiControl uiControl, object defaultValue)
        {
            uiControl.ParameterId = parameterId;
            var property = GenerateProperty(uiControl);

            if (property is null)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(uiControl.Default))
            {
                return property;
            }

            property.ResetToDefault(defaultValue);
            property.Commit();
            return property;
        }

        public Result<Dictionary<int, object>> ResolveChanges()
        {
            var resolvedProperties = new Dictionary<int, object>();

            foreach (DictionaryEntry property in DynamicProperties)
            {
                if (property.Value is not DynamicPropertyBase dynamicProperty)
                {
                    continue;
                }

                if (_loadedFromDevice && !dynamicProperty.WasModified)
                {
                    continue;
                }

                var val = dynamicProperty.GetValue();
                Log.DebugFormat("{0} changed to {1}", dynamicProperty.Id, val);
                resolvedProperties.Add(dynamicProperty.Id, val);
            }

            return Result.Ok(resolvedProperties);
        }

        public Result UpdateVault(Dictionary<int, object> propertyValues)
        {
            foreach (var property in propertyValues)
            {
                (DynamicProperties[property.Key] as DynamicPropertyBase)?.CommitValue(property.Value);
            }
            _loadedFromDevice = true;
            return Result.Ok();
        }

        public async Task<Result> UpdatePropertyVaultWithNewValues(IEnumerable<SerialPortWrapper.ResponseValue> parameters)
        {
            var valuesList = parameters.ToList();
            foreach (var value in valuesList)
            {
                (DynamicProperties[Convert.ToInt32(value.Key)] as DynamicPropertyBase)?.ResetToDefault();
            }

            foreach (var value in valuesList)
            {
                (DynamicProperties[Convert.ToInt32(value.Key)] as DynamicPropertyBase)?.CommitValue(value.Value);
            }

            foreach (var value in valuesList)
            {
                (DynamicProperties[Convert.ToInt32(value.Key)] as DynamicPropertyBase)?.CommitValue(value.Value);
            }
            _loadedFromDevice = true;
            return await Task.FromResult(Result.Ok());
        }

        public Result SetProperties(ConfigurationPortation portation)
        {
            foreach (var property in DynamicProperties.Values)
            {
                ((DynamicPropertyBase)property).ResetToDefault();
            }

            foreach (var portationItem in portation.ConfigurationPortationItems)
            {
                (DynamicProperties[portationItem.Id] as DynamicPropertyBase)?.UpdateValue(portationItem.Value);
            }

            foreach (var portationItem in portation.ConfigurationPortationItems)
            {
                (DynamicProperties[portationItem.Id] as DynamicPropertyBase)?.UpdateValue(portationItem.Value);
            }
            return Result.Ok();
        }

        public Result<Dictionary<int, object>> GetCurrentValues()
        {
            var currentValues = new Dictionary<int, object>();

            foreach (DictionaryEntry property in DynamicProperties)
            {
                if (property.Value is not DynamicPropertyBase dynamicProperty)
                {
                    continue;
                }
                currentValues.Add(dynamicProperty.Id, dynamicProperty.GetValue());
            }

            return Result.Ok(currentValues);
        }

        public void CommitAll()
        {
            var dynamicProperties = DynamicProperties.Values.OfType<DynamicPropertyBase>();

            foreach (var property in dynamicProperties)
            {
                property.CommitValue(property.GetValue());
            }
        }
    }
}
