/*
 * Event data that pairs a property's Guid with its old and new values for a property-change
 * notification.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	internal class SessionProjectPropertyChangedArgs : EventArgs
	{
		public SessionProjectPropertyChangedArgs(Guid propertyId, object oldValue, object newValue)
		{
			this.PropertyId = propertyId;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}
			

		/// <summary>
		/// The private setters are assigned only in the constructor, so an instance never changes
		/// after it is created.
		/// </summary>
		public Guid PropertyId { get; private set; }

		public object OldValue { get; private set; }

		public object NewValue { get; private set; }
	}
}
