namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Implements Semver version ranges.
    /// </summary>
    internal sealed class SemanticVersionRange : ICloneable, IEquatable<SemanticVersionRange>
    {
        #region Private Fields

        /// <summary>
        /// All five groups are optional, so the pattern alone accepts many shapes, the empty string
        /// among them. The checks in TryParse decide which shapes are valid.
        /// </summary>
        private const string GRP_OPENING = "Opening";
        private const string GRP_CLOSING = "Closing";
        private const string GRP_DELIMITER = "Delimiter";
        private const string GRP_VERSION_1 = "Version1";
        private const string GRP_VERSION_2 = "Version2";
        /// <summary>
        /// Version text without the comma, so Version1 ends at the delimiter. Each captured text is
        /// then parsed by SemanticVersion.TryParse.
        /// </summary>
        private const string REGEX_STR_VERSION = "[0-9a-zA-Z-+.]+";

        private static readonly string REGEX_STR_OPENING = string.Format(@"(?<{0}>\[|\()?", GRP_OPENING);
        private static readonly string REGEX_STR_CLOSING = string.Format(@"(?<{0}>\]|\))?", GRP_CLOSING);
        private static readonly string REGEX_STR_DELIMITER = string.Format(@"(?<{0}>,)?", GRP_DELIMITER);
        private static readonly string REGEX_STR_VERSION_1 = string.Format(@"(?<{0}>{1})?", GRP_VERSION_1, REGEX_STR_VERSION);
        private static readonly string REGEX_STR_VERSION_2 = string.Format(@"(?<{0}>{1})?", GRP_VERSION_2, REGEX_STR_VERSION);
        private static readonly string REGEX_STR = string.Format("{0}{1}{2}{3}{4}", REGEX_STR_OPENING, REGEX_STR_VERSION_1, REGEX_STR_DELIMITER, REGEX_STR_VERSION_2, REGEX_STR_CLOSING);
        private static readonly string REGEX_STR_FULL = string.Format(@"^{0}$", REGEX_STR);
        /// <summary>
        /// After the checks in TryParse, the accepted forms are "1.0.0" or "[1.0.0]" for one exact
        /// version, "[1.0.0,2.0.0)" for a span, and "(,2.0.0]" or "[1.0.0,)" for a range with one
        /// open end.
        /// </summary>
        private static readonly Regex REGEX = new Regex(REGEX_STR_FULL);

        #endregion

        #region Public Properties

        /// <summary>
        /// The minimum version in the range.
        /// </summary>
        public SemanticVersion VersionMin
        {
            get;
            private set;
        }

        /// <summary>
        /// The maximum version in the range.
        /// </summary>
        public SemanticVersion VersionMax
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates wheter <see cref="VersionMin" /> is exclusive or inclusive to the range. Is always exclusive, if 
        /// <see cref="VersionMin" /> is null.
        /// </summary>
        public bool VersionMinIsExclusive
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates wheter <see cref="VersionMax" /> is exclusive or inclusive to the range. Is always exclusive, if 
        /// <see cref="VersionMax" /> is null.
        /// </summary>
        public bool VersionMaxIsExclusive
        {
            get;
            private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves both bounds null and both flags false, a state the public constructor rejects.
        /// Only TryParse and Clone use it, and they set the properties themselves.
        /// </summary>
        private SemanticVersionRange()
        {
        }

        /// <summary>
        /// Implements Semver version ranges.
        /// </summary>
        /// <param name="exactVersion">The exact version defining the single version in this range.</param>
        public SemanticVersionRange(SemanticVersion exactVersion)
            : this(exactVersion, exactVersion)
        {
        }

        /// <summary>
        /// Implements Semver version ranges.
        /// </summary>
        /// <param name="versionMin">The minimum version of the range.</param>
        /// <param name="versionMax">The maximum version of the range.</param>
        /// <throws>ArgumentException if a bound is null or the minimum version is greater than the maximum version.</throws>
        public SemanticVersionRange(SemanticVersion versionMin, SemanticVersion versionMax)
            : this(versionMin, versionMax, false, false)
        {
        }

        /// <summary>
        /// Implements Semver version ranges.
        /// </summary>
        /// <param name="versionMin">The minimum version of the range. If null, the range has no lower bound.</param>
        /// <param name="versionMax">The maximum version of the range. If null, the range has no upper bound.</param>
        /// <param name="versionMinIsExclusive">
        /// Indicates wheter <paramref name="versionMin" /> should be exclusive or inclusive to the range. Must be exclusive, if 
        /// <paramref name="versionMin" /> is null.
        /// </param>
        /// <param name="versionMaxIsExclusive">
        /// Indicates wheter <paramref name="versionMax" /> should be exclusive or inclusive to the range. Must be exclusive, if 
        /// <paramref name="versionMax" /> is null.
        /// </param>
        public SemanticVersionRange(SemanticVersion versionMin, SemanticVersion versionMax, bool versionMinIsExclusive, bool versionMaxIsExclusive)
        {
            // Rules enforced here: at least one bound is given, min is not above max, a missing
            // bound is exclusive, and an equal pair is inclusive at both ends, since (x,x] or
            // [x,x) would hold nothing.
            if (null == versionMin && null == versionMax)
            {
                throw new ArgumentException("At least one version must be specified.");
            }

            // The comparison ignores build metadata, so 1.0.0+b and 1.0.0+a count as equal bounds.
            if (null != versionMin && null != versionMax && versionMin > versionMax)
            {
                throw new ArgumentException("'versionMin' must be less than or equal to 'versionMax'.");
            }

            if (null == versionMin && !versionMinIsExclusive)
            {
                throw new ArgumentException("'versionMinIsExclusive' cannot be false, if 'versionMin' is null.");
            }

            if (null == versionMax && !versionMaxIsExclusive)
            {
                throw new ArgumentException("'versionMaxIsExclusive' cannot be false, if 'versionMax' is null.");
            }

            if (null != versionMin && null != versionMax && versionMin == versionMax && versionMinIsExclusive)
            {
                throw new ArgumentException("'versionMinIsExclusive' cannot be true, if 'versionMin' is equal to 'versionMax'.");
            }

            if (null != versionMin && null != versionMax && versionMin == versionMax && versionMaxIsExclusive)
            {
                throw new ArgumentException("'versionMaxIsExclusive' cannot be true, if 'versionMin' is equal to 'versionMax'.");
            }

            this.VersionMinIsExclusive = versionMinIsExclusive;
            this.VersionMaxIsExclusive = versionMaxIsExclusive;
            // Bounds are rebuilt from major, minor, patch and pre-release only, so any build
            // metadata passed in is dropped.
            this.VersionMin = (null != versionMin) ? new SemanticVersion(versionMin.Major, versionMin.Minor, versionMin.Patch, versionMin.PreRelease) : null;
            this.VersionMax = (null != versionMax) ? new SemanticVersion(versionMax.Major, versionMax.Minor, versionMax.Patch, versionMax.PreRelease) : null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks wheter the given version falls into the version range of this instance.
        /// </summary>
        /// <param name="version">The version to check.</param>
        /// <returns>True, if the given version falls into the version range of this instance, false otherwise.</returns>
        public bool Contains(SemanticVersion version)
        {
            // For "[1.0.0,2.0.0)": 1.0.0 and 1.5.0 are inside and 2.0.0 is not. 2.0.0-beta is
            // inside, because a pre-release ranks below its release.
            if (null != this.VersionMin)
            {
                if (this.VersionMinIsExclusive && version <= this.VersionMin)
                {
                    return false;
                }
                else if (!this.VersionMinIsExclusive && version < this.VersionMin)
                {
                    return false;
                }
            }

            if (null != this.VersionMax)
            {
                if (this.VersionMaxIsExclusive && version >= this.VersionMax)
                {
                    return false;
                }
                else if (!this.VersionMaxIsExclusive && version > this.VersionMax)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Parses a version range from the given string.
        /// </summary>
        /// <param name="text">The string to parse.</param>
        /// <returns>Returns the successfully parsed version range.</returns>
        /// <exception cref="FormatException">If the given string is not in a valid format.</exception>
        public static SemanticVersionRange Parse(string text)
        {
            SemanticVersionRange range = null;
            if (!TryParse(text, out range))
            {
                throw new FormatException();
            }

            return range;
        }

        /// <summary>
        /// Tries to parse a version range from the given string.
        /// </summary>
        /// <param name="text">The string to parse.</param>
        /// <param name="range">The successfully parsed version range or an empty range.</param>
        /// <returns>Returns true, if the string has been parsed successfully, false otherwise.</returns>
        public static bool TryParse(string text, out SemanticVersionRange range)
        {
            // On failure the out value is this empty range, never null, so callers must go by the
            // return value.
            range = new SemanticVersionRange();
            // The empty string would otherwise satisfy the all-optional pattern.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            Match m = REGEX.Match(text);
            if (!m.Success)
            {
                return false;
            }

            if (!m.Groups[GRP_OPENING].Success && !m.Groups[GRP_VERSION_1].Success && !m.Groups[GRP_DELIMITER].Success && !m.Groups[GRP_VERSION_2].Success && !m.Groups[GRP_CLOSING].Success)
            {
                return false;
            }

            // Brackets must come in pairs: "[1.0.0" and "1.0.0)" fail.
            if (m.Groups[GRP_OPENING].Success != m.Groups[GRP_CLOSING].Success)
            {
                return false;
            }

            // Without brackets only a single exact version is allowed, so "1.0.0,2.0.0" fails.
            if (!m.Groups[GRP_OPENING].Success)
            {
                if (m.Groups[GRP_DELIMITER].Success || m.Groups[GRP_VERSION_2].Success)
                {
                    return false;
                }
            }

            SemanticVersion vMin = null;
            SemanticVersion vMax = null;
            bool? minIsExclusive = null;
            bool? maxIsExclusive = null;
            // Each version text must parse on its own. "1.0" fails because all three core parts
            // are required.
            if (m.Groups[GRP_VERSION_1].Success && !SemanticVersion.TryParse(m.Groups[GRP_VERSION_1].Value, out vMin))
            {
                return false;
            }

            if (m.Groups[GRP_VERSION_2].Success && !SemanticVersion.TryParse(m.Groups[GRP_VERSION_2].Value, out vMax))
            {
                return false;
            }

            // The bracket characters set the flags: "(" and ")" mean exclusive, "[" and "]" mean
            // inclusive.
            if (m.Groups[GRP_OPENING].Success)
            {
                if(m.Groups[GRP_OPENING].Value == "(")
                {
                    minIsExclusive = true;
                }
                else if(m.Groups[GRP_OPENING].Value == "[")
                {
                    minIsExclusive = false;
                }
                else
                {
                    return false;
                }
            }

            if (m.Groups[GRP_CLOSING].Success)
            {
                if (m.Groups[GRP_CLOSING].Value == ")")
                {
                    maxIsExclusive = true;
                }
                else if (m.Groups[GRP_CLOSING].Value == "]")
                {
                    maxIsExclusive = false;
                }
                else
                {
                    return false;
                }
            }

            // Reversed bounds such as "[2.0.0,1.0.0]" return false instead of throwing as the
            // constructor would.
            if ((null != vMin) && (null != vMax) && vMin > vMax)
            {
                return false;
            }

            // A lone version without a comma is an exact range, either bare or in square brackets.
            // "(1.0.0)" and "[1.0.0)" fail.
            if ((null != vMin) && !m.Groups[GRP_DELIMITER].Success && (null == vMax))
            {
                if (minIsExclusive.HasValue != maxIsExclusive.HasValue)
                {
                    return false;
                }

                if (minIsExclusive.HasValue && minIsExclusive.Value)
                {
                    return false;
                }

                if (maxIsExclusive.HasValue && maxIsExclusive.Value)
                {
                    return false;
                }

                // Both bounds point to the same parsed instance, which keeps any build metadata.
                // Both flags stay false from the private constructor.
                range.VersionMin = vMin;
                range.VersionMax = vMin;
                return true;
            }

            // With brackets a comma is required from here on; "[]", for example, ends here.
            if (!m.Groups[GRP_DELIMITER].Success)
            {
                return false;
            }

            // Two open ends, as in "(,)", are rejected, as the constructor does.
            if (null == vMin && null == vMax)
            {
                return false;
            }

            // A missing bound must be exclusive: "[,2.0.0]" and "[1.0.0,]" fail.
            if (null == vMin && minIsExclusive.HasValue && !minIsExclusive.Value)
            {
                return false;
            }

            if (null == vMax && maxIsExclusive.HasValue && !maxIsExclusive.Value)
            {
                return false;
            }

            // Equal bounds must be inclusive at both ends: "[1.0.0,1.0.0)" and "(1.0.0,1.0.0]" fail.
            if ((null != vMin) && (null != vMax) && vMin == vMax && (minIsExclusive.Value || maxIsExclusive.Value))
            {
                return false;
            }

            range.VersionMin = vMin;
            range.VersionMax = vMax;
            // Brackets are certain to be present here, because a comma without brackets was
            // rejected earlier.
            range.VersionMinIsExclusive = m.Groups[GRP_OPENING].Value == "(";
            range.VersionMaxIsExclusive = m.Groups[GRP_CLOSING].Value == ")";
            return true;
        }

        #endregion

        #region Public Methods && Properties

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Returns the created cloned instance.</returns>
        public object Clone()
        {
            // The initializer can reach the private setters. Bounds are cloned, so the copy holds
            // its own instances.
            return new SemanticVersionRange()
            {
                VersionMin = (null != this.VersionMin) ? this.VersionMin.Clone() as SemanticVersion : null,
                VersionMax = (null != this.VersionMax) ? this.VersionMax.Clone() as SemanticVersion : null,
                VersionMinIsExclusive = this.VersionMinIsExclusive,
                VersionMaxIsExclusive = this.VersionMaxIsExclusive
            };
        }

        /// <summary>
        /// Compares this with the given instance.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>True if this is equal to <paramref name="other"/>, false otherwise.</returns>
        public bool Equals(SemanticVersionRange other)
        {
            if (null == other)
            {
                return false;
            }

            // SemanticVersion == handles null bounds and ignores build metadata.
            return
                this.VersionMin == other.VersionMin &&
                this.VersionMax == other.VersionMax &&
                this.VersionMinIsExclusive == other.VersionMinIsExclusive &&
                this.VersionMaxIsExclusive == other.VersionMaxIsExclusive;
        }

        /// <summary>
        /// Compares this with the given instance.
        /// </summary>
        /// <param name="obj">The instance to compare with.</param>
        /// <returns>True if this is equal to <paramref name="obj "/>, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            SemanticVersionRange other = obj as SemanticVersionRange;
            return this.Equals(other);
        }

        /// <summary>
        /// Gets the hash code value for this instance.
        /// </summary>
        /// <returns>Returns the hash code value.</returns>
        public override int GetHashCode()
        {
            int hashcode = 0;
            // Each flag sets one of two distinct bits, 1<<0 or 1<<8 for the lower bound and 1<<16
            // or 1<<24 for the upper, so the four flag pairs differ. Both inclusive gives 0x10001
            // before the bound hashes are mixed in.
            hashcode = hashcode ^ (1 << (this.VersionMinIsExclusive ? 8 : 0));
            hashcode = hashcode ^ (1 << (this.VersionMaxIsExclusive ? 24 : 16));
            hashcode = hashcode ^ ((null != this.VersionMin) ? this.VersionMin.GetHashCode() : 0);
            hashcode = hashcode ^ ((null != this.VersionMax) ? this.VersionMax.GetHashCode() : 0);
            return hashcode;
        }

        /// <summary>
        /// Converts the instance value to its pack string representation.
        /// </summary>
        /// <returns>Returns the string representation.</returns>
        public override string ToString()
        {
            // An exact range prints as the bare version, which TryParse reads back as an exact
            // range.
            if (null != this.VersionMin && this.VersionMin == this.VersionMax)
            {
                return this.VersionMin.ToString();
            }

            string text = string.Empty;
            // An open end prints as nothing, e.g. "(,2.0.0]". The constructor rules guarantee that
            // its bracket is exclusive.
            text += (this.VersionMinIsExclusive ? "(" : "[");
            text += (null != this.VersionMin) ? this.VersionMin.ToString() : string.Empty;
            text += ",";
            text += (null != this.VersionMax) ? this.VersionMax.ToString() : string.Empty;
            text += this.VersionMaxIsExclusive ? ")" : "]";
            return text;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Equal to (==) operator overload.
        /// </summary>
        /// <param name="a">Left side operand.</param>
        /// <param name="b">Right side operand.</param>
        /// <returns>True if <paramref name="a"/> is equal to <paramref name="b"/>, false otherwise.</returns>
        public static bool operator ==(SemanticVersionRange a, SemanticVersionRange b)
        {
            // The casts to object keep the null checks from recursing into this operator.
            if ((object)a == null)
            {
                return (object)b == null;
            }

            return a.Equals(b);
        }

        /// <summary>
        /// Not equal to (!=) operator overload.
        /// </summary>
        /// <param name="a">Left side operand.</param>
        /// <param name="b">Right side operand.</param>
        /// <returns>True if <paramref name="a"/> is not equal to <paramref name="b"/>, false otherwise.</returns>
        public static bool operator !=(SemanticVersionRange a, SemanticVersionRange b)
        {
            return !(a == b);
        }

        #endregion
    }
}
