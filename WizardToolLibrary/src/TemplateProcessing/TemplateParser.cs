/*
 * Parses a template with a recursive-descent parser over a grammar of ProductionRule objects and
 * reports the parse to an IEvaluator as it goes. The constructor builds the grammar, tokenizes the
 * whole template and parses it, so every evaluator call happens inside the constructor and invalid
 * input surfaces as an exception from it. The Process methods walk the grammar against one
 * lookahead token that only moves forward, while _ruleStack records the active rules and their
 * element indexes. Each matched token passes through CreateNode, which builds tree nodes and calls
 * Enter and ProcessToken; Exit follows when a rule matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WizardToolLibrary.TemplateProcessing
{
    class TemplateParser
    {
        private IEvaluator _evaluator = null;
        private ProductionRule _mainRule = null;
        private Tokenizer _tokenizer = null;
        /// <summary>
        /// Single lookahead token. Null means the input is exhausted, and ProcessTokens requires it
        /// to be null after the main rule.
        /// </summary>
        private Token _currentToken = null;
        /// <summary>
        /// The innermost active rule is Last. CreateNode walks from Last toward First to find the
        /// nearest rule that already owns a tree node.
        /// </summary>
        private LinkedList<RuleStackEntry> _ruleStack = null;
        /// <summary>
        /// Root of the parse tree, taken from the first stack entry the first time a token is
        /// matched.
        /// </summary>
        private Node _mainNode = null;

        #region data types
        /// <summary>
        /// Index is the element of Rule being processed. Node stays null until the first token
        /// under this rule is matched, so a rule that consumes nothing never gets a tree node.
        /// </summary>
        private class RuleStackEntry
        {
            #region data elements
            public ProductionRule Rule;
            public int Index = 0;
            public Node Node;
            #endregion

            #region constructors
            public RuleStackEntry(ProductionRule rule)
            {
                Rule = rule;
                Index = 0;
                Node = null;
            }
            #endregion

            #region public properties
            public bool IsNodeCreated
            {
                get { return Node != null; }
            }
            #endregion

            #region public methods
            /// <summary>
            /// Shows the rule name and the element index, for example Block : 0.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} : {1}", Rule.Name, Index);
            }
            #endregion
        }
        #endregion

        #region constructors
        /// <summary>
        /// Order matters: the grammar and the rule stack must exist before ProcessTokens, which
        /// runs the whole parse here.
        /// </summary>
        public TemplateParser(IEvaluator evaluator, string template)
        {
            _evaluator = evaluator;
            ConstructRules();
            _ruleStack = new LinkedList<RuleStackEntry>();
            _tokenizer = new Tokenizer(template);
            ProcessTokens();
        }
        #endregion

        #region methods
        /// <summary>
        /// Rules are created before they are filled because they refer to each other recursively,
        /// for example Block inside IfStatement and Expression inside ExpressionTail and
        /// FactorTail.
        /// </summary>
        private void ConstructRules()
        {
            ProductionRuleElement el = null;

            _mainRule = new ProductionRule(RuleType.Template, "Template");
            // always construct in the order used by the BNF, so tokenizer can directly read rule by rule.
            ProductionRule blockRule = new ProductionRule(RuleType.Block, "Block");
            ProductionRule textRule = new ProductionRule(RuleType.Text, "Text");
            ProductionRule ifRule = new ProductionRule(RuleType.IfStatement, "IfStatement");
            ProductionRule elseRule = new ProductionRule(RuleType.ElseStatement, "ElseStatement");
            ProductionRule outputRule = new ProductionRule(RuleType.OutputStatement, "OutputStatement");
            ProductionRule expressionRule = new ProductionRule(RuleType.Expression, "Expression");
            ProductionRule expressionTailRule = new ProductionRule(RuleType.ExpressionTail, "ExpressionTail");
            ProductionRule termRule = new ProductionRule(RuleType.Term, "Term");
            ProductionRule termTailRule = new ProductionRule(RuleType.TermTail, "TermTail");
            ProductionRule factorRule = new ProductionRule(RuleType.Factor, "Factor");
            ProductionRule factorTailRule = new ProductionRule(RuleType.FactorTail, "FactorTail");
            ProductionRule atomRule = new ProductionRule(RuleType.Atom, "Atom");

            // Template
            _mainRule.Add(blockRule);

            // Block
            el = new ProductionRuleElement(textRule);
            // A Block is one or more of Text, IfStatement or OutputStatement, tried in that order.
            el.AddAlternative(ifRule);
            el.AddAlternative(outputRule);
            el.Occurrence = ProductionRuleElementOccurrence.OneOrMoreTimes;
            blockRule.Add(el);

            // Text
            el = new ProductionRuleElement(TokenType.EndOp);
            // Text repeats any of the token types listed here. Directive tokens such as OpIf,
            // OpElse, OpEndif and OpOutput are absent, so a text run ends where a directive
            // begins, while || or && outside a directive are plain text.
            el.AddAlternative(TokenType.Add);
            el.AddAlternative(TokenType.Sub);
            el.AddAlternative(TokenType.Assign);
            el.AddAlternative(TokenType.NotEqual);
            el.AddAlternative(TokenType.Equal);
            el.AddAlternative(TokenType.Or);
            el.AddAlternative(TokenType.And);
            el.AddAlternative(TokenType.Not);
            el.AddAlternative(TokenType.LeftParen);
            el.AddAlternative(TokenType.RightParen);
            el.AddAlternative(TokenType.IdentifierString);
            el.AddAlternative(TokenType.WhiteSpace);
            el.AddAlternative(TokenType.AnySymbol);
            el.AddAlternative(TokenType.String);
            el.Occurrence = ProductionRuleElementOccurrence.OneOrMoreTimes;
            textRule.Add(el);

            // Ifstatement
            ifRule.Add(TokenType.OpIf);
            // Elements added with true are optional. An IfStatement is OpIf, Expression and EndOp,
            // then an optional Block and an optional ElseStatement, then OpEndif and EndOp.
            // Optional whitespace may appear around the expression and before the final EndOp, so
            // [!if A]x[!endif] follows this sequence.
            ifRule.Add(TokenType.WhiteSpace, true);
            ifRule.Add(expressionRule);
            ifRule.Add(TokenType.WhiteSpace, true);
            ifRule.Add(TokenType.EndOp);
            ifRule.Add(blockRule, true);
            ifRule.Add(elseRule, true);
            ifRule.Add(TokenType.OpEndif);
            ifRule.Add(TokenType.WhiteSpace, true);
            ifRule.Add(TokenType.EndOp);

            // Elsestatement
            elseRule.Add(TokenType.OpElse);
            // The else branch takes no expression. Its optional Block stops at the OpEndif that
            // IfStatement expects next.
            elseRule.Add(TokenType.WhiteSpace, true);
            elseRule.Add(TokenType.EndOp);
            elseRule.Add(blockRule, true);

            // Outputstatement
            outputRule.Add(TokenType.OpOutput);
            // Unlike the other rules, the whitespace between OpOutput and the identifier is
            // required here.
            outputRule.Add(TokenType.WhiteSpace);
            outputRule.Add(TokenType.IdentifierString);
            outputRule.Add(TokenType.WhiteSpace, true);
            outputRule.Add(TokenType.EndOp);

            // Expression
            expressionRule.Add(termRule);
            // Expression and Term set the precedence: an Expression is Terms joined by ||, and a
            // Term is Factors joined by &&. So in A || B && C, B && C is grouped first.
            expressionRule.Add(expressionTailRule, true);

            // ExpressionTail
            expressionTailRule.Add(TokenType.Or);
            expressionTailRule.Add(TokenType.WhiteSpace, true);
            expressionTailRule.Add(expressionRule);

            // Term
            termRule.Add(factorRule);
            termRule.Add(TokenType.WhiteSpace, true);
            termRule.Add(termTailRule, true);

            // TermTail
            termTailRule.Add(TokenType.And);
            termTailRule.Add(TokenType.WhiteSpace, true);
            termTailRule.Add(termRule);

            // Factor
            ProductionRuleElement facEl = new ProductionRuleElement(atomRule);
            // A Factor is either an identifier or a parenthesized Expression. The first token
            // decides which one applies, so trying the wrong choice consumes nothing.
            facEl.AddAlternative(factorTailRule);
            factorRule.Add(facEl);

            // FactorTail
            factorTailRule.Add(TokenType.LeftParen);
            factorTailRule.Add(expressionRule);
            factorTailRule.Add(TokenType.RightParen);

            // Atom
            atomRule.Add(TokenType.IdentifierString);
        }

        /// <summary>
        /// Loads the first token before parsing. The parse fails unless the main rule matches and
        /// every token was consumed. An empty template yields no token, so Block cannot match and
        /// this throws as well.
        /// </summary>
        private void ProcessTokens()
        {
            _currentToken = _tokenizer.GetNextToken();
            if (!ProcessRule(_mainRule) || _currentToken != null)
            {
                throw new Exception("Invalid token.");
            }
        }

        /// <summary>
        /// Called for each matched token while _currentToken is still that token. Example: with the
        /// stack Template, Block, Text where only Block owns a node, a new Text node gets the token
        /// as a child and is attached under Block. The evaluator then receives Enter for Text, then
        /// ProcessToken; when several nodes are new, the outermost is entered first.
        /// </summary>
        private void CreateNode()
        {
            if (_ruleStack.Count == 0)
            {
                throw new InvalidOperationException("No elements in stack.");
            }
            Stack<Node> nodeStack = new Stack<Node>();
            nodeStack.Push(_currentToken);
            Node node = null;
            Node childNode = _currentToken;
            for (LinkedListNode<RuleStackEntry> item = _ruleStack.Last; item != null; item = item.Previous)
            {
                if (item.Value.IsNodeCreated)
                {
                    // connect to existing node
                    node = item.Value.Node;
                    node.AddChild(childNode);
                    break;
                }
                else
                {
                    node = new ProductionRule(item.Value.Rule);
                    node.AddChild(childNode);
                    item.Value.Node = node;
                    nodeStack.Push(node);
                    childNode = node;
                }
            }
            // let evaluator process all nodes in new hierarchy levels.
            while (nodeStack.Count > 0)
            {
                Node pnode = nodeStack.Pop();
                if (pnode is ProductionRule)
                {
                    _evaluator.Enter((ProductionRule)pnode);
                }
                else
                {
                    _evaluator.ProcessToken((Token)pnode);
                }
            }
            // On the first call no entry owns a node, so the loop creates one for every entry up
            // to the root, and First's node becomes the tree root.
            if (_mainNode == null)
            {
                _mainNode = _ruleStack.First.Value.Node;
            }
        }

        /// <summary>
        /// Matches the rule's elements in order and stops at the first failure. Exit is reported
        /// only on success, with this rule's own node, because nested calls have already removed
        /// their entries. The entry is removed on both paths, but tokens already consumed and nodes
        /// already attached remain.
        /// </summary>
        private bool ProcessRule(ProductionRule rule)
        {
            bool isMatching = true;
            RuleStackEntry newEntry = new RuleStackEntry(rule);
            _ruleStack.AddLast(newEntry);
            for (; newEntry.Index < rule.Count; newEntry.Index++)
            {
                if (!ProcessElement(rule.GetElement(newEntry.Index)))
                {
                    isMatching = false;
                    break;
                }
            }
            if (isMatching)
            {
                _evaluator.Exit((ProductionRule)_ruleStack.Last.Value.Node);
            }
            _ruleStack.RemoveLast();
            return isMatching;
        }

        /// <summary>
        /// firstToken lets the optional check tell a clean miss from a partial match, because
        /// consumed tokens are never given back.
        /// </summary>
        private bool ProcessElement(ProductionRuleElement element)
        {
            bool isMatching = false;
            Token firstToken = _currentToken;
            if (element.IsAlternative)
            {
                isMatching = ProcessAlternative(element);
            }
            else
            {
                isMatching = ProcessBaseElement(element.GetObject());
            }
            // OneOrMoreTimes repeats until a repetition fails, then counts the whole element as
            // matched when at least one repetition succeeded and the failed one consumed nothing.
            if (isMatching && element.Occurrence == ProductionRuleElementOccurrence.OneOrMoreTimes)
            {
                Token startToken;
                do
                {
                    startToken = _currentToken;
                    if (element.IsAlternative)
                    {
                        isMatching = ProcessAlternative(element);
                    }
                    else
                    {
                        isMatching = ProcessBaseElement(element.GetObject());
                    }
                }
                while (isMatching);
                isMatching = object.ReferenceEquals(startToken, _currentToken);
            }
            else if (!isMatching && element.IsOptional)
            {
                // An optional element may be skipped only when its failed match consumed nothing.
                isMatching = object.ReferenceEquals(firstToken, _currentToken);
            }

            return isMatching;
        }

        /// <summary>
        /// Tries the element's default object and then its alternatives in insertion order,
        /// returning at the first success.
        /// </summary>
        private bool ProcessAlternative(ProductionRuleElement element)
        {
            // first process default element
            if (ProcessBaseElement(element.GetObject()))
            {
                return true;
            }
            // then process alternatives
            foreach (Node node in element.Alternatives)
            {
                if (ProcessBaseElement(node))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A rule element recurses through ProcessRule. A token element matches only while input
        /// remains and the current token equals it. CreateNode must run before advancing, because
        /// it reads _currentToken.
        /// </summary>
        private bool ProcessBaseElement(Node baseElement)
        {
            if (baseElement.IsRule)
            {
                return ProcessRule((ProductionRule)baseElement);
            }
            else
            {
                Token token = (Token)baseElement;
                if (_currentToken != null && _currentToken == token)
                {
                    CreateNode();

                    _currentToken = _tokenizer.GetNextToken();

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Starts at _mainNode, which stays null until a token has been matched.
        /// </summary>
        private void PrintTree()
        {
            PrintNode(_mainNode, 0);
        }

        /// <summary>
        /// Recurses through Childs depth first, raising indentLevel by one per level.
        /// </summary>
        private void PrintNode(Node node, int indentLevel)
        {
            string indent = new string(' ', indentLevel * 2);

            foreach (Node childnode in node.Childs)
            {
                PrintNode(childnode, indentLevel + 1);
            }
        }
        #endregion
    }
}
