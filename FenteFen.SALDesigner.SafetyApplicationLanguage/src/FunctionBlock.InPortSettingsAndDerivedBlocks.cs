/*
 * Each function block creates one in-port settings object per owned in-port the first time it is
 * asked for, then keeps it in a per-instance dictionary and returns it again. The abstract factory
 * CreateIInPortSettingsInstance is overridden by each concrete block type to pick the settings
 * kind, in some blocks by port name. AddIcon and SetIcon are hooks that do nothing in the base
 * class; FBMuting overrides them to move three boolean properties to and from a parameter port's
 * Checkbox value. Each block's Store constructor resolves the default partition for its domain
 * class, or passes null when the store is null, and then chains to the Partition constructor.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public partial class FunctionBlock
    {
        /// <summary>
        /// A port gets an entry on its first settings request, and nothing here replaces or removes
        /// it, so every later request for that port yields the same object.
        /// </summary>
        private Dictionary<InPort, IInPortSettings> mInPortSettingsDictionary =
            new Dictionary<InPort, IInPortSettings>();

        /// <summary>
        /// GetIInPortSettings calls this at most once per port on a given block, so a derived block
        /// decides a port's settings kind just once.
        /// </summary>
        protected abstract IInPortSettings CreateIInPortSettingsInstance(InPort inPort);

        internal IInPortSettings GetIInPortSettings(InPort inPort)
        {
            IInPortSettings inPortSettings = null;
            
            // Membership is checked before the cache, so no settings are created or stored for a
            // port owned by another block; such a port gets null.
            if (!InPorts.Contains(inPort))
            {
                return null;
            }

            // Example: the first call for port P creates settings S and stores it; a second call
            // for P skips this branch, and the lookup below returns the same S.
            if (!mInPortSettingsDictionary.ContainsKey(inPort))
            {
                inPortSettings = CreateIInPortSettingsInstance(inPort);
                mInPortSettingsDictionary.Add(inPort, inPortSettings);
            }

            inPortSettings = mInPortSettingsDictionary[inPort];

            return inPortSettings;
        }

        /// <summary>
        /// The default returns the parameter port unchanged; an override may fill the port from
        /// block state before returning it.
        /// </summary>
        public virtual MetaParameterPort AddIcon(MetaParameterPort paramp, FunctionBlock fb)
        {
            return paramp;
        }

        /// <summary>
        /// The default leaves the block untouched; an override copies the parameter port's value
        /// back into block properties.
        /// </summary>
        public virtual void SetIcon(MetaParameterPort paramp, FunctionBlock fb)
        {
        }
    }


    [CLSCompliant(true)]
    public class FBAnd : FBAndBase
    {
        /// <summary>
        /// Every in-port of this block gets single-channel settings, whatever its name.
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            return new SingleChannelInPortSettings(inPort);
        }

        /// <summary>
        /// A null store yields a null partition for the chained constructor; otherwise the default
        /// partition for this block's domain class is used. The other blocks' Store constructors
        /// follow the same pattern.
        /// </summary>
        public FBAnd(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBAndBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBAnd(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBConnShutdown : FBConnShutdownBase
    {
        /// <summary>
        /// Every in-port of this block gets two-channel settings.
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            return new TwoChannelInPortSettings(inPort);
        }

        public FBConnShutdown(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBConnShutdownBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBConnShutdown(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBDecouple : FBDecoupleBase
    {
        /// <summary>
        /// Every in-port gets implicit single-channel settings through the one-argument
        /// constructor.
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            return new ImplicitSingleChannelInPortSettings(inPort);
        }

        public FBDecouple(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBDecoupleBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBDecouple(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBEdm : FBEdmBase
    {
        /// <summary>
        /// Every in-port gets dual-channel one-way settings.
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            return new DualChannelOneWayInPortSettings(inPort);
        }

        public FBEdm(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBEdmBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBEdm(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBEstop : FBEstopBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // The switch compares port names exactly and case-sensitively. Example: "EDM2" gets
            // implicit single-channel settings with true, "Restart" gets them with false, and any
            // other name falls to two-channel settings.
            switch (inPort.PortName)
            {
                case "Restart":
                    return new ImplicitSingleChannelInPortSettings(inPort, false);

                case "EDM1":
                case "EDM2":
                    return new ImplicitSingleChannelInPortSettings(inPort, true);

                default:
                    return new TwoChannelInPortSettings(inPort);
            }
        }

        public FBEstop(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBEstopBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBEstop(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBMon : FBMonBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // The mapping is the same as in FBEstop: "Restart" gets false, "EDM1" and "EDM2" get
            // true, and other names get two-channel settings.
            switch (inPort.PortName)
            {
                case "Restart":
                    return new ImplicitSingleChannelInPortSettings(inPort, false);

                case "EDM1":
                case "EDM2":
                    return new ImplicitSingleChannelInPortSettings(inPort, true);

                default:
                    return new TwoChannelInPortSettings(inPort);
            }
        }

        public FBMon(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBMonBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBMon(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBMuting : FBMutingBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // "Enable" takes the false flag here in place of "Restart"; "EDM1" and "EDM2" get
            // true, and all other names get two-channel settings.
            switch (inPort.PortName)
            {
                case "Enable":
                    return new ImplicitSingleChannelInPortSettings(inPort, false);

                case "EDM1":
                case "EDM2":
                    return new ImplicitSingleChannelInPortSettings(inPort, true);

                default:
                    return new TwoChannelInPortSettings(inPort);
            }
        }

        public override void SetIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {
            // fb is only checked to be an FBMuting; the values below are assigned to this
            // instance's properties.
            FBMuting fbm = fb as FBMuting;
            if (fbm != null)
            {
                // The parameter port is matched by comparing its SchematicPortId with the three
                // domain property ids. An id matching none of them leaves every property
                // unchanged.
                if (mParamp.SchematicPortId == SequentialInputsDomainPropertyId)
                {
                    // A Checkbox of 0 becomes false and 1 becomes true. The property setters pass
                    // through the domain property handlers.
                    SequentialInputs = Convert.ToBoolean(mParamp.Checkbox);
                }
                else if (mParamp.SchematicPortId == BackwardsModeDomainPropertyId)
                {
                    BackwardsMode = Convert.ToBoolean(mParamp.Checkbox);
                }
                else if (mParamp.SchematicPortId == OSSDCheckOptionalDomainPropertyId)
                {
                    OSSDCheckOptional = Convert.ToBoolean(mParamp.Checkbox);
                }
            }
        }

        public override MetaParameterPort AddIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {
            // Here values are read from fbm, so fb decides which block's state fills the parameter
            // port.
            FBMuting fbm = fb as FBMuting;
            if (fbm != null)
            { 
                // Because this starts false, a port whose id matches none of the three ids still
                // gets Checkbox set to 0 below.
                bool paramValue = false;
                if (mParamp.SchematicPortId == SequentialInputsDomainPropertyId)
                {
                    paramValue = fbm.SequentialInputs;
                }
                else if (mParamp.SchematicPortId == BackwardsModeDomainPropertyId)
                {
                    paramValue = fbm.BackwardsMode;
                }
                else if (mParamp.SchematicPortId == OSSDCheckOptionalDomainPropertyId)
                {
                    paramValue = fbm.OSSDCheckOptional;
                }

                // Convert.ToInt16 turns true into 1 and false into 0, the values that SetIcon
                // turns back into booleans.
                mParamp.Checkbox = Convert.ToInt16(paramValue);
            }

            // When fb is not an FBMuting, the port comes back unchanged.
            return mParamp;
        }

        public FBMuting(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBMutingBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBMuting(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBOpmode : FBOpmodeBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Every in-port gets implicit single-channel settings, with no name-based choice,
            // unlike FBEstop or FBMon.
            return new ImplicitSingleChannelInPortSettings(inPort);
        }

        public FBOpmode(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBOpmodeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBOpmode(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBOr : FBOrBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Every in-port gets single-channel settings, as in FBAnd.
            return new SingleChannelInPortSettings(inPort);
        }

        public FBOr(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBOrBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBOr(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBRs : FBRsBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Every in-port gets single-channel one-way settings.
            return new SingleChannelOneWayInPortSettings(inPort);
        }

        public FBRs(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBRsBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBRs(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    [CLSCompliant(true)]
    public class FBSr : FBSrBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // The same single-channel one-way settings as FBRs are used for every in-port.
            return new SingleChannelOneWayInPortSettings(inPort);
        }

        public FBSr(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(FBSrBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public FBSr(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
