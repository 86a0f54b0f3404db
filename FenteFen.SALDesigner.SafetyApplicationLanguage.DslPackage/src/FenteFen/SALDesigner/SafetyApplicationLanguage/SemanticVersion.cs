namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Implements a Semver 2.0.0 compliant version.
    /// </summary>
    /// <see cref="http://semver.org/spec/v2.0.0.html"/>
    internal sealed class SemanticVersion : ICloneable, IComparable, IComparable<SemanticVersion>, IEquatable<SemanticVersion>
    {
        #region Private Fields

        /// <summary>
        /// Group names are shared by the pattern strings below and by the Groups lookups in the
        /// setters and TryParse. Renaming one side only makes the lookup return a group that never
        /// succeeds.
        /// </summary>
        private const string GRP_VERSION_CORE = "VersionCore";
        private const string GRP_VERSION_CORE_MAJOR = "Major";
        private const string GRP_VERSION_CORE_MINOR = "Minor";
        private const string GRP_VERSION_CORE_PATCH = "Patch";
        private const string GRP_PRERELEASE = "PreRelease";
        private const string GRP_PRERELEASE_IDENTIFIER = "PreReleaseIdentifier";
        private const string GRP_BUILD = "Build";
        private const string GRP_BUILD_IDENTIFIER = "BuildIdentifier";
        private const string REGEX_STR_NUMERIC = "[0-9]+";
        private const string REGEX_STR_ALPHA_NUMERIC_AND_HYPHEN = "[0-9a-zA-Z-]+";
        /// <summary>
        /// Anchors a pattern so the whole input must match, not just a part of it. Without the
        /// anchors "x1.2.3y" would be accepted.
        /// </summary>
        private const string REGEX_FORMAT = @"^{0}$";

        /// <summary>
        /// Placeholder {4} is the digits-only pattern for all three parts. "10.0.3" yields Major
        /// "10", Minor "0" and Patch "3", and no sign or whitespace is allowed.
        /// </summary>
        private static readonly string REGEX_STR_VERSION_CORE = string.Format("(?<{0}>(?<{1}>{4})\\.(?<{2}>{4})\\.(?<{3}>{4}))", GRP_VERSION_CORE, GRP_VERSION_CORE_MAJOR, GRP_VERSION_CORE_MINOR, GRP_VERSION_CORE_PATCH, REGEX_STR_NUMERIC);
        /// <summary>
        /// The identifier group name is reused inside the repetition, so its Captures hold every
        /// dot-separated identifier in order: "rc.1" gives "rc" and "1". An empty identifier, as in
        /// "rc..1", does not match.
        /// </summary>
        private static readonly string REGEX_STR_PRERELEASE = string.Format("(?<{0}>(?<{1}>{2})(\\.(?<{1}>{2}))*)", GRP_PRERELEASE, GRP_PRERELEASE_IDENTIFIER, REGEX_STR_ALPHA_NUMERIC_AND_HYPHEN);
        private static readonly string REGEX_STR_BUILD = string.Format("(?<{0}>(?<{1}>{2})(\\.(?<{1}>{2}))*)", GRP_BUILD, GRP_BUILD_IDENTIFIER, REGEX_STR_ALPHA_NUMERIC_AND_HYPHEN);
        /// <summary>
        /// Core first, then an optional "-pre-release", then an optional "+build", always in this
        /// order, e.g. "1.2.3-rc.1+build.5". In "1.2.3+b-x" the hyphen stays inside the build
        /// identifier "b-x".
        /// </summary>
        private static readonly string REGEX_STR_FULL = string.Format(@"{0}(-{1})?(\+{2})?", REGEX_STR_VERSION_CORE, REGEX_STR_PRERELEASE, REGEX_STR_BUILD);

        private static readonly Regex REGEX_FULL = new Regex(string.Format(REGEX_FORMAT, REGEX_STR_FULL));

        /// <summary>
        /// The part patterns are also anchored on their own, so the PreRelease and Build setters
        /// can check a bare value without a core.
        /// </summary>
        private static readonly Regex REGEX_VERSION_CORE = new Regex(string.Format(REGEX_FORMAT, REGEX_STR_VERSION_CORE));
        private static readonly Regex REGEX_PRERELEASE = new Regex(string.Format(REGEX_FORMAT, REGEX_STR_PRERELEASE));
        private static readonly Regex REGEX_BUILD = new Regex(string.Format(REGEX_FORMAT, REGEX_STR_BUILD));
        /// <summary>
        /// Separates numeric from alphanumeric pre-release identifiers: "0123" counts as numeric,
        /// "1a" does not.
        /// </summary>
        private static readonly Regex REGEX_NUMERIC = new Regex(string.Format(REGEX_FORMAT, REGEX_STR_NUMERIC));

        /// <summary>
        /// Patch lives in the Build slot of System.Version. Revision stays undefined (-1) whether
        /// the value comes from three ints or from parsing three parts, so core equality and
        /// hashing agree across both paths.
        /// </summary>
        private Version _VersionCore;
        /// <summary>
        /// Null and an empty array both mean "none". The getters, IsPreRelease and CompareTo treat
        /// the two alike.
        /// </summary>
        private string[] _PrereleaseIdentifiers;
        private string[] _BuildIdentifiers;

        #endregion

        #region Public Properties

        /// <summary>
        /// The Major version component. Breaking changes to the public API.
        /// </summary>
        public int Major
        {
            get
            {
                return this._VersionCore.Major;
            }
        }

        /// <summary>
        /// The Minor version component. New features, but backward compatible.
        /// </summary>
        public int Minor
        {
            get
            {
                return this._VersionCore.Minor;
            }
        }

        /// <summary>
        /// The Patch version component. Backward compatible bug fixes.
        /// </summary>
        public int Patch
        {
            get
            {
                // System.Version calls its third component Build. That is the semantic Patch, not
                // the build metadata below.
                return this._VersionCore.Build;
            }
        }

        /// <summary>
        /// Pre-release versions. Denoted by appending a hyphen
        /// and a series of dot separared identifiers immediately following the patch version.
        /// Identifiers MUST be comprised of only ASCII alphanumerics and hyphen [0-9A-Za-z-].
        /// Identifiers MUST NOT be empty. Numeric identifiers MUST NOT include leading zeroes.
        /// Pre-release versions have a lower precedence than the associated normal version.
        /// A pre-release version indicates that the version is unstable and might not satisfy
        /// the intended compatibility requirements as denoted by its associated normal version.
        /// </summary>
        public string PreRelease
        {
            get
            {
                // Returns null rather than an empty string, so ToString appends no stray hyphen.
                if (this._PrereleaseIdentifiers == null || this._PrereleaseIdentifiers.Length == 0)
                {
                    return null;
                }

                return string.Join(".", this._PrereleaseIdentifiers);
            }
            private set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this._PrereleaseIdentifiers = null;
                    return;
                }

                // Null or empty clears the value. Anything else must consist entirely of
                // dot-separated identifiers, or FormatException is thrown: "beta.2" passes, while
                // "beta_2" and "beta." do not.
                Match m = REGEX_PRERELEASE.Match(value);
                if (m == null || !m.Success || !m.Groups[GRP_PRERELEASE].Success || m.Groups[GRP_PRERELEASE_IDENTIFIER].Captures.Count == 0)
                {
                    throw new FormatException();
                }

                this.SetPreRelease(m);
            }
        }

        /// <summary>
        /// Build metadata. Denoted by appending a plus sign
        /// and a series of dot separared identifiers immediately following the patch or pre-release version.
        /// Identifiers MUST be comprised of only ASCII alphanumerics and hyphen [0-9A-Za-z-].
        /// Identifiers MUST NOT be empty. Build metadata SHOULD be ignored when determining version precedence.
        /// Thus, two versions that differ only in the build metadata, have the same precedence.
        /// </summary>
        public string Build
        {
            get
            {
                if (this._BuildIdentifiers == null || this._BuildIdentifiers.Length == 0)
                {
                    return null;
                }

                return string.Join(".", this._BuildIdentifiers);
            }
            private set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this._BuildIdentifiers = null;
                    return;
                }

                // Same rules as PreRelease. A leading "+" is rejected because the plus sign is not
                // part of the stored metadata.
                Match m = REGEX_BUILD.Match(value);
                if (m == null || !m.Success || !m.Groups[GRP_BUILD].Success || m.Groups[GRP_BUILD_IDENTIFIER].Captures.Count == 0)
                {
                    throw new FormatException();
                }

                this.SetBuild(m);
            }
        }

        /// <summary>
        /// Read-only bool property to indicate if the version includes a pre-release.
        /// </summary>
        public bool IsPreRelease
        {
            get
            {
                return this._PrereleaseIdentifiers != null && this._PrereleaseIdentifiers.Length != 0;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only TryParse and Clone use this, and they fill the fields directly. The core stays null
        /// until they do.
        /// </summary>
        private SemanticVersion()
        {
        }

        /// <summary>
        /// Implements a Semver 2.0.0 compliant version.
        /// </summary>
        /// <param name="major">The major version component.</param>
        /// <param name="minor">The minor version component.</param>
        public SemanticVersion(int major, int minor)
            : this(major, minor, 0)
        {
        }

        /// <summary>
        /// Implements a Semver 2.0.0 compliant version.
        /// </summary>
        /// <param name="major">The major version component.</param>
        /// <param name="minor">The minor version component.</param>
        /// <param name="patch">The patch version component.</param>
        public SemanticVersion(int major, int minor, int patch)
            : this(major, minor, patch, null)
        {
        }

        /// <summary>
        /// Implements a Semver 2.0.0 compliant version.
        /// </summary>
        /// <param name="major">The major version component.</param>
        /// <param name="minor">The minor version component.</param>
        /// <param name="patch">The patch version component.</param>
        /// <param name="preRelease">The pre-release version information.</param>
        public SemanticVersion(int major, int minor, int patch, string preRelease)
            : this(major, minor, patch, preRelease, null)
        {
        }

        /// <summary>
        /// Implements a Semver 2.0.0 compliant version.
        /// </summary>
        /// <param name="major">The major version component.</param>
        /// <param name="minor">The minor version component.</param>
        /// <param name="patch">The patch version component.</param>
        /// <param name="preRelease">The pre-release version information.</param>
        /// <param name="build">The build version information.</param>
        public SemanticVersion(int major, int minor, int patch, string preRelease, string build)
        {
            // Version throws ArgumentOutOfRangeException for a negative component. The setters run
            // after the core is set and throw FormatException on bad text, so a failed call yields
            // no instance.
            this._VersionCore = new Version(major, minor, patch);
            this.PreRelease = preRelease;
            this.Build = build;
        }

        #endregion

        #region Named Constructors

        /// <summary>
        /// Copies the identifier captures into a new array. The match must come from a pattern that
        /// defines the pre-release groups, either the full pattern or the pre-release one.
        /// </summary>
        private void SetPreRelease(Match match)
        {
            if (match.Success)
            {
                CaptureCollection identifiers = match.Groups[GRP_PRERELEASE_IDENTIFIER].Captures;
                this._PrereleaseIdentifiers = new string[identifiers.Count];
                for (int i = 0; i < identifiers.Count; i++)
                {
                    this._PrereleaseIdentifiers[i] = identifiers[i].Value;
                }
            }
            else
            {
                this._PrereleaseIdentifiers = null;
            }
        }

        /// <summary>
        /// Same as SetPreRelease, but for the build identifier captures.
        /// </summary>
        private void SetBuild(Match match)
        {
            if (match.Success)
            {
                CaptureCollection identifiers = match.Groups[GRP_BUILD_IDENTIFIER].Captures;
                this._BuildIdentifiers = new string[identifiers.Count];
                for (int i = 0; i < identifiers.Count; i++)
                {
                    this._BuildIdentifiers[i] = identifiers[i].Value;
                }
            }
            else
            {
                this._BuildIdentifiers = null;
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Parses a Semver 2.0.0 version string.
        /// </summary>
        /// <param name="text">The string to parse.</param>
        /// <returns>Returns the Semver 2.0.0 compliant version instance for the given string.</returns>
        public static SemanticVersion Parse(string text)
        {
            SemanticVersion version = null;
            // Throws FormatException instead of handing back null when parsing fails.
            if (!TryParse(text, out version))
            {
                throw new FormatException();
            }

            return version;
        }

        /// <summary>
        /// Attempts a Semver 2.0.0 compliant parse operation for the given string.
        /// </summary>
        /// <param name="text">The string to parse.</param>
        /// <param name="version">The parsed version or null, if the parsing failed.</param>
        /// <returns>Returns a bool indicating if the parse operation succeeded.</returns>
        public static bool TryParse(string text, out SemanticVersion version)
        {
            version = null;
            var matchCollection = REGEX_FULL.Matches(text);
            // The pattern is anchored, so a successful match spans the whole text and there is at
            // most one match.
            if (matchCollection == null || matchCollection.Count != 1 || !matchCollection[0].Success)
            {
                return false;
            }

            Match m = matchCollection[0];
            SemanticVersion v = new SemanticVersion();
            Version vCore;
            // The pattern only checks for digits. A part beyond int range, e.g. "99999999999.0.0",
            // matches the pattern but fails here, and the parse returns false.
            if (!m.Groups[GRP_VERSION_CORE].Success || !Version.TryParse(m.Groups[GRP_VERSION_CORE].Value, out vCore))
            {
                return false;
            }

            v._VersionCore = vCore;
            // Absent optional parts leave their fields null, the same state the constructors
            // produce for null or empty text.
            if (m.Groups[GRP_PRERELEASE].Success && m.Groups[GRP_PRERELEASE_IDENTIFIER].Success && m.Groups[GRP_PRERELEASE_IDENTIFIER].Captures.Count > 0)
            {
                v.SetPreRelease(m);
            }

            if (m.Groups[GRP_BUILD].Success && m.Groups[GRP_BUILD_IDENTIFIER].Success && m.Groups[GRP_BUILD_IDENTIFIER].Captures.Count > 0)
            {
                v.SetBuild(m);
            }

            version = v;
            return true;
        }

        /// <summary>
        /// Orders two identifiers at the same position: two numeric ones by value, a numeric one
        /// below an alphanumeric one, otherwise by text. The array elements come from regex
        /// captures, so CompareTo never passes null here.
        /// </summary>
        private static int ComparePreReleaseIdentifier(string a, string b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }

            if (b == null)
            {
                throw new ArgumentNullException("b");
            }

            bool aIsNumeric = REGEX_NUMERIC.IsMatch(a);
            bool bIsNumeric = REGEX_NUMERIC.IsMatch(b);
            if (aIsNumeric)
            {
                if (bIsNumeric)
                {
                    // Both parts are numeric. Therefore they are compared numerically.
                    return ComparePreReleaseIdentifierNumerically(a, b);
                }
                else
                {
                    // Part A is a numeric value and is less than part B.
                    return -1;
                }
            }
            else
            {
                if (bIsNumeric)
                {
                    // Part B is a numeric value and is less than part A.
                    return 1;
                }
                else
                {
                    // Both parts compare alphanumerically, case insesitive.
                    return string.Compare(a, b, true);
                }
            }
        }

        /// <summary>
        /// Both inputs are digits only, so each value is non-negative and the subtraction cannot
        /// overflow. int.TryParse fails only above int.MaxValue, so such an identifier ranks above
        /// every parsable one: "2147483648" &gt; "5".
        /// </summary>
        private static int ComparePreReleaseIdentifierNumerically(string a, string b)
        {
            int aInt = 0;
            int bInt = 0;
            bool aSuccess = int.TryParse(a, out aInt);
            bool bSuccess = int.TryParse(b, out bInt);
            if (aSuccess)
            {
                if (bSuccess)
                {
                    // Both numeric identifier can be represented as integer values. Therefore they are compared numerically.
                    return aInt - bInt;
                }
                else
                {
                    // The identifier B could not be represented as integer value, but is still numeric. Therefore A is less than B.
                    return -1;
                }
            }
            else
            {
                if (bSuccess)
                {
                    // The identifier A could not be represented as integer value, but is still numeric. Therefore B is less than A.
                    return 1;
                }
                else
                {
                    // Sort length first.
                    if (a.Length > b.Length)
                    {
                        return 1;
                    }
                    else if (a.Length < b.Length)
                    {
                        return -1;
                    }

                    // Assuming the identifiers cannot be represented as integer values because of their length. Both compare alphanumerically, case insesitive.
                    return string.Compare(a, b, true);
                }
            }
        }

        #endregion

        #region ICloneable Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Returns the created cloned instance.</returns>
        public object Clone()
        {
            // The arrays are copied rather than shared, so the clone and the source hold separate
            // identifier arrays. The strings themselves are immutable and stay shared.
            SemanticVersion clone = new SemanticVersion();
            clone._VersionCore = this._VersionCore.Clone() as Version;
            if (this._PrereleaseIdentifiers != null)
            {
                int length = this._PrereleaseIdentifiers.Length;
                clone._PrereleaseIdentifiers = new string[length];
                Array.Copy(this._PrereleaseIdentifiers, clone._PrereleaseIdentifiers, length);
            }

            if (this._BuildIdentifiers != null)
            {
                int length = this._BuildIdentifiers.Length;
                clone._BuildIdentifiers = new string[length];
                Array.Copy(this._BuildIdentifiers, clone._BuildIdentifiers, length);
            }

            return clone;
        }

        #endregion

        #region IComparable Methods

        /// <summary>
        /// Compares this with the given instance.
        /// </summary>
        /// <param name="obj">The instance to compare with.</param>
        /// <returns>-1 if this is less than  <paramref name="obj "/>, 0 if this is equal to <paramref name="obj "/>, 1 if this is greater than <paramref name="obj "/>.</returns>
        public int CompareTo(object obj)
        {
            // A null object ranks below any version. An object of another type throws
            // ArgumentException instead of being compared.
            if (obj == null)
            {
                return 1;
            }

            SemanticVersion other = obj as SemanticVersion;
            if (null == other)
            {
                throw new ArgumentException(string.Format("Must be a {0}", this.GetType().Name), "obj");
            }

            return this.CompareTo(other);
        }

        #endregion

        #region IComparable<SemanticVersion> Methods

        /// <summary>
        /// Compares this with the given instance.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>-1 if this is less than  <paramref name="other "/>, 0 if this is equal to <paramref name="other"/>, 1 if this is greater than <paramref name="other"/>.</returns>
        public int CompareTo(SemanticVersion other)
        {
            // Only the sign of the result carries meaning; the core steps return the difference,
            // e.g. 3.0.0 against 1.0.0 gives 2. Components are never negative, so the difference
            // cannot overflow.
            if (null == other)
            {
                return 1;
            }

            if (this.Major != other.Major)
            {
                return this.Major - other.Major;
            }

            if (this.Minor != other.Minor)
            {
                return this.Minor - other.Minor;
            }

            if (this.Patch != other.Patch)
            {
                return this.Patch - other.Patch;
            }

            // Build metadata plays no part in the order. If either side has no pre-release, the
            // result is other count minus this count: 1.0.0 against 1.0.0-alpha gives 1 - 0 = 1,
            // and two releases give 0.
            int thisPrereleaseIdentifiersCount = this._PrereleaseIdentifiers != null ? this._PrereleaseIdentifiers.Length : 0;
            int otherPrereleaseIdentifiersCount = other._PrereleaseIdentifiers != null ? other._PrereleaseIdentifiers.Length : 0;
            if (thisPrereleaseIdentifiersCount == 0 || otherPrereleaseIdentifiersCount == 0)
            {
                // If there is any pre-release, this has a lower precedence than the instance to compare with.
                return otherPrereleaseIdentifiersCount - thisPrereleaseIdentifiersCount;
            }

            // Identifiers are compared pairwise up to the length of the shorter list, and the
            // first difference decides.
            for (int i = 0; i < thisPrereleaseIdentifiersCount && i < otherPrereleaseIdentifiersCount; i++)
            {
                string thisIdentifier = this._PrereleaseIdentifiers[i];
                string otherIdentifier = other._PrereleaseIdentifiers[i];
                int cmp = ComparePreReleaseIdentifier(thisIdentifier, otherIdentifier);
                if (cmp != 0)
                {
                    return cmp;
                }
            }

            // When the common prefix is equal, the longer list ranks higher: 1.0.0-alpha <
            // 1.0.0-alpha.1.
            return thisPrereleaseIdentifiersCount - otherPrereleaseIdentifiersCount;
        }

        #endregion

        #region IEquatable<SemanticVersion> Methods

        /// <summary>
        /// Compares this with the given instance.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>True if this is equal to <paramref name="other "/>, false otherwise.</returns>
        public bool Equals(SemanticVersion other)
        {
            if (null == other)
            {
                return false;
            }

            // Equality follows CompareTo, so versions that differ only in build metadata are
            // equal: 1.0.0+a equals 1.0.0+b.
            return this.CompareTo(other) == 0;

        }

        #endregion

        #region Public Methods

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

            SemanticVersion other = obj as SemanticVersion;
            return this.Equals(other);
        }

        /// <summary>
        /// Gets the hash code value for this instance.
        /// </summary>
        /// <returns>Returns the hash code value.</returns>
        public override int GetHashCode()
        {
            // Build identifiers are left out of the hash, matching Equals, which ignores them.
            int hashcode = this._VersionCore.GetHashCode();
            if (this._PrereleaseIdentifiers != null)
            {
                foreach (var id in this._PrereleaseIdentifiers)
                {
                    hashcode ^= id.GetHashCode();
                }
            }

            return hashcode;
        }

        /// <summary>
        /// Converts the instance value to its Semver 2.0.0 string representation.
        /// </summary>
        /// <returns>Returns the string representation.</returns>
        public override string ToString()
        {
            // ToString(3) prints major.minor.patch only. With the revision undefined, ToString(4)
            // would throw.
            string version = this._VersionCore.ToString(3);
            string prerelease = this.PreRelease;
            string build = this.Build;

            if (!string.IsNullOrEmpty(prerelease))
            {
                version = string.Concat(version, "-", prerelease);
            }

            if (!string.IsNullOrEmpty(build))
            {
                version = string.Concat(version, "+", build);
            }

            return version;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Equal to (==) operator overload.
        /// </summary>
        /// <param name="a">Left side operand.</param>
        /// <param name="b">Right side operand.</param>
        /// <returns>True if <paramref name="a"/> is equal to <paramref name="b"/>, false otherwise.</returns>
        public static bool operator ==(SemanticVersion a, SemanticVersion b)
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
        public static bool operator !=(SemanticVersion a, SemanticVersion b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Less than (&lt;) operator overload.
        /// </summary>
        /// <param name="a">Left side operand.</param>
        /// <param name="b">Right side operand.</param>
        /// <returns>True if <paramref name="a"/> is less than <paramref name="b"/>, false otherwise.</returns>
        public static bool operator <(SemanticVersion a, SemanticVersion b)
        {
            // A null left operand throws. A null right operand ranks below any version, so x <
            // null is false.
            if ((object)a == null)
            {
                throw new ArgumentNullException("a");
            }

            return a.CompareTo(b) < 0;
        }

        /// <summary>
        /// Less than or equal to (&lt;=) operator overload.
        /// </summary>
        /// <param name="a">Left side operand.</param>
        /// <param name="b">Right side operand.</param>
        /// <returns>True if <paramref name="a"/> is less than or equal to <paramref name="b"/>, false otherwise.</returns>
        public static bool operator <=(SemanticVersion a, SemanticVersion b)
        {
            if ((object)a == null)
            {
                throw new ArgumentNullException("a");
            }

            return a.CompareTo(b) <= 0;
        }

        /// <summary>
        /// Greater than (&gt;) operator overload.
        /// </summary>
        /// <param name="a">Left side operand.</param>
        /// <param name="b">Right side operand.</param>
        /// <returns>True if <paramref name="a"/> is greater than <paramref name="b"/>, false otherwise.</returns>
        public static bool operator >(SemanticVersion a, SemanticVersion b)
        {
            // Evaluated as b < a, so a null b throws ArgumentNullException naming "a", and a null
            // a yields false.
            return b < a;
        }

        /// <summary>
        /// Greater than or equal to (&gt;=) operator overload.
        /// </summary>
        /// <param name="a">Left side operand.</param>
        /// <param name="b">Right side operand.</param>
        /// <returns>True if <paramref name="a"/> is greater than or equal to <paramref name="b"/>, false otherwise.</returns>
        public static bool operator >=(SemanticVersion a, SemanticVersion b)
        {
            return b <= a;
        }

        #endregion
    }
}
