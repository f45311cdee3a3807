/*
 * Converts .NET values into trees of named SettingsNode entries and reads typed values back out of
 * such trees by a separator-delimited path. The GetNodeFrom methods build nodes: plain strings,
 * string lists and string dictionaries get fixed shapes, and GetNodeFromObject recurses over any
 * object by its detected type. The readers resolve a path through ParsePath and GetNode first.
 * GetNodeValueAsObject then decodes the node using the same per-type encodings the writer uses,
 * such as ticks for TimeSpan, "1"/"0" for bool and Base64 for certificates. The class is static
 * and holds no state between calls.
 */
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Configuration.Types.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace Lorvalor.Platform.Configuration.Parser
{
    public static class InnerSettingsParser
    {
        /// <summary>
        /// The order of this list decides which separator wins in ParsePath. A new list is built on
        /// every read, so a caller that changes the returned list does not change how paths are
        /// split.
        /// </summary>
        public static List<string> AvailableSeparators
        {
            get
            {
                return (new[] { @"\", "->", ">>", ">", "/", "." }).ToList();
            }
        }

        /// <summary>
        /// Picks the first separator in AvailableSeparators order that occurs anywhere in the path,
        /// not the one that appears first in the text, and splits on it alone. For example,
        /// "A-&gt;B.C" contains "-&gt;", "&gt;" and ".", so "-&gt;" wins and the result is ["A",
        /// "B.C"]. Listing "-&gt;" and "&gt;&gt;" before "&gt;" keeps "A-&gt;B" from splitting into
        /// "A-" and "B".
        /// </summary>
        private static List<string> ParsePath(string path)
        {
            string defSeparator = string.Empty;
            foreach (string separator in AvailableSeparators)
            {
                // The emptiness check keeps the first match, so later separators in the list never
                // replace it.
                if (path.Contains(separator) && string.IsNullOrEmpty(defSeparator))
                {
                    defSeparator = separator;
                }
            }

            return path.Split(new[] { defSeparator }, StringSplitOptions.None).ToList();
        }

        /// <summary>
        /// Returns the tree itself for an empty path, or for a one-part path equal to the root's
        /// name. Otherwise every part, including the first, is matched against children, so
        /// multi-part paths are relative to the root and leave out its name. With root "Root" &gt;
        /// "Db" &gt; "Host", "Db.Host" finds Host, while "Root.Db.Host" looks for a child named
        /// "Root" and returns null.
        /// </summary>
        private static SettingsNode GetNode(SettingsNode tree, string Path)
        {
			SettingsNode returnNode = null;
            if (!string.IsNullOrEmpty(Path))
            {
                var pathParts = ParsePath(Path);
                if (pathParts != null && (pathParts.Count == 1 && pathParts[0] == tree.Name))
                {
                    returnNode = tree;
                }
                else if(pathParts!=null)
                {
                    var nextNode = tree;
                    foreach (string pathPart in pathParts)
                    {
                        if (nextNode != null)
                        {
                            // Among children with the same name the first one wins. Once a step
                            // finds nothing, nextNode stays null for the remaining parts, so a
                            // missing link anywhere gives null.
                            nextNode = nextNode.Children.Where(ch => ch.Name == pathPart).FirstOrDefault();
                        }
                    }
                    returnNode = nextNode;
                }
            }
            else
            {
                returnNode = tree;
            }

            return returnNode;
        }

        /// <summary>
        /// Gives an empty string when the path does not resolve, so a missing node and a node whose
        /// value is empty look the same to the caller.
        /// </summary>
        public static string GetNodeValue(SettingsNode tree, string Path)
        {
            SettingsNode fetchedNode = GetNode(tree, Path);
            string returnString = string.Empty;
            if (fetchedNode != null)
            {
                returnString = fetchedNode.Value;
            }
            return returnString;
        }

        public static List<string> GetNodeValueAsList(SettingsNode tree, string Path)
        {
            List<string> returnList = null;
            SettingsNode fetchedNode = GetNode(tree, Path);
            if (fetchedNode != null)
            {
                // Accepts only nodes whose children are all leaves named "ListItem", the shape
                // GetNodeFromList builds. If a child has children of its own, as a complex list
                // item written by GetNodeFromObject does, the result is null. A node with no
                // children passes and yields an empty list.
                if (fetchedNode.Children.All(ch => ch.Children.Count == 0 && ch.Name == "ListItem"))
                {
                    returnList = fetchedNode.Children.Select(ch => ch.Value).ToList();
                }
            }
            return returnList;
        }

        public static Dictionary<string, string> GetNodeValueAsDictionary(SettingsNode tree, string Path)
        {
            Dictionary<string, string> returnDict = null;
            SettingsNode fetchedNode = GetNode(tree, Path);
            if (fetchedNode != null)
            {
                // Each child must have exactly two children, one named KEY and one named VALUE,
                // compared after ToUpper, so "Key"/"Value" also match. The child's own name is not
                // checked. A node with no children gives an empty dictionary.
                if (fetchedNode.Children.All(ch => ch.Children.Count == 2 && ch.Children.Any(ch2 => ch2.Name.ToUpper() == "KEY") && ch.Children.Any(ch2 => ch2.Name.ToUpper() == "VALUE")))
                {
                    // ToDictionary throws if two items carry the same key text.
                    returnDict = fetchedNode.Children.ToDictionary<SettingsNode, string, string>(dch => dch.Children.First(kch => kch.Name.ToUpper()=="KEY").Value, dch2 => dch2.Children.First(vch => vch.Name.ToUpper()=="VALUE").Value);
                }
            }
            return returnDict;
        }

        public static SettingsNode GetNodeFromValue(string nodeName, string value)
        {
			return new SettingsNode(nodeName, value);
        }

        /// <summary>
        /// Each string becomes a "ListItem" leaf in the list's order, the shape GetNodeValueAsList
        /// reads back.
        /// </summary>
        public static SettingsNode GetNodeFromList(string nodeName, List<string> valuesList)
        {
            var childrenList = valuesList.Select(val => new SettingsNode("ListItem", val)).ToList();
			return new SettingsNode(nodeName, childrenList);
        }

		/// <summary>
		/// Each pair becomes a "DictionaryItem" with upper-case "KEY" and "VALUE" leaf children,
		/// the shape GetNodeValueAsDictionary reads back.
		/// </summary>
		public static SettingsNode GetNodeFromDictionary(string nodeName, Dictionary<string, string> valuesDict)
		{
			var childrenList = valuesDict.Select(kv => new SettingsNode("DictionaryItem", 
			                                                   new List<SettingsNode> {
				new SettingsNode("KEY", kv.Key),
				new SettingsNode("VALUE", kv.Value)
			})).ToList();
			return new SettingsNode(nodeName, childrenList);
		}

        /// <summary>
        /// A null value gives a node with a null value, no children and no attributes. Otherwise
        /// the node either carries a string value (leaf types) or child nodes (lists, dictionaries,
        /// other objects). valueDefinedType is the declared type of the slot the value came from;
        /// it lets lists and dictionaries use declared element types and lets objects record when
        /// the runtime type differs.
        /// </summary>
        public static SettingsNode GetNodeFromObject(string nodeName, object value, Type valueDefinedType = null)
        {
            string valueString = null;
            List<SettingsNode> valueNodes= null;
			Dictionary<string, string> automaticAttributes = null;
   
            if(value!=null)
            {
                if (valueDefinedType == null)
                {
                    valueDefinedType = value.GetType(); //If Object is not Null use Object.GetType() method to define type.
                }

                Type type = value.GetType();
                if (type.IsValueType && Nullable.GetUnderlyingType(type) != null)
                {
                    type = Nullable.GetUnderlyingType(type);
                }
                //Null checked and gone.
                valueString = string.Empty;
                // The branch order matters because the first match decides the encoding. Enums are
                // tested before the numeric check, so they are stored by name through ToString
                // rather than as a number.
                if (type.IsEnum)
                {
                    if (value != null)
                    {
                        valueString = value.ToString();
                    }
                }
                else if (SettingsTreeTranslator.TypeDetector.IsCert(type))
                {
                    if (value != null)
                    {
                        valueString =
                            Convert.ToBase64String(((X509Certificate) value).Export(X509ContentType.Cert));
                    }
                }
                else if (SettingsTreeTranslator.TypeDetector.IsTimespan(type))
                {
                    if (value != null)
                    {
                        // Stored as a whole tick count so it parses back exactly. For example, 1.5
                        // seconds is written as "15000000".
                        valueString =
                            (((TimeSpan) value).Ticks).ToString();
                    }
                }
                else if (SettingsTreeTranslator.TypeDetector.IsNumeric(type) || SettingsTreeTranslator.TypeDetector.IsString(type))
                {
                    if (value != null)
                    {
                        // The invariant culture keeps the text the same on every machine. For
                        // example, 1.5 is written as "1.5" even where the current culture uses a
                        // decimal comma.
                        valueString = Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
                else if (SettingsTreeTranslator.TypeDetector.IsBool(type))
                {
                    if (value != null)
                    {
                        // The reader accepts only a one-character value and treats "1" as true.
                        valueString = (bool)value ? "1" : "0";
                    }
                }
                else if (SettingsTreeTranslator.TypeDetector.IsDate(type))
                {
                    if (value != null)
                    {
                        // The round-trip "o" format keeps fractional seconds and the Kind; the
                        // reading side also accepts the invariant "G" format of older trees.
                        valueString = ((DateTime) value).ToString("o", CultureInfo.InvariantCulture);
                    }
                }
				else if(type.IsArray || SettingsTreeTranslator.TypeDetector.IsList(type))
				{ //Object is IEnumerable - Object is LIST
                    if (value != null)
                    {
                        Type valueType = null;

                       // The element type comes from the declared type, not the runtime type, so
                       // each item keeps the declared element type as its own declared type. A
                       // declared type that is neither generic nor an array gives way to the
                       // runtime type.
                       if (!valueDefinedType.IsArray && !valueDefinedType.IsGenericType)
                        {
                            valueDefinedType = type;
                        }

                       if (valueDefinedType.IsArray)
                        {
                            if (valueDefinedType.HasElementType)
                            {
                                valueType = valueDefinedType.GetElementType();
                            }
                        }
                        else
                        {
                            // Takes the first generic argument of the declared type.
                            valueType = valueDefinedType.GetGenericArguments()[0];
                        }

                        // Each element is written as a "ListItem" child with the element type as
                        // its declared type, so a derived element records its own ObjectName. The
                        // value is cast to IList to enumerate it.
                        List<SettingsNode> listNodes = new List<SettingsNode>();
                        foreach (object newValue in (IList)value)
                        {
                            SettingsNode newNode = GetNodeFromObject("ListItem", newValue, valueType);
                            listNodes.Add(newNode);
                        }
                        valueNodes = listNodes;
                    }
                }
                else if (SettingsTreeTranslator.TypeDetector.IsDict(type))
                {
                    if (value != null)
                    {
                        // The key and value types come from the first two generic arguments of the
                        // declared type, so each entry's children are encoded against those types.
                        Type keyType = valueDefinedType.GetGenericArguments()[0];
                        Type valueType = valueDefinedType.GetGenericArguments()[1];

                        List<SettingsNode> dictNodes= new List<SettingsNode>();

                        foreach (DictionaryEntry newValue in (IDictionary) value)
                        {
                            // Children are named "Key" and "Value" in this exact casing.
                            // GetNodeValueAsObject looks them up by these exact names.
                            SettingsNode keyNetChildNode = GetNodeFromObject("Key", newValue.Key, keyType);
                            SettingsNode valueNetChildNode = GetNodeFromObject("Value", newValue.Value, valueType);

                            dictNodes.Add(new SettingsNode("DictionaryItem", new List<SettingsNode>
                            {
                                    keyNetChildNode,
                                    valueNetChildNode
                            }));
                        }

                        valueNodes = dictNodes;

                    }
                }
                else if (SettingsTreeTranslator.TypeDetector.IsUri(type))
                {
                    if (value != null)
                    {
                        // OriginalString keeps a relative URI relative. The reader rebuilds it
                        // with UriKind.RelativeOrAbsolute.
                        valueString = ((Uri) value).OriginalString;
                    }
                }
                else
                {
                    if (value != null)
                    {
						// When the declared and runtime type names differ, the runtime full name
						// is stored so the reader can build the derived type. For example, a
						// BaseOptions property holding a DerivedOptions gets ObjectName set to the
						// full name of DerivedOptions. Only the short names are compared.
						if (valueDefinedType.Name!=type.Name)
						{
							automaticAttributes = new Dictionary<string, string>();
							automaticAttributes.Add("ObjectName", type.FullName);
						}
                        List<SettingsNode> objNodes = new List<SettingsNode>();
                        //Types Other than basics and anything implementing Dictionary and List.
                        foreach (PropertyInfo propertyInfo in type.GetProperties().ToList())
						{
							// Properties whose attributes include one equal to a new
							// InnerSystemProperty are left out of the tree. Every other property
							// from GetProperties becomes a child named after the property, encoded
							// against the property's declared type.
							if (!propertyInfo.GetCustomAttributes(false).ToList().Select(k => (Attribute)k).ToList().Contains(new InnerSystemProperty()))
							{
	                            var propValue = propertyInfo.GetValue(value, null);
	                            var name = propertyInfo.Name;
	                            var pType = propertyInfo.PropertyType;

	                            var settingsNode = GetNodeFromObject(name, propValue, pType);
								if (settingsNode != null )
	                            {
	                                objNodes.Add(settingsNode);
	                            }
                            }
                        }
                        valueNodes = objNodes;
					}

				}
            }
			// Leaf types end with a value and no children. Containers end with an empty value and
			// children. Attributes exist only when ObjectName was recorded.
			return new SettingsNode(nodeName, valueString, valueNodes, automaticAttributes);
        }

        /// <summary>
        /// Resolves the path with GetNode, then decodes. A missing node, or a value that cannot be
        /// decoded, gives null. For a non-nullable value type T, the cast then throws when it
        /// unboxes that null.
        /// </summary>
        public static T GetNodeValueAsObject<T>(SettingsNode tree, string path, INiceLogger logger)
        {
            return (T)GetNodeValueAsObject(GetNode(tree, path), typeof(T), logger);
        }

        /// <summary>
        /// Mirrors GetNodeFromObject branch by branch and returns null when the type or node is
        /// null. Most decoding failures log through the logger, if one is given, and leave the
        /// result null instead of throwing.
        /// </summary>
        private static object GetNodeValueAsObject(SettingsNode tree, Type type, INiceLogger logger)
        {
            object returnValue = null;
            SettingsNode currentNode = tree;
            if (type != null)
            {
                if (currentNode != null)
                {
                    // True for reference types and Nullable<T>. The Nullable wrapper is then
                    // removed so the branches test the underlying type.
                    bool isNullable = !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
                    if (type.IsValueType && Nullable.GetUnderlyingType(type) != null)
                    {
                        type = Nullable.GetUnderlyingType(type);
                    }

                    // Strings are returned as stored, including null or empty.
                    if (SettingsTreeTranslator.TypeDetector.IsString(type))
                    {
                        returnValue = currentNode.Value;
                    }
                    else if (type.IsEnum)
                    {
                        // Both sides of this condition reduce to the value being non-empty.
                        // Enum.Parse reads the name that ToString wrote.
                        if ((isNullable && !string.IsNullOrEmpty(currentNode.Value)) || !string.IsNullOrEmpty(currentNode.Value))
                        {
                            try
                            {
                                returnValue = Enum.Parse(type, currentNode.Value);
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
                    else if (SettingsTreeTranslator.TypeDetector.IsUri(type))
                    {
                        // An empty value gives null; a relative original string stays relative.
                        if (!string.IsNullOrEmpty(currentNode.Value))
                        {
                            returnValue = new Uri(currentNode.Value, UriKind.RelativeOrAbsolute);
                        }
                    }
                    else if (SettingsTreeTranslator.TypeDetector.IsCert(type))
                    {
                        if ((isNullable && !string.IsNullOrEmpty(currentNode.Value)) || !string.IsNullOrEmpty(currentNode.Value))
                        {
                            try
                            {
                                // Decodes the Base64 DER text written by GetNodeFromObject. Bad
                                // Base64 or certificate data is logged and gives null.
                                returnValue = new X509Certificate(Convert.FromBase64String(currentNode.Value));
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
                    else if (SettingsTreeTranslator.TypeDetector.IsTimespan(type))
                    {
                        if ((isNullable && !string.IsNullOrEmpty(currentNode.Value)) || !string.IsNullOrEmpty(currentNode.Value))
                        {
                            try
                            {
                                // Reads the tick count written by the writer, so "15000000"
                                // becomes 1.5 seconds.
                                returnValue = new TimeSpan(long.Parse(currentNode.Value));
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
                    else if (SettingsTreeTranslator.TypeDetector.IsNumeric(type))
                    {
                        // A nullable numeric with an empty value stays null. A non-nullable one
                        // passes even an empty value on to GetNumericVal.
                        if (!isNullable || !string.IsNullOrEmpty(currentNode.Value))
                        {
                            returnValue = SettingsTreeTranslator.TypeDetector.GetNumericVal(type, currentNode.Value);
                        }
                    }
                    else if (SettingsTreeTranslator.TypeDetector.IsBool(type))
                    {
                        // Only a one-character value is decoded: "1" is true and any other single
                        // character is false. Empty values and longer text such as "true" leave
                        // the result null.
                        if ((!isNullable || !string.IsNullOrEmpty(currentNode.Value)) && (!string.IsNullOrEmpty(currentNode.Value) && currentNode.Value.Length == 1))
                        {
                            returnValue = currentNode.Value == "1";
                        }
                    }
                    else if (SettingsTreeTranslator.TypeDetector.IsDate(type))
                    {
                        DateTime returnDate;

                        // Accepts the round-trip "o" form and the invariant "G" form.
                        // RoundtripKind keeps the stored Kind. A value that parses in neither form
                        // gives null without logging.
                        if ((!isNullable || !string.IsNullOrEmpty(currentNode.Value)) && (!string.IsNullOrEmpty(currentNode.Value) && DateTime.TryParseExact(currentNode.Value, new[] { "o", "G" }, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out returnDate)))
                        {
                            returnValue = returnDate;
                        }
                    }
                    else if (type.IsArray || SettingsTreeTranslator.TypeDetector.IsList(type))
                    {
                        Type valueType = null;
                        if (type.IsArray)
                        {
                            if (type.HasElementType)
                            {
                                valueType = type.GetElementType();
                            }
                        }
                        else
                        {
                            valueType = type.GetGenericArguments()[0];
                        }
                        if (valueType != null)
                        {
                            // Items are collected in a List of the element type, in child order
                            // and without checking child names. If an array was asked for, they
                            // are copied into an array of the same length. Asking for a list
                            // interface such as IList<T> returns a List<T>.
                            IList valueList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(valueType));

                            if (currentNode.Children != null)
                            {
                                foreach (SettingsNode node in currentNode.Children)
                                {
                                    var nodeVal = GetNodeValueAsObject(node, valueType, logger);
                                    valueList.Add(nodeVal);
                                }
                            }

                            if (type.IsArray)
                            {
								Array valueArray = (Array)Activator.CreateInstance(valueType.MakeArrayType(), valueList.Count);
                                for (int i = 0; i < valueList.Count; i++)
                                {
                                    valueArray.SetValue(valueList[i], i);
                                }
                                returnValue = valueArray;
                            }
                            else
                            {
                                returnValue = valueList;
                            }

                        }
                    }
                    else if (SettingsTreeTranslator.TypeDetector.IsDict(type))
                    {
                        if (currentNode != null)
                        {
                            Type keyType = type.GetGenericArguments()[0];
                            Type valueType = type.GetGenericArguments()[1];

                            if (keyType != null && valueType != null)
                            {
                                IDictionary valueDict = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(keyType, valueType));

                                if (currentNode.Children != null)
                                {
                                    foreach (SettingsNode node in currentNode.Children)
                                    {
                                        // Keys and values are found by the exact names "Key" and
                                        // "Value". A missing child decodes to null.
                                        var keyVal = GetNodeValueAsObject(node.Children.FirstOrDefault(k => k.Name == "Key"), keyType, logger);
                                        var valueVal = GetNodeValueAsObject(node.Children.FirstOrDefault(k => k.Name == "Value"), valueType, logger);

                                        // IDictionary.Add throws if two items decode to the same
                                        // key.
                                        valueDict.Add(keyVal, valueVal);
                                    }
                                }
                                returnValue = valueDict;
                            }
                        }
                    }
                    else//all others
                    {
                        // Objects are rebuilt only from nodes that have at least one child;
                        // otherwise the result is null. A recorded ObjectName replaces the
                        // requested type through FindType, so a derived type written by
                        // GetNodeFromObject comes back as that type.
                        if (currentNode != null && currentNode.Children != null && currentNode.Children.Count > 0)
                        {
                            if (currentNode.Attributes != null)
                            {
                                if (currentNode.Attributes.Any(kv => kv.Key == "ObjectName"))
                                {
                                    type = SettingsTreeTranslator.TypeDetector.FindType(currentNode.Attributes["ObjectName"]);
                                }
                            }
                            Dictionary<string, Tuple<Type, object>> myProperties = new Dictionary<string, Tuple<Type, object>>();
                            foreach (PropertyInfo propertyInfo in type.GetProperties().ToList())
                            { //Cycle all properties that are publics
                                if (!propertyInfo.GetCustomAttributes(false).ToList().Select(k => (Attribute)k).ToList().Contains(new InnerSystemProperty()))
                                {
                                    var pName = propertyInfo.Name;
                                    var fetchedType = propertyInfo.PropertyType;
                                    // Each property is decoded from the first child whose name
                                    // matches exactly. A property with no matching child decodes
                                    // to null.
                                    object pValue = GetNodeValueAsObject(currentNode.Children.FirstOrDefault(k => k.Name == pName), fetchedType, logger);
                                    myProperties.Add(pName, new Tuple<Type, object>(fetchedType, pValue));
                                }

                            }
                            // Picks the first public constructor whose parameter count equals the
                            // number of collected properties and whose every parameter matches a
                            // property by name, ignoring case, and by exact type. For example,
                            // properties Host (string) and Port (int) match a constructor (string
                            // host, int port). No properties are set after construction, so a type
                            // without such a constructor comes back null.
                            var currentConstructor = type.GetConstructors().ToDictionary(k => k, v => v.GetParameters().ToList()).Values.Where(k => k.Count == myProperties.Count && k.All(v => myProperties.ToDictionary(k1 => k1.Key.ToUpper(), v1 => v1).ContainsKey(v.Name.ToUpper()) && myProperties.ToDictionary(k1 => k1.Key.ToUpper(), v1 => v1)[v.Name.ToUpper()].Value.Item1 == v.ParameterType)).FirstOrDefault();

                            if (currentConstructor!=null)
                            {
                                List<object> valueList = new List<object>();

                                foreach (ParameterInfo fetchedProperty in currentConstructor)
                                {
                                    valueList.Add(myProperties.ToDictionary(k1 => k1.Key.ToUpper(), v1 => v1)[fetchedProperty.Name.ToUpper()].Value.Item2);
                                }
                                // A type with no collected properties can match only a
                                // parameterless constructor, which is called without arguments.
                                if (valueList.Count > 0)
                                {
                                    returnValue = Activator.CreateInstance(type, valueList.ToArray());
                                }
                                else
                                {
                                    returnValue = Activator.CreateInstance(type);
                                }
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        public static SettingsNode UpdateInnerSettings(SettingsNode current, SettingsNode update)
        {
            // Returns update as given; current is not read.
            return update;
        }

    }
}
