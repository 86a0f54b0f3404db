using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel;
using System.Globalization;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	/// <summary>
	/// Specifies the file properties
	/// </summary>
	[CLSCompliant(false), ComVisible(true)]
	public class SafetyFileNodeProperties : NodeProperties
	{
		#region overriden properties
		/// <summary>
		/// Specifies the file name
		/// </summary>
		/// <value>The name of the file.</value>
		[SRCategoryAttribute(SR.Misc)]
		[LocDisplayName("FileName")]
        [SRDescriptionAttribute(SR.FileNameDescription)]
		public string FileName
		{
			// Shows the node caption as the file name; this class offers no setter, so the name
			// cannot be changed from the property grid.
			get { return this.Node.Caption; }
		}

		/// <summary>
		/// Specifies the file path
		/// </summary>
		/// <value>The path of the file</value>
		[SRCategoryAttribute(SR.Misc)]
		[LocDisplayName("FullPath")]
        [SRDescriptionAttribute(SR.FullPathDescription)]
		public string FullPath
		{
			// Url gives the node's full path, as opposed to the caption alone.
			get { return this.Node.Url; }
		}

		/// <summary>
		/// Returns the extension of the file. 
		/// </summary>
		/// <devremark>
		/// We are hiding this property because it shouldn't show in the
		/// properties window, but needs to be public because it is part
		/// of the automation object.
		/// </devremark>
		/// <value>The extension of the file.</value>
		[Browsable(false)]
		public string Extension
		{
			// Taken from the caption, so a caption without a dot gives an empty extension.
			get { return System.IO.Path.GetExtension(this.Node.Caption); }
		}
		#endregion

		#region ctors

		/// <summary>
		/// Constructor for the FileNodeProperties
		/// </summary>
		/// <param name="node">Associated file node</param>
		public SafetyFileNodeProperties(SafetyFileNode node)
			: base(node)
		{
		}
		#endregion

		#region overridden methods
		/// <summary>
		/// Returns the classname of the node.
		/// </summary>
		/// <returns></returns>
		public override string GetClassName()
		{
			// Resolved with the current UI culture so the properties window title follows the IDE
			// language.
			return SR.GetString(SR.FileProperties, CultureInfo.CurrentUICulture);
		}
		#endregion

	}
}
