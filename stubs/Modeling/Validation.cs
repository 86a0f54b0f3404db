// Stand-in for the DSL Tools modeling framework (not served by any registry): validation by the
// [ValidationMethod] methods of the elements, with categories, a context to log into and a
// controller that collects the messages.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling.Validation
{
	[Flags]
	public enum ValidationCategories
	{
		None = 0,
		Open = 1,
		Save = 2,
		Menu = 4,
		Custom = 8,
		Load = 16,
	}

	public enum ValidationState { Inherited = 0, Enabled = 1, Disabled = 2 }

	public enum ViolationType { Error = 0, Warning = 1, Message = 2, Fatal = 3 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class ValidationStateAttribute : Attribute
	{
		public ValidationStateAttribute(ValidationState state) { this.ValidationState = state; }
		public ValidationState ValidationState { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
	public sealed class ValidationMethodAttribute : Attribute
	{
		public ValidationMethodAttribute() { }
		public ValidationMethodAttribute(ValidationCategories categories) { this.Categories = categories; }
		public ValidationCategories Categories { get; set; }
		public string CustomCategory { get; set; }
	}

	public class ValidationMessage
	{
		public ValidationMessage(string code, string description, ViolationType type, IEnumerable<ModelElement> elements)
		{
			this.Code = code;
			this.Description = description;
			this.Type = type;
			this.ReferencedModelElements = (elements ?? Enumerable.Empty<ModelElement>()).Where(e => e != null).ToList().AsReadOnly();
		}
		public string Code { get; private set; }
		public string Description { get; private set; }
		public ViolationType Type { get; private set; }
		public ReadOnlyCollection<ModelElement> ReferencedModelElements { get; private set; }
		public string File { get; set; }
		public int Line { get; set; }
		public int Column { get; set; }
		public override string ToString() { return this.Type + " " + this.Code + ": " + this.Description; }
	}

	/// <summary>What a validation method logs into.</summary>
	public class ValidationContext
	{
		private readonly List<ValidationMessage> messages = new List<ValidationMessage>();

		public ValidationContext(ValidationCategories categories, IEnumerable<ModelElement> elements)
		{
			this.Categories = categories;
			this.ValidationSubjects = (elements ?? Enumerable.Empty<ModelElement>()).ToList().AsReadOnly();
		}

		public ValidationContext(string[] customCategories, IEnumerable<ModelElement> elements)
			: this(ValidationCategories.Custom, elements)
		{
		}

		public ValidationCategories Categories { get; private set; }
		public ReadOnlyCollection<ModelElement> ValidationSubjects { get; private set; }
		public ReadOnlyCollection<ValidationMessage> CurrentViolations { get { return this.messages.AsReadOnly(); } }

		public ValidationMessage LogError(string description, string code, params ModelElement[] elements)
		{
			return this.LogViolation(new ValidationMessage(code, description, ViolationType.Error, elements));
		}

		public ValidationMessage LogWarning(string description, string code, params ModelElement[] elements)
		{
			return this.LogViolation(new ValidationMessage(code, description, ViolationType.Warning, elements));
		}

		public ValidationMessage LogMessage(string description, string code, params ModelElement[] elements)
		{
			return this.LogViolation(new ValidationMessage(code, description, ViolationType.Message, elements));
		}

		public ValidationMessage LogViolation(ValidationMessage message)
		{
			this.messages.Add(message);
			return message;
		}
	}

	/// <summary>Runs the validation methods of elements and their embedded children; keeps the messages.</summary>
	public class ValidationController
	{
		private readonly List<ValidationMessage> messages = new List<ValidationMessage>();
		private readonly List<ValidationMessageObserver> observers = new List<ValidationMessageObserver>();

		public ValidationController() { }

		public ReadOnlyCollection<ValidationMessage> ValidationMessages { get { return this.messages.AsReadOnly(); } }
		public ReadOnlyCollection<ValidationMessage> ErrorMessages { get { return this.messages.Where(m => m.Type == ViolationType.Error).ToList().AsReadOnly(); } }
		public ReadOnlyCollection<ValidationMessage> FatalMessages { get { return this.messages.Where(m => m.Type == ViolationType.Fatal).ToList().AsReadOnly(); } }

		public void AddObserver(ValidationMessageObserver observer) { this.observers.Add(observer); }
		public void RemoveObserver(ValidationMessageObserver observer) { this.observers.Remove(observer); }

		public virtual void ClearMessages()
		{
			this.messages.Clear();
			foreach (ValidationMessageObserver o in this.observers.ToList()) o.OnValidationMessagesCleared();
		}

		public bool Validate(Partition partition, ValidationCategories categories)
		{
			return this.Validate(partition.ElementDirectory.AllElements, categories);
		}

		public bool Validate(Store store, ValidationCategories categories)
		{
			return this.Validate(store.ElementDirectory.AllElements, categories);
		}

		public bool Validate(ModelElement element, ValidationCategories categories)
		{
			return this.Validate(new ModelElement[] { element }, categories);
		}

		public bool Validate(IEnumerable<ModelElement> elements, ValidationCategories categories)
		{
			return this.Run(this.CreateValidationContext(elements.Distinct().ToList(), categories));
		}

		/// <summary>The context a validation run logs into; shells hand out their own.</summary>
		protected virtual ValidationContext CreateValidationContext(IEnumerable<ModelElement> subjects, ValidationCategories categories)
		{
			return new ValidationContext(categories, subjects);
		}

		protected virtual ValidationContext CreateValidationContext(IEnumerable<ModelElement> subjects, string[] customCategories)
		{
			return new ValidationContext(customCategories, subjects);
		}

		protected virtual bool Run(ValidationContext context)
		{
			foreach (ModelElement e in context.ValidationSubjects)
			{
				if (!IsEnabled(e.GetType())) continue;
				foreach (MethodInfo m in MethodsOf(e.GetType()))
				{
					bool applies = Attribute.GetCustomAttributes(m, typeof(ValidationMethodAttribute), true).Cast<ValidationMethodAttribute>().Any(a => (a.Categories & context.Categories) != 0);
					if (!applies) continue;
					try
					{
						m.Invoke(e, new object[] { context });
					}
					catch (TargetInvocationException ex)
					{
						context.LogError(ex.InnerException != null ? ex.InnerException.Message : ex.Message, "ValidationException", e);
					}
				}
			}
			List<ValidationMessage> found = context.CurrentViolations.ToList();
			this.messages.AddRange(found);
			foreach (ValidationMessageObserver o in this.observers.ToList())
			{
				foreach (ValidationMessage msg in found) o.OnValidationMessageAdded(msg);
			}
			return !found.Any(x => x.Type == ViolationType.Error || x.Type == ViolationType.Fatal);
		}

		private static bool IsEnabled(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (ValidationStateAttribute a in t.GetCustomAttributes(typeof(ValidationStateAttribute), false))
				{
					if (a.ValidationState != ValidationState.Inherited) return a.ValidationState == ValidationState.Enabled;
				}
			}
			return false;
		}

		private static IEnumerable<MethodInfo> MethodsOf(Type type)
		{
			List<MethodInfo> result = new List<MethodInfo>();
			HashSet<string> seen = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Attribute.IsDefined(m, typeof(ValidationMethodAttribute), true)) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != 1 || ps[0].ParameterType != typeof(ValidationContext)) continue;
					MethodInfo b = m.GetBaseDefinition();
					string key = b.DeclaringType.FullName + "." + b.Name;
					if (seen.Add(key)) result.Add(m);
				}
			}
			return result;
		}
	}

	/// <summary>Gets the messages a controller reports.</summary>
	public class ValidationMessageObserver
	{
		protected internal virtual void OnValidationMessageAdded(ValidationMessage addedMessage) { }
		protected internal virtual void OnValidationMessagesCleared() { }
	}

	/// <summary>While it lives, hands the controller's validation messages to a serialization result (errors as errors, the rest as warnings).</summary>
	public sealed class SerializationValidationObserver : ValidationMessageObserver, IDisposable
	{
		private readonly SerializationResult result;
		private ValidationController controller;

		public SerializationValidationObserver(SerializationResult serializationResult, ValidationController controller)
		{
			this.result = serializationResult;
			this.controller = controller;
			controller.AddObserver(this);
		}

		protected internal override void OnValidationMessageAdded(ValidationMessage addedMessage)
		{
			this.result.AddMessage(new SerializationMessage(addedMessage.Type == ViolationType.Error ? SerializationMessageKind.Error : SerializationMessageKind.Warning,
				addedMessage.Description, addedMessage.File, addedMessage.Line, addedMessage.Column));
		}

		public void Dispose()
		{
			if (this.controller != null) this.controller.RemoveObserver(this);
			this.controller = null;
		}
	}
}
