/*
 * Converts settings objects to and from trees of SettingsConstructionNode values using reflection.
 * ReflectObjectToTree walks an object recursively and picks a node kind from the runtime type of
 * each value. It writes leaf values as culture-independent strings and nests lists, dictionaries
 * and object properties as child nodes. ParseTreeToObject walks a node tree down against a target
 * type, parses the leaf text and rebuilds each object through a public constructor whose
 * parameters match its property names and types. Both directions filter properties by attribute
 * type with an include list and an exclude list, and both test types with the TypeDetector
 * predicates in a fixed order, which decides the branch each type takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Parser
{
    /// <summary>
    /// Translator between objects and tree node structures.
    /// </summary>
    public static class SettingsTreeTranslator
    {
        /// <summary>
        /// Reflects a settings object to a settings construct.
        /// </summary>
        /// <typeparam name="T">
        /// The settings type.
        /// </typeparam>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="attributesWithOnly">
        /// Attributes to select for.
        /// </param>
        /// <param name="attributesWithout">
        /// Attributes to exclude for.
        /// </param>
        /// <returns>
        /// Returns a settings construct.
        /// </returns>
        public static SettingsConstructionNode ReflectSettingsToTree<T>(T settings, List<Attribute> attributesWithOnly,
                                                             List<Attribute> attributesWithout)
            where T : MainSettingsAncestor
        {
            // The root node is always named Settings and uses T, not the runtime type, as the
            // declared type. A derived settings instance passed as its base type is therefore
            // recorded as InheritedObject, with its full type name.
            return ReflectObjectToTree("Settings", settings, typeof (T), attributesWithOnly, attributesWithout);
        }

        /// <summary>
        /// Reflect a settings object to a tree.
        /// </summary>
        /// <typeparam name="T">
        /// Type of settings object.
        /// </typeparam>
        /// <param name="settings">
        /// The settings object.
        /// </param>
        /// <returns>
        /// Returns a settings construct.
        /// </returns>
        public static SettingsConstructionNode ReflectSettingsToTree<T>(T settings)
            where T : MainSettingsAncestor
        {
            // One empty list serves as both filters. ReflectObjectToTree only reads the lists, so
            // sharing them is harmless: every property passes the empty include list and none is
            // excluded.
            var temp = new List<Attribute>();
            return ReflectSettingsToTree<T>(settings, temp, temp);
        }

        /// <summary>
        /// Transform runtime object to settings construct.
        /// </summary>
        /// <param name="nodeName">
        /// Name of node.
        /// </param>
        /// <param name="value">
        /// Value of node.
        /// </param>
        /// <param name="valueDefinedType">
        /// Type of value.
        /// </param>
        /// <param name="attrsWithOnly">
        /// Attributes to include.
        /// </param>
        /// <param name="attrsWithout">
        /// Attributes to exclude.
        /// </param>
        /// <returns>
        /// Returns a construction node.
        /// </returns>
        private static SettingsConstructionNode ReflectObjectToTree(string nodeName, object value,
                                                                    Type valueDefinedType, List<Attribute> attrsWithOnly,
                                                                    List<Attribute> attrsWithout)
        {
            // Null filter lists count as empty. Property recursion passes null as the include
            // list, so for a settings root the include list filters only the root's own
            // properties, and nested objects are filtered by the exclude list alone.
            if (attrsWithOnly == null)
            {
                attrsWithOnly = new List<Attribute>();
            }

            if (attrsWithout == null)
            {
                attrsWithout = new List<Attribute>();
            }

            //Settings construct attributes
            string myStringVal = null;
            // These defaults are what a null value produces: a node of kind Empty with no string
            // value, no children and no object name.
            List<SettingsConstructionNode> myChildren = null;
            var myNodeType = SettingsConstructionNode.Type.Empty;
            string myObjectName = null;

            //Check for nulls
            if (value != null)
            {
                //Get the real type
                Type valueType = value.GetType();

                //Unwrap the underlying type of nullables
                if (valueType.IsValueType && Nullable.GetUnderlyingType(valueType) != null)
                {
                    valueType = Nullable.GetUnderlyingType(valueType);
                }

                //Determine value as string
                myStringVal = string.Empty;

                //Handle enums
                if (valueType.IsEnum)
                {
                    // Enums are tested before the numeric branch because Type.GetTypeCode reports
                    // an enum's underlying integer code, so IsNumeric would also accept them. Here
                    // they are written by name, e.g. a member Mode.Fast becomes "Fast".
                    myNodeType = SettingsConstructionNode.Type.Enum;
                    if (value != null)
                    {
                        myStringVal = value.ToString();
                    }
                }

                    //Handle certs
                else if (TypeDetector.IsCert(valueType))
                {
                    // IsCert compares types exactly, so only X509Certificate itself takes this
                    // branch.
                    myNodeType = SettingsConstructionNode.Type.Cert;
                    if (value != null)
                    {
                        // The certificate is exported in the public-only Cert form and
                        // Base64-encoded. ParseTreeToObject reverses this by decoding the text and
                        // passing the bytes to the X509Certificate constructor.
                        myStringVal = Convert.ToBase64String(((X509Certificate)value).Export(X509ContentType.Cert));
                    }
                }
                    //Handle timespans
                else if (TypeDetector.IsTimespan(valueType))
                {
                    myNodeType = SettingsConstructionNode.Type.TimeSpan;
                    if (value != null)
                    {
                        // A TimeSpan is stored as its tick count, at 100 nanoseconds per tick, so
                        // 1.5 seconds becomes "15000000".
                        myStringVal = ((TimeSpan)value).Ticks.ToString();
                    }
                }
                    //Handle  basic types
                else if (TypeDetector.IsNumeric(valueType) || TypeDetector.IsString(valueType))
                {
                    myNodeType = SettingsConstructionNode.Type.Value;
                    if (value != null)
                    {
                        // Numbers and strings share the Value kind and use the invariant culture,
                        // so 1.5 is written "1.5" whatever the machine's decimal separator. On the
                        // way back only the target type tells them apart.
                        myStringVal = Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
                    //Handle bool
                else if (TypeDetector.IsBool(valueType))
                {
                    myNodeType = SettingsConstructionNode.Type.Boolean;
                    if (value != null)
                    {
                        // Booleans become the single characters "1" and "0", which matches the
                        // one-character check on the parse side.
                        myStringVal = ((bool)value) ? "1" : "0";
                    }
                }
                    //Handle datetime
                else if (TypeDetector.IsDate(valueType))
                {
                    myNodeType = SettingsConstructionNode.Type.DateTime;
                    if (value != null)
                    {
                        // The "o" round-trip pattern keeps fractional seconds and the kind marker,
                        // and it is the first format the parse side tries.
                        myStringVal = ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
                    }
                }
                    //Array and list types
                else if (valueType.IsArray || TypeDetector.IsList(valueType))
                {
                    myNodeType = SettingsConstructionNode.Type.List;
                    if (value != null)
                    {
                        //Get inner type; a declared type that is neither generic nor an array gives way to the runtime type
                        Type innerType = null;
                        // Example: a property declared as object that holds a List<int> reaches
                        // this point with a non-generic, non-array declared type. The runtime type
                        // List<int> is used instead, and its argument int becomes the item type.
                        if (!valueDefinedType.IsArray && !valueDefinedType.IsGenericType)
                        {
                            valueDefinedType = valueType;
                        }

                        if (valueDefinedType.IsArray)
                        {
                            if (valueDefinedType.HasElementType)
                            {
                                innerType = valueDefinedType.GetElementType();
                            }
                        }
                        else
                        {
                            // For a generic declared type the first type argument is taken as the
                            // item type, e.g. List<string> gives string.
                            innerType = valueDefinedType.GetGenericArguments()[0];
                        }

                        //Reflect list
                        var myNodes = new List<SettingsConstructionNode>();
                        // Arrays and List<T> both implement IList, so one loop serves both. Each
                        // item becomes a ListItem node and receives the include list unchanged,
                        // and a null item still yields an Empty node, so item positions are kept.
                        foreach (object x in (IList)value)
                        {
                            var y = ReflectObjectToTree("ListItem", x, innerType, attrsWithOnly, attrsWithout);
                            myNodes.Add(y);
                        }

                        myChildren = myNodes;
                    }
                }
                    //Dictionaries
                else if (TypeDetector.IsDict(valueType))
                {
                    // Only Dictionary<,> itself qualifies here; other IDictionary types fall
                    // through to the object branch.
                    myNodeType = SettingsConstructionNode.Type.Dictionary;
                    if (value != null)
                    {
                        //Get inner types
                        Type keyType = valueDefinedType.GetGenericArguments()[0];
                        // The key and value types come from the declared type, not the runtime
                        // one, so this relies on the declared type having two generic arguments.
                        Type valueType_ = valueDefinedType.GetGenericArguments()[1];

                        //Reflect dictionary
                        var myNodes = new List<SettingsConstructionNode>();
                        // Enumerating through IDictionary yields DictionaryEntry values with
                        // untyped key and value. Each entry becomes a DictionaryItem node whose
                        // two children are named Key and Value, and the parse side looks them up
                        // by exactly those names.
                        foreach (DictionaryEntry z in (IDictionary)value)
                        {
                            var key = ReflectObjectToTree("Key", z.Key, keyType, attrsWithOnly, attrsWithout);
                            var val = ReflectObjectToTree("Value", z.Value, valueType_, attrsWithOnly, attrsWithout);
                            myNodes.Add(new SettingsConstructionNode("DictionaryItem", string.Empty,
                                                              new List<SettingsConstructionNode>
                                                                  {
                                                                      key,
                                                                      val
                                                                  },
                                                              SettingsConstructionNode.Type.DictionaryItem, null));
                        }
                        myChildren = myNodes;
                    }
                }
                    //Handle uri
                else if (TypeDetector.IsUri(valueType))
                {
                    myNodeType = SettingsConstructionNode.Type.Uri;
                    if (value != null)
                    {
                        // OriginalString keeps the text exactly as the Uri was built from, not the
                        // canonical form.
                        myStringVal = ((Uri)value).OriginalString;
                    }
                }
                    //All other obects  
                else
                {
                    myNodeType = SettingsConstructionNode.Type.Object;
                    if (value != null)
                    {
                        //Handle settings overlaps.
                        if (valueDefinedType.Name != valueType.Name)
                        {
                            // Only the short type names are compared. When the runtime class
                            // differs, its full name is recorded so the parse side can find it
                            // with TypeDetector.FindType and build the derived class. Example: a
                            // property declared as BaseOptions that holds a FastOptions instance
                            // yields InheritedObject with the full name of FastOptions.
                            myNodeType = SettingsConstructionNode.Type.InheritedObject;
                            myObjectName = valueType.FullName;
                        }
                        var myNodes = new List<SettingsConstructionNode>();
                        // The properties come from the runtime type, so properties that only a
                        // derived class adds are written too.
                        foreach (var x in valueType.GetProperties().ToList())
                        {
                            // The getter runs before the attribute filter, so every public
                            // property is read, including those left out afterwards.
                            var y = x.GetValue(value, null);
                            var pName = x.Name;
                            var attributes = x.GetCustomAttributes(false).ToList().Select(k => (Attribute)(k)).ToList();
                            // Attributes are matched by exact type only, not by field values. Any
                            // instance of an attribute class in a list therefore selects every
                            // property carrying that class, while a subclass of a listed attribute
                            // does not match.
                            var awo = attributes.Any(a => attrsWithOnly.Select(c => c.GetType()).Contains(a.GetType()));
                            var awt = attributes.Any(a => attrsWithout.Select(c => c.GetType()).Contains(a.GetType()));
                            // A property is kept when the include list is empty or names one of
                            // its attribute types, and the exclude list names none of them;
                            // exclusion wins. Example: with include [A] and exclude [B], a
                            // property with A and B is dropped, one with only A is kept, and one
                            // with neither is dropped.
                            if ((attrsWithOnly.Count == 0 || awo) && !awt)
                            {
                                var pType = x.PropertyType;
                                // Passing null resets the include list for this subtree. The
                                // declared property type is passed so the list, dictionary and
                                // inherited-object branches can compare it with the runtime type.
                                var inner = ReflectObjectToTree(pName, y, pType, null, attrsWithout);
                                if (inner != null)
                                {
                                    myNodes.Add(inner);
                                }
                            }
                        }
                        myChildren = myNodes;
                    }
                }
            }

            //Construct the settings tree
            return new SettingsConstructionNode(nodeName, myStringVal, myChildren, myNodeType, myObjectName);
        }

        /// <summary>
        /// Parses a settings tree to settings object.
        /// </summary>
        /// <typeparam name="T">
        /// Settings type.
        /// </typeparam>
        /// <param name="source">
        /// Source tree.
        /// </param>
        /// <param name="attributesWithOnly">
        /// Attributes to include.
        /// </param>
        /// <param name="attributesWithout">
        /// Attributes to exclude.
        /// </param>
        /// <param name="logger">
        /// Logger to raport to.
        /// </param>
        /// <returns>
        /// Returns the constructed settings object.
        /// </returns>
        public static T ParseTreeToSettings<T>(SettingsConstructionNode source, List<Attribute> attributesWithOnly,
                                               List<Attribute> attributesWithout, INiceLogger logger)
            where T : MainSettingsAncestor
        {
            // The cast succeeds for a null result and for a derived type built from an
            // InheritedObject root.
            return (T)ParseTreeToObject(source, typeof(T), attributesWithOnly, attributesWithout, logger);
        }

        /// <summary>
        /// Parses a settings tree to a runtime object.
        /// </summary>
        /// <typeparam name="T">
        /// Type of settings.
        /// </typeparam>
        /// <param name="source">
        /// The source construct.
        /// </param>
        /// <param name="logger">
        /// The logger to write to.
        /// </param>
        /// <returns>
        /// Returns the constructed settings object.
        /// </returns>
        public static T ParseTreeToSettings<T>(SettingsConstructionNode source, INiceLogger logger)
            where T : MainSettingsAncestor
        {
            // As in ReflectSettingsToTree, one shared empty list turns off both filters, and
            // ParseTreeToObject only reads the lists.
            var temp = new List<Attribute>();
            return ParseTreeToSettings<T>(source, temp, temp, logger);
        }


        /// <summary>
        /// Load from a construcion tree node into a runtime settings object.
        /// </summary>
        /// <param name="source">
        /// The construcion tree to reflect from.
        /// </param>
        /// <param name="type">
        /// The type to construct.
        /// </param>
        /// <param name="attrsWithOnly">
        /// Attributes to include.
        /// </param>
        /// <param name="attrsWithout">
        /// Attributes to excule.
        /// </param>
        /// <param name="logger">
        /// Logger interface.
        /// </param>
        /// <returns>
        /// Returns a runtime object.
        /// </returns>
        private static object ParseTreeToObject(SettingsConstructionNode source, Type type, List<Attribute> attrsWithOnly,
                                        List<Attribute> attrsWithout, INiceLogger logger)
        {
            // Null lists become empty ones, with the same meaning as on the reflect side. Property
            // recursion passes null for the include list here as well.
            if (attrsWithOnly == null)
            {
                attrsWithOnly = new List<Attribute>();
            }

            if (attrsWithout == null)
            {
                attrsWithout = new List<Attribute>();
            }

            // The output stays null whenever no value can be produced: a null source or type,
            // empty or unparsable leaf text, no children, or no matching constructor.
            object output = null;
            if (type != null && source != null)
            {
                //Handle nullable types
                bool nullable = !type.IsValueType || (Nullable.GetUnderlyingType(type) != null);

                //Unwrap the underlying type of nullables
                if (type.IsValueType && Nullable.GetUnderlyingType(type) != null)
                {
                    // Nullable<T> is reduced to T so the branches below match, e.g. int? goes to
                    // the numeric branch. The nullable flag, computed before this step, keeps the
                    // original distinction.
                    type = Nullable.GetUnderlyingType(type);
                }

                //Switch over the settings construct
                if (TypeDetector.IsString(type))
                {
                    // Strings are returned as stored, so empty stays empty and null stays null.
                    output = source.Value;
                }
                else if (type.IsEnum)
                {
                    // Only non-empty text is parsed, for nullable and plain enums alike.
                    // Enum.Parse accepts the member names written by the reflect side and is
                    // case-sensitive in this overload.
                    if ((!nullable || !string.IsNullOrEmpty(source.Value)) && !string.IsNullOrEmpty(source.Value))
                    {
                        try
                        {
                            output = Enum.Parse(type, source.Value);
                        }
                        catch (Exception ex)
                        {
                            // A failed parse is logged with InnerSettingsParser as the source type
                            // and leaves this value null instead of stopping the whole tree.
                            if (logger != null)
                            {
                                logger.Error(typeof(InnerSettingsParser), ex);
                            }
                        }
                    }
                }
                    // Handle URI
                else if (TypeDetector.IsUri(type))
                {
                    if (!string.IsNullOrEmpty(source.Value))
                    {
                        // The Uri constructor throws for text that is not an absolute URI, and
                        // that exception is not caught here, so it reaches the caller.
                        output = new Uri(source.Value);
                    }
                }
                    //Handling certs
                else if (TypeDetector.IsCert(type))
                {
                    if ((!nullable || !string.IsNullOrEmpty(source.Value)) && !string.IsNullOrEmpty(source.Value))
                    {
                        try
                        {
                            // The text is Base64-decoded into the exported certificate bytes. Bad
                            // Base64 or bad certificate data is caught and logged below.
                            output = new X509Certificate(Convert.FromBase64String(source.Value));
                        }
                        catch (Exception ex)
                        {
                            if (logger != null)
                            {
                                logger.Error(typeof(InnerSettingsParser), ex);
                            }
                        }
                    }
                }
                    //Handling timespans
                else if (TypeDetector.IsTimespan(type))
                {
                    if ((!nullable || !string.IsNullOrEmpty(source.Value)) && !string.IsNullOrEmpty(source.Value))
                    {
                        try
                        {
                            // The tick count is read back with long.Parse, so "15000000" gives 1.5
                            // seconds. Malformed or overflowing text is caught and logged.
                            output = new TimeSpan(long.Parse(source.Value));
                        }
                        catch (Exception ex)
                        {
                            if (logger != null)
                            {
                                logger.Error(typeof(InnerSettingsParser), ex);
                            }
                        }
                    }
                }
                    //Handling numeric
                else if (TypeDetector.IsNumeric(type))
                {
                    // For a non-nullable number, empty text still reaches GetNumericVal, which
                    // returns null for it, so both cases give null. Text that does not parse also
                    // gives null, with nothing logged.
                    if (!nullable || !string.IsNullOrEmpty(source.Value))
                    {
                        output = TypeDetector.GetNumericVal(type, source.Value);
                    }
                }
                    //Handling bool
                else if (TypeDetector.IsBool(type))
                {
                    // Only one-character text is considered, and only "1" is true. "0" or any
                    // other single character gives false, while longer text such as "true" gives
                    // null.
                    if ((!nullable || !string.IsNullOrEmpty(source.Value)) && (!string.IsNullOrEmpty(source.Value) && source.Value.Length == 1))
                    {
                        output = source.Value == "1";
                    }
                }
                    //Handling dates
                else if (TypeDetector.IsDate(type))
                {
                    // The round-trip "o" pattern is tried first, then the invariant general "G"
                    // pattern. RoundtripKind keeps the Utc or Local kind carried in the text, and
                    // a failed match leaves null without logging.
                    DateTime outDt;
                    if ((!nullable || !string.IsNullOrEmpty(source.Value)) && (!string.IsNullOrEmpty(source.Value) && DateTime.TryParseExact(source.Value, new[] { "o", "G" }, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out outDt)))
                    {
                        output = outDt;
                    }
                }
                    //Handling collections
                else if (type.IsArray || TypeDetector.IsList(type))
                {
                    //Getting collection type
                    Type collType = null;
                    // The item type comes from the array type or the first argument of List<T>.
                    // Unlike the reflect side, only the declared type is known here.
                    if (type.IsArray)
                    {
                        if (type.HasElementType)
                        {
                            collType = type.GetElementType();
                        }
                    }
                    else
                    {
                        collType = type.GetGenericArguments()[0];
                    }
                    // A List<T> of the item type collects the parsed items whether the target is a
                    // list or an array.
                    if (collType != null)
                    {
                        //Constructing list type
                        var myList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(collType));

                        //Parsing inner node values to a list
                        if (source.Children != null)
                        {
                            foreach (SettingsConstructionNode x in source.Children)
                            {
                                // Each child node is parsed against the item type whatever its
                                // name, and the include list is passed on as it is.
                                var y = ParseTreeToObject(x, collType, attrsWithOnly, attrsWithout, logger);
                                myList.Add(y);
                            }
                        }

                        //Constructing an array from a list
                        if (type.IsArray)
                        {
                            // An array of exactly the collected count is created and filled by
                            // index, because a List<T> cannot stand where an array type is
                            // expected.
                            var myArr = (Array)Activator.CreateInstance(collType.MakeArrayType(), myList.Count);
                            for (int i = 0; i < myList.Count; i++)
                            {
                                myArr.SetValue(myList[i], i);
                            }

                            output = myArr;
                        }
                        else
                        {
                            output = myList;
                        }
                    }
                }
                    //Dictionary handling
                else if (TypeDetector.IsDict(type))
                {
                    if (source != null)
                    {
                        //Fetch key value types
                        Type keyType = type.GetGenericArguments()[0];
                        // The key and value types are the two type arguments of the Dictionary<,>
                        // target.
                        Type valueType = type.GetGenericArguments()[1];

                        //If successful begin serialization
                        if (keyType != null && valueType != null)
                        {
                            //Construct dictionary type
                            var dict = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(keyType, valueType));

                            //Loop over values
                            if (source.Children != null)
                            {
                                foreach (SettingsConstructionNode n in source.Children)
                                {
                                    // Each DictionaryItem node is searched for children named
                                    // exactly Key and Value, and a missing child parses to null.
                                    // Dictionary.Add throws for a null key and for a key already
                                    // present, so a duplicate key in the tree stops the parse.
                                    var k = ParseTreeToObject(n.Children.FirstOrDefault(z => z.Name == "Key"), keyType, attrsWithOnly, attrsWithout, logger);
                                    var val = ParseTreeToObject(n.Children.FirstOrDefault(z => z.Name == "Value"), valueType, attrsWithOnly, attrsWithout, logger);
                                    dict.Add(k, val);

                                }
                            }

                            //Output dictionary to runtime object
                            output = dict;
                        }
                    }
                }
                    //All other class handling
                else if (source != null && source.Children != null && source.Children.Count > 0)
                {
                    //Handle specific runtime modifications (inherited settings from chosen runtime version)
                    if (source.NodeType == SettingsConstructionNode.Type.InheritedObject)
                    {
                        if (!string.IsNullOrEmpty(source.ObjectName))
                        {
                            // The recorded full name replaces the declared type, so properties and
                            // constructors come from the derived class. FindType only searches
                            // assemblies already loaded, so that class's assembly has to be loaded
                            // by then.
                            type = TypeDetector.FindType(source.ObjectName);
                        }
                    }

                    // Objects are rebuilt only from nodes with at least one child, so a childless
                    // node returns null even for a type with a parameterless constructor. Each
                    // property is collected by name, with its declared type and parsed value, for
                    // matching against constructor parameters.
                    var myProperties = new Dictionary<string, Tuple<Type, object>>();

                    //Load all parameters, where relevant
                    foreach (var x in type.GetProperties().ToList())
                    {
                        //Compile all attributes
                        var attributes = x.GetCustomAttributes(false).ToList().Select(k => (Attribute)(k)).ToList();

                        //Check if this version and version exception defines the property's value
                        var requirementsOk = attributes.Any(a => attrsWithOnly.Select(c => c.GetType()).Contains(a.GetType()));
                        // Attributes are matched by exact type, as in ReflectObjectToTree, so a
                        // tree written with one pair of lists reads back consistently with the
                        // same pair.
                        var removeSelf = attributes.Any(a => attrsWithout.Select(c => c.GetType()).Contains(a.GetType()));
                        if ((attrsWithOnly.Count == 0 || requirementsOk) && !removeSelf)
                        {
                            // The child node is found by exact, case-sensitive name. A missing
                            // child makes the recursive call return null, and only the exclude
                            // list is passed down.
                            var pName = x.Name;
                            var pType = x.PropertyType;
                            //Construct inner object
                            object pVal = ParseTreeToObject(source.Children.FirstOrDefault(k => k.Name == pName), pType, null, attrsWithout, logger);

                            //Add to output object
                            myProperties.Add(pName, new Tuple<Type, object>(pType, pVal));
                        }
                        else
                        {
                            //Skip inner system properties.
                            if (attributes.Count != 0)
                            {
                                // A left-out property that carries InnerSystemProperty is skipped
                                // entirely, so it takes no part in constructor matching.
                                if (!attributes.All(a => a.GetType() != typeof(InnerSystemProperty)))
                                {
                                    continue;
                                }
                            }

                            //Set undefined properties to Null.
                            var pName = x.Name;
                            // Any other left-out property is still counted, with a null value, so
                            // the matching constructor needs a parameter for it and receives null
                            // there.
                            var pType = x.PropertyType;
                            object pVal = null;

                            //Add to output object
                            myProperties.Add(pName, new Tuple<Type, object>(pType, pVal));
                        }
                    }

                    //Locate constructor
                    var ctr =
                        type.GetConstructors()
                            .ToDictionary(k => k, v => v.GetParameters().ToList())
                            .Values.Where(
                                k =>
                                k.Count == myProperties.Count &&
                                k.All(
                                    v =>
                                    myProperties.ToDictionary(k1 => k1.Key.ToUpper(), v1 => v1).ContainsKey(
                                        v.Name.ToUpper()) &&
                                    myProperties.ToDictionary(k1 => k1.Key.ToUpper(), v1 => v1)[v.Name.ToUpper()].Value.
                                        Item1 == v.ParameterType))
                            .FirstOrDefault();

                    //Case constructor is present
                    if (ctr != null)
                    {
                        //Creating construcor parameters
                        var parameters = new List<object>();
                        // The constructor used is the first public one whose parameter count
                        // equals the number of collected properties and whose every parameter
                        // matches a property by upper-cased name and exactly equal type. Example:
                        // properties Host (string) and Port (int) match a constructor (int port,
                        // string host), and the arguments follow the constructor's order. If no
                        // constructor matches, the output stays null and nothing is logged.
                        foreach (var x in ctr)
                        {
                            // Each argument is looked up by the upper-cased parameter name, so the
                            // property Port feeds the parameter port.
                            parameters.Add(myProperties.ToDictionary(k1 => k1.Key.ToUpper(), v1 => v1)[x.Name.ToUpper()].Value.Item2);
                        }

                        //Constructing an object instance
                        if (parameters.Count > 0)
                        {
                            // Activator.CreateInstance selects a constructor again from the
                            // argument values; it is not handed the one found above.
                            output = Activator.CreateInstance(type, parameters.ToArray());
                        }
                        else
                        {
                            // With no collected properties, only a parameterless constructor can
                            // have matched, so it is called directly.
                            output = Activator.CreateInstance(type);
                        }
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Wrapper class for type detection.
        /// </summary>
        public static class TypeDetector
        {
            /// <summary>
            /// Function to detect whether a type is numeric.
            /// </summary>
            public static Func<Type, bool> IsNumeric =
                x =>
                    {
                        // Type.GetTypeCode reports an enum's underlying integer code and Object
                        // for Nullable<T>, so enums pass this test and nullable numbers fail it.
                        // The translator therefore tests IsEnum first and unwraps nullables before
                        // calling it. These predicates are public static fields that are not
                        // readonly, so assigning another function changes how every later
                        // translation classifies types.
                        var k = Type.GetTypeCode(x);
                        return k == TypeCode.Byte || k == TypeCode.Decimal || k == TypeCode.Double ||
                               k == TypeCode.Int16 || k == TypeCode.Int32 || k == TypeCode.Int64 || k == TypeCode.SByte ||
                               k == TypeCode.Single || k == TypeCode.UInt16 || k == TypeCode.UInt32 ||
                               k == TypeCode.UInt64;
                    };

            /// <summary>
            /// Function to detect whether the type in question is a bool.
            /// </summary>
            public static Func<Type, bool> IsBool = x => x == typeof(bool);

            /// <summary>
            /// Function to detect whether the type is a string.
            /// </summary>
            public static Func<Type, bool> IsString = x => x == typeof(string);

            /// <summary>
            /// Function inspecting wether the type is a date time.
            /// </summary>
            public static Func<Type, bool> IsDate = x => x == typeof(DateTime);

            /// <summary>
            /// Function to detect whether the type is a generic list.
            /// </summary>
            public static Func<Type, bool> IsList = x => x.IsGenericType && (x.GetGenericTypeDefinition() == typeof(List<>));

            /// <summary>
            /// Function to detect whether the type is a generic dict.
            /// </summary>
            public static Func<Type, bool> IsDict =
                x => x.IsGenericType && (x.GetGenericTypeDefinition() == typeof(Dictionary<,>));

            /// <summary>
            /// Function to detect whethe the type is a uri.
            /// </summary>
            public static Func<Type, bool> IsUri = x => x == typeof(Uri);

            /// <summary>
            /// Function to detect whether the type is a time span.
            /// </summary>
            public static Func<Type, bool> IsTimespan = x => x == typeof(TimeSpan);

            /// <summary>
            /// Function to detect whether the type is a certificate.
            /// </summary>
            public static Func<Type, bool> IsCert = x => x == typeof(X509Certificate);

            /// <summary>
            /// Finds a type by its full name. The name carries no assembly name, so a type outside
            /// this assembly and mscorlib is looked up among the loaded assemblies.
            /// </summary>
            internal static Type FindType(string fullName)
            {
                // Type.GetType returns null instead of throwing when the name is unknown. The
                // fallback takes the first loaded assembly that defines the name and gives null if
                // none does.
                return Type.GetType(fullName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
            }

            /// <summary>
            /// Converts string value to type
            /// </summary>
            public static Func<Type, string, object> GetNumericVal = (x, val) =>
                {
                    // The result is boxed as the exact type of the type code, so it can go into a
                    // property of that type. Empty text, malformed or out-of-range text, and codes
                    // not listed, such as Char, all give null.
                    object value = null;
                    if (!string.IsNullOrEmpty(val))
                    {
                        switch (Type.GetTypeCode(x))
                        {
                            case TypeCode.Byte:
                                byte byteParse;
                                // The integer cases call TryParse without a culture, which means
                                // the current culture and integer style. So "300" fails for Byte
                                // and gives null instead of wrapping.
                                if (byte.TryParse(val, out byteParse))
                                {
                                    value = byteParse;
                                }

                                break;
                            case TypeCode.Decimal:
                                decimal decimalParse;
                                // NumberStyles.Number allows a sign, thousands separators and a
                                // decimal point but no exponent. So "1,234.5" gives 1234.5, while
                                // "1e3" fails for decimal.
                                if (decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalParse))
                                {
                                    value = decimalParse;
                                }
                                break;
                            case TypeCode.Double:
                                double doubleParse;
                                // Float plus AllowThousands accepts exponents and separators under
                                // the invariant culture, so "1e3" gives 1000 and "1,234.5" gives
                                // 1234.5.
                                if (double.TryParse(val, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleParse))
                                {
                                    value = doubleParse;
                                }
                                break;
                            case TypeCode.Int16:
                                short shortParse;
                                if (short.TryParse(val, out shortParse))
                                {
                                    value = shortParse;
                                }
                                break;
                            case TypeCode.Int32:
                                int intParse;
                                if (int.TryParse(val, out intParse))
                                {
                                    value = intParse;
                                }
                                break;
                            case TypeCode.Int64:
                                long longParse;
                                if (long.TryParse(val, out longParse))
                                {
                                    value = longParse;
                                }
                                break;
                            case TypeCode.SByte:
                                sbyte sByteParse;
                                if (sbyte.TryParse(val, out sByteParse))
                                {
                                    value = sByteParse;
                                }
                                break;
                            case TypeCode.Single:
                                float floatParse;
                                // Single uses the same styles and culture as Double, so invariant
                                // text written by the reflect side, such as "0.25", reads back.
                                if (float.TryParse(val, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatParse))
                                {
                                    value = floatParse;
                                }
                                break;
                            case TypeCode.UInt16:
                                ushort ushortParse;
                                if (ushort.TryParse(val, out ushortParse))
                                {
                                    value = ushortParse;
                                }
                                break;
                            case TypeCode.UInt32:
                                uint uintParse;
                                if (uint.TryParse(val, out uintParse))
                                {
                                    value = uintParse;
                                }
                                break;
                            case TypeCode.UInt64:
                                ulong ulongParse;
                                if (ulong.TryParse(val, out ulongParse))
                                {
                                    value = ulongParse;
                                }
                                break;
                        }
                    }

                    return value;
                };
        }
    }
}
