using System.Collections.Generic;

namespace Lorvalor.Platform.Configuration.Parser
{
    /// <summary>
    /// Represents a node in a settings data construction tree.
    /// </summary>
    public class SettingsConstructionNode
    {
        #region Properties

        /// <summary>
        /// The name of this node.
        /// </summary>
        public string Name
        {
            // Properties are only set in constructors, so a node's identity is fixed once built.
            get;
            private set;
        }

        /// <summary>
        /// The value of this node.
        /// </summary>
        public string Value
        {
            get;
            private set;
        }

        /// <summary>
        /// The children of this node.
        /// </summary>
        public List<SettingsConstructionNode> Children
        {
            get;
            private set;
        }

        /// <summary>
        /// The type of node this instance represents.
        /// </summary>
        public Type NodeType
        {
            // Nested as SettingsConstructionNode.Type, this hides System.Type inside the class;
            // refer to System.Type explicitly when needed.
            get;
            private set;
        }

        /// <summary>
        /// The name of the object if this instance is a list, dictionary,
        ///  or object type, such that the parser need not be in sync with the config
        /// file itself.
        /// </summary>
        public string ObjectName
        {
            get;
            private set;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Serialization structure constructor.
        /// </summary>
        private SettingsConstructionNode()
        {
            Name = string.Empty;
            Value = string.Empty;
            // Starts with an empty list so nodes built without arguments never expose a null
            // Children collection.
            Children = new List<SettingsConstructionNode>();
            // Empty is the first enum member, so a default node reports no type until one is
            // assigned.
            NodeType = Type.Empty;
            ObjectName = string.Empty;
        }

        /// <summary>
        /// Value-assigning construction.
        /// </summary>
        /// <param name="name">Name of the serializer node.</param>
        /// <param name="value">Value of the serializer node.</param>
        /// <param name="children">Child serializer nodes.</param>
        /// <param name="nodeType">Type of node.</param>
        /// <param name="objectName">Name of the object pertaining to this node, if is list, dictionary, or object.</param>
        public SettingsConstructionNode(
            string name,
            string value,
            List<SettingsConstructionNode> children,
            Type nodeType,
            string objectName = null)
            : this()
        {
            // The public constructor overwrites every default from the private one, so passing
            // null here leaves that property null.
            Name = name;
            Value = value;
            // The caller's list is stored as given, so later changes to it show up in this node's
            // children.
            Children = children;
            NodeType = nodeType;
            // objectName defaults to null, not the empty string set above, when the caller omits
            // it.
            ObjectName = objectName;
        }

        #endregion Constructors

        /// <summary>
        /// The type of node this instance represents.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Node is empty.
            /// </summary>
            Empty,
            /// <summary>
            /// Node is a standard Value type.
            /// </summary>
            Value,
            /// <summary>
            /// Node is a Boolean type.
            /// </summary>
            Boolean,
            /// <summary>
            /// Node is an Enum type.
            /// </summary>
            Enum,
            /// <summary>
            /// Node is an X509Certificate type.
            /// </summary>
            Cert,
            /// <summary>
            /// Node is a Uri type.
            /// </summary>
            Uri,
            /// <summary>
            /// Node is a TimeSpan type.
            /// </summary>
            TimeSpan,
            /// <summary>
            /// Node is a DateTime type.
            /// </summary>
            DateTime,
            /// <summary>
            /// Node is a List type.
            /// </summary>
            List,
            /// <summary>
            /// Node is a Dictionary type.
            /// </summary>
            Dictionary,
            /// <summary>
            /// Node is a dictionary item.
            /// </summary>
            DictionaryItem,
            /// <summary>
            /// Node is an object type.
            /// </summary>
            Object,
            /// <summary>
            /// Node is also an object type,
            /// but deriving from an internal configuration class.
            /// </summary>
            InheritedObject,
        }
    }
}
