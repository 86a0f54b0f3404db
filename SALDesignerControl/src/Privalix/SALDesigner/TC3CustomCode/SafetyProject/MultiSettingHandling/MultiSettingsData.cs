/*
 * Holds a tree of multi-setting data for one project: a target system, alias devices with safe
 * parameters, and applications whose function blocks carry parameters. Each level's Clone builds a
 * fresh level and clones its children, and a null or empty list becomes null in the copy.
 * MsFunctionblock.Clone hands the new block to MsFbParameter.Clone, so copied parameters point at
 * the new parent and take its ids. FbParameters flattens every block parameter of every
 * application into one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
	internal class MsProjectData: ICloneable
	{
		internal string	IdString
		{
			// For Id 3 this yields "MS_3".
			get { return	string.Format("MS_{0}",	Id); }
		}

		internal int	Id {get; set;}

		internal MsTargetSystem	TargetSystem {get; set;}

		internal List<MsSafetyAliasDevice>	SafetyAliasDevices {get; set;}

		internal List<MsSafetyApplication>	Applications {get; set;}

		internal string	Comment {get; set;}

		/// <summary>
		/// Walks applications, then their blocks, then block parameters in list order, skipping any
		/// null list; returns the same parameter objects rather than copies, and an empty list when
		/// nothing is present.
		/// </summary>
		internal List<MsFbParameter>	FbParameters()
		{
			List<MsFbParameter>	parameters	=	new	List<MsFbParameter>();

			if (Applications != null)
			{
				foreach (var	application	in Applications)
				{
					if (application.Fbs != null)
					{
						foreach (var	functionBlock	in application.Fbs)
						{
							if (functionBlock.Parameters != null)
							{
								foreach (var	parameter	in functionBlock.Parameters)
								{
									parameters.Add(parameter);
								}
							}
						}
					}
				}
			}

			return	parameters;
		}

		/// <summary>
		/// Deep copies the target system, alias devices and applications, while Id and Comment are
		/// assigned directly; an empty list turns into null, so a caller cannot tell an empty list
		/// from a missing one in the clone.
		/// </summary>
		public object Clone()
		{
			MsProjectData	clone	=	new MsProjectData();

			clone.Id	=	Id;
			if (TargetSystem != null)
			{
				clone.TargetSystem	=	(MsTargetSystem)TargetSystem.Clone();
			}
			else
			{
				clone.TargetSystem	=	null;
			}

			if	((SafetyAliasDevices != null) && SafetyAliasDevices.Any())
			{
				List<MsSafetyAliasDevice>	aliasList	=	new	List<MsSafetyAliasDevice>();
				foreach (var	alias	in SafetyAliasDevices)
				{
					MsSafetyAliasDevice	newAlias	=	(MsSafetyAliasDevice)alias.Clone();
					aliasList.Add(newAlias);
				}
				clone.SafetyAliasDevices	=	aliasList;
			}
			else
			{
				clone.SafetyAliasDevices	=	null;
			}

			if	((Applications != null) && Applications.Any())
			{
				List<MsSafetyApplication>	applicationList	=	new	List<MsSafetyApplication>();
				foreach (var	item	in Applications)
				{
					MsSafetyApplication	newItem	=	(MsSafetyApplication)item.Clone();
					applicationList.Add(newItem);
				}
				clone.Applications	=	applicationList;
			}
			else
			{
				clone.Applications	=	null;
			}

			clone.Comment	=	Comment;

			return	clone;
		}
	}

	internal class MsTargetSystem: ICloneable
	{
		internal	string	SubType	{get; set;}

		internal	uint?	ObjectId {get; set;}

		internal	uint?	SafeAddress {get; set;}

		internal	Dictionary<Guid, int>	CustomizedGroups	{get; set;}

		/// <summary>
		/// The CustomizedGroups dictionary reference is assigned, not copied, so the clone and the
		/// original share one dictionary.
		/// </summary>
		public object Clone()
		{
			return	new	MsTargetSystem
							{
								SubType		 			=	SubType,
								ObjectId		 		=	ObjectId,
								SafeAddress				=	SafeAddress,
								CustomizedGroups		=	CustomizedGroups,
							};
		}
	}

	internal class MsSafetyAliasDevice: ICloneable
	{
		internal	int?	SdsId	{get; set;}

		internal	uint?	ObjectId	{get; set;}

		internal	uint?	SafeAddress	{get; set;}

		internal	uint?	Watchdog	{get; set;}

		internal	List<MsSafeParameter>	Parameters	{get; set;}

		internal	Guid?	CustomFsoeConnectionGuid	{get; set;}

		public object Clone()
		{
			MsSafetyAliasDevice	target	=	new MsSafetyAliasDevice();

			target.SdsId				=	this.SdsId;
			target.ObjectId				=	this.ObjectId;
			target.SafeAddress			=	this.SafeAddress;
			target.Watchdog				=	this.Watchdog;
			target.CustomFsoeConnectionGuid	=	this.CustomFsoeConnectionGuid;
			// As in the project clone, an empty Parameters list becomes null in the copy.
			if (this.Parameters != null && Parameters.Any())
			{
				List<MsSafeParameter> parameters = new List<MsSafeParameter>();
				foreach (var param in Parameters)
				{
					var clone = (MsSafeParameter)param.Clone();
					parameters.Add(clone);
				}
				target.Parameters = parameters;
			}
			else
			{
				target.Parameters = null;
			}

			return target;
		}
	}

	internal class MsSafeParameter: ICloneable
	{
		internal	string	Name			{get; set;}
		internal	string	DisplayName		{get; set;}
		internal	object	Value			{get; set;}

		/// <summary>
		/// Value is an object, so only the reference is copied and a mutable value stays shared
		/// between original and clone.
		/// </summary>
		public object Clone()
		{
			return	new	MsSafeParameter
							{
								Name				=	Name,
								DisplayName			=	DisplayName,
								Value				=	Value,
							};
		}
	}

	internal class MsSafetyApplication: ICloneable
	{
		internal	Guid	ApplicationId	{get; set;}

		internal	List<MsFunctionblock>	Fbs	{get; set;}

		public object Clone()
		{
			MsSafetyApplication	target	=	new MsSafetyApplication();

			target.ApplicationId			=	this.ApplicationId;
			if (this.Fbs != null && this.Fbs.Any())
			{
				List<MsFunctionblock> fbList = new List<MsFunctionblock>();
				foreach (var fb in Fbs)
				{
					var clone = (MsFunctionblock)fb.Clone();
					fbList.Add(clone);
				}
				target.Fbs = fbList;
			}
			else
			{
				target.Fbs = null;
			}

			return target;
		}
	}

	internal class MsFunctionblock: ICloneable
	{
		/// <summary>
		/// Set only by the constructor that takes an application or by Clone; the parameterless
		/// constructor leaves it at its default.
		/// </summary>
		private Guid mAppliactionId;
		internal Guid	FbId	{get; set;}
		internal	List<MsFbParameter>	Parameters	{get; set;}

		internal Guid AppliactionId		{ get { return mAppliactionId; } }

		/// <summary>
		/// Keeps only the application's id, not a reference, so later changes to that application's
		/// ApplicationId are not seen here.
		/// </summary>
		public	MsFunctionblock(MsSafetyApplication	mssa)
		{
			mAppliactionId	= mssa.ApplicationId;
		}

		public	MsFunctionblock()
		{
		}

		public object Clone()
		{
			MsFunctionblock	target	=	new MsFunctionblock();

			// FbId and the application id must be set before the parameters are cloned below,
			// because the MsFbParameter constructor copies both at that moment and does not follow
			// later changes.
			target.FbId				=	this.FbId;
			target.mAppliactionId	=	this.AppliactionId;
			if (Parameters != null && Parameters.Any())
			{
				List<MsFbParameter>	parameters	=	new List<MsFbParameter>();
				foreach (var	param	in Parameters)
				{
					var	clone	=	(MsFbParameter)param.Clone(target);
					parameters.Add(clone);
				}
				target.Parameters	=	parameters;
			}
			else
			{
				target.Parameters	=	null;
			}

			return target;
		}
	}

	internal	class	MsFbParameter
	{
		/// <summary>
		/// These ids are snapshots taken from the parent at construction or in SetParentIds; they
		/// do not track later changes to the parent block.
		/// </summary>
		private	Guid				mFbId;
		private	Guid				mApplicationId;
		private	MsFunctionblock		mParent;

		internal	Guid	PortId	{get; set;}

		internal	string	Value	{get; set;}

		internal	string	Name	{get; set;}

		internal Guid		FbId
		{
			get
			{
				return	mFbId;
			}
		}

		internal	Guid	ApplicationId
		{
			get
			{
				return	mApplicationId;
			}
		}

		internal	MsFunctionblock	Parent
		{
			get
			{
				return	mParent;
			}
		}

		internal	Guid	NewFbId		{get; set;}

		internal	Guid	NewPortId	{get;	set;}

		internal	bool	UpdateIds	{get;	set;}

		public MsFbParameter(MsFunctionblock msfb)
		{
			this.mFbId				=	msfb.FbId;
			this.mApplicationId		=	msfb.AppliactionId;
			this.mParent			=	msfb;
		}

		/// <summary>
		/// Sets the ids without a parent block, so Parent stays null.
		/// </summary>
		public	MsFbParameter(Guid msApplId, Guid msFbId)
		{
			mApplicationId	=	msApplId;
			mFbId			=	msFbId;
		}

		public	MsFbParameter()
		{
		}

		/// <summary>
		/// Rebinds this parameter to msfb, overwriting both ids and the parent; call it once the
		/// block's FbId is final.
		/// </summary>
		internal	void	SetParentIds(MsFunctionblock msfb)
		{
			mFbId				=	msfb.FbId;
			mApplicationId		=	msfb.AppliactionId;
			mParent				=	msfb;
		}

		/// <summary>
		/// Copies PortId, Value and Name only, so NewFbId, NewPortId and UpdateIds start at their
		/// defaults in the copy.
		/// </summary>
		internal	object	Clone(MsFunctionblock	parent)
		{
			return	new	MsFbParameter(parent)
			{
				PortId		=	this.PortId,
				Value		=	this.Value,
				Name		=	this.Name,
			};
		}
	}
}
