/*
 * Represents a lexical token: a TokenType, an optional text value and start and end positions.
 * Equality, hashing and the == and != operators compare only the type.
 */
using System;

namespace WizardToolLibrary.TemplateProcessing
{
	internal class Token : Node {
		private TokenType _type;
		private string _value;

		public Token(TokenType type) : base(true) {
			_type = type;
			_value = null;
		}

		public Token(TokenType type, CharPosition startPosition, CharPosition endPosition): base(true, startPosition, endPosition) {
			_type = type;
			_value = null;
		}

		public Token(TokenType type, CharPosition startPosition, CharPosition endPosition, string value) : base(true, startPosition, endPosition) {
			_type = type;
			_value = value;
		}

		/// <summary>
		/// Stores the character as a one-character string, so Value is a string for every
		/// constructor.
		/// </summary>
		public Token(TokenType type, CharPosition startPosition, CharPosition endPosition, char value) : base(true, startPosition, endPosition) {
			_type = type;
			_value = value.ToString();
		}

		public TokenType TokenType {
			get { return _type; }
		}

		public string Value {
			get { return _value; }
		}

		public override bool IsMatch(TokenType token) {
			return _type == token;
		}

		/// <summary>
		/// Value and positions are ignored, so two tokens of the same type are equal. GetHashCode
		/// hashes only the type to match.
		/// </summary>
		public override bool Equals(object obj) {
			if(obj is Token) {
				Token t = (Token)obj;
				return _type == t._type;
			} else
				return false;
		}

		public override int GetHashCode() {
			return _type.GetHashCode();
		}

		public override string ToString() {
			// Tokens without a value print only the type and start position.
			if(string.IsNullOrEmpty(_value)) {
				return string.Format("Token: {0} Position={1}", _type, StartPosition);
			} else {
				return string.Format("Token: {0}<{1}> Position={2}", _type, _value, StartPosition);
			}
		}

		/// <summary>
		/// The (object) casts avoid calling this operator again. Two nulls are equal, and a null is
		/// never equal to a token, because Equals returns false for a non-Token.
		/// </summary>
		public static bool operator ==(Token t1, Token t2) {
			if((object)t1 != null) {
				return t1.Equals(t2);
			} else if((object)t2 != null) {
				return t2.Equals(t1);
			} else
				return true;
		}

		public static bool operator !=(Token t1, Token t2) {
			if((object)t1 != null) {
				return !t1.Equals(t2);
			} else if((object)t2 != null) {
				return !t2.Equals(t1);
			} else
				return false;
		}
	}
}
