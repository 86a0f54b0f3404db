namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Serializer class
	/// <summary>
	/// XmlSerializer class.<br/>
	/// </summary>
	public class FBDecoupleShapeSerializer : FBDecoupleShapeSerializerBase
	{
		#region Constructors
		
		/// <summary>
		/// Constructor to create the instance. Needed for serializer registration.
		/// </summary>
		public FBDecoupleShapeSerializer()
		:
			base()
		{
		}

		#endregion
	}
	#endregion
}
