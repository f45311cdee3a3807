namespace Lorvalor.Platform.Configuration.Types.Settings
{
    #region Types

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Web;
    using System.Windows.Data;

    using Lorvalor.Platform.Common;
    using Lorvalor.Platform.Common.Attributes;
    using Lorvalor.Platform.Common.Attributes.Enums;
    using Lorvalor.Platform.Common.Interfaces;
    using Lorvalor.Platform.Common.Types.Modern;

    using Newtonsoft.Json.Linq;
    #endregion

    /// <summary>
    /// The settings parameters.
    /// </summary>
    [ImmutableObject(true)]
    public class SettingsParameters : IEnumerable<KeyValuePair<string, object>>, IEquatable<SettingsParameters>
    {
        #region Fields

        /// <summary>
        /// The parameters.
        /// </summary>
        private readonly Dictionary<string, object>
            _parameters = new Dictionary<string, object>();
        /// <summary>
        /// Every access to the parameter and sub parameter maps is meant to take this lock; the
        /// maps themselves are plain dictionaries with no locking of their own.
        /// </summary>
        private readonly object _parametersLock = new object();

        /// <summary>
        /// The sub parameters.
        /// </summary>
        private readonly Dictionary<string, SettingsParameters> _subParameters = new Dictionary<string, SettingsParameters>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsParameters"/> class.
        /// </summary>
        public SettingsParameters()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsParameters"/> class.
        /// </summary>
        /// <param name="newParameters">
        /// The new parameters.
        /// </param>
        public SettingsParameters(IEnumerable<KeyValuePair<string, object>> newParameters)
        {
            // Entries are added one at a time through Add, so a duplicate key in the source throws
            // ArgumentException partway through and leaves the object half filled.
            foreach (KeyValuePair<string, object> param in newParameters)
            {
                this.Add(param.Key, param.Value);
            }
        }

        #endregion

        #region Public Indexers

        /// <summary>
        /// Gets the <see cref="object"/> with the specified key.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The <see cref="object"/> with given key.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public object this[string key]
        {
            get
            {
                lock (_parametersLock)
                {
                    // A missing key throws KeyNotFoundException; use ContainsKey or one of the
                    // TryGet methods when a key is optional.
                    return _parameters[key];
                }
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Determines whether the parameters contain the key.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// True when the key is present.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public bool ContainsKey(string key)
        {
            lock (_parametersLock)
            {
                return _parameters.ContainsKey(key);
            }
        }

        /// <summary>
        /// Adds a parameter.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public void Add(string key, object value)
        {
            lock (_parametersLock)
            {
                // Add never overwrites: adding an existing key throws ArgumentException.
                _parameters.Add(key, value);
            }
        }

        /// <summary>
        /// Adds a parameter together with its sub parameters.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="subParameters">
        /// The sub parameters.
        /// </param>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public void Add(string key, object value, SettingsParameters subParameters)
        {
            lock (_parametersLock)
            {
                // The value is added before the sub parameters, so if the key is already present
                // neither map changes; if only the sub map already had the key, the value stays
                // added while the sub parameters are rejected.
                _parameters.Add(key, value);
                _subParameters.Add(key, subParameters);
            }
        }

        /// <summary>
        /// Gets as enum.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="ignoreCase">
        /// The ignore Case.
        /// </param>
        /// <returns>
        /// The <see cref="T"/>.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public T GetAsEnum<T>(string key, bool ignoreCase = true) where T : struct
        {
            // Throws when the key is missing, when the value is not a string, or when the text is
            // not a member of T.
            return (T)Enum.Parse(typeof(T), this.GetAsString(key), ignoreCase);
        }

        /// <summary>
        /// Gets as boolean.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public bool GetAsBoolean(string key)
        {
            // This is a direct unboxing cast, so a stored string such as "true" fails with
            // InvalidCastException; use TryGetAsBoolean to convert loosely.
            return (bool)this[key];
        }

        /// <summary>
        /// Gets as double.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The System.Double.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public double GetAsDouble(string key)
        {
            // The value must be boxed as a double; a boxed int or long fails the cast.
            return (double)this[key];
        }

        /// <summary>
        /// Gets as int.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The System.Int32.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public int GetAsInt(string key)
        {
            // The value must be boxed as a long, which is how Json.NET reads integers;
            // Convert.ToInt32 then throws OverflowException outside the int range, for example
            // 3000000000.
            return Convert.ToInt32(this.GetAsLong(key), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets as jobject.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The <see cref="JObject"/>.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public JObject GetAsJObject(string key)
        {
            return (JObject)this[key];
        }

        /// <summary>
        /// Gets as long.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The System.Int64.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public long GetAsLong(string key)
        {
            // An exact unboxing cast: a boxed int fails here even though it fits in a long.
            return (long)this[key];
        }

        /// <summary>
        /// Gets as string.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public string GetAsString(string key)
        {
            return (string)this[key];
        }

        /// <summary>
        /// Gets as dictionary.
        /// </summary>
        /// <returns>
        /// As Dictionary Of Parameters.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public Dictionary<string, string> AsDictionary()
        {
            var toReturn = new Dictionary<string, string>();

            lock (_parametersLock)
            {
                foreach (KeyValuePair<string, object> keyValuePair in _parameters)
                {
                    // A null value throws NullReferenceException here, and each value is turned
                    // into text with its own ToString, so a JObject becomes its JSON text.
                    toReturn.Add(keyValuePair.Key, keyValuePair.Value.ToString());
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Gets the sub parameters.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The <see cref="SettingsParameters"/>.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public SettingsParameters GetSubParameters(string key)
        {
            // This check and the lookup below take the lock separately, so the two are not one
            // atomic step.
            if (!this.ContainsKey(key))
            {
                return null;
            }

            lock (_parametersLock)
            {
                if (!_subParameters.ContainsKey(key))
                {
                    return null;
                }

                return _subParameters[key];
            }
        }

        /// <summary>
        /// Serializes the parameters as URI query data.
        /// </summary>
        /// <returns>the serialized data</returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public string UriSerialize()
        {
            StringBuilder toReturn = new StringBuilder();
            Dictionary<string, object> parametersCopy;
            lock (_parametersLock)
            {
                parametersCopy = new Dictionary<string, object>(_parameters);
            }

            foreach (KeyValuePair<string, object> valuePair in parametersCopy)
            {
                string key = valuePair.Key;
                object value = valuePair.Value;

                key = HttpUtility.UrlEncode(key);
                string valueString;
                if (value is bool)
                {
                    // Booleans are written in lower case because bool.ToString gives "True" and
                    // "False".
                    valueString = (bool)value ? "true" : "false";
                }
                else
                {
                    // A null value throws NullReferenceException here.
                    valueString = HttpUtility.UrlEncode(value.ToString());
                }

                toReturn.Append(key + "=" + valueString + "&");
            }

            // Only the last "&" is meant to go; an empty bag gives an empty string, and two
            // entries give "a=1&b=2".
            return toReturn.ToString().TrimEnd('&');
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Emits the parameters as an object of the given contract type.
        /// </summary>
        /// <param name="logger">
        /// The logger.
        /// </param>
        /// <typeparam name="T"> the contract type </typeparam>
        /// <returns> the filled contract object </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public T EmitContract<T>(INiceLogger logger)
        {
            return (T)this.EmitContract(typeof(T), logger);
        }

        /// <summary>
        /// The equals method.
        /// </summary>
        /// <param name="other">
        /// The other value.
        /// </param>
        /// <returns>
        /// True when the values are equal.
        /// </returns>
        public bool Equals(SettingsParameters other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two bags are equal when they hold the same keys, with equal values and equal sub
            // parameters. List values are compared element by element through EList.ListEquals;
            // everything else goes through object.Equals.
            if (_parameters.Count != other._parameters.Count || _subParameters.Count != other._subParameters.Count ||
                _parameters.Any(
                t => !other._parameters.ContainsKey(t.Key) ||
                    (!(t.Value is IList<object>) || !(other._parameters[t.Key] is IList<object>) ?
                        !Equals(t.Value, other._parameters[t.Key]) : !EList<IList<object>>.ListEquals(
                        (IList<object>)t.Value, (IList<object>)other._parameters[t.Key]))) ||
                _subParameters.Any(t => !other._subParameters.ContainsKey(t.Key) || !Equals(t.Value, other._subParameters[t.Key])))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The equals override method.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        /// <returns>
        /// True when the values are equal.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((SettingsParameters)obj);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>
        /// The System.Int32.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Built from the keys, which Equals requires to be the same on both sides.
                var toReturn = (_parameters != null ? _parameters.Keys.Aggregate(0, (hash, key) => hash ^ key.GetHashCode()) : 0) * 397;

                toReturn ^= (_subParameters != null ? _subParameters.Keys.Aggregate(0, (hash, key) => hash ^ key.GetHashCode()) : 0);
                return toReturn;
            }
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>
        /// an Enumerator.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public IEnumerator GetEnumerator()
        {
            lock (_parametersLock)
            {
                // The lock is released once the enumerator is returned, so the iteration itself
                // runs outside it; adding an entry while a caller is still enumerating makes the
                // enumerator throw.
                return _parameters.GetEnumerator();
            }
        }

        #endregion

        #region Explicit Interface Methods

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>
        /// an Enumerator.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            lock (_parametersLock)
            {
                return _parameters.GetEnumerator();
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets as string.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public string TryGetAsString(string key)
        {
            if (!this.ContainsKey(key))
            {
                return null;
            }

            return this[key] as string;
        }

        /// <summary>
        /// Gets as boolean.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public bool? TryGetAsBoolean(string key)
        {
            if (!this.ContainsKey(key))
            {
                return null;
            }

            try
            {
                // Convert accepts a bool or the strings "True" and "False" in any case; other text
                // returns null. A value that cannot be converted at all, such as a JObject, still
                // throws InvalidCastException.
                return Convert.ToBoolean(this[key], CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets as double.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The System.Double.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public double? TryGetAsDouble(string key)
        {
            if (!this.ContainsKey(key))
            {
                return null;
            }

            try
            {
                // Only FormatException is caught; values out of range still throw
                // OverflowException, and unconvertible types throw InvalidCastException.
                return Convert.ToDouble(this[key], CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets as int.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The System.Int32.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public int? TryGetAsInt(string key)
        {
            if (!this.ContainsKey(key))
            {
                return null;
            }

            try
            {
                // Out-of-range values such as 3000000000 throw OverflowException, which is not
                // caught here.
                return Convert.ToInt32(this[key], CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets as jobject.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The <see cref="JObject"/>.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public JObject TryGetAsJObject(string key)
        {
            return !this.ContainsKey(key) ? null : this[key] as JObject;
        }

        /// <summary>
        /// Gets as long.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The System.Int64.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public long? TryGetAsLong(string key)
        {
            if (!this.ContainsKey(key))
            {
                return null;
            }

            try
            {
                return Convert.ToInt64(this[key], CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets as enum.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="ignoreCase">
        /// The ignore case.
        /// </param>
        /// <returns>
        /// The <see cref="T"/>.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        public T? TryGetAsEnum<T>(string key, bool ignoreCase = true) where T : struct
        {
            if (!this.ContainsKey(key))
            {
                return null;
            }

            string stringValue = this.TryGetAsString(key);

            if (stringValue == null)
            {
                return null;
            }

            // Enum.TryParse also accepts numeric text, so "7" succeeds even when 7 is not a
            // defined member.
            if (!Enum.TryParse(stringValue, ignoreCase, out T result))
            {
                return null;
            }

            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The emit contract.
        /// </summary>
        /// <param name="t">
        /// The t.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [ThreadSafety(SafetyKind.MultiReadSingleWriteLock)]
        private object EmitContract(Type t, INiceLogger logger)
        {
            // A SettingsParameters target gets a shallow clone that shares its dictionaries and
            // lock with this instance.
            if (t == typeof(SettingsParameters))
            {
                return this.MemberwiseClone();
            }

            // The contract type needs a public parameterless constructor; otherwise Activator
            // throws before any property is filled.
            object toReturn = Activator.CreateInstance(t);
            Dictionary<string, object> parametersCopy;
            Dictionary<string, SettingsParameters> subParametersCopy;
            lock (_parametersLock)
            {
                // Snapshots are taken under the lock so the property loop can run without holding
                // it.
                parametersCopy = new Dictionary<string, object>(_parameters);
                subParametersCopy = new Dictionary<string, SettingsParameters>(_subParameters);
            }
            // Properties with no matching key keep the defaults from the contract's constructor.
            foreach (PropertyInfo prop in t.GetProperties())
            {
                var propName = prop.Name;
                var parameterKeyName = DecideKeyName(parametersCopy, prop);
                if (parameterKeyName == null)
                {
                    continue;
                }

                object currValue = parametersCopy[parameterKeyName];

                try
                {
                    if (subParametersCopy.ContainsKey(parameterKeyName))
                    {
                        SetPropertySub(subParametersCopy[parameterKeyName], toReturn, propName, logger);
                    }
                    else
                    {
                        SetProperty(currValue, toReturn, propName, logger);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one property is logged and skipped, so the remaining properties
                    // are still filled. With no logger the failure passes silently.
                    if (logger != null)
                    {
                        logger.Warning(typeof(SettingsParameters), ex);
                    }
                }
            }

            return toReturn;
        }

        private string DecideKeyName(IDictionary<string, object> parametersCopy, PropertyInfo prop)
        {
            var originalName = prop.Name;
            var contractNameAttributes = (ContractNameAttribute[])prop
                .GetCustomAttributes(typeof(ContractNameAttribute), true);

            // Without ContractNameAttribute, the property's own name is matched against the keys
            // without regard to case.
            if (contractNameAttributes.Length == 0)
            {
                return parametersCopy.KeyIgnoreCase(originalName);
            }

            // Attributes are tried in the order reflection returns them, and the first name that
            // matches a key wins.
            foreach (var contractNameAttribute in contractNameAttributes)
            {
                var name = contractNameAttribute.Name;
                var keyName = parametersCopy.KeyIgnoreCase(name);
                if (keyName != null)
                {
                    return keyName;
                }
            }
            return null;
        }

        /// <summary>
        /// The set property method.
        /// </summary>
        /// <param name="subParameters">
        /// The sub-parameters.
        /// </param>
        /// <param name="destinationObject">
        /// The destination object.
        /// </param>
        /// <param name="propertyName">
        /// The property name.
        /// </param>
        /// <returns> true if set property successfully </returns>
        private static bool SetPropertySub(
            SettingsParameters subParameters,
            [NotNull] object destinationObject,
            [NotNull] string propertyName, INiceLogger logger)
        {
            if (destinationObject == null || propertyName == null)
            {
                return false;
            }

            PropertyInfo propertyInfo = destinationObject.GetType().GetProperty(propertyName);

            if (propertyInfo == null)
            {
                return false;
            }

            Type propertyType = propertyInfo.PropertyType;
            object value = subParameters.EmitContract(propertyType, logger);
            // A property with no setter or of the wrong type throws here; EmitContract catches
            // that and logs it.
            propertyInfo.SetValue(destinationObject, value, null);
            return true;
        }

        private static bool SetProperty(
            object value,
            [NotNull] object destinationObject,
            [NotNull] string propertyName, INiceLogger logger)
        {
            if (destinationObject == null || propertyName == null)
            {
                return false;
            }

            PropertyInfo propertyInfo = destinationObject.GetType().GetProperty(propertyName);

            if (propertyInfo == null)
            {
                return false;
            }

            Type propertyType = propertyInfo.PropertyType;

            ValueConverterAttribute attr = propertyInfo
                .GetCustomAttributes(typeof(ValueConverterAttribute), true)
                .FirstOrDefault() as ValueConverterAttribute;

            Type[] converterTypes = attr?.ConverterTypes;

            // A conversion that fails leaves the raw value in place, so SetValue may then throw
            // when the types do not match.
            value = ConvertUsingConvertor(value, converterTypes, propertyType, logger);

            propertyInfo.SetValue(destinationObject, value, null);
            return true;
        }

        private static object CreateArrayConverted(object value, Type[] converterTypes, Type targetType, INiceLogger logger)
        {
            var elementTargetType = targetType.GetElementType();
            var list = new List<object>();
            // Only object[] arrays are handled; any other array type, such as int[], throws
            // InvalidCastException here.
            foreach (object x in (object[])value)
            {
                list.Add(ConvertUsingConvertor(x, converterTypes, elementTargetType, logger));
            }

            return ConvertPropertyArray(list.ToArray(), targetType);
        }

        private static object ConvertUsingConvertor(object value, Type[] converterTypes, Type targetType, INiceLogger logger)
        {

            if (value != null && value.GetType().IsArray)
            {
                return CreateArrayConverted(value, converterTypes, targetType, logger);
            }

            if (converterTypes == null)
            {
                if (value is SettingsParameters sp)
                {
                    return sp.EmitContract(targetType, logger);
                }

                TryConvert(ref value, targetType);
            }
            else
            {
                foreach (Type type in converterTypes)
                {
                    // Create converter.
                    var converterInstance = Activator.CreateInstance(type) as IValueConverter;


                    // A converter type that does not implement IValueConverter stops the chain at
                    // once, and the value is returned as converted so far.
                    if (converterInstance == null)
                    {
                        return value;
                    }

                    // Convert
                    value = converterInstance.Convert(value,
                                                      targetType,
                                                      null,
                                                      CultureInfo.CurrentCulture);
                }
            }


            return value;
        }

        /// <summary>
        /// The try convert method.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <returns>
        /// True if value converted successfully.
        /// </returns>
        private static bool TryConvert(ref object value, Type targetType)
        {
            if (value == null)
            {
                return true;
            }

            try
            {
                if (targetType.IsEnum)
                {
                    // Enums must arrive as strings; a boxed number throws InvalidCastException,
                    // which is not caught here.
                    value = Enum.Parse(targetType, (string)value, true);
                }
                else if (targetType == typeof(bool))
                {
                    value = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                }
                else if (targetType == typeof(int))
                {
                    value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                }
                else if (targetType == typeof(long))
                {
                    value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                }
                else if (targetType == typeof(double))
                {
                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                else if (targetType.IsArray)
                {
                    value = ConvertPropertyArray((object[])value, targetType);
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The convert property array method.
        /// </summary>
        /// <param name="source">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        private static object ConvertPropertyArray(object[] source, Type targetType)
        {
            var elementType = targetType.GetElementType();

            // ConvertArray is generic, and the element type is known only at run time, so it is
            // reached by reflection.
            return typeof(SettingsParameters)
                .GetMethod("ConvertArray", BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(elementType)
                .Invoke(null, new object[] { source });
        }

        /// <summary>
        /// The convert array method.
        /// </summary>
        /// <param name="source">
        /// The source.
        /// </param>
        /// <returns>
        /// Converted array.
        /// </returns>
        private static T[] ConvertArray<T>(object[] source)
        {
            var list = new List<T>();
            foreach (object o in source)
            {
                try
                {
                    // Elements that fail the cast are dropped silently, so the result can be
                    // shorter than the source.
                    list.Add((T)o);
                }
                catch (InvalidCastException)
                {
                }

            }
            return list.ToArray();
        }

        #endregion

    }
}
