namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Sealed, so no subclass can create a second instance alongside the one Instance hands out.
	/// </summary>
	public sealed class ComponentsSerializationBehavior : ComponentsSerializationBehaviorBase
	{
		#region Singleton Members
		private static ComponentsSerializationBehavior instance;

		/// <summary>
		///  Returns instance of serialization behavior.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static ComponentsSerializationBehavior Instance
		{
			get
			{
				// The cast to object compares references directly, bypassing any equality operator
				// the base types might overload.
				if ((object)ComponentsSerializationBehavior.instance == null)
				{
					ComponentsSerializationBehavior.instance = new ComponentsSerializationBehavior();
				}
				return ComponentsSerializationBehavior.instance;
			}
		}

		// Private constructor to prevent creation of additional instances of the class. 
		private ComponentsSerializationBehavior()
		{
		}
		#endregion
	}

}
