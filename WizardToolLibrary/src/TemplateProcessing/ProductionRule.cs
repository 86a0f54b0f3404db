using System;
using System.Collections.Generic;

namespace WizardToolLibrary.TemplateProcessing
{
    /// <summary>
    /// Represents a grammar rule as a sequence of alternative tokens, ProductionRule objects or a combination of both.
    /// </summary>
    /// <remarks>
    /// The following grammar rule can be defined as:
    /// A -> B (X | Y)
    ///            ProductionRule rule = new ProductionRule(RuleType.And, "A")
    ///            rule.Add(TokenType.B, false);
    ///            ProductionRule ruleXY = new ProductionRule(RuleType.Or, null);
    ///            ruleXY.Add(TokenType.X, false);
    ///            ruleXY.Add(TokenType.Y, false);
    ///            rule.Add(ruleXY, false);
    /// </remarks>
    internal class ProductionRule : Node
    {
        /// <summary>
        /// And means the elements follow in sequence; Or means they are alternatives, as in the (X
        /// | Y) example above.
        /// </summary>
        private RuleType _type;
        private string _name;
        private List<ProductionRuleElement> _elements = null;

        /// <summary>
        /// Initializes a new instance of the ProductionRule class.
        /// </summary>
        /// <param name="type">The type of the rule.</param>
        /// <param name="name">The name of the rule.</param>
        public ProductionRule(RuleType type, string name)
            : base(false)
        {
            // The name may be null, as for the nested Or rule in the example above; ToString then
            // shows an empty name.
            _name = name;
            _type = type;
            _elements = new List<ProductionRuleElement>();
        }

        /// <summary>
        /// Initializes a new instance of the ProductionRule class.
        /// </summary>
        /// <param name="rule">A production rule.</param>
        public ProductionRule(ProductionRule rule)
            : base(false)
        {
            // Only the name and type are copied. The element list stays null here, so Count, Add,
            // GetElement and IsMatch need it assigned before use.
            _name = rule._name;
            _type = rule._type;
        }

        /// <summary>
        /// Gets the name of the production rule.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the elements of the production rule.
        /// </summary>
        public IEnumerable<ProductionRuleElement> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Gets the number of elements in the rule.
        /// </summary>
        public int Count
        {
            get { return _elements.Count; }
        }

        /// <summary>
        /// Gets the type of rule.
        /// </summary>
        public RuleType RuleType
        {
            get { return _type; }
        }

        /// <summary>
        /// Adds a production rule element to the end of the set.
        /// </summary>
        /// <param name="element">The element to add.</param>
        public void Add(ProductionRuleElement element)
        {
            // Element order is significant: IsMatch tests only index 0, and callers reach later
            // elements through GetElement by position.
            _elements.Add(element);
        }

        /// <summary>
        /// Adds a token to the end of the element collection.
        /// </summary>
        /// <param name="token">A token type.</param>
        public void Add(TokenType token)
        {
            // Without an optional flag, the element keeps whatever default ProductionRuleElement
            // gives.
            _elements.Add(new ProductionRuleElement(token));
        }

        /// <summary>
        /// Adds a token to the end of the element collection.
        /// </summary>
        /// <param name="token">A token type.</param>
        /// <param name="optional">True if the token is optional, otherwise false.</param>
        public void Add(TokenType token, bool optional)
        {
            ProductionRuleElement element = new ProductionRuleElement(token);
            // The flag is set before the element enters the list, so no caller can see it half
            // configured.
            element.IsOptional = optional;
            _elements.Add(element);
        }

        /// <summary>
        /// Adds a production rule to the end of the element collection.
        /// </summary>
        /// <param name="rule">A valid production rule.</param>
        public void Add(ProductionRule rule)
        {
            // The nested rule is stored by reference, so later Adds on it still show through this
            // element.
            _elements.Add(new ProductionRuleElement(rule));
        }

        /// <summary>
        /// Adds a production rule to the end of the element collection.
        /// </summary>
        /// <param name="rule">A production rule.</param>
        /// <param name="optional">True if the production rule reference is optional, otherwise false.</param>
        public void Add(ProductionRule rule, bool optional)
        {
            ProductionRuleElement element = new ProductionRuleElement(rule);
            element.IsOptional = optional;
            _elements.Add(element);
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The index of the element to return.</param>
        /// <returns>A ProductionRuleElement instance.</returns>
        public ProductionRuleElement GetElement(int index)
        {
            // The index must lie in 0 to Count - 1, or List<T> throws ArgumentOutOfRangeException.
            return _elements[index];
        }

        /// <summary>
        /// Determines if the specified token matches the first element of the rule.
        /// </summary>
        /// <param name="token">The specified token.</param>
        /// <returns>True if the token is a match for the first element of the rule, otherwise false.</returns>
        public override bool IsMatch(TokenType token)
        {
            // An empty rule never matches, so a rule needs at least one element before it can take
            // part in parsing.
            if (_elements.Count > 0)
            {
                // Only the first element decides whether this rule can start at the token, even if
                // that element is optional. For A -> B (X | Y), only B matches.
                return _elements[0].IsMatch(token);
            }
            return false;
        }

        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns>A string representation of the production rule.</returns>
        public override string ToString()
        {
            // This is false only for an instance made by the copy constructor.
            if (_elements != null)
            {
                return string.Format("Rule: {0} Elements: {1}", _name, _elements.Count);
            }
            return string.Format("Rule: {0}", _name);
        }
    }
}
