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
	public class SafetySdsFileNodeProperties : NodeProperties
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
			// Caption doubles as the file name shown in the properties window.
			get { return this.Node.Caption; }
            // Unlike SafetyFileNodeProperties, the name can be edited here; the new value goes
            // through the node's label edit path.
            set { this.Node.SetEditLabel(value); }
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
			// Full path of the file, taken from the node Url.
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
			// Derived from the caption, so it changes with a rename made through FileName.
			get { return System.IO.Path.GetExtension(this.Node.Caption); }
		}

		#endregion

		#region ctors

		/// <summary>
		/// Constructor for the FileNodeProperties
		/// </summary>
		/// <param name="node">Associated file node</param>
		public SafetySdsFileNodeProperties(SafetyFileNode node)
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
			// Uses the same localized class name as the plain file properties.
			return SR.GetString(SR.FileProperties, CultureInfo.CurrentUICulture);
		}
		#endregion

	}
}
