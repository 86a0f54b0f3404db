/*
 * Keeps the rendering state for TemplateEvaluator: two flags for whether output is on and whether
 * a text rule is open, plus a stack of open if, else and output operations. Each push stores a
 * copy of the current flags and each pop restores it, so a change made inside a block, such as a
 * condition turning output off, ends with that block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WizardToolLibrary.TemplateProcessing
{
    internal class TemplateGeneratorStatus
    {
        /// <summary>
        /// A struct, so assigning it, as PushOperation does, stores a snapshot that later changes
        /// to _status do not affect.
        /// </summary>
        protected struct Status
        {
            public bool _isGenerateOutputActive;
            public bool _isTextRuleActive;

            public void SetDefault()
            {
                _isGenerateOutputActive = true;
                _isTextRuleActive = false;
            }
        }

        protected class OperationInfo
        {
            private OperationKind _kind;
            private bool _result;
            private Status _lastStatus;

            public OperationInfo(OperationKind kind, Status status)
            {
                _kind = kind;
                _lastStatus = status;
            }

            public bool Result
            {
                get { return _result;}
                set {_result = value;}
            }

            public OperationKind Kind
            {
                get { return _kind; }
            }

            public Status LastStatus
            { 
                get{return _lastStatus;}
            }
        }

        #region Fields

        private List<OperationInfo> _operationInfoStack;
        private Status _status;

        #endregion

        #region CTOR

        public TemplateGeneratorStatus()
        {
            _operationInfoStack = new List<OperationInfo>();
            _status.SetDefault();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Literal text is written only when output is on and a text rule is open;
        /// AnalyzeExpression needs only output on.
        /// </summary>
        public bool OutputText
        {
            get
            {
                return _status._isGenerateOutputActive && _status._isTextRuleActive;
            }
        }

        public bool AnalyzeExpression
        {
            get
            {
                return _status._isGenerateOutputActive;
            }
        }

        /// <summary>
        /// True only when the innermost open operation is an output block and output is on; an
        /// empty stack gives false.
        /// </summary>
        public bool ProcessOutputCommand
        { 
            get
            {
                if (_status._isGenerateOutputActive && _operationInfoStack.Count > 0)
                {
                    return _operationInfoStack[_operationInfoStack.Count - 1].Kind == OperationKind.Output;
                }
               return false;
            }
        }

        /// <summary>
        /// Reading this with an empty stack throws ArgumentOutOfRangeException from the list
        /// indexer.
        /// </summary>
        public OperationKind CurrentOperation
        {
            get
            {
                return _operationInfoStack[_operationInfoStack.Count - 1].Kind;
            }
        }
        #endregion

        #region Public Methods
        public void StartTextRule()
        {
            _status._isTextRuleActive = true;
        }

        public void EndTextRule()
        {
            _status._isTextRuleActive = false;
        }

        public void PushOperation(OperationKind kind)
        {
           _operationInfoStack.Add(new OperationInfo(kind, _status));
        }

        public void PopOperation()
        {
            if (_operationInfoStack.Count == 0)
            {
                throw new InvalidOperationException("No operations are in stack.");
            }

            OperationInfo info = _operationInfoStack[_operationInfoStack.Count - 1];
            _status = info.LastStatus;
            // Each push creates a distinct instance, so removing by reference takes exactly the
            // top entry just read.
            _operationInfoStack.Remove(info);
        }

        public void SetExpressionResult(bool result)
        {
            if (_operationInfoStack.Count == 0)
            {
                throw new InvalidOperationException("No operations are in stack.");
            }

            _operationInfoStack[_operationInfoStack.Count - 1].Result = result;
            // Records the result on the innermost operation, where a following else reads it, and
            // switches output to match.
            _status._isGenerateOutputActive = result;
        }

        public bool GetLastExpressionResult()
        {
            if (_operationInfoStack.Count < 2)
            {
                throw new InvalidOperationException("Two operations has to be stored in the stack.");
            }
            // Reads the entry below the top, which for an else just pushed is the if it belongs
            // to.
            return _operationInfoStack[_operationInfoStack.Count - 2].Result;
        }
        #endregion
    }

}
