/*
 * Turns parse callbacks into rendered text. Each Token passed to ProcessToken is copied to the
 * output, replaced by a symbol's value, or, inside a condition, stored as a value on the token,
 * while Enter and Exit of rules drive a TemplateGeneratorStatus stack of if, else and output
 * blocks. Condition values flow upward through the rule nodes on Exit: identifiers become booleans
 * at Atom, and booleans and operators combine at Term and Expression. The last Expression result
 * is applied to the open if block when the next EndOp token arrives, and GeneratedDocument returns
 * everything appended so far.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    using System;
    using System.Text;

    /// <summary>
    /// Template evaluator
    /// </summary>
    internal class TemplateEvaluator : IEvaluator
    {
        private StringBuilder _stringBuilder;
        /// <summary>
        /// Set on entering an if statement while expression analysis is active; it makes the next
        /// EndOp token apply _lastExpressionResult to the if block instead of being written.
        /// </summary>
        private bool _setExpressionResult;
        /// <summary>
        /// Overwritten by every Expression exit, so with nested expressions the one exiting last
        /// before the EndOp, normally the outermost, decides the if.
        /// </summary>
        private bool _lastExpressionResult;
        private TemplateGenerator _generator = null;
        private TemplateGeneratorStatus _status = null;

        public TemplateEvaluator(TemplateGenerator generator)
        {
            _status = new TemplateGeneratorStatus();
            _stringBuilder = new StringBuilder();
            _setExpressionResult = false;
            _lastExpressionResult = false;
            _generator = generator;
        }

        public string GeneratedDocument
        {
            get
            {
                return _stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Token types not listed in this switch reach no case and are dropped without output.
        /// </summary>
        public void ProcessToken(Token token)
        {
            switch (token.TokenType)
            {
                case TokenType.EndOp:
                    ProcessEndOp(token);
                    break;
                case TokenType.Add:
                case TokenType.Sub:
                case TokenType.Assign:
                case TokenType.NotEqual:
                case TokenType.Equal:
                case TokenType.Not:
                case TokenType.LeftParen:
                case TokenType.RightParen:
                case TokenType.String:
                case TokenType.WhiteSpace:
                case TokenType.AnySymbol:
                    OutputToken(token);
                    break;
                case TokenType.Or:
                case TokenType.And:
                    ProcessOperator(token);
                    break;
                case TokenType.IdentifierString:
                    ProcessIdentifierString(token);
                    break;
            }
        }

        private void ProcessEndOp(Token token)
        {
            if (_setExpressionResult)
            {
                // The EndOp that closes an if condition is consumed here and written nowhere;
                // SetExpressionResult switches output on or off for the block according to the
                // condition.
                _status.SetExpressionResult(_lastExpressionResult);
                _setExpressionResult = false;
            }
            // new line only for output
            else if(_status.OutputText)
            {
                _stringBuilder.Append(token.Value);
            }

        }

        private void OutputToken(Token token)
        {
            if (_status.OutputText)
            {
                _stringBuilder.Append(token.Value);
            }
        }

        private void ProcessOperator(Token token)
        {
            // Operator as text
            if (_status.OutputText)
            {
                _stringBuilder.Append(token.Value);
            }
            // Handle operator for condition
            else if (_status.AnalyzeExpression)
            {
                // Inside a condition the operator's own type becomes the token's value, so Term
                // and Expression later find it as the middle of three child values.
                token.AddValue(token.TokenType);
            }
        }

        private void ProcessIdentifierString(Token token)
        {
            // Output identifier as text
            if (_status.OutputText)
            {
                _stringBuilder.Append(token.Value);
            }
            // Output the value of an identifier
            else if (_status.ProcessOutputCommand)
            {
                // Throws KeyNotFoundException for a name that is neither defined nor the special
                // symbol; a symbol added without a value appends nothing.
                _stringBuilder.Append(_generator.GetValueOfSymbol(token.Value));
            }
            // Handle identifier in condition
            else if (_status.AnalyzeExpression)
            {
                token.AddValue(token.Value);
            }
        }

        #region IEvaluator Members

        // See IEvaluator.Enter
        public void Enter(ProductionRule rule)
        {
            switch (rule.RuleType)
            {
                case RuleType.Text:
                    _status.StartTextRule();
                    break;
                case RuleType.Output:
                    break;
                case RuleType.IfStatement:
                    _status.PushOperation(OperationKind.If);
                    // When output is already off, the flag stays false and no expression is
                    // evaluated, so this nested block keeps the inactive state copied at push.
                    _setExpressionResult = _status.AnalyzeExpression;
                    break;
                case RuleType.ElseStatement:
                    _status.PushOperation(OperationKind.Else);
                    // Pushing Else first leaves the enclosing if's entry second from the top,
                    // which is the entry GetLastExpressionResult reads, so the else has to be
                    // entered while that if entry is still on the stack.
                    bool lastResult = _status.GetLastExpressionResult();
                    _status.SetExpressionResult(!lastResult); // switch for else
                    break;
                case RuleType.OutputStatement:
                    _status.PushOperation(OperationKind.Output);
                    break;
            }
        }

        // See IEvaluator.Exit
        public void Exit(ProductionRule rule)
        {
            switch (rule.RuleType)
            {
                case RuleType.Text:
                    _status.EndTextRule();
                    break;
                case RuleType.IfStatement:
                    _status.PopOperation();
                    break;
                case RuleType.ElseStatement:
                    _status.PopOperation();
                    break;
                case RuleType.OutputStatement:
                    _status.PopOperation();
                    break;
                case RuleType.Expression:
                    EvaluateExpression(rule);
                    break;
                case RuleType.Term:
                    EvaluateTerm(rule);
                    break;
                case RuleType.ExpressionTail:
                case RuleType.TermTail:
                case RuleType.Factor:
                case RuleType.FactorTail:
                    if (_status.AnalyzeExpression)
                    {
                        // These pass-through rules forward all child values unchanged, e.g. an
                        // operator and a boolean from a tail reach the parent as two values.
                        rule.AddValues(rule.GetChildValues());
                    }
                    break;
                case RuleType.Atom:
                    EvaluateAtom(rule);
                    break;
            }
        }

        private void EvaluateAtom(ProductionRule rule)
        {
            if (_status.AnalyzeExpression)
            {
                System.Collections.Generic.List<object> childValues = rule.GetChildValues();
                if (childValues != null && childValues.Count == 1)
                {
                    // The single child value is the identifier's name, and the condition is true
                    // when a symbol of that name has been added, whatever its value.
                    bool result = _generator.FindSymbol((string)childValues[0]);
                    rule.AddValue(result);
                }
                else
                {
                    throw new InvalidOperationException("Atom cannot be evaluated!");
                }
            }
        }

        private void EvaluateExpression(ProductionRule rule)
        {
            if (_status.AnalyzeExpression)
            {
                System.Collections.Generic.List<object> childValues = rule.GetChildValues();
                bool result = false;
                if (childValues != null)
                {
                    if (childValues.Count == 1)
                    {
                        result = (bool)childValues[0];
                        rule.AddValue(result);
                        _lastExpressionResult = result;
                        return;
                    }
                    // Three values are read as left operand, operator, right operand; e.g. [true,
                    // Or, false] gives true. Any other count, including zero from children without
                    // values, throws.
                    if (childValues.Count == 3)
                    {
                        result = EvaluateLogicalExpression((bool)childValues[0], (bool)childValues[2], (TokenType)childValues[1]);
                        rule.AddValue(result);
                        _lastExpressionResult = result;
                        return;
                    }
                }
                throw new InvalidOperationException("Expression cannot be evaluated!");
            }
        }

        private void EvaluateTerm(ProductionRule rule)
        {
            if (_status.AnalyzeExpression)
            {
                System.Collections.Generic.List<object> childValues = rule.GetChildValues();
                if (childValues != null)
                {
                    // A single value passes up unchanged, without the bool cast that
                    // EvaluateExpression applies.
                    if (childValues.Count == 1)
                    {
                        rule.AddValue(childValues[0]);
                        return;
                    }
                    if (childValues.Count == 3)
                    {
                        bool result = EvaluateLogicalExpression((bool)childValues[0], (bool)childValues[2], (TokenType)childValues[1]);
                        rule.AddValue(result);
                        return;
                    }
                }
                throw new InvalidOperationException("Term cannot be evaluated!");
            }
        }

        private bool EvaluateLogicalExpression(bool value1, bool value2, TokenType type)
        {
            // Both operands are already evaluated before this call, so the template is not
            // short-circuited; any operator other than And or Or throws ArgumentException.
            switch (type)
            {
                case TokenType.And:
                    return value1 && value2;
               case TokenType.Or:
                    return value1 || value2;
                default:
                    throw new ArgumentException("Operator is not supported.");
            }
        }


        #endregion
    }


}
