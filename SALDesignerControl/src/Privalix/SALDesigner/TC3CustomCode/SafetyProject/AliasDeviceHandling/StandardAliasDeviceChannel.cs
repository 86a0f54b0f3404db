/*
 * Represents one channel of a standard alias device: it holds the parent device, a numeric id and
 * a list of IOs, and builds a one-based display name from the id.
 */
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class StandardAliasDeviceChannel : IAliasDeviceChannel
    {
        private StandardAliasDevice mParentAliasDevice;
        private string mStandardChannelName = "Channel";

        public StandardAliasDeviceChannel(StandardAliasDevice parent, int channelId)
        {
            mParentAliasDevice = parent;
            Id = channelId;
            IOs = new List<IAliasDeviceIO>();
        }

        /// <summary>
        /// Only the Id is copied; IOs starts empty, and CopyFrom on the device fills it.
        /// </summary>
        public StandardAliasDeviceChannel(StandardAliasDevice parent, StandardAliasDeviceChannel toCopy)
            : this(parent, toCopy.Id)
        {
        }

        public List<IAliasDeviceIO> IOs
        {
            get;
            private set;
        }

        public int Id
        {
            get;
            private set;
        }

        public string Name
        {
            // One-based: Id 0 gives "Channel 1".
            get { return string.Format("{0} {1}", mStandardChannelName, Id + 1); }
        }

        public AliasDevice AliasDevice
        {
            get { return mParentAliasDevice; }
        }
    }
}
