/*
 * Builds the three-byte process-image addresses that the EL6910 publisher uses to map data between
 * function-block ports and alias-device IOs, and it also builds the user-administration and login
 * data sets. Most addresses are an offset taken from the owning target-system configuration plus a
 * position: FB outputs and inputs get two bytes per block, counted from the blocks of earlier
 * TwinSAFE groups. Boolean addresses carry a bit index, and wider values carry a byte size or
 * 0xFF. Source addresses put the offset in bytes 0-1 and the flag in byte 2, while input and
 * output destination addresses put the flag in byte 0 and the offset in bytes 1-2.
 * SrcAddrOfLocMapp also records each local mapping in LocalMappings.
 */
#region usings

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using JetBrains.Annotations;
using TCatSysManagerLib;
#endregion usings

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	#region TargetSystemConfigEL6910

	public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
	{
		#region public class PublisherEL6910

		public partial class PublisherEL6910 : PublisherHSafetyPLC
		{
			/// <summary>
			/// Resolves the FB output that feeds the given input port and returns its source
			/// address; as a side effect it appends a Mapping from that source to the input's
			/// destination address.
			/// </summary>
			[NotNull]
			protected byte[] SrcAddrOfLocMapp([NotNull] InPort port, [NotNull] FunctionBlockWrapper fbw)
			{
				var ads = new byte[3] {0, 0, 0};
				OutPort connFbPort = null;
				var bitMask = 0;

				// Only the first connected FB port is used; if there is none, the zero address
				// comes back and no mapping is recorded.
				var ports = fbw.InPort(port).GetConnectedFbPorts(
					mGlobalReferenceLinkResolver, mGlobalVariableReferenceResolver, mFbPortUsageResolver, true).ToList();
				if (ports.Count > 0)
				{
					connFbPort = ports.FirstOrDefault();
				}

				if (connFbPort == null)
				{
					return ads; // for unconnected ports the address is 0.0.0
				}

				// get bit size of the port
				var portBitSize = ((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType).GetBitSize();
				// A one-bit port is addressed inside the two-byte boolean output area of the
				// driving block; any wider port is addressed in the analog output area.
				if (portBitSize == 1)
				{
					// bool type
					var safeApp = ((FunctionBlockPort) connFbPort).SafetyApplication;
					var serStart = 0;
					if (safeApp.IsFileExtensionSalCallback())
					{
						// Follows the connection back to the producing port, updating connFbPort
						// and serStart through ref, where serStart is the block's position used in
						// the offset below.
						CalculateConnectedOriginalPort(ref connFbPort, ref serStart, safeApp);
					}
					else
					{
						// In case of user defined FB inside a SAL Application file, we have to check
						// inside the user defined FB file.
						safeApp = ((FunctionBlockBase) fbw.UserFunctionBlock).Network.SafetyApplication;
						CalculateConnectedOriginalPortFromUserFbDef(ref connFbPort, ref serStart, safeApp, fbw);
					}

					// Processing offset of FB outputs for a single standard core
					var offsetForOneTsGroup = mTscEL6910.ApplicationLanguage.GetCountOfAllFbsBeforeCurrentTsGroup(safeApp);
					Buffer.BlockCopy(BitConverter.GetBytes(mTscEL6910.mFbOutputsOffset + 2 * (offsetForOneTsGroup + serStart - 1) + (((FunctionBlockPort) connFbPort).ObjectIndex >> 3)), 0, ads, 0, 2);
					bitMask = ((FunctionBlockPort) connFbPort).ObjectIndex & 0x07;
					ads[2] = BitConverter.GetBytes(bitMask)[0];
				}
				else
				{
					// non bool type
					FunctionBlockWrapper connFbw = null;
					if (((FunctionBlockPort) connFbPort).SafetyApplication.IsFileExtensionSalCallback())
					{
						connFbw = CalculateConnectedOriginalPort(
							ref connFbPort, ((FunctionBlockPort) connFbPort).SafetyApplication);
					}
					else
					{
						// In case of user defined FB inside a SAL Application file, we have to check
						// inside the user defined FB file.
						connFbw = CalculateConnectedOriginalPortFromUserFbDef(
							ref connFbPort, fbw.Network.SafetyApplication, fbw);
					}

					Buffer.BlockCopy(BitConverter.GetBytes(mTscEL6910.mFbAnalogOutputsOffset +
					                                           mTscEL6910.AnalogFbOutputOffset(connFbPort, connFbw)), 0,
						ads, 0, 2);
					// For non-bool ports, byte 2 holds the size in bytes, so a 16-bit port stores
					// 2.
					bitMask = (portBitSize >> 3);
					ads[2] = BitConverter.GetBytes(bitMask)[0];
				}

				// build the dest address
				var destAddr = InputMappDstAddr(port, fbw);

				// create orders
				var execOrder = Tuple.Create(fbw.Network.SafetyApplication.GroupOrderId, fbw.OrderOfExecution);

				// add mapping port to list for mapping generation later
				LocalMappings.Add(
					new Mapping(ads, destAddr, (uint)portBitSize, true, true, execOrder));

				return ads;
			}


			/// <summary>
			/// Returns an empty array when no FB output is connected to any ModuleFault alias of
			/// the application; otherwise it returns a three-byte address of the first such output,
			/// computed like the bool case of SrcAddrOfLocMapp.
			/// </summary>
			[NotNull]
			protected byte[] SrcAddrOfLocMappModuleFault([NotNull] SafetyApplication safetyApplication)
			{
				var destAddr = new byte[0];
				var listOfAliases = Enumerable.Where(safetyApplication.TwinSAFEGroupAliasPorts, 
					a => a.Type == TwinSAFEGroupAliasPortType.ModuleFault).ToList();

				var forcedPorts = new List<OutPort>();
				foreach (var alias in listOfAliases)
				{
					// Only OutPort results are kept, so inputs wired to the alias are ignored.
					forcedPorts.AddRange(alias.GetConnectedFbPorts(mGlobalVariableReferenceResolver, mFbPortUsageResolver).OfType<OutPort>());
				}

				var alPort =  forcedPorts.FirstOrDefault();

				if (alPort != null)
				{
					var serStart = 0;
					CalculateConnectedOriginalPort(ref alPort, ref serStart, safetyApplication);

					// connected FB to Alias-Port found => build the destination address
					destAddr = new byte[3];
					var bitMask = 0;
					var offsetForOneTsGroup = mTscEL6910.ApplicationLanguage.GetCountOfAllFbsBeforeCurrentTsGroup(safetyApplication);
					Array.Copy(BitConverter.GetBytes(mTscEL6910.mFbOutputsOffset + 2 * (offsetForOneTsGroup + serStart - 1) + (((FunctionBlockPort)alPort).ObjectIndex >> 3)), 0, destAddr, 0, 2);
					bitMask = ((FunctionBlockPort)alPort).ObjectIndex & 0x07;
					destAddr[2] = (byte)bitMask;
				}

				//! Addr contains 3-Bytes. in first 2 bytes the process image offset and inside the 3rd Byte the bit mask
				return destAddr;
			}


			/// <summary>
			/// Builds the source address from a given port for InputMapping BuildInputMap().
			/// If the port has more than one port then a OR block will be build implicitly.
			/// when function returns BitMask is set to null.
			/// </summary>
			/// <param name="port"></param>
			/// <param name="fbw"></param>
			/// <returns></returns>
			private byte[] InputMappingAddr([NotNull] InPort port, [NotNull] FunctionBlockWrapper fbw)
			{
				// The six bytes are the three-byte source address followed by the three-byte
				// destination address.
				var addr = new byte[6] { 0, 0, 0, 0, 0, 0 };
				// Only the first IO connected to the port is used; with none, the source half
				// stays zero.
				var ioDevice = fbw.InPort(port).GetConnectedIAliasDeviceIOs(mIoUsageResolver,
					mGlobalVariableReferenceResolver).ToList().FirstOrDefault();

				// build source address.
				var srcAddr = InputMappSrcAddr(ioDevice, mAliasOffsetsDictInput);

				// build destination address
				var destAddr = InputMappDstAddr(port, fbw);

				Array.Copy(srcAddr, 0, addr, 0, 3);
				Array.Copy(destAddr, 0, addr, 3, 3);

				return addr;
			}


			[NotNull]
			protected byte[] InputMappSrcAddr([NotNull] IAliasDeviceIO io)
			{
				// Uses the input alias-offset table held by this publisher.
				return InputMappSrcAddr(io, mAliasOffsetsDictInput);
			}


			/// <summary>
			/// Calculates the input mapp source address for the given IO device.
			/// </summary>
			/// <param name="aliasDeviceIO"></param>
			/// <param name="aliasOffsets"> </param>
			/// <returns></returns>
			internal byte[] InputMappSrcAddr([CanBeNull] IAliasDeviceIO aliasDeviceIO, [NotNull] IDictionary<AliasDevice, AliasOffsets> aliasOffsets)
			{
				// if the IO is not assigned to an device then return 0 address and unhandled setting
				var addr = new byte[3] { 0, 0, 0 };
				// The null, wrong-direction and no-device cases all return 0.0.0 without touching
				// the offset table.
				if (aliasDeviceIO == null)
				{
					return addr;
				}

				// if the IO is no input device then return 0 address and unhandled setting
				if (IoDirection.In != aliasDeviceIO.Direction)
				{
					return addr;
				}

				var aliasDevice = aliasDeviceIO.AliasDevice;
				if (aliasDevice == null)
				{
					return addr;
				}

				// Safety types not listed here, if any exist, fall through the switch and also
				// yield 0.0.0.
				switch (aliasDevice.SafetyType)
				{
					case IoSafetyType.SafetySil1:
					case IoSafetyType.SafetySil2:
					case IoSafetyType.SafetySil3:
					case IoSafetyType.SafetyCustom:
					case IoSafetyType.SafetyAny:
						int? virtAddr = null;
						// An IO in the device's regular IO list is placed in the safe input area;
						// an internal IO is placed in the local safety input area. If it is in
						// neither list, the offset bytes stay zero.
						if (aliasDevice.IOs.Contains(aliasDeviceIO))
						{
							virtAddr = (int)aliasOffsets[aliasDevice].SafeOffset
									   + mTscEL6910.mSafeInputsOffset;
						}
						else if (aliasDevice.CanHaveInternalIOs && aliasDevice.InternalIOs != null &&
								 aliasDevice.InternalIOs.Contains(aliasDeviceIO))
						{
							virtAddr = (int)aliasOffsets[aliasDevice].LocalSafeOffset
									   + mTscEL6910.mLocalSafetyInputsOffset;
						}

						var bitOffs = aliasDeviceIO.BitOffsData;
						if (virtAddr.HasValue)
						{
							// Worked example: BitOffsData 13 adds 1 byte to the offset, and for a
							// one-bit IO byte 2 becomes 13 % 8 = 5.
							virtAddr += bitOffs / 8; // 1 Byte = 8 Bits
							Array.Copy(BitConverter.GetBytes((virtAddr.Value)), 0, addr, 0, 2);
						}
						// 0xFF = unhandled value by TwinSafe-/CoE-Loader of TC3
						if (aliasDeviceIO.BitSize == 1)
							addr[2] = (byte)(bitOffs % 8);
						else
							addr[2] = 0xFF;
						break;
					case IoSafetyType.Standard:
						var standardOffset = (int)aliasOffsets[aliasDevice].StandardOffset;
						var sumOfSize = mTscEL6910.mStandardInputOffset;
						// Bit versus byte addressing is chosen from the device's first IO, not
						// from the IO passed in.
						if (aliasDevice.IOs.First().BitSize == 1)
						{
							sumOfSize += standardOffset >> 3;
							addr[2] = (byte)(standardOffset & 7); // mod 8
						}
						else
						{
							// Non-bool standard data is rounded up to the next whole byte: offset
							// 13 becomes (13+7)>>3 = 2, whereas a bool at 13 gives byte 1, bit 5.
							sumOfSize += (standardOffset + 7) >> 3;
							addr[2] = 0xFF;
						}

						Array.Copy(BitConverter.GetBytes(sumOfSize), 0, addr, 0, 2);
						break;
				}
				return addr;
			}


			/// <summary>
			/// Builds the destination address of an FB input, with byte 0 holding the bit index
			/// (bool) or byte size (wider), and bytes 1-2 holding the offset.
			/// </summary>
			[NotNull]
			protected byte[] InputMappDstAddr([NotNull] InPort port, [NotNull] FunctionBlockWrapper fbw)
			{
				var virtAddr = 0;
				var addr = new byte[3];

				var portBitSize = ((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType).GetBitSize();
				if (portBitSize == 1)
				{
					var bitMask = 0;
					var fbDomainClassId = ((FunctionBlockPort)port).FbBase.GetDomainClass().Id;
					// The Set and Reset inputs of an SR block use fixed positions instead of
					// ObjectIndex: 9 gives byte +1 bit 1, and 8 gives byte +1 bit 0.
					if (fbDomainClassId == FBSrBase.DomainClassId && ((FunctionBlockPort)port).PortName == "Set")
					{
						bitMask = 9;
					}
					else if (fbDomainClassId == FBSrBase.DomainClassId && ((FunctionBlockPort)port).PortName == "Reset")
					{
						bitMask = 8;
					}
					else
					{
						bitMask = ((FunctionBlockPort)port).ObjectIndex;
					}
					// The port is replaced by the wrapper's port only after bitMask has been taken
					// from the original port, so the application lookup below uses the wrapped
					// port.
					port = fbw.InPort(port);
					// Each block owns two input bytes, indexed by earlier-group block count plus
					// OrderOfExecution - 1; for example, 3 earlier blocks and order 2 give
					// mFbInputsOffset + 8.
					virtAddr = mTscEL6910.mFbInputsOffset +
					           2 *
					           (mTscEL6910.ApplicationLanguage.
						           GetCountOfAllFbsBeforeCurrentTsGroup(((FunctionBlockPort)port).SafetyApplication) +
					            (int) fbw.OrderOfExecution - 1);
					virtAddr = virtAddr + (bitMask >> 3); // Div 8

					addr = new byte[3];
					bitMask = bitMask & 0x07; // Mod 8
					addr[0] = (byte)(bitMask); // bit index in the first byte for bool input array
					Buffer.BlockCopy(BitConverter.GetBytes(virtAddr), 0, addr, 1, 2);
				}
				else
				{
					addr[0] = (byte)(portBitSize >> 3); // indication in the first byte for non bool input array
					var analogFbInputOffset = mTscEL6910.AnalogFbInputOffset(port, fbw);
					virtAddr = mTscEL6910.mFbAnalogInputsOffset + analogFbInputOffset;
					Buffer.BlockCopy(BitConverter.GetBytes(virtAddr), 0, addr, 1, 2);
				}
				return addr;
			}


			/// <summary>
			/// Builds an FB output's source address in the same layout as SrcAddrOfLocMapp, but it
			/// uses the wrapper's OrderOfExecution as the block position.
			/// </summary>
			[NotNull]
			protected byte[] OutputMappSrcAddr([NotNull] OutPort port, [NotNull] FunctionBlockWrapper fbw)
			{
				var virtAddr = 0;
				var addr = new byte[3];

				if (((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType).IsBoolValue()) // is bool port
				{
					var olVal = mTscEL6910.ApplicationLanguage.GetCountOfAllFbsBeforeCurrentTsGroup(((FunctionBlockPort)port).SafetyApplication);
					// The sum is formed in long via 2L, and Convert.ToInt32 throws
					// OverflowException if it does not fit in an int.
					virtAddr = Convert.ToInt32(mTscEL6910.mFbOutputsOffset + 2L * (olVal + fbw.OrderOfExecution - 1));
					virtAddr = virtAddr + (((FunctionBlockPort)port).ObjectIndex >> 3); // Div 8

					addr = new byte[3];
					Array.Copy(BitConverter.GetBytes(virtAddr), 0, addr, 0, 2);

					virtAddr = ((FunctionBlockPort) port).ObjectIndex & 0x07; // Mod 8

					addr[2] = (byte)virtAddr;
				}
				else
				{
					var analogFbOutputOffset = mTscEL6910.AnalogFbOutputOffset(port, fbw);
					virtAddr = mTscEL6910.mFbAnalogOutputsOffset + analogFbOutputOffset;
					Array.Copy(BitConverter.GetBytes(virtAddr), 0, addr, 0, 2);
					// Non-bool outputs mark byte 2 with 0xFF instead of a size.
					addr[2] = 0xFF;
				}
				return addr;
			}


			[NotNull]
			protected byte[] OutputMappDstAddr([NotNull] IAliasDeviceIO io)
			{
				// Uses the output alias-offset table held by this publisher.
				return OutputMappDstAddr(io, mAliasOffsetsDictOutput);
			}


			/// <summary>
			/// Calculates the output mapp destination address for the given IO device.
			/// </summary>
			/// <param name="aliasDeviceIO"></param>
			/// <param name="aliasOffsets"> </param>
			/// <returns></returns>
			internal byte[] OutputMappDstAddr([CanBeNull] IAliasDeviceIO aliasDeviceIO, [NotNull] IDictionary<AliasDevice, AliasOffsets> aliasOffsets)
			{
				// if the IO is not assigned to an device then return 0 address and unhandled setting
				var addr = new byte[3] {0, 0, 0};

				if (aliasDeviceIO == null)
				{
					return addr;
				}

				// if the IO is no output device then return 0 address and unhandled setting
				if (IoDirection.Out != aliasDeviceIO.Direction)
				{
					return addr;
				}

				var aliasDevice = aliasDeviceIO.AliasDevice;
				if (aliasDevice == null)
				{
					return addr;
				}

				switch (aliasDevice.SafetyType)
				{
					case IoSafetyType.SafetySil1:
					case IoSafetyType.SafetySil2:
					case IoSafetyType.SafetySil3:
					case IoSafetyType.SafetyCustom:
					case IoSafetyType.SafetyAny:
						int? virtAddr = null;
						// Regular IOs go to the safe output area, and internal IOs go to the local
						// safety output area; an IO in neither list leaves the whole address zero.
						if (aliasDevice.IOs.Contains(aliasDeviceIO))
						{
							virtAddr = (int) aliasOffsets[aliasDevice].SafeOffset
							           + mTscEL6910.mSafeOutputsOffset;
						}
						else if (aliasDevice.CanHaveInternalIOs && aliasDevice.InternalIOs != null &&
						         aliasDevice.InternalIOs.Contains(aliasDeviceIO))
						{
							virtAddr = (int) aliasOffsets[aliasDevice].LocalSafeOffset + mTscEL6910.mLocalSafetyOutputsOffset;
						}

						if (virtAddr.HasValue)
						{
							var bitOffs = aliasDeviceIO.BitOffsData;
							var portBitSize = aliasDeviceIO.BitSize;
							if (portBitSize == 1)
							{
								// Byte 0 holds the bit index for one-bit IOs or the byte size
								// otherwise, so a 32-bit IO stores 4.
								addr[0] = (byte) (bitOffs % 8); // mod 8
							}
							else
							{
								addr[0] = (byte) (portBitSize >> 3);
							}

							virtAddr += bitOffs/8;
							Array.Copy(BitConverter.GetBytes((virtAddr.Value)), 0, addr, 1, 2);
						}
						break;
					case IoSafetyType.Standard:
						// Unlike the input side, the bit or byte choice here uses the size of the
						// given IO itself.
						var standardOffset = (int)aliasOffsets[aliasDevice].StandardOffset;
						var bitSize = aliasDeviceIO.BitSize;
						var sumOfSize = mTscEL6910.mStandardOutputOffset;
						if (bitSize == 1)
						{
							addr[0] = (byte) (standardOffset & 7); // mod 8
							sumOfSize += standardOffset >> 3;
						}
						else
						{
							addr[0] = (byte) (bitSize >> 3);
							sumOfSize += (standardOffset + 7) >> 3;
							Array.Copy(BitConverter.GetBytes(sumOfSize), 0, addr, 1, 2);
						}

						Array.Copy(BitConverter.GetBytes(sumOfSize), 0, addr, 1, 2);
						break;
				}
				return addr;
			}


			/// <summary>
			/// Builds the user configuration data set.
			/// </summary>
			/// <returns></returns>
			[NotNull]
			internal byte[] BuildControlInfo([NotNull] byte[] cfgDataSet)
			{
				// The CRC is calculated over the first 2040 bytes of a working copy that receives
				// only the first 2031 bytes of the data set.
				var config = new byte[CONFIG_DATASET_LENGTH];

				Array.Copy(cfgDataSet, 0, config, 0, 2031);

				// The two CRC bytes are written into the caller's array at 2040-2041, and that
				// same array is returned.
				Array.Copy(mTscEL6910.CalcProjectCrc.GetCrcCheckSum(config, 2040), 0, cfgDataSet,
					2040, 2);

				return cfgDataSet;
			}


			/// <summary>
			/// Builds the safe user configuration data set.
			/// </summary>
			/// <param name="uiCollection"> </param>
			/// <param name="userAdminActions"> </param>
			/// <returns></returns>
			[CanBeNull]
			public virtual byte[] BuildSafeUserDataSet(
				[NotNull] ObservableCollection<UserInfo> uiCollection, UserAdministrationActions userAdminActions)
			{
				// Builds the user data set for adding or deleting users and returns null when the
				// device reports -1 for the user count or for a user index.
				var cfgDataSet = new byte[CONFIG_DATASET_LENGTH];
				var userIndex = 0;
				int userCount = mTscEL6910.AdsCommunicator.GetCurrentUserCount();

				if (userCount == -1)
				{
					return null;
				}

				if (userAdminActions == UserAdministrationActions.Add)
				{
					// Any action other than Add subtracts the collection size; byte 0 stores only
					// the low 8 bits of the resulting count.
					userCount += uiCollection.Count;
				}
				else
				{
					userCount -= uiCollection.Count;
				}
				
				cfgDataSet[0] = (byte) userCount;

				switch (userAdminActions)
				{
					case UserAdministrationActions.Add:
						// Added users are written back-to-back starting at the index the device
						// returns for the first user's name.
						userIndex = mTscEL6910.AdsCommunicator.GetUserIndex(uiCollection.First().UserName);
						if (userIndex == -1)
						{
							return null;
						}

						foreach (var u in uiCollection)
						{
							var uName = GetUserNameBytes(u.UserName, 16);
							Array.Copy(uName, 0, cfgDataSet, userIndex, 16);
							userIndex += 16;

							var pass = GetPasswordHashBytes(u.Password, 16);
							Array.Copy(pass, 0, cfgDataSet, userIndex, 16);
							userIndex += 16;

							var access = 0;
							// Each selected right known to the dictionary sets bit 1 << value; for
							// example, values 0 and 2 give access 5.
							foreach (var ar in u.AccesRights.Where(ar => ar.IsSelected))
							{
								if(mTscEL6910.GetAccessRightsAsDictionary.ContainsKey(ar.CheckBoxText))
								{
									access += 1 << (int) mTscEL6910.GetAccessRightsAsDictionary[ar.CheckBoxText];
								}
							}
							Array.Copy(BitConverter.GetBytes(access), 0, cfgDataSet, userIndex, 4);
							// Each user record spans 48 bytes: a 16-byte name, a 16-byte hash, 4
							// access bytes inside a 15-byte step, and a final byte set to 7.
							userIndex += 15;

							cfgDataSet[userIndex] = 7;
							userIndex++;
						}
						break;
					case UserAdministrationActions.Delete:
						foreach (var u in uiCollection)
						{
							userIndex = mTscEL6910.AdsCommunicator.GetUserIndex(u.UserName);
							if (userIndex == -1)
							{
								return null;
							}

							cfgDataSet[userIndex + 47] = 7;
						}
						break;
				}
				return BuildControlInfo(cfgDataSet);
			}


			/// <summary>
			/// Lays out the login data set as the name in bytes 0-15, the password hash in 16-31,
			/// the serial in 32-35, the value 65535 in 36-39, and then the CRC.
			/// </summary>
			public virtual byte[] BuildCustomizeLoginDataSet()
			{
				var loginDataSet = new byte[LOGIN_DATASET_LENGTH];

				var userName = GetUserNameBytes(mTscEL6910.mLoginUserName, 16);
				Array.Copy(userName, 0, loginDataSet, 0, 16);

				var passHash = GetPasswordHashBytes(mTscEL6910.mLoginPass, 16);
				Array.Copy(passHash, 0, loginDataSet, 16, 16);

				var serial = GetSerialNumberBytes(mTscEL6910.mLoginSerial, 4);
				Array.Copy(serial, 0, loginDataSet, 32, 4);

				var accessReaction = Convert.ToInt32(65535);
				Array.Copy(BitConverter.GetBytes(accessReaction), 0, loginDataSet, 36, 4);

				// append CRC
				Array.Copy(mTscEL6910.CalcProjectCrc.GetCrcCheckSum(loginDataSet, 40), 0,
					loginDataSet,
					40, 2);

				return loginDataSet;
			}
		}

		#endregion public class PublisherEL6910
	}
	#endregion TargetSystemConfigEL6910
}
