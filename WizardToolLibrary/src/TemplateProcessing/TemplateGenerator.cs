/*
 * Holds the named symbols a template can use and renders a template string. RenderString builds a
 * TemplateEvaluator bound to this generator and a TemplateParser over the input, and the evaluator
 * calls back for symbol values and for whether a symbol exists. Value lookups fall back to a
 * built-in special symbol that is computed on each request.
 */
using System;
using System.Collections.Generic;

namespace WizardToolLibrary.TemplateProcessing
{
    public class TemplateGenerator
    {
        public struct SpecialSymbols
        {
            public const string NewGuidRegistryFormat = "NEW_GUID_REGISTRY_FORMAT";
        }

        #region Fields

        /// <summary>
        /// Values may be null; the presence of a key alone makes a symbol count as defined in
        /// template conditions.
        /// </summary>
        private Dictionary<string, string> _symbols = null;

        #endregion

        public TemplateGenerator()
        {
           _symbols = new Dictionary<string, string>();

        }

        public int SymbolCount
        {
            get { return _symbols.Count; }
        }

        /// <summary>
        /// Adding a name twice throws InvalidOperationException in either overload;
        /// SetValueOfSymbol changes an existing value.
        /// </summary>
        public void AddSymbol(string name)
        {
            if (_symbols.ContainsKey(name))
            {
                throw new InvalidOperationException();
            }
            _symbols.Add(name, null);
        }

        public void AddSymbol(string name, string value)
        {
            if (_symbols.ContainsKey(name))
            {
                throw new InvalidOperationException();
            }
            _symbols.Add(name, value);
        }

        public void SetValueOfSymbol(string name, string value)
        {
            if (_symbols.ContainsKey(name))
            {
                _symbols[name] = value;
            }
            else
            {
                throw new KeyNotFoundException();
            }
        }

        public string GetValueOfSymbol(string name)
        {
            if (_symbols.ContainsKey(name))
            {
                return _symbols[name];
            }
            else
            {
                string value;
                if (GetValueOfSpecialSymbol(name, out value))
                {
                    return value;
                }
                else
                {
                    throw new KeyNotFoundException();
                }
            }
        }

        /// <summary>
        /// The special symbol is not in the dictionary, so it is never found here even though
        /// GetValueOfSymbol returns a value for it.
        /// </summary>
        public bool FindSymbol(string name)
        {
            return _symbols.ContainsKey(name);
        }

        public bool RemoveSymbol(string name)
        {
            return _symbols.Remove(name);
        }

        public string RenderString(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (input.Length > 0)
            {
                TemplateEvaluator evaluator = new TemplateEvaluator(this);
                TemplateParser parser = new TemplateParser(evaluator, input);
                // The result is read right after constructing the parser, so every evaluator
                // callback has to have run by the end of that constructor; an empty input returns
                // an empty string without parsing.
                return evaluator.GeneratedDocument;
            }
            return string.Empty;
        }

        private bool GetValueOfSpecialSymbol(string symbolName, out string value)
        {
            value = null;

            switch (symbolName)
            {
                case SpecialSymbols.NewGuidRegistryFormat:
                    // Each request yields a fresh GUID in its default hyphenated form wrapped in
                    // braces, so two uses in one template differ.
                    value =  "{" +  Guid.NewGuid().ToString() + "}";
                    return true;
                default:
                    return false;
            }
        }
    }
}
