namespace Lorvalor.Platform.Configuration.Types.Settings
{
    using System.Collections.Generic;

    /// <summary>
    /// The settings node.
    /// </summary>
    public class SettingsNode
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsNode"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="attributes">
        /// The attributes.
        /// </param>
        public SettingsNode(string name, string value, Dictionary<string, string> attributes = null)
            : this()
        {
            this.Name = name;
            this.Value = value;

            if (attributes != null)
            {
                this.Attributes = attributes;
            }

            // The private constructor has already set empty defaults, so a null attributes
            // argument leaves an empty dictionary instead of null.
            this.NodeType = Type.Value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsNode"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="children">
        /// The children.
        /// </param>
        /// <param name="attributes">
        /// The attributes.
        /// </param>
        public SettingsNode(string name, List<SettingsNode> children, Dictionary<string, string> attributes = null)
            : this()
        {
            this.Name = name;

            if (attributes != null)
            {
                this.Attributes = attributes;
            }

            // Children is taken as given, so passing null replaces the empty list from the private
            // constructor with null.
            this.Children = children;
            this.NodeType = Type.Tree;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsNode"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="children">
        /// The children.
        /// </param>
        /// <param name="attributes">
        /// The attributes.
        /// </param>
        public SettingsNode(
            string name, string value, List<SettingsNode> children, Dictionary<string, string> attributes = null)
            : this()
        {
            this.Name = name;
            this.Value = value;

            if (attributes != null)
            {
                this.Attributes = attributes;
            }

            this.Children = children;
            this.NodeType = Type.ValueAndTree;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsNode"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="children">
        /// The children.
        /// </param>
        /// <param name="nodeType">
        /// The node type.
        /// </param>
        /// <param name="attributes">
        /// The attributes.
        /// </param>
        public SettingsNode(
            string name, string value, List<SettingsNode> children, Type nodeType, Dictionary<string, string> attributes = null)
            : this()
        {
            this.Name = name;
            this.Value = value;

            if (attributes != null)
            {
                this.Attributes = attributes;
            }

            this.Children = children;
            // The node type is not checked against the value and children supplied.
            this.NodeType = nodeType;
        }

        /// <summary>
        /// Every public constructor chains here first, so Attributes starts as an empty dictionary
        /// and Name and Value start as empty strings.
        /// </summary>
        private SettingsNode()
        {
            this.Name = string.Empty;
            this.Value = string.Empty;
            this.Attributes = new Dictionary<string, string>();
            this.Children = new List<SettingsNode>();
            this.NodeType = Type.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        public Dictionary<string, string> Attributes { get; private set; }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public List<SettingsNode> Children { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the node type.
        /// </summary>
        public Type NodeType { get; private set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value { get; private set; }

        #endregion

        #region Public Enums

        /// <summary>
        /// The type.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// The empty.
            /// </summary>
            Empty, 

            /// <summary>
            /// The value.
            /// </summary>
            Value, 

            /// <summary>
            /// The tree.
            /// </summary>
            Tree, 

            /// <summary>
            /// The value and tree.
            /// </summary>
            ValueAndTree
        }

        #endregion
    }
}
