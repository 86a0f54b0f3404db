/*
 * One element of a production rule: a base node, either a fresh Token built from a token type or
 * an existing rule, optionally with alternative nodes, plus flags for being optional and how often
 * it may occur. IsMatch answers whether a token type can match the base or any alternative.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    using System.Collections.Generic;

    internal class ProductionRuleElement
    {
        private bool _isOptional;
        private Node _baseObject = null;
        /// <summary>
        /// Null until the first AddAlternative call, so Alternatives returns null for an element
        /// without alternatives; IsAlternative checks for this.
        /// </summary>
        private List<Node> _alternatives = null;
        /// <summary>
        /// Defaults to OneTime unless a caller sets Occurrence.
        /// </summary>
        private ProductionRuleElementOccurrence _occurrence = ProductionRuleElementOccurrence.OneTime;

        /// <summary>
        /// Each element built from a token type gets its own Token instance, while a rule passed in
        /// is stored as the same reference.
        /// </summary>
        public ProductionRuleElement(TokenType type)
        {
            _baseObject = new Token(type);
            _isOptional = false;
        }

        public ProductionRuleElement(ProductionRule rule)
        {
            _baseObject = rule;
            _isOptional = false;
        }

        public IEnumerable<Node> Alternatives
        {
            get { return _alternatives; }
        }

        public bool IsToken
        {
            get { return _baseObject.IsToken; }
        }

        public bool IsRule
        {
            get { return _baseObject.IsRule; }
        }

        public bool IsAlternative
        {
            get { return _alternatives != null && _alternatives.Count > 0; }
        }

        public bool IsOptional
        {
            get { return _isOptional; }
            set { _isOptional = value; }
        }

        public ProductionRuleElementOccurrence Occurrence
        {
            get { return _occurrence; }
            set{_occurrence = value;}
        }

        public void AddAlternative(TokenType alternativeToken)
        {
            if (_alternatives == null)
            {
                _alternatives = new List<Node>();
            }
            _alternatives.Add(new Token(alternativeToken));
        }

        public void AddAlternative(ProductionRule alternativeRule)
        {
            if (_alternatives == null)
            {
                _alternatives = new List<Node>();
            }
            _alternatives.Add(alternativeRule);
        }

        public Node GetObject()
        {
            return _baseObject;
        }

        /// <summary>
        /// The base node is checked first, then the alternatives in list order, and the first match
        /// returns true; false results only when none of them matches.
        /// </summary>
        public bool IsMatch(TokenType token)
        {
            if (IsAlternative)
            {
                if (_baseObject.IsMatch(token))
                {
                    return true;
                }
                foreach (Node alternative in _alternatives)
                {
                    if (alternative.IsMatch(token))
                    {
                        return true;
                    }
                }
            }
            else
            {
                return _baseObject.IsMatch(token);
            }
            return false;
        }
    }
}
