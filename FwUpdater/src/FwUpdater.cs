using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using TwinCAT.Ads;

[assembly: CLSCompliant(true)]
[assembly: AssemblyTitle("FwUpdater")]
[assembly: AssemblyDescription("FwUpdater")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Privalix Automation GmbH & Co. KG")]
[assembly: AssemblyProduct("FwUpdater")]
[assembly: AssemblyTrademark("")]
[assembly: ComVisible(false)]
[assembly: AssemblyFileVersion("1.4.6.0")]
[assembly: AssemblyVersion("1.4.6.0")]
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater
{
	public class DownloadHistory : List<DownloadHistoryItem>
	{
	}
	public class DownloadHistoryItem : IComparable<DownloadHistoryItem>
	{
		public short ProjectCRC
		{
			get;
			internal set;
		}

		public DateTime DateTime
		{
			get;
			internal set;
		}

		public short VersionNumber
		{
			get;
			internal set;
		}

		public string UserName
		{
			get;
			internal set;
		}

		public int CompareTo(DownloadHistoryItem other)
		{
			if (other == null)
			{
				return 1;
			}
			return DateTime.CompareTo(other.DateTime);
		}
	}
	public class FwUpdaterFactory
	{
		public static IFwUpdater Create(AmsAddress amsAddress, IEnumerable<IFwUpdateLogger> loggers, IEnumerable<string> hiddenFwUpdatesKeys = null)
		{
			if (amsAddress.NetId.IsRelative())
			{
				throw new ArgumentException("Relative AmsAddresses are not supported.");
			}
			return Create(Internal.FwCollection.GetFwInformationForFwUpdate(amsAddress, loggers, hiddenFwUpdatesKeys), amsAddress, loggers);
		}

		private static IFwUpdater Create(Internal.FwInformation fwInformation, AmsAddress amsAddress, IEnumerable<IFwUpdateLogger> loggers)
		{
			if (amsAddress.NetId.IsRelative())
			{
				throw new ArgumentException("Relative AmsAddresses are not supported.");
			}
			Internal.IFwUpdater fwUpdater = null;
			if (fwInformation != null && null != fwInformation.FwUpdaterType)
			{
				if (typeof(Internal.IFwUpdater).IsAssignableFrom(fwInformation.FwUpdaterType))
				{
					try
					{
						fwUpdater = (Activator.CreateInstance(fwInformation.FwUpdaterType) as Internal.IFwUpdater);
						if (fwUpdater != null)
						{
							fwUpdater.AmsAddress = amsAddress;
							fwUpdater.PhysAddr = (ushort)amsAddress.Port;
							fwUpdater.SetRestoreCoeConditions(fwInformation.ProjectRestoreConditions);
							fwUpdater.SetFromFwVersion(fwInformation.FromFwVersion);
							fwUpdater.SetToFwVersion(fwInformation.ToFwVersion);
							fwUpdater.EfwFilesGraph = fwInformation.EfwFilesGraph;
							AddLoggers(fwUpdater, loggers);
						}
						else
						{
							Log(loggers, Severity.Error, string.Format(CultureInfo.CurrentCulture, Resources.FactoryFailedToCreateInstance, new object[1]
							{
								fwInformation.FwUpdaterType.FullName
							}));
						}
					}
					catch (Exception ex)
					{
						Log(loggers, Severity.Error, string.Format(CultureInfo.CurrentCulture, Resources.FactoryFailedToCreateInstanceBecauseOfException, new object[3]
						{
							fwInformation.FwUpdaterType.FullName,
							ex?.GetType().FullName ?? "<null>",
							(ex != null && ex.Message != null) ? ex.Message : "<null>"
						}));
					}
				}
				else
				{
					Log(loggers, Severity.Error, string.Format(CultureInfo.CurrentCulture, Resources.FactoryFailedToCreateInstanceBecauseOfTypeMismatch, new object[2]
					{
						fwInformation.FwUpdaterType.FullName,
						typeof(Internal.IFwUpdater).FullName
					}));
				}
			}
			return fwUpdater;
		}

		private static void AddLoggers(IFwUpdater fwUpdater, IEnumerable<IFwUpdateLogger> loggers)
		{
			if (loggers != null)
			{
				foreach (IFwUpdateLogger logger in loggers)
				{
					if (logger != null)
					{
						fwUpdater.AddLogger(logger);
					}
				}
			}
		}

		private static void Log(IEnumerable<IFwUpdateLogger> loggers, Severity severity, string message)
		{
			if (loggers != null)
			{
				foreach (IFwUpdateLogger logger in loggers)
				{
					if (logger != null)
					{
						logger.Log(severity, message);
					}
				}
			}
		}
	}
	public static class SeverityExtensions
	{
		public static string ToText(this Severity severity)
		{
			switch (severity)
			{
			case Severity.Error:
				return Resources.LogError.Trim(':');
			case Severity.Warning:
				return Resources.LogWarning.Trim(':');
			case Severity.Info:
				return Resources.LogInfo.Trim(':');
			default:
				throw new NotImplementedException($"Case '{severity}' not implemented (yet).");
			}
		}
	}
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					global::System.Resources.ResourceManager resourceMan = new global::System.Resources.ResourceManager("Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Resources", typeof(Resources).Assembly);
					Resources.resourceMan = resourceMan;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string BackupFailed
		{
			get
			{
				return ResourceManager.GetString("BackupFailed", resourceCulture);
			}
		}

		internal static string BackupFailedBecauseAmsAddressIsRelative => ResourceManager.GetString("BackupFailedBecauseAmsAddressIsRelative", resourceCulture);

		internal static string BackupFailedBecauseEtherCATStateNotGotten => ResourceManager.GetString("BackupFailedBecauseEtherCATStateNotGotten", resourceCulture);

		internal static string BackupFailedBecauseEtherCATStateNotSufficient => ResourceManager.GetString("BackupFailedBecauseEtherCATStateNotSufficient", resourceCulture);

		internal static string BackupFailedBecauseIncrementalDataActive => ResourceManager.GetString("BackupFailedBecauseIncrementalDataActive", resourceCulture);

		internal static string BackupFailedBecauseInvalidLogin => ResourceManager.GetString("BackupFailedBecauseInvalidLogin", resourceCulture);

		internal static string BackupFailedBecauseNoAmsAddress => ResourceManager.GetString("BackupFailedBecauseNoAmsAddress", resourceCulture);

		internal static string BackupFailedBecauseProjectIncomplete => ResourceManager.GetString("BackupFailedBecauseProjectIncomplete", resourceCulture);

		internal static string BackupFailedBecauseRestoreConditionsNotGotten => ResourceManager.GetString("BackupFailedBecauseRestoreConditionsNotGotten", resourceCulture);

		internal static string BackupNoDataInDataset => ResourceManager.GetString("BackupNoDataInDataset", resourceCulture);

		internal static string BackupNoProject => ResourceManager.GetString("BackupNoProject", resourceCulture);

		internal static string BackupProgress_CheckingCredentials => ResourceManager.GetString("BackupProgress_CheckingCredentials", resourceCulture);

		internal static string BackupProgress_ReadingProjectData => ResourceManager.GetString("BackupProgress_ReadingProjectData", resourceCulture);

		internal static string BackupStarted => ResourceManager.GetString("BackupStarted", resourceCulture);

		internal static string BackupSucceeded => ResourceManager.GetString("BackupSucceeded", resourceCulture);

		internal static string DownloadHistoryFailed => ResourceManager.GetString("DownloadHistoryFailed", resourceCulture);

		internal static string DownloadHistoryFailedBecauseAmsAddressIsRelative => ResourceManager.GetString("DownloadHistoryFailedBecauseAmsAddressIsRelative", resourceCulture);

		internal static string DownloadHistoryFailedBecauseNoAmsAddress => ResourceManager.GetString("DownloadHistoryFailedBecauseNoAmsAddress", resourceCulture);

		internal static string DownloadHistoryStarted => ResourceManager.GetString("DownloadHistoryStarted", resourceCulture);

		internal static string DownloadHistorySucceeded => ResourceManager.GetString("DownloadHistorySucceeded", resourceCulture);

		internal static string FactoryFailedToCreateInstance => ResourceManager.GetString("FactoryFailedToCreateInstance", resourceCulture);

		internal static string FactoryFailedToCreateInstanceBecauseOfException => ResourceManager.GetString("FactoryFailedToCreateInstanceBecauseOfException", resourceCulture);

		internal static string FactoryFailedToCreateInstanceBecauseOfTypeMismatch => ResourceManager.GetString("FactoryFailedToCreateInstanceBecauseOfTypeMismatch", resourceCulture);

		internal static string FailedToGetOnlineDictionaryReadableFlag => ResourceManager.GetString("FailedToGetOnlineDictionaryReadableFlag", resourceCulture);

		internal static string FailedToReadObject => ResourceManager.GetString("FailedToReadObject", resourceCulture);

		internal static string FoeDownloadFailedBecauseReadingStateFailed => ResourceManager.GetString("FoeDownloadFailedBecauseReadingStateFailed", resourceCulture);

		internal static string FoeDownloadFailedBecauseSwitchingToBootstrapFailed => ResourceManager.GetString("FoeDownloadFailedBecauseSwitchingToBootstrapFailed", resourceCulture);

		internal static string FoeDownloadFailedBecauseSwitchingToInitFailed => ResourceManager.GetString("FoeDownloadFailedBecauseSwitchingToInitFailed", resourceCulture);

		internal static string FoeDownloadFailedBecauseSwitchingToPreopFailed => ResourceManager.GetString("FoeDownloadFailedBecauseSwitchingToPreopFailed", resourceCulture);

		internal static string FoeDownloadFailedToDownloadFile => ResourceManager.GetString("FoeDownloadFailedToDownloadFile", resourceCulture);

		internal static string FwUpdateFound => ResourceManager.GetString("FwUpdateFound", resourceCulture);

		internal static string InvalidLoginPassword => ResourceManager.GetString("InvalidLoginPassword", resourceCulture);

		internal static string InvalidLoginUser => ResourceManager.GetString("InvalidLoginUser", resourceCulture);

		internal static string LogError => ResourceManager.GetString("LogError", resourceCulture);

		internal static string LoginFailedAmsAddressIsRelative => ResourceManager.GetString("LoginFailedAmsAddressIsRelative", resourceCulture);

		internal static string LoginFailedNoAmsAddress => ResourceManager.GetString("LoginFailedNoAmsAddress", resourceCulture);

		internal static string LoginFailedNoCredentials => ResourceManager.GetString("LoginFailedNoCredentials", resourceCulture);

		internal static string LogInfo => ResourceManager.GetString("LogInfo", resourceCulture);

		internal static string LogWarning => ResourceManager.GetString("LogWarning", resourceCulture);

		internal static string NeedsPowerCycle => ResourceManager.GetString("NeedsPowerCycle", resourceCulture);

		internal static string NoFwUpdateFound => ResourceManager.GetString("NoFwUpdateFound", resourceCulture);

		internal static string ObjectIsNotReadable => ResourceManager.GetString("ObjectIsNotReadable", resourceCulture);

		internal static string ProjectRestoreImpossible => ResourceManager.GetString("ProjectRestoreImpossible", resourceCulture);

		internal static string ProjectRestorePossible => ResourceManager.GetString("ProjectRestorePossible", resourceCulture);

		internal static string ReadDataDoesNotMatchExpectedData => ResourceManager.GetString("ReadDataDoesNotMatchExpectedData", resourceCulture);

		internal static string RestoreFailedAmsAddressIsRelative => ResourceManager.GetString("RestoreFailedAmsAddressIsRelative", resourceCulture);

		internal static string RestoreFailedBecauseOfException => ResourceManager.GetString("RestoreFailedBecauseOfException", resourceCulture);

		internal static string RestoreFailedDecrypt => ResourceManager.GetString("RestoreFailedDecrypt", resourceCulture);

		internal static string RestoreFailedDecryptNotEnoughData => ResourceManager.GetString("RestoreFailedDecryptNotEnoughData", resourceCulture);

		internal static string RestoreFailedDownloadDataSetFailed => ResourceManager.GetString("RestoreFailedDownloadDataSetFailed", resourceCulture);

		internal static string RestoreFailedNoAmsAddress => ResourceManager.GetString("RestoreFailedNoAmsAddress", resourceCulture);

		internal static string RestoreFailedNoBackupProvided => ResourceManager.GetString("RestoreFailedNoBackupProvided", resourceCulture);

		internal static string RestoreFailedNoDataInBackup => ResourceManager.GetString("RestoreFailedNoDataInBackup", resourceCulture);

		internal static string RestoreFailedNotTheSameTarget => ResourceManager.GetString("RestoreFailedNotTheSameTarget", resourceCulture);

		internal static string RestoreProgress_CheckingProjectTarget => ResourceManager.GetString("RestoreProgress_CheckingProjectTarget", resourceCulture);

		internal static string RestoreProgress_Preparing => ResourceManager.GetString("RestoreProgress_Preparing", resourceCulture);

		internal static string RestoreProgress_RestoringProjectData => ResourceManager.GetString("RestoreProgress_RestoringProjectData", resourceCulture);

		internal static string RestoreStarted => ResourceManager.GetString("RestoreStarted", resourceCulture);

		internal static string RestoreSucceeded => ResourceManager.GetString("RestoreSucceeded", resourceCulture);

		internal static string SerialNoFailedBecauseAmsAddressIsRelative => ResourceManager.GetString("SerialNoFailedBecauseAmsAddressIsRelative", resourceCulture);

		internal static string SerialNoFailedBecauseNoAmsAddress => ResourceManager.GetString("SerialNoFailedBecauseNoAmsAddress", resourceCulture);

		internal static string TimeoutWhileWaitingForLogicStateRun => ResourceManager.GetString("TimeoutWhileWaitingForLogicStateRun", resourceCulture);

		internal static string UpdateFailedAmsAddressIsRelative => ResourceManager.GetString("UpdateFailedAmsAddressIsRelative", resourceCulture);

		internal static string UpdateFailedBecauseEfwDownloadFailed => ResourceManager.GetString("UpdateFailedBecauseEfwDownloadFailed", resourceCulture);

		internal static string UpdateFailedBecauseFailedSwitchingEcatState => ResourceManager.GetString("UpdateFailedBecauseFailedSwitchingEcatState", resourceCulture);

		internal static string UpdateFailedBecauseFwDownloadFailedWithMsg => ResourceManager.GetString("UpdateFailedBecauseFwDownloadFailedWithMsg", resourceCulture);

		internal static string UpdateFailedBecauseReadingEcatStateFailed => ResourceManager.GetString("UpdateFailedBecauseReadingEcatStateFailed", resourceCulture);

		internal static string UpdateFailedDecryptEfwFailed => ResourceManager.GetString("UpdateFailedDecryptEfwFailed", resourceCulture);

		internal static string UpdateFailedEfwGraphNotSpecified => ResourceManager.GetString("UpdateFailedEfwGraphNotSpecified", resourceCulture);

		internal static string UpdateFailedEfwGraphNotValid => ResourceManager.GetString("UpdateFailedEfwGraphNotValid", resourceCulture);

		internal static string UpdateFailedEfwNotFound => ResourceManager.GetString("UpdateFailedEfwNotFound", resourceCulture);

		internal static string UpdateFailedInvalidCredentials => ResourceManager.GetString("UpdateFailedInvalidCredentials", resourceCulture);

		internal static string UpdateFailedNoAmsAddress => ResourceManager.GetString("UpdateFailedNoAmsAddress", resourceCulture);

		internal static string UpdateProgress_DownloadingEfw => ResourceManager.GetString("UpdateProgress_DownloadingEfw", resourceCulture);

		internal static string UpdateProgress_DownloadingFw => ResourceManager.GetString("UpdateProgress_DownloadingFw", resourceCulture);

		internal static string UpdateProgress_Preparing => ResourceManager.GetString("UpdateProgress_Preparing", resourceCulture);

		internal static string UpdateProgress_SucceededDownloadEfw => ResourceManager.GetString("UpdateProgress_SucceededDownloadEfw", resourceCulture);

		internal static string UpdateStarted => ResourceManager.GetString("UpdateStarted", resourceCulture);

		internal static string UpdateStartedRetry => ResourceManager.GetString("UpdateStartedRetry", resourceCulture);

		internal static string UpdateSucceeded => ResourceManager.GetString("UpdateSucceeded", resourceCulture);

		internal Resources()
		{
		}
	}
	public class TextFileLogger : IFwUpdateLogger
	{
		private static ReaderWriterLock readerWriterLock = new ReaderWriterLock();

		public int LockTimeout
		{
			get;
			set;
		}

		public string Path
		{
			get;
			internal set;
		}

		public TextFileLogger(string path)
		{
			Path = path;
			LockTimeout = 5000;
			Write(string.Empty, append: false);
		}

		public void Log(Severity severity, string message)
		{
			TextLogger textLogger = new TextLogger();
			textLogger.Log(severity, message);
			Log(textLogger);
		}

		public void Log(TextLogger textLogger)
		{
			if (textLogger != null)
			{
				Write(textLogger.GetTextLog(), append: true);
			}
		}

		private void Write(string text, bool append)
		{
			if (text == null)
			{
				return;
			}
			try
			{
				readerWriterLock.AcquireWriterLock(LockTimeout);
				try
				{
					if (!append)
					{
						File.WriteAllText(Path, text);
					}
					else
					{
						File.AppendAllText(Path, text);
					}
				}
				finally
				{
					readerWriterLock.ReleaseWriterLock();
				}
			}
			catch (ApplicationException)
			{
			}
		}
	}
	public class TextLogger : IFwUpdateLogger
	{
		private StringBuilder mTextLog;

		private object mLock = new object();

		private static string LogError;

		private static string LogWarning;

		private static string LogInfo;

		static TextLogger()
		{
			LogError = Resources.LogError;
			LogWarning = Resources.LogWarning;
			LogInfo = Resources.LogInfo;
			int b = 0;
			b = Math.Max(b, (LogError == null) ? 0 : LogError.Length);
			b = Math.Max(b, (LogWarning == null) ? 0 : LogWarning.Length);
			b = Math.Max(b, (LogInfo == null) ? 0 : LogInfo.Length);
			string format = $"{{0,{-b}}} ";
			LogError = string.Format(CultureInfo.CurrentCulture, format, new object[1]
			{
				LogError
			});
			LogWarning = string.Format(CultureInfo.CurrentCulture, format, new object[1]
			{
				LogWarning
			});
			LogInfo = string.Format(CultureInfo.CurrentCulture, format, new object[1]
			{
				LogInfo
			});
		}

		public TextLogger()
		{
			mTextLog = new StringBuilder();
		}

		public void Log(Severity severity, string message)
		{
			lock (mLock)
			{
				global::System.DateTime now = DateTime.Now;
				mTextLog.AppendFormat(CultureInfo.CurrentCulture, "[{0} {1}] ", new object[2]
				{
					now.ToShortDateString(),
					now.ToLongTimeString()
				});
				switch (severity)
				{
				case Severity.Error:
					mTextLog.Append(LogError);
					break;
				case Severity.Warning:
					mTextLog.Append(LogWarning);
					break;
				case Severity.Info:
					mTextLog.Append(LogInfo);
					break;
				default:
					throw new NotImplementedException($"Case '{severity}' not implemented (yet).");
				}
				mTextLog.AppendLine(message);
			}
		}

		public string GetTextLog()
		{
			lock (mLock)
			{
				return mTextLog.ToString();
			}
		}
	}
}
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
	internal class AX8911FwUpdater : Gen1FwUpdaterBase
	{
		protected override ushort UpdateState => 2;
	}
	internal class CachingCoeCommunicator : ICoeCommunicator
	{
		private ICoeCommunicator mCoeCommunicator;

		private Dictionary<uint, byte[]> mCachedReadData;

		public TcAdsClient TcAdsClient
		{
			get
			{
				if (mCoeCommunicator == null)
				{
					return null;
				}
				return mCoeCommunicator.TcAdsClient;
			}
		}

		public CachingCoeCommunicator(ICoeCommunicator coeCommunicator)
		{
			if (coeCommunicator == null)
			{
				throw new ArgumentNullException("coeCommunicator");
			}
			mCoeCommunicator = coeCommunicator;
			mCachedReadData = new Dictionary<uint, byte[]>();
		}

		public bool Read(uint index, uint subIndex, uint length, out byte[] data)
		{
			data = null;
			uint key = (index << 16) | (subIndex & 0xFFFF);
			if (!mCachedReadData.TryGetValue(key, out data))
			{
				byte[] data2 = null;
				if (mCoeCommunicator.Read(index, subIndex, length, out data2))
				{
					data = data2;
				}
				mCachedReadData.Add(key, data);
			}
			return data != null;
		}

		public bool Write(uint index, uint subIndex, byte[] data)
		{
			return mCoeCommunicator.Write(index, subIndex, data);
		}
	}
	internal class CoeCommunicator : ICoeCommunicator
	{
		public const uint Index = 62210u;

		public TcAdsClient TcAdsClient
		{
			get;
			set;
		}

		public CoeCommunicator(TcAdsClient tcAdsClient)
		{
			TcAdsClient = tcAdsClient;
		}

		public bool Read(uint index, uint subIndex, uint length, out byte[] data)
		{
			if (TcAdsClient == null || !TcAdsClient.IsConnected || TcAdsClient.Disposed)
			{
				throw new InvalidOperationException();
			}
			data = new byte[(int)length];
			int bytesRead = 0;
			uint indexGroup = (index << 16) | subIndex;
			AdsErrorCode code = AdsErrorCode.NoError;
			using (AdsStream adsStream = new AdsStream(2048))
			{
				code = TcAdsClient.TryRead(62210u, indexGroup, adsStream, out bytesRead);
				Array.Copy(adsStream.ToArray(), data, Math.Min(length, bytesRead));
				return code == AdsErrorCode.NoError;
			}
		}

		public bool Write(uint index, uint subIndex, byte[] data)
		{
			if (TcAdsClient == null || !TcAdsClient.IsConnected || TcAdsClient.Disposed)
			{
				throw new InvalidOperationException();
			}
			uint indexGroup = (index << 16) | subIndex;
			return TcAdsClient.TryWrite(62210u, indexGroup, data, 0, data.Length) == AdsErrorCode.NoError;
		}
	}
	internal static class CoeConditionResultExtension
	{
		public static bool IsMatch(this CoeConditionResult result)
		{
			return CoeConditionResult.Equal == result;
		}
	}
	internal class CoeCondition
	{
		private uint? mDataLength;

		internal uint CoeIndex
		{
			get;
			set;
		}

		internal uint CoeSubIndex
		{
			get;
			set;
		}

		internal byte[] Data
		{
			get;
			set;
		}

		internal uint DataLength
		{
			get;
			set;
		}

		internal uint CompareIndex
		{
			get;
			set;
		}

		internal uint CompareLength
		{
			get
			{
				if (!mDataLength.HasValue)
				{
					return DataLength;
				}
				return mDataLength.Value;
			}
			set
			{
				mDataLength = value;
			}
		}

		public CoeConditionResult Match(ICoeCommunicator coeCommunicator, ICoeSdoInformation coeSdoInformation)
		{
			if (coeSdoInformation != null)
			{
				bool readable = default(bool);
				if (!coeSdoInformation.CanRead(CoeIndex, CoeSubIndex, out readable))
				{
					return CoeConditionResult.FailedToGetObjectsReadableFlag;
				}
				if (!readable)
				{
					return CoeConditionResult.ObjectNotReadable;
				}
			}
			byte[] data = default(byte[]);
			if (!coeCommunicator.Read(CoeIndex, CoeSubIndex, DataLength, out data) || data == null)
			{
				return CoeConditionResult.FailedToReadData;
			}
			if (!Enumerable.SequenceEqual(Enumerable.Take(Enumerable.Skip(data, (int)CompareIndex), (int)CompareLength), Enumerable.Take(Enumerable.Skip(Data, (int)CompareIndex), (int)CompareLength)))
			{
				return CoeConditionResult.NotEqual;
			}
			return CoeConditionResult.Equal;
		}
	}
}
