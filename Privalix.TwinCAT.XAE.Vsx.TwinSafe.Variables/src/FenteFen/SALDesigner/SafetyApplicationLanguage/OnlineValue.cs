namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// An online view value: the bytes read from the target for one port, variable or IO,
    /// formatted as text by the container that owns it.
    /// </summary>
    public class OnlineValue : IEnumerable<byte>
    {
        private readonly byte[] mValue;

        private readonly bool mIsAnalog;

        public OnlineValue(IOnlineValueContainer container, IEnumerable<byte> value)
            : this(container, value, false)
        {
        }

        public OnlineValue(IOnlineValueContainer container, IEnumerable<byte> value, bool isAnalog)
        {
            this.Container = container;
            this.mValue = value.ToArray();
            this.mIsAnalog = isAnalog;
        }

        /// <summary>
        /// Gets the container that formats this value
        /// </summary>
        public IOnlineValueContainer Container { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the value is shown highlighted: analog values always,
        /// others when any bit is set.
        /// </summary>
        public bool HasToBeHighlighted
        {
            get { return this.mIsAnalog || this.mValue.Any(b => b != 0); }
        }

        public override string ToString()
        {
            return this.Container.ConvertOnlineValueToString(this);
        }

        public string ToString(OnlineValueDesiredTextFormat desiredFormat)
        {
            return this.Container.ConvertOnlineValueToString(this, desiredFormat);
        }

        public IEnumerator<byte> GetEnumerator()
        {
            return ((IEnumerable<byte>)this.mValue).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
