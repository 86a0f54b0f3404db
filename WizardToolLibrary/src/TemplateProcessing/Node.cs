/*
 * Base type for parse-tree nodes, each either a token or a rule as chosen at construction. Every
 * node holds child nodes and a lazily created list of values; evaluators attach values to a node
 * and later gather them from its children to pass results upward.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    using System;
    using System.Collections.Generic;

    internal abstract class Node
    {
        private bool _isToken;
        private CharPosition _startPosition;
        private CharPosition _endPosition;
        private string _name;
        private List<Node> _childs;
        /// <summary>
        /// Stays null until AddValue or AddValues runs, so Values returns null for a node with no
        /// values; check HasValues first.
        /// </summary>
        private List<object> _values;

        public abstract bool IsMatch(TokenType token);

        /// <summary>
        /// This constructor leaves the name null, so ToString shows nothing after "Node: ", and
        /// both positions stay default, which reads as not valid.
        /// </summary>
        public Node(bool isToken)
        {
            _isToken = isToken;
            _childs = new List<Node>();
            _values = null;
        }

        public Node(bool isToken, CharPosition startPosition, CharPosition endPosition)
        {
            _isToken = isToken;
            _name = "";
            _childs = new List<Node>();
            _values = null;
            _startPosition = startPosition;
            _endPosition = endPosition;
        }

        public bool IsToken
        {
            get { return _isToken; }
        }

        public bool IsRule
        {
            get { return !_isToken; }
        }

        public CharPosition StartPosition
        {
            get { return _startPosition; }
        }

        public CharPosition EndPosition
        {
            get { return _endPosition; }
        }

        public IEnumerable<Node> Childs
        {
            get { return _childs; }
        }

        public bool HasValues
        {
            get { return _values != null && _values.Count > 0; }
        }

        public IEnumerable<Object> Values
        {
            get { return _values; }
        }

        public void AddChild(Node child)
        {
            _childs.Add(child);
        }

        public void AddValue(object value)
        {
            if (_values == null)
            {
                _values = new List<object>();
            }
            _values.Add(value);
        }

        public void AddValues(IEnumerable<object> values)
        {
            if (_values == null)
            {
                _values = new List<Object>();
            }
            _values.AddRange(values);
        }

        /// <summary>
        /// Collects the values of direct children only, in child order. Returns null when there are
        /// no children but an empty list when children exist and none has values; e.g. one child
        /// holding [true] and one holding none give [true].
        /// </summary>
        public List<object> GetChildValues()
        {
            if (_childs.Count > 0)
            {
                List<object> childValues = new List<Object>();
                foreach (Node child in _childs)
                {
                    if (child.HasValues)
                    {
                        childValues.AddRange(child.Values);
                    }
                }
                return childValues;
            }
            return null;
        }

        public override string ToString()
        {
            return string.Format("Node: {0}", _name);
        }

    }
}
