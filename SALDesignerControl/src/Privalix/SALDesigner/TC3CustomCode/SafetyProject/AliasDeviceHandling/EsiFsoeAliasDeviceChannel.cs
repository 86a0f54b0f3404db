using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// A channel groups IOs of one alias device; Add and Remove keep each IO's Channel
    /// back-reference in step with this list.
    /// </summary>
    public class EsiFsoeAliasDeviceChannel : IAliasDeviceChannel
    {
        private const string ChannelNameFormat = "Channel {0}";

        private EsiFsoeAliasDevice mParent;

        private int mId;

        private System.Collections.Generic.List<EsiFsoeAliasDeviceIO> mIOs;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="id"></param>
        public EsiFsoeAliasDeviceChannel(EsiFsoeAliasDevice parent, int id)
        {
            mParent = parent;
            mId = id;
            mIOs = new System.Collections.Generic.List<EsiFsoeAliasDeviceIO>();
        }

        /// <summary>
        /// Adds given IO to channel.
        /// </summary>
        /// <param name="io"></param>
        public void Add(EsiFsoeAliasDeviceIO io)
        {
            mIOs.Add(io);
            // Re-adding an IO already in another channel does not remove it there, so callers must
            // Remove first to avoid one IO listed in two channels.
            io.Channel = this;
        }

        /// <summary>
        /// Removes an IO from channel.
        /// </summary>
        /// <param name="io"></param>
        public void Remove(EsiFsoeAliasDeviceIO io)
        {
            if (mIOs.Contains(io)) { mIOs.Remove(io); }
            // The back-reference is cleared only if it still points here, so removing from a
            // channel the IO has already left does not detach it from its current one.
            if (io.Channel == this) { io.Channel = null; }
        }

        /// <summary>
        /// IOs which are assigned to this channel.
        /// </summary>
        public System.Collections.Generic.List<IAliasDeviceIO> IOs
        {
            // Returns a new list on each call; adding to or removing from it does not change the
            // channel.
            get { return mIOs.Cast<IAliasDeviceIO>().ToList(); }
        }

        /// <summary>
        /// Retrieves channel id. Will be 0 for devices, that do not support
        /// multiple channels.
        /// </summary>
        public int Id
        {
            get { return mId; }
        }

        /// <summary>
        /// Retrieves name of channel. Used to display this channel in the UI.
        /// </summary>
        public string Name
        {
            // Ids are zero-based but shown one-based: id 0 is displayed as "Channel 1".
            get { return string.Format(ChannelNameFormat, mId + 1); }
        }

        /// <summary>
        /// Gets parent AliasDevice. Not null.
        /// </summary>
        public AliasDevice AliasDevice
        {
            get { return mParent; }
        }
    }
}
