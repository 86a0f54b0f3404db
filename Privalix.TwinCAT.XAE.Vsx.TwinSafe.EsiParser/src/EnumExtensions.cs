/*
 * Groups profile-defined meaning flags into three categories through extension methods, each a
 * fixed switch over specific enum members that returns false for anything not listed, and declares
 * a small value type tying an object index and subindex to one such flag.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	public static class ProfileDefinedMeaningFlagExtension
	{
		/// <summary>
		/// True for the module fault inputs of the generic, MDP191, MDP291, MDP791, MDP792 and
		/// Safedrive variants, with MDP792 and SafeMotion each contributing a primary and a
		/// secondary member; a newly added fault flag reports false until it is listed here.
		/// </summary>
		public static bool IsModuleFault(this EsiProfileDefinedMeaningFlag flag)
		{
			switch (flag)
			{
				case EsiProfileDefinedMeaningFlag.Input_ModuleFault:
				case EsiProfileDefinedMeaningFlag.MDP191_Input_ModuleFault:
				case EsiProfileDefinedMeaningFlag.MDP291_Input_ModuleFault:
				case EsiProfileDefinedMeaningFlag.MDP791_Input_ModuleFault:
				case EsiProfileDefinedMeaningFlag.MDP792_Input_PrimaryModuleFault:
				case EsiProfileDefinedMeaningFlag.MDP792_Input_SecondaryModuleFault:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Input_ModuleFault:
				case EsiProfileDefinedMeaningFlag.Safedrive_STO_Input_ModuleFault:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Input_ModuleFault:
				case EsiProfileDefinedMeaningFlag.Safedrive_Drive_Input_ModuleFault:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_PrimaryModuleFault:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Input_SecondaryModuleFault:
					return true;

			}
			return false;
		}

		/// <summary>
		/// Mirrors IsModuleFault on the output side, matching the error acknowledge members of the
		/// same variants; the two lists run parallel with twelve members each.
		/// </summary>
		public static bool IsErrAck(this EsiProfileDefinedMeaningFlag flag)
		{
			switch (flag)
			{
				case EsiProfileDefinedMeaningFlag.Output_ErrorAck:
				case EsiProfileDefinedMeaningFlag.MDP191_Output_ErrAck:
				case EsiProfileDefinedMeaningFlag.MDP291_Output_ErrAck:
				case EsiProfileDefinedMeaningFlag.MDP791_Output_ErrAck:
				case EsiProfileDefinedMeaningFlag.MDP792_Output_PrimaryErrorAck:
				case EsiProfileDefinedMeaningFlag.MDP792_Output_SecondaryErrorAck:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeIn_Output_ErrAck:
				case EsiProfileDefinedMeaningFlag.Safedrive_STO_Output_ErrAck:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeBrake_Output_ErrAck:
				case EsiProfileDefinedMeaningFlag.Safedrive_Drive_Output_ErrAck:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Output_PrimaryErrorAck:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Output_SecondaryErrorAck:
					return true;

			}
			return false;
		}

		/// <summary>
		/// Matches only the primary and secondary referencing operating mode parameters of MDP792
		/// and Safedrive SafeMotion, four members in all.
		/// </summary>
		public static bool IsReferencingOperationMode(this EsiProfileDefinedMeaningFlag flag)
		{
			switch (flag)
			{
				case EsiProfileDefinedMeaningFlag.MDP792_Parameter_PrimaryReferencingOperatingMode:
				case EsiProfileDefinedMeaningFlag.MDP792_Parameter_SecondaryReferencingOperatingMode:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_PrimaryReferencingOperatingMode:
				case EsiProfileDefinedMeaningFlag.Safedrive_SafeMotion_Parameter_SecondaryReferencingOperatingMode:
					return true;

			}
			return false;
		}
	}

	/// <summary>
	/// A value type, so copies are independent; all three fields are public and mutable, and the
	/// constructor sets each of them.
	/// </summary>
	internal struct IndexSubIndexEsiProfileDefinedMeaning
	{
		public UInt32 Index;
		public UInt32 SubIndex;
		public EsiProfileDefinedMeaningFlag EsiProfileDefinedMeaning;
		public IndexSubIndexEsiProfileDefinedMeaning(UInt32 index, UInt32 subIndex, EsiProfileDefinedMeaningFlag flag)
		{
			Index = index;
			SubIndex = subIndex;
			EsiProfileDefinedMeaning = flag;
		}
	}
}
