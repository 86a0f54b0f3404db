/*
 * Builds, for one channel, the tree of feedback options the wizard offers; each option ends in a
 * leaf that carries an encoder type and a feedback parameter CRC. CreateChoice picks a builder by
 * the device's sub type string. Each builder then switches on the channel's flavour number to
 * choose the tree's shape, and anything unmatched at either step throws NotImplementedException.
 * Each branch gets all its children before ResetSelection is called on it, with sub-branches reset
 * before the root. In the AX891x family the editable CRC leaves wrap one per-channel Feedback
 * through CommonCrcFeedback, so they share a single CRC value.
 */
using System;
using System.Text;
using System.Windows;
using Properties = Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Builds the per-channel feedback choice tree: a root branch whose children are further
    /// branches or leaves, each leaf carrying an encoder type and a feedback parameter CRC.
    /// </summary>
    class FeedbackChoiceVmGenerator : IFeedbackChoiceVmGenerator
    {

        /// <summary>
        /// Shared size group names, so that the columns at the same tree depth line up across all
        /// channels of the page.
        /// </summary>
        private const string SHAREDSIZEGROUP_CHOICE_0 = "Choice_0";
        /// <summary>
        /// Second tree level: the safety multiturn and singleturn branches, and in the AMP891x and
        /// ELM891x one-option trees also their single any-safety-encoder leaf.
        /// </summary>
        private const string SHAREDSIZEGROUP_CHOICE_1 = "Choice_1";
        /// <summary>
        /// Leaf level: every other leaf joins this group, whether its CRC is fixed, unset or
        /// editable.
        /// </summary>
        private const string SHAREDSIZEGROUP_CHOICE_CRC = "Choice_CRC";

        /// <summary>
        /// Zero, used for every leaf that has no fixed CRC and as the starting value of the
        /// editable shared CRC.
        /// </summary>
        private const ushort UnsetCrc = default(ushort);

        #region Resources

        /// <summary>
        /// Static initializers run once, the first time the class is used, so these labels are read
        /// from the resources at that moment and are not looked up again later.
        /// </summary>
        private static string NoSafetyEncoder = Properties.Resources.SafeMotionWizard_NoSafetyEncoder;
        private static string AnySafetyEncoder = Properties.Resources.SafeMotionWizard_AnySafetyEncoder;
        private static string SafetySingleturn = Properties.Resources.SafeMotionWizard_SafetySingleturn;
        private static string SafetyMultiturn = Properties.Resources.SafeMotionWizard_SafetyMultiturn;
        /// <summary>
        /// Label of the leaf that has a fixed CRC in the AX891x and ELM891x trees and the unset CRC
        /// in the AMP891x trees.
        /// </summary>
        private static string PrivalixOct24Bit = Properties.Resources.SafeMotionWizard_PrivalixOct24Bit;
        private static string EnDat22 = Properties.Resources.SafeMotionWizard_EnDat22;
        private static string EnDat30Oct = Properties.Resources.SafeMotionWizard_EnDat30Oct;
        /// <summary>
        /// Only editable CRC leaves use the header and description. The description is a format
        /// string with {0} for the parameter index and {1} for its length, so the resource text
        /// must not use a placeholder above {1}, or String.Format throws a FormatException.
        /// </summary>
        private static string FeedbackParamaterCrcHeader = Properties.Resources.SafeMotionWizard_FeedbackParamaterCrcHeader;
        private static string FeedbackParameterCrcDescription = Properties.Resources.SafeMotionWizard_FeedbackParameterCrcDescription;

        #endregion

        /// <summary>
        /// Dispatches on the device's target system sub type. An unknown sub type throws, so every
        /// device family offered by the wizard needs a case here.
        /// </summary>
        public IFeedbackSelectionNodeVm CreateChoice(DeviceModel device, Channel channel)
        {
            // A string switch compares with ordinal, case-sensitive equality, so the sub type must
            // match a label exactly. For example, "ax891x" falls to the default branch, and so
            // does a null Type.
            switch (device.TargetSystemSubType.Type)
            {
                // The four families share the branch and leaf types but differ in which flavours
                // they accept and whether any CRC can be edited.
                case "AX891x":
                    return CreateAX891xChoice(device, channel);

                case "AMI891x":
                    return CreateAMI891xChoice(device, channel);

                case "AMP891x":
                    return CreateAMP891xChoice(device, channel);

                case "ELM891x":
                    return CreateELM891xChoice(device, channel);

                default:
                    // The message shows the channel's flavour, not the sub type that failed to
                    // match.
                    throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
            }
        }

        /// <summary>
        /// The channel's flavour decides the tree. Unknown flavours throw rather than fall back to
        /// an empty tree.
        /// </summary>
        private IFeedbackSelectionNodeVm CreateAX891xChoice(DeviceModel device, Channel channel)
        {
            // Stays null only until the switch: every case assigns it and the default throws, so
            // the method never returns null.
            IFeedbackSelectionNodeVm feedBackSelectionNodeVm = null;

            // One edit command and one shared CRC holder per channel. Every editable EnDat leaf of
            // this channel reads and writes the same CRC, so a value typed under one EnDat option
            // is still there after switching to another.
            FeedbackSelectionLeafVmSimpleCrcEditCmd crcEditCmd = new FeedbackSelectionLeafVmSimpleCrcEditCmd();
            // The wrappers reach only this holder's CRC. Each wrapper keeps its own
            // SafeEncoderType, so the None set here is not seen through them.
            var sharedCrcFeedback = new Feedback() { FeedbackParameterCrc = UnsetCrc, SafeEncoderType = SafeEncoderType.None };

            // Flavours are matched as exact integers. Each group of case labels shares one tree
            // shape, and each family accepts its own separate set of values.
            switch (channel.ProjectGenerationFlavour)
            {
                // First group: a root with one hidden leaf and no second level.
                case 6750320:
                case 6815856:
                case 6881392:
                case 6946928:

                    // '[None|Any Safety Encoder]'
                    FeedbackSelectionBranchVm feedBackSelectionBranchVmAxHidden = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = string.Empty,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_0,
                    };

                    // Single hidden leaf, so the root branch has exactly one option;
                    // ResetSelection below then leaves the channel with a choice and no user input
                    // is needed.
                    var anySafetyEncoderTypeAxHidden = SafeEncoderType.None;
                    // The leaf gets its own new Feedback rather than the shared holder, so nothing
                    // it holds is tied to the editable leaves' CRC. Its Type is None although its
                    // label is the any-safety-encoder text, so code reading Type sees the same
                    // value as for the no-safety-encoder leaf.
                    var anySafetyEncoderLeafAxHidden = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.AnySafetyEncoder,
                        Crc = UnsetCrc,
                        Type = anySafetyEncoderTypeAxHidden,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                    };
                    feedBackSelectionBranchVmAxHidden.Children.Add(anySafetyEncoderLeafAxHidden);

                    feedBackSelectionBranchVmAxHidden.ResetSelection();

                    // The caller gets the root; the leaf hangs below it in Children.
                    feedBackSelectionNodeVm = feedBackSelectionBranchVmAxHidden;
                    break;

                // Second group: the full tree with multiturn and singleturn branches plus a
                // no-safety-encoder leaf. The last flavour of this group also gets the extra
                // EnDat30 Oct leaves below.
                case 6750321:
                case 6815857:
                case 6881393:
                case 6946929:

                    // '[None/Safe Singleturn|Safe Multiturn]/[Safety Singleturn|Safety Multiturn/[EnDat22|EnDat30 Oct|Privalix Oct 24 Bit]'
                    FeedbackSelectionBranchVm feedBackSelectionBranchVmAx = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = string.Empty,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_0,

                    };

                    // Multiturn is added before singleturn and the "no safety encoder" leaf comes
                    // last. Child order is the display order and may also set which child
                    // ResetSelection picks.
                    FeedbackSelectionBranchVm feedBackSelectionBranchSafetyMultiturnAx = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = FeedbackChoiceVmGenerator.SafetyMultiturn,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_1
                    };
                    // The sub-branch is attached to the root while still empty. Its own leaves
                    // follow, and its reset waits until they are all in.
                    feedBackSelectionBranchVmAx.Children.Add(feedBackSelectionBranchSafetyMultiturnAx);

                    var safeMultiturnTypeAx = SafeEncoderType.Multiturn;
                    // Fixed-CRC leaf: Crc is set directly, and no CrcEditCmd, Header or
                    // Description is given. Unlike the editable leaves that follow, nothing here
                    // offers a way to change the value.
                    var safeMultiturnPrivalixLeafAx = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.PrivalixOct24Bit,
                        Crc = 57172,// crc for feedback type "Privalix Oct 24 Bit . safe multiturn"
                        Type = safeMultiturnTypeAx,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                    };
                    // Within each safety branch the fixed leaf comes first, then EnDat22, then
                    // EnDat30 Oct for one flavour.
                    feedBackSelectionBranchSafetyMultiturnAx.Children.Add(safeMultiturnPrivalixLeafAx);

                    // Editable CRC leaf: no Crc is set here because the value lives in the shared
                    // holder. The description shows the parameter index and length, e.g. channel
                    // index 1 gives 49728 + 1 * 640 = 50368, with 27.
                    var endat22SafeMultiturnLeafAx = new FeedbackSelectionLeafVm(new CommonCrcFeedback(sharedCrcFeedback))
                    {
                        SelectionName = FeedbackChoiceVmGenerator.EnDat22,
                        Type = safeMultiturnTypeAx,
                        Header = FeedbackChoiceVmGenerator.FeedbackParamaterCrcHeader,
                        Description = String.Format(FeedbackChoiceVmGenerator.FeedbackParameterCrcDescription, 49728 + channel.ChannelIndex * 640, 27),
                        CrcEditCmd = crcEditCmd,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                    };
                    // Each editable leaf gets its own CommonCrcFeedback wrapper, so each keeps its
                    // own SafeEncoderType while every CRC read or write goes to the one shared
                    // holder.
                    feedBackSelectionBranchSafetyMultiturnAx.Children.Add(endat22SafeMultiturnLeafAx);

                    // EnDat30 Oct is offered only for this one flavour, under both multiturn and
                    // singleturn.
                    if (channel.ProjectGenerationFlavour == 6946929)
                    {
                        // Shows the same index and length as the EnDat22 leaf: channel index 0
                        // gives 49728 + 0 * 640 = 49728 with 27, and index 2 gives 49728 + 1280 =
                        // 51008.
                        var endat30OctSafeMultiturnLeafAx = new FeedbackSelectionLeafVm(new CommonCrcFeedback(sharedCrcFeedback))
                        {
                            SelectionName = FeedbackChoiceVmGenerator.EnDat30Oct,
                            Type = safeMultiturnTypeAx,
                            Header = FeedbackChoiceVmGenerator.FeedbackParamaterCrcHeader,
                            Description = String.Format(FeedbackChoiceVmGenerator.FeedbackParameterCrcDescription, 49728 + channel.ChannelIndex * 640, 27),
                            CrcEditCmd = crcEditCmd,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                        };
                        // This leaf is added only under the flavour check, so for the other three
                        // flavours of this group the multiturn branch holds two leaves.
                        feedBackSelectionBranchSafetyMultiturnAx.Children.Add(endat30OctSafeMultiturnLeafAx);
                    }

                    // Each sub-branch is reset after all its children are added, so the reset sees
                    // the complete child list.
                    feedBackSelectionBranchSafetyMultiturnAx.ResetSelection();

                    // Mirrors the multiturn branch with Singleturn as the type. It reuses the same
                    // edit command and shared holder, so a CRC entered under a multiturn leaf also
                    // shows under the singleturn ones.
                    FeedbackSelectionBranchVm feedBackSelectionBranchSafetySinleturnAx = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = FeedbackChoiceVmGenerator.SafetySingleturn,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_1
                    };
                    feedBackSelectionBranchVmAx.Children.Add(feedBackSelectionBranchSafetySinleturnAx);

                    var safeSinleturnTypeAx = SafeEncoderType.Singleturn;
                    // Same label as the multiturn fixed leaf; only Type and the fixed Crc tell the
                    // two apart.
                    var safeSinleturnPrivalixLeafAx = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.PrivalixOct24Bit,
                        Crc = 54240,// crc for feedback type"Privalix Oct 24 Bit . safe singleturn"
                        Type = safeSinleturnTypeAx,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC,
                    };
                    feedBackSelectionBranchSafetySinleturnAx.Children.Add(safeSinleturnPrivalixLeafAx);

                    var endat22SafeSinleturnLeafAx = new FeedbackSelectionLeafVm(new CommonCrcFeedback(sharedCrcFeedback))
                    {
                        SelectionName = FeedbackChoiceVmGenerator.EnDat22,
                        Type = safeSinleturnTypeAx,
                        Header = FeedbackChoiceVmGenerator.FeedbackParamaterCrcHeader,
                        Description = String.Format(FeedbackChoiceVmGenerator.FeedbackParameterCrcDescription, 49728 + channel.ChannelIndex * 640, 27),
                        CrcEditCmd = crcEditCmd,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                    };
                    feedBackSelectionBranchSafetySinleturnAx.Children.Add(endat22SafeSinleturnLeafAx);

                    // This check repeats the one in the multiturn branch. A flavour that is to get
                    // EnDat30 Oct must be added to both checks, or the two branches offer
                    // different options.
                    if (channel.ProjectGenerationFlavour == 6946929)
                    {
                        var endat30OctSafeSinleturnLeafAx = new FeedbackSelectionLeafVm(new CommonCrcFeedback(sharedCrcFeedback))
                        {
                            SelectionName = FeedbackChoiceVmGenerator.EnDat30Oct,
                            Type = safeSinleturnTypeAx,
                            Header = FeedbackChoiceVmGenerator.FeedbackParamaterCrcHeader,
                            Description = String.Format(FeedbackChoiceVmGenerator.FeedbackParameterCrcDescription, 49728 + channel.ChannelIndex * 640, 27),
                            CrcEditCmd = crcEditCmd,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                        };
                        feedBackSelectionBranchSafetySinleturnAx.Children.Add(endat30OctSafeSinleturnLeafAx);
                    }

                    // The reset comes after the optional leaf, so the branch's children are final:
                    // two or three, depending on the flavour.
                    feedBackSelectionBranchSafetySinleturnAx.ResetSelection();

                    var noSafetyEncoderTypeAx = SafeEncoderType.None;
                    // This leaf sits directly under the root next to the two branches, so the root
                    // holds three children: the multiturn branch, the singleturn branch and this
                    // leaf.
                    var noSafetyEncoderLeafAx = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.NoSafetyEncoder,
                        Crc = UnsetCrc,
                        Type = noSafetyEncoderTypeAx,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                    };
                    // Added last, so it is listed after both safety branches.
                    feedBackSelectionBranchVmAx.Children.Add(noSafetyEncoderLeafAx);

                    // The root reset runs last, after its sub-branches have already been reset.
                    feedBackSelectionBranchVmAx.ResetSelection();

                    feedBackSelectionNodeVm = feedBackSelectionBranchVmAx;
                    break;

                // Any flavour outside the two groups ends here, and nothing is returned.
                default:
                    throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
            }

            // Reached only through the two break statements, each after a root has been assigned.
            return feedBackSelectionNodeVm;
        }

        /// <summary>
        /// Builds no edit command or shared CRC holder: its one leaf is fixed at the unset CRC, and
        /// nothing in this tree is editable.
        /// </summary>
        private IFeedbackSelectionNodeVm CreateAMI891xChoice(DeviceModel device, Channel channel)
        {
            IFeedbackSelectionNodeVm feedBackSelectionNodeVm = null;

            switch (channel.ProjectGenerationFlavour)
            {
                // Only one flavour is supported for this family, and it offers just a hidden "no
                // safety encoder" leaf.
                case 8911:

                    FeedbackSelectionBranchVm feedBackSelectionBranchVmAxHidden = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = string.Empty,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_0,
                    };

                    var noSafetyEncoderTypeAx = SafeEncoderType.None;
                    // Same Type and CRC as the hidden leaf in the AX891x one-option tree, but
                    // labelled with the no-safety-encoder text instead of the any-safety-encoder
                    // text.
                    var noSafetyEncoderLeafAx = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.NoSafetyEncoder,
                        Crc = UnsetCrc,
                        Type = noSafetyEncoderTypeAx,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                    };
                    feedBackSelectionBranchVmAxHidden.Children.Add(noSafetyEncoderLeafAx);

                    // Reset with a single child, as in the other one-option trees.
                    feedBackSelectionBranchVmAxHidden.ResetSelection();

                    feedBackSelectionNodeVm = feedBackSelectionBranchVmAxHidden;
                    break;


                default:
                    // Any flavour other than 8911 throws, with the flavour number in the message.
                    throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
            }


            // Never null: the one case assigns the root and the default throws.
            return feedBackSelectionNodeVm;
        }

        /// <summary>
        /// Two tree shapes, both without editable leaves. No edit command, shared holder or CRC
        /// description is built, and every leaf's CRC is the unset value.
        /// </summary>
        private IFeedbackSelectionNodeVm CreateAMP891xChoice(DeviceModel device, Channel channel)
        {
            IFeedbackSelectionNodeVm feedBackSelectionNodeVm = null;

            switch (channel.ProjectGenerationFlavour)
            {
                // One-option tree, the same shape as the AX891x hidden tree.
                case 6815858:
                case 6881394:

                    // '[None|Any Safety Encoder]'
                    FeedbackSelectionBranchVm feedBackSelectionBranchVmAx = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = string.Empty,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_0,
                    };

                    var anySafetyEncoderTypeAmp = SafeEncoderType.None;
                    // This leaf joins Choice_1, while the AX891x hidden leaf joins Choice_CRC, so
                    // its width is shared with the second-level branch names.
                    var anySafetyEncoderLeafAmp = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.AnySafetyEncoder,
                        Crc = UnsetCrc,
                        Type = anySafetyEncoderTypeAmp,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_1
                    };
                    feedBackSelectionBranchVmAx.Children.Add(anySafetyEncoderLeafAmp);

                    feedBackSelectionBranchVmAx.ResetSelection();

                    feedBackSelectionNodeVm = feedBackSelectionBranchVmAx;
                    break;

                // Full two-level tree, but each safety branch holds only the one Oct 24 Bit leaf.
                case 6815859:
                case 6881395:

                    // '[None/Safe Singleturn|Safe Multiturn]/[Safety Singleturn|Safety Multiturn]/[Privalix Oct 24 Bit]'
                    FeedbackSelectionBranchVm feedBackSelectionBranchVmAmp = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = string.Empty,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_0,

                    };

                    FeedbackSelectionBranchVm feedBackSelectionBranchSafetyMultiturnAmp = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = FeedbackChoiceVmGenerator.SafetyMultiturn,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_1
                    };
                    // Multiturn is attached first, as in AX891x, so the children come in the same
                    // order across families.
                    feedBackSelectionBranchVmAmp.Children.Add(feedBackSelectionBranchSafetyMultiturnAmp);

                    var safeMultiturnTypeAmp = SafeEncoderType.Multiturn;
                    // Unlike the other families, the Oct 24 Bit leaves here keep the unset CRC
                    // rather than a fixed value.
                    var safeMultiturnPrivalixLeafAmp = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.PrivalixOct24Bit,
                        Crc = UnsetCrc,
                        Type = safeMultiturnTypeAmp,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                    };
                    // The multiturn branch's only child, so its reset has exactly one option.
                    feedBackSelectionBranchSafetyMultiturnAmp.Children.Add(safeMultiturnPrivalixLeafAmp);

                    feedBackSelectionBranchSafetyMultiturnAmp.ResetSelection();

                    FeedbackSelectionBranchVm feedBackSelectionBranchSafetySinleturnAmp = new FeedbackSelectionBranchVm()
                    {
                        SelectionName = FeedbackChoiceVmGenerator.SafetySingleturn,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_1
                    };
                    // Singleturn branch, the second child of the root.
                    feedBackSelectionBranchVmAmp.Children.Add(feedBackSelectionBranchSafetySinleturnAmp);

                    var safeSinleturnTypeAmp = SafeEncoderType.Singleturn;
                    var safeSinleturnPrivalixLeafAmp = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.PrivalixOct24Bit,
                        Crc = UnsetCrc,
                        Type = safeSinleturnTypeAmp,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC,
                    };
                    // Crc is unset here too, so both safety leaves of this family carry the same
                    // CRC and differ only by Type.
                    feedBackSelectionBranchSafetySinleturnAmp.Children.Add(safeSinleturnPrivalixLeafAmp);

                    feedBackSelectionBranchSafetySinleturnAmp.ResetSelection();

                    var noSafetyEncoderTypeAmp = SafeEncoderType.None;
                    var noSafetyEncoderLeafAmp = new FeedbackSelectionLeafVm(new Feedback())
                    {
                        SelectionName = FeedbackChoiceVmGenerator.NoSafetyEncoder,
                        Crc = UnsetCrc,
                        Type = noSafetyEncoderTypeAmp,
                        IsVisible = false,
                        SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                    };
                    // Third and last child of the root.
                    feedBackSelectionBranchVmAmp.Children.Add(noSafetyEncoderLeafAmp);

                    // The root is reset after both sub-branch resets, the same order as in the
                    // other builders.
                    feedBackSelectionBranchVmAmp.ResetSelection();

                    feedBackSelectionNodeVm = feedBackSelectionBranchVmAmp;
                    break;

                default:
                    // Flavours outside both groups throw, with the flavour number in the message.
                    throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
            }

            // Never null: both cases assign a root before breaking.
            return feedBackSelectionNodeVm;
        }

        /// <summary>
        /// Same two tree shapes as AMP891x, but the Oct 24 Bit leaves take the fixed CRCs also used
        /// in AX891x, and no leaf is editable.
        /// </summary>
        private IFeedbackSelectionNodeVm CreateELM891xChoice(DeviceModel device, Channel channel)
        {
            IFeedbackSelectionNodeVm feedBackSelectionNodeVm = null;

            // Four flavours in two pairs; each pair selects one tree shape.
            switch (channel.ProjectGenerationFlavour)
            {

                // Braces give each case its own scope, so the local names in the two cases cannot
                // clash.
                case 1057497:
                case 1057498:
                    {
                        // '[None|Any Safety Encoder]'
                        FeedbackSelectionBranchVm feedBackSelectionBranchVmElmh = new FeedbackSelectionBranchVm()
                        {
                            SelectionName = string.Empty,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_0,
                        };

                        var anySafetyEncoderTypeElmh = SafeEncoderType.None;
                        // As in AMP891x, this leaf joins Choice_1 rather than Choice_CRC.
                        var anySafetyEncoderLeafElmh = new FeedbackSelectionLeafVm(new Feedback())
                        {
                            SelectionName = FeedbackChoiceVmGenerator.AnySafetyEncoder,
                            Crc = UnsetCrc,
                            Type = anySafetyEncoderTypeElmh,
                            IsVisible = false,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_1
                        };
                        feedBackSelectionBranchVmElmh.Children.Add(anySafetyEncoderLeafElmh);

                        feedBackSelectionBranchVmElmh.ResetSelection();

                        feedBackSelectionNodeVm = feedBackSelectionBranchVmElmh;
                        break;
                    }

                // Full two-level tree with the same layout as the AMP891x one; only the fixed CRCs
                // of the Oct 24 Bit leaves differ.
                case 1581785:
                case 1581786:
                    {
                        // '[None/Safe Singleturn|Safe Multiturn]/[Safety Singleturn|Safety Multiturn]/[Privalix Oct 24 Bit]'
                        FeedbackSelectionBranchVm feedBackSelectionBranchVmElm = new FeedbackSelectionBranchVm()
                        {
                            SelectionName = string.Empty,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_0,

                        };

                        FeedbackSelectionBranchVm feedBackSelectionBranchSafetyMultiturnElm = new FeedbackSelectionBranchVm()
                        {
                            SelectionName = FeedbackChoiceVmGenerator.SafetyMultiturn,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_1
                        };
                        feedBackSelectionBranchVmElm.Children.Add(feedBackSelectionBranchSafetyMultiturnElm);

                        var safeMultiturnTypeElm = SafeEncoderType.Multiturn;
                        // Same fixed CRC as the AX891x multiturn leaf, so both families give one
                        // value for this encoder and type.
                        var safeMultiturnPrivalixLeafElm = new FeedbackSelectionLeafVm(new Feedback())
                        {
                            SelectionName = FeedbackChoiceVmGenerator.PrivalixOct24Bit,
                            Crc = 57172,// crc for feedback type "Privalix Oct 24 Bit . safe multiturn"
                            Type = safeMultiturnTypeElm,
                            IsVisible = false,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                        };
                        feedBackSelectionBranchSafetyMultiturnElm.Children.Add(safeMultiturnPrivalixLeafElm);

                        feedBackSelectionBranchSafetyMultiturnElm.ResetSelection();

                        FeedbackSelectionBranchVm feedBackSelectionBranchSafetySinleturnElm = new FeedbackSelectionBranchVm()
                        {
                            SelectionName = FeedbackChoiceVmGenerator.SafetySingleturn,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_1
                        };
                        feedBackSelectionBranchVmElm.Children.Add(feedBackSelectionBranchSafetySinleturnElm);

                        var safeSinleturnTypeElm = SafeEncoderType.Singleturn;
                        // Same fixed CRC as the AX891x singleturn leaf.
                        var safeSinleturnPrivalixLeafElm = new FeedbackSelectionLeafVm(new Feedback())
                        {
                            SelectionName = FeedbackChoiceVmGenerator.PrivalixOct24Bit,
                            Crc = 54240,// crc for feedback type"Privalix Oct 24 Bit . safe singleturn"
                            Type = safeSinleturnTypeElm,
                            IsVisible = false,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC,
                        };
                        feedBackSelectionBranchSafetySinleturnElm.Children.Add(safeSinleturnPrivalixLeafElm);

                        feedBackSelectionBranchSafetySinleturnElm.ResetSelection();

                        var noSafetyEncoderTypeElm = SafeEncoderType.None;
                        // Third child of the root, after both safety branches.
                        var noSafetyEncoderLeafElm = new FeedbackSelectionLeafVm(new Feedback())
                        {
                            SelectionName = FeedbackChoiceVmGenerator.NoSafetyEncoder,
                            Crc = UnsetCrc,
                            Type = noSafetyEncoderTypeElm,
                            IsVisible = false,
                            SharedSizeGroup = FeedbackChoiceVmGenerator.SHAREDSIZEGROUP_CHOICE_CRC
                        };
                        feedBackSelectionBranchVmElm.Children.Add(noSafetyEncoderLeafElm);

                        // Runs after both sub-branch resets, so every branch below the root is
                        // already reset.
                        feedBackSelectionBranchVmElm.ResetSelection();

                        feedBackSelectionNodeVm = feedBackSelectionBranchVmElm;
                        break;
                    }

                default:
                    // Unknown flavours throw; the braces around the cases above do not change
                    // this.
                    throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
            }

            // Never null: each braced case assigns a root before its break.
            return feedBackSelectionNodeVm;
        }

        #region Nested classes

        /// <summary>
        /// Feedback whose encoder type is its own but whose CRC is forwarded to a shared feedback.
        /// Every wrapper built on the same instance reads and writes one CRC value.
        /// </summary>
        protected class CommonCrcFeedback : IFeedback
        {
            /// <summary>
            /// Target of every CRC read and write. It is set only in the constructor, since no
            /// member of this class reassigns it.
            /// </summary>
            private IFeedback mSharedCrcFeedback;

            public CommonCrcFeedback(IFeedback sharedCrcFeedback)
            {
                // A null shared feedback is rejected at once instead of failing later on the first
                // CRC access.
                this.mSharedCrcFeedback = sharedCrcFeedback ?? throw new ArgumentNullException("sharedCrcFeedback");
            }
            /// <summary>
            /// Kept per wrapper, not forwarded, so wrappers over the same holder can carry
            /// different encoder types. It starts at the enum's default value.
            /// </summary>
            public SafeEncoderType SafeEncoderType { get; set; }

            public ushort FeedbackParameterCrc
            {
                // Reads come straight from the holder, so a value written through any other
                // wrapper, or to the holder itself, shows here at once.
                get => mSharedCrcFeedback.FeedbackParameterCrc;
                // Writes pass the value through unchanged; any ushort from 0 to 65535 is accepted
                // here.
                set => mSharedCrcFeedback.FeedbackParameterCrc = value;
            }
        }
        #endregion
    }
}
