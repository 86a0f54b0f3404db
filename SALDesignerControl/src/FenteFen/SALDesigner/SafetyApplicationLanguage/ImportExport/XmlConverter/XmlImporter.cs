/*
 * Chooses between a TC2 and a TC3 XML importer by the root element name of the file and then
 * forwards each conversion step to the chosen one. Until one is chosen, or after EndConversion,
 * State comes from the importer's own mState. While one is active, State and the messages come
 * from that importer. The steps must run in order: StartNewConversion, then PreAggregate, then
 * PostAggregate, then EndConversion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using TCatSysManagerLib;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.XmlConverter
{
	class XmlImporter : ISafetyProjectImporter
	{
		#region Private Members
		SafetyProjectImporterState mState;
		ISafetyProjectImporter mActiveImporter;

		ISafetyProjectImporter mTc2XmlImporter;
		ISafetyProjectImporter mTc3XmlImporter;
		#endregion

		#region Constructors
		public XmlImporter()
		{
			mActiveImporter = null;
			mTc2XmlImporter = new Tc2XmlImporter();
			mTc3XmlImporter = new Tc3XmlImporter();
		}
		#endregion

		/// <summary>
		/// The union of both importers' extensions with duplicates removed. IsExtensionSupported
		/// compares against it with exact string equality, so it expects the form Path.GetExtension
		/// returns, with a leading dot.
		/// </summary>
		public ReadOnlyCollection<string> SupportedExtensions
		{ get { var newListSupportedEx = new List<string>(); newListSupportedEx.AddRange(mTc2XmlImporter.SupportedExtensions); newListSupportedEx.AddRange(mTc3XmlImporter.SupportedExtensions); return new ReadOnlyCollection<string>(newListSupportedEx.Distinct().ToList()); } }
		public SafetyProjectImporterState State
		{ get { return mActiveImporter == null ? mState : mActiveImporter.State; } }
		public Boolean HasCollectedMessages
		{ get { return mActiveImporter == null ? false : mActiveImporter.HasCollectedMessages; } }
		public ConversionMessages CollectedMessages
		{ get { return mActiveImporter == null ? null : mActiveImporter.CollectedMessages; } }

		public Boolean IsExtensionSupported(String extension)
		{ return SupportedExtensions.Contains(extension); }

		public void StartNewConversion(SafetyApplicationLanguagePackage package, ITcSysManager6 sysManHierarchy, UInt32 idNestedNode, String fileName)
		{
			// Requires the None state, so a conversion that is already under way or finished
			// blocks a new start.
			if (State != SafetyProjectImporterState.None)
			{ throw new InvalidOperationException(); }
			if (string.IsNullOrWhiteSpace(fileName))
			{ throw new ArgumentException("fileName"); }
			if (!IsExtensionSupported(Path.GetExtension(fileName)))
			{ throw new ArgumentException(); }
			if (!File.Exists(fileName))
			{ throw new FileNotFoundException(); }

			try
			{
				using (XmlReader xmlReader = XmlReader.Create(fileName))
				{
					xmlReader.MoveToContent();
					// An unknown root element does not throw. It only sets mState to Error and
					// leaves no active importer.
					switch (xmlReader.LocalName)
					{
						case "Project":
							mActiveImporter = mTc2XmlImporter;
							break;
						case "TwinCATExport":
							mActiveImporter = mTc3XmlImporter;
							break;
						default:
							mState = SafetyProjectImporterState.Error;
							break;
					}
				}

				if (mActiveImporter != null)
				{ mActiveImporter.StartNewConversion(package, sysManHierarchy, idNestedNode, fileName); }
			}
			catch (Exception ex)
			{
				// On any failure the selection is dropped, so State reports Error from mState
				// before the exception is rethrown.
				mActiveImporter = null;
				mState = SafetyProjectImporterState.Error;
				throw ex;
			}
		}

		public String PreAggregate()
		{
			// State comes from the active importer here, which must have reached Started. Calling
			// this without an active importer therefore throws before mActiveImporter is used.
			if (SafetyProjectImporterState.Started != State)
			{ throw new InvalidOperationException(); }
			return mActiveImporter.PreAggregate();
		}

		public void PostAggregate(SafetyProjectNode safetyProjectNode)
		{
			if (SafetyProjectImporterState.Preaggregated != State)
			{ throw new InvalidOperationException(); }
			mActiveImporter.PostAggregate(safetyProjectNode);
		}

		/// <summary>
		/// Can be called in any state. Afterwards no importer is active, and State reports
		/// Finished.
		/// </summary>
		public void EndConversion()
		{
			if (mActiveImporter != null)
			{
				mActiveImporter.EndConversion();
				mActiveImporter = null;
			}
			mState = SafetyProjectImporterState.Finished;
		}
	}
}
