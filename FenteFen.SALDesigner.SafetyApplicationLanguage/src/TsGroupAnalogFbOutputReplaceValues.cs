using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.ComponentModel;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.AutoComplete;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Enumerations
	/// <summary>
	/// TsGroupAnalogFbOutputReplaceValues enumeration.
	/// </summary>
	[global::System.CLSCompliant(true)]
	public enum TsGroupAnalogFbOutputReplaceValues
	{
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues/Zero.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		Zero = 0,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues/Custom.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		Custom = 1,
	}
	#endregion
}
