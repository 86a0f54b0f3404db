/*
 * Builds one lookup table shared by the whole process, which pairs each serialized model and
 * diagram name of the safety application language with a fixed unsigned constant and an integer.
 * The table is exposed together with the CRC parameters it was created from. The static
 * constructor runs once, before any member of the class is first used. It fixes the encoding to
 * UTF-8, creates the dictionary from the polynomial, initial value and encoding, and fills it with
 * literal entries only when the encoding's web name is "utf-8". Callers then read the same
 * dictionary instance through CrcDictionary, so any state it holds is shared by all of them.
 */
using System;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Marked as not CLS-compliant because the public members expose uint, which is outside the
    /// Common Language Specification. Languages without unsigned integer types may not be able to
    /// consume these members directly.
    /// </summary>
    [CLSCompliant(false)]
    public static class ModelAndDiagramCrcSettings
    {
        /// <summary>
        /// The single shared instance, assigned only in the static constructor and never reassigned
        /// afterwards. The reference handed out by CrcDictionary therefore stays the same for the
        /// life of the application domain.
        /// </summary>
        private static ModelAndDiagramCrcDictionary mCrcDictionary;

        /// <summary>
        /// Set once in the static constructor and read twice there: once when the dictionary is
        /// created and once by the web-name check. It must therefore be assigned before either of
        /// those runs.
        /// </summary>
        private static Encoding mEncoding;

        /// <summary>
        /// 0x04C11DB7 is the CRC-32 generator polynomial of IEEE 802.3, written in normal form
        /// (most significant bit first) with the x^32 term implied. The getter returns the literal
        /// on each call instead of storing it, so editing it here changes what the static
        /// constructor passes to the dictionary.
        /// </summary>
        public static uint GeneratorPolynomial
        {
            get { return 0x04C11DB7; }
        }

        /// <summary>
        /// A getter over a literal, read by the static constructor when it builds the dictionary.
        /// Changing it changes only what is passed to the dictionary constructor; the literal
        /// unsigned constants in the entries below stay exactly as written.
        /// </summary>
        public static uint InitialValue
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns the encoding chosen in the static constructor. The runtime runs that constructor
        /// before code outside the class can reach any static member, so external callers never see
        /// this field unassigned.
        /// </summary>
        public static Encoding Encoding
        {
            get { return mEncoding; }
        }

        /// <summary>
        /// Returns the already-built dictionary. Every call yields the same object, so whatever
        /// state it holds is seen by every caller and is never rebuilt or reset by this class.
        /// </summary>
        public static ModelAndDiagramCrcDictionary CrcDictionary
        {
            get { return mCrcDictionary; }
        }

        /// <summary>
        /// The runtime calls this static constructor once, thread-safely, before the first access
        /// to any static member. Order matters inside it: the encoding is set first because the
        /// dictionary constructor reads it through the Encoding property, and the dictionary must
        /// exist before any Add call.
        /// </summary>
        static ModelAndDiagramCrcSettings()
        {
            // Must stay first. If the assignment moved below the dictionary creation, the Encoding
            // property would still return null at that point, and null would be passed to the
            // dictionary constructor.
            mEncoding = Encoding.UTF8;
            // Built from the three public settings, so the dictionary and this class report the
            // same polynomial, initial value and encoding. It is created whatever the encoding is,
            // so CrcDictionary never returns null even when the block below is skipped.
            mCrcDictionary = new ModelAndDiagramCrcDictionary(GeneratorPolynomial, InitialValue, Encoding);
            // Entries are added only when the web name equals "utf-8", compared ordinally and
            // ignoring case. Encoding.UTF8 reports "utf-8", so with the assignment above the block
            // runs. Switching to UTF-16, whose web name is "utf-16", would leave the dictionary
            // without any of these literal entries.
            if (string.Compare(Encoding.WebName, "utf-8", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Each call passes a name, a fixed unsigned constant and an integer, and the
                // integer follows eight times the name's length. For example, "namedElement" has
                // 12 characters and gets 96. Being ASCII identifiers, the names take one UTF-8
                // byte per character.
                mCrcDictionary.Add("namedElement", 3623404099U, 96);
                // A name ending in "Moniker" is seven characters longer than its base name, so its
                // integer is 56 higher. Here "namedElement" with 96 becomes "namedElementMoniker"
                // with 152, and the same step repeats for every base and moniker pair below.
                mCrcDictionary.Add("namedElementMoniker", 3941509458U, 152);
                mCrcDictionary.Add("name", 2313773924U, 32);
                // Output port element and its moniker: 7 characters give 56, and adding the
                // 7-character suffix gives 14 characters and 112.
                mCrcDictionary.Add("outPort", 1517717868U, 56);
                mCrcDictionary.Add("outPortMoniker", 1996626799U, 112);
                mCrcDictionary.Add("replacementValue", 2444125100U, 128);
                mCrcDictionary.Add("replacementValueGroupNotInRun", 3874768393U, 232);
                // Names for the safety application root element and its properties.
                // "safetyApplication" has 17 characters and gets 136, and its moniker has 24
                // characters and gets 192.
                mCrcDictionary.Add("safetyApplication", 2760096892U, 136);
                mCrcDictionary.Add("safetyApplicationMoniker", 4137192238U, 192);
                mCrcDictionary.Add("mapState", 881125583U, 64);
                mCrcDictionary.Add("mapDiag", 2451019463U, 56);
                mCrcDictionary.Add("groupOrderId", 2991334960U, 96);
                mCrcDictionary.Add("passificationAllowed", 1853505714U, 160);
                mCrcDictionary.Add("temporaryDeactivationAllowed", 1553206490U, 224);
                mCrcDictionary.Add("permamentDeactivationAllowed", 1969601813U, 224);
                mCrcDictionary.Add("timeoutPassificationAllowed", 3749204929U, 216);
                mCrcDictionary.Add("xmlid", 1737530444U, 40);
                // At 31 characters, "analogFBOutputReplacementValues" gets 248. This shows the
                // integer grows with the full identifier length, with no cap applied in these
                // literals.
                mCrcDictionary.Add("analogFBOutputReplacementValues", 494376016U, 248);
                mCrcDictionary.Add("verifyAnalogFBInputsIfStart", 91105325U, 216);
                mCrcDictionary.Add("comments", 4095683557U, 64);
                mCrcDictionary.Add("networks", 618696041U, 64);
                mCrcDictionary.Add("twinSAFEGroupAliasPorts", 2780068933U, 184);
                mCrcDictionary.Add("variables", 473956959U, 72);
                // A two-character name: "fb" gets 16. Adding "Moniker" gives 9 characters and 72,
                // the same 56 step seen for longer names.
                mCrcDictionary.Add("fb", 554965045U, 16);
                mCrcDictionary.Add("fbMoniker", 624981085U, 72);
                mCrcDictionary.Add("functionName", 785444628U, 96);
                mCrcDictionary.Add("inPorts", 2321383597U, 56);
                mCrcDictionary.Add("outPorts", 3429051119U, 64);
                mCrcDictionary.Add("parameterPorts", 3816541953U, 112);
                // Function block port element with its properties. "functionBlockPort" has 17
                // characters and gets 136, and "portNum" has 7 characters and gets 56.
                mCrcDictionary.Add("functionBlockPort", 943065879U, 136);
                mCrcDictionary.Add("functionBlockPortMoniker", 2943929340U, 192);
                mCrcDictionary.Add("portName", 1994900495U, 64);
                mCrcDictionary.Add("portNum", 958502030U, 56);
                mCrcDictionary.Add("objectIndex", 1705692011U, 88);
                mCrcDictionary.Add("varId", 649556640U, 40);
                mCrcDictionary.Add("filter", 430015088U, 48);
                mCrcDictionary.Add("portDataType", 3999163665U, 96);
                mCrcDictionary.Add("assignedVariable", 2956442159U, 128);
                mCrcDictionary.Add("targetFunctionBlockPorts", 3865351455U, 192);
                mCrcDictionary.Add("portMappings", 3926647072U, 96);
                mCrcDictionary.Add("functionBlockPortReferences", 3111268624U, 216);
                mCrcDictionary.Add("localRefLinkTargetFBPorts", 1767516481U, 200);
                mCrcDictionary.Add("fbPortGlobalVariableReferences", 3503143942U, 240);
                // Input port element and the channel-related properties that follow it. "inPort"
                // has 6 characters and gets 48, and "inPortMoniker" has 13 characters and gets
                // 104.
                mCrcDictionary.Add("inPort", 3456544395U, 48);
                mCrcDictionary.Add("inPortMoniker", 4070756352U, 104);
                mCrcDictionary.Add("channelInterface", 4003529615U, 128);
                mCrcDictionary.Add("discrepancyTime", 1421177584U, 120);
                mCrcDictionary.Add("deactivate1", 3036948463U, 88);
                mCrcDictionary.Add("deactivate2", 3091661110U, 88);
                mCrcDictionary.Add("maxDeviation", 553608329U, 96);
                mCrcDictionary.Add("resetTime", 2762799927U, 72);
                mCrcDictionary.Add("comment", 1416788941U, 56);
                mCrcDictionary.Add("commentMoniker", 1178082488U, 112);
                mCrcDictionary.Add("text", 4090753449U, 32);
                mCrcDictionary.Add("currentNetworkOrderId", 2400540960U, 168);
                mCrcDictionary.Add("subjects", 958842937U, 64);
                mCrcDictionary.Add("safetyApplicationHasComments", 3243288966U, 224);
                mCrcDictionary.Add("safetyApplicationHasCommentsMoniker", 4149951775U, 280);
                // Shape names add the 5 characters "Shape" to the element name, a step of 40.
                // "inPort" with 48 becomes "inPortShape" with 88, and the shape's moniker then
                // adds 56 more to reach 144.
                mCrcDictionary.Add("inPortShape", 2246125755U, 88);
                mCrcDictionary.Add("inPortShapeMoniker", 985221531U, 144);
                mCrcDictionary.Add("outPortShape", 218461042U, 96);
                mCrcDictionary.Add("outPortShapeMoniker", 1483228278U, 152);
                mCrcDictionary.Add("componentShape", 922295001U, 112);
                mCrcDictionary.Add("componentShapeMoniker", 311067933U, 168);
                mCrcDictionary.Add("commentBoxShape", 2269528611U, 120);
                mCrcDictionary.Add("commentBoxShapeMoniker", 1442990722U, 176);
                mCrcDictionary.Add("alignment", 1198957620U, 72);
                // Link element names for connections drawn on the diagram. "associationLink" has
                // 15 characters and gets 120; "commentLink" has 11 characters and gets 88.
                mCrcDictionary.Add("associationLink", 1363080603U, 120);
                mCrcDictionary.Add("associationLinkMoniker", 1307381953U, 176);
                mCrcDictionary.Add("commentLink", 1931316402U, 88);
                mCrcDictionary.Add("commentLinkMoniker", 531268775U, 144);
                // The diagram's own name and moniker. The name has 32 characters and gets 256, and
                // the moniker has 39 characters and gets 312.
                mCrcDictionary.Add("safetyApplicationLanguageDiagram", 4186616255U, 256);
                mCrcDictionary.Add("safetyApplicationLanguageDiagramMoniker", 2087367065U, 312);
                mCrcDictionary.Add("parameterPort", 3660619113U, 104);
                mCrcDictionary.Add("parameterPortMoniker", 3541668501U, 160);
                mCrcDictionary.Add("timing", 4083144265U, 48);
                mCrcDictionary.Add("isIcon", 3494874919U, 48);
                mCrcDictionary.Add("table", 444120622U, 40);
                mCrcDictionary.Add("checkbox", 3307628667U, 64);
                // The first of the per-block-type entries, each pairing an element name, its
                // moniker and any block-specific properties. "fBAnd" has 5 characters and gets 40,
                // and its moniker gets 96.
                mCrcDictionary.Add("fBAnd", 476147062U, 40);
                mCrcDictionary.Add("fBAndMoniker", 688553398U, 96);
                mCrcDictionary.Add("numberOfInputs", 3766258139U, 112);
                mCrcDictionary.Add("functionBlockShape", 3791876216U, 144);
                mCrcDictionary.Add("functionBlockShapeMoniker", 1985996967U, 200);
                // Shapes for these block types, which follow the same +40 step: "fBAnd" with 40
                // becomes "fBAndShape" with 80, and "fBAndShapeMoniker" gets 136.
                mCrcDictionary.Add("fBAndShape", 3461802383U, 80);
                mCrcDictionary.Add("fBAndShapeMoniker", 364539338U, 136);
                mCrcDictionary.Add("functionBlockPortShape", 760474042U, 176);
                mCrcDictionary.Add("functionBlockPortShapeMoniker", 2144515362U, 232);
                mCrcDictionary.Add("wiredLink", 2704884188U, 72);
                mCrcDictionary.Add("wiredLinkMoniker", 4219323492U, 128);
                mCrcDictionary.Add("wiredLinkConnector", 4143119529U, 144);
                mCrcDictionary.Add("wiredLinkConnectorMoniker", 701586698U, 200);
                mCrcDictionary.Add("color", 1910979692U, 40);
                mCrcDictionary.Add("thickness", 1954152416U, 72);
                mCrcDictionary.Add("expandedManuallyRouted", 3119052063U, 176);
                mCrcDictionary.Add("paramPortShape", 4133607576U, 112);
                mCrcDictionary.Add("paramPortShapeMoniker", 4112697775U, 168);
                mCrcDictionary.Add("portMapping", 306343738U, 88);
                mCrcDictionary.Add("portMappingMoniker", 2116910736U, 144);
                mCrcDictionary.Add("direction", 1905576935U, 72);
                mCrcDictionary.Add("dataType", 2032588658U, 64);
                mCrcDictionary.Add("aliasPorts", 4149451230U, 80);
                mCrcDictionary.Add("functionBlockPortHasPortMappings", 2389297388U, 256);
                mCrcDictionary.Add("functionBlockPortHasPortMappingsMoniker", 3595345037U, 312);
                // Passed with a capital N, while the entry after it begins in lowercase. The
                // integers, 56 and 112, depend only on length, so the difference in case does not
                // show in them.
                mCrcDictionary.Add("Network", 3916498738U, 56);
                mCrcDictionary.Add("networkMoniker", 3720696617U, 112);
                mCrcDictionary.Add("networkName", 558279375U, 88);
                mCrcDictionary.Add("intId", 4275363277U, 40);
                mCrcDictionary.Add("networkOrderId", 2797716647U, 112);
                mCrcDictionary.Add("functionBlocks", 3761930765U, 112);
                mCrcDictionary.Add("fbs", 1695393129U, 24);
                mCrcDictionary.Add("userFunctionBlocks", 3551140699U, 144);
                mCrcDictionary.Add("safetyApplicationHasNetworks", 296685322U, 224);
                mCrcDictionary.Add("safetyApplicationHasNetworksMoniker", 71458016U, 280);
                mCrcDictionary.Add("networkSwimLane", 543636119U, 120);
                mCrcDictionary.Add("networkSwimLaneMoniker", 679724568U, 176);
                // More block types, each with its moniker and any options. "fBEstop" has 7
                // characters and gets 56, and "safeInputsAfterDiscError" has 24 characters and
                // gets 192.
                mCrcDictionary.Add("fBEstop", 3051450501U, 56);
                mCrcDictionary.Add("fBEstopMoniker", 4108767656U, 112);
                mCrcDictionary.Add("safeInputsAfterDiscError", 1523764763U, 192);
                mCrcDictionary.Add("fBMon", 3897928792U, 40);
                mCrcDictionary.Add("fBMonMoniker", 2760146028U, 96);
                mCrcDictionary.Add("manualFunctionTest", 2978972725U, 144);
                mCrcDictionary.Add("fBConnShutdown", 574993359U, 112);
                mCrcDictionary.Add("fBConnShutdownMoniker", 849528536U, 168);
                mCrcDictionary.Add("fBDecouple", 2416627525U, 80);
                mCrcDictionary.Add("fBDecoupleMoniker", 3823215312U, 136);
                mCrcDictionary.Add("fBOpmode", 1124762346U, 64);
                mCrcDictionary.Add("fBOpmodeMoniker", 3935242104U, 120);
                mCrcDictionary.Add("fBOr", 2608381275U, 32);
                mCrcDictionary.Add("fBOrMoniker", 2743155003U, 88);
                mCrcDictionary.Add("fBEdm", 326169144U, 40);
                mCrcDictionary.Add("fBEdmMoniker", 3278212350U, 96);
                mCrcDictionary.Add("fBMuting", 3923467819U, 64);
                mCrcDictionary.Add("fBMutingMoniker", 2026038860U, 120);
                mCrcDictionary.Add("sequentialInputs", 2962209602U, 128);
                mCrcDictionary.Add("backwardsMode", 178207201U, 104);
                mCrcDictionary.Add("oSSDCheckOptional", 267400286U, 136);
                mCrcDictionary.Add("fBRs", 2459801816U, 32);
                mCrcDictionary.Add("fBRsMoniker", 1499912254U, 88);
                mCrcDictionary.Add("fBSr", 1145390259U, 32);
                mCrcDictionary.Add("fBSrMoniker", 4039618194U, 88);
                mCrcDictionary.Add("fBTof", 3704242479U, 40);
                mCrcDictionary.Add("fBTofMoniker", 3357253401U, 96);
                mCrcDictionary.Add("fBTon", 4207062167U, 40);
                mCrcDictionary.Add("fBTonMoniker", 479674919U, 96);
                mCrcDictionary.Add("fBTwohand", 4178389503U, 72);
                mCrcDictionary.Add("fBTwohandMoniker", 2261071553U, 128);
                // Shape and shape-moniker pairs for the block types added above.
                // "fBConnShutdownShape" has 19 characters and gets 152, and its moniker has 26
                // characters and gets 208.
                mCrcDictionary.Add("fBConnShutdownShape", 1278506366U, 152);
                mCrcDictionary.Add("fBConnShutdownShapeMoniker", 1902969742U, 208);
                mCrcDictionary.Add("fBDecoupleShape", 2522083326U, 120);
                mCrcDictionary.Add("fBDecoupleShapeMoniker", 3248229816U, 176);
                mCrcDictionary.Add("fBEdmShape", 2347715180U, 80);
                mCrcDictionary.Add("fBEdmShapeMoniker", 1725212695U, 136);
                mCrcDictionary.Add("fBEstopShape", 4202907627U, 96);
                mCrcDictionary.Add("fBEstopShapeMoniker", 202299449U, 152);
                mCrcDictionary.Add("fBMonShape", 3504030479U, 80);
                mCrcDictionary.Add("fBMonShapeMoniker", 1461983144U, 136);
                mCrcDictionary.Add("fBMutingShape", 3124303933U, 104);
                mCrcDictionary.Add("fBMutingShapeMoniker", 1933765802U, 160);
                mCrcDictionary.Add("fBOpmodeShape", 2754921586U, 104);
                mCrcDictionary.Add("fBOpmodeShapeMoniker", 840509270U, 160);
                mCrcDictionary.Add("fBOrShape", 1351865352U, 72);
                mCrcDictionary.Add("fBOrShapeMoniker", 437673072U, 128);
                mCrcDictionary.Add("fBRsShape", 2822471864U, 72);
                mCrcDictionary.Add("fBRsShapeMoniker", 4095686061U, 128);
                mCrcDictionary.Add("fBSrShape", 4232373713U, 72);
                mCrcDictionary.Add("fBSrShapeMoniker", 1531751785U, 128);
                mCrcDictionary.Add("fBTofShape", 728665840U, 80);
                mCrcDictionary.Add("fBTofShapeMoniker", 3263480102U, 136);
                mCrcDictionary.Add("fBTonShape", 4063159600U, 80);
                mCrcDictionary.Add("fBTonShapeMoniker", 2581668107U, 136);
                mCrcDictionary.Add("fBTwohandShape", 3135619757U, 112);
                mCrcDictionary.Add("fBTwohandShapeMoniker", 253788816U, 168);
                // Alias port element with its identifying properties. "aliasPort" has 9 characters
                // and gets 72; "sdsId" has 5 characters and gets 40.
                mCrcDictionary.Add("aliasPort", 545425172U, 72);
                mCrcDictionary.Add("aliasPortMoniker", 564476764U, 128);
                mCrcDictionary.Add("sdsId", 3993955483U, 40);
                mCrcDictionary.Add("channelId", 3509280023U, 72);
                mCrcDictionary.Add("channelName", 842344411U, 88);
                mCrcDictionary.Add("functionId", 2811846956U, 80);
                mCrcDictionary.Add("portMappingHasAliasPorts", 1277698500U, 192);
                mCrcDictionary.Add("portMappingHasAliasPortsMoniker", 701235156U, 248);
                mCrcDictionary.Add("twinSAFEGroupAliasPort", 3085646490U, 176);
                mCrcDictionary.Add("twinSAFEGroupAliasPortMoniker", 1109258298U, 232);
                mCrcDictionary.Add("groupPortGlobalVariableReferences", 1421401339U, 264);
                // A long relationship name: "safetyApplicationHasTwinSAFEGroupAliasPort" has 42
                // characters and gets 336, and its moniker has 49 characters and gets 392.
                mCrcDictionary.Add("safetyApplicationHasTwinSAFEGroupAliasPort", 1896113573U, 336);
                mCrcDictionary.Add("safetyApplicationHasTwinSAFEGroupAliasPortMoniker", 509890308U, 392);
                // Arithmetic and comparison block types with their options. "fBCompare" has 9
                // characters and gets 72; "divisionRounding" has 16 characters and gets 128.
                mCrcDictionary.Add("fBAdd", 920367147U, 40);
                mCrcDictionary.Add("fBAddMoniker", 1200109560U, 96);
                mCrcDictionary.Add("fBCompare", 3741574376U, 72);
                mCrcDictionary.Add("fBCompareMoniker", 2730219725U, 128);
                mCrcDictionary.Add("compareMode", 96864389U, 88);
                mCrcDictionary.Add("fBCounter", 3184624736U, 72);
                mCrcDictionary.Add("fBCounterMoniker", 3477429609U, 128);
                mCrcDictionary.Add("fBDiv", 1753738633U, 40);
                mCrcDictionary.Add("fBDivMoniker", 1866470688U, 96);
                mCrcDictionary.Add("divisionRounding", 671283444U, 128);
                mCrcDictionary.Add("fBLimit", 3953411275U, 56);
                mCrcDictionary.Add("fBLimitMoniker", 3176071731U, 112);
                mCrcDictionary.Add("fBMul", 3678196088U, 40);
                mCrcDictionary.Add("fBMulMoniker", 1694536811U, 96);
                mCrcDictionary.Add("fBScaling", 1207801491U, 72);
                mCrcDictionary.Add("fBScalingMoniker", 1942586969U, 128);
                mCrcDictionary.Add("multiplicationFirst", 2499243943U, 152);
                mCrcDictionary.Add("fBSub", 4029560360U, 40);
                mCrcDictionary.Add("fBSubMoniker", 1512761337U, 96);
                // Shapes for the arithmetic block types. "fBAddShape" has 10 characters and gets
                // 80, which is 40 above the 40 of "fBAdd".
                mCrcDictionary.Add("fBAddShape", 599867979U, 80);
                mCrcDictionary.Add("fBAddShapeMoniker", 2892610862U, 136);
                mCrcDictionary.Add("fBCompareShape", 2281148103U, 112);
                mCrcDictionary.Add("fBCompareShapeMoniker", 3175618588U, 168);
                mCrcDictionary.Add("fBCounterShape", 1766048244U, 112);
                mCrcDictionary.Add("fBCounterShapeMoniker", 3458027813U, 168);
                mCrcDictionary.Add("fBDivShape", 2546306781U, 80);
                mCrcDictionary.Add("fBDivShapeMoniker", 26028990U, 136);
                mCrcDictionary.Add("fBLimitShape", 4063378933U, 96);
                mCrcDictionary.Add("fBLimitShapeMoniker", 2219360782U, 152);
                mCrcDictionary.Add("fBMulShape", 3983410679U, 80);
                mCrcDictionary.Add("fBMulShapeMoniker", 1460071485U, 136);
                mCrcDictionary.Add("fBScalingShape", 3242673691U, 112);
                mCrcDictionary.Add("fBScalingShapeMoniker", 3128140569U, 168);
                mCrcDictionary.Add("fBSubShape", 3398429913U, 80);
                mCrcDictionary.Add("fBSubShapeMoniker", 2723178739U, 136);
                // Speed and cam monitor block types with their timing and mode options.
                // "stopDetectionTime" has 17 characters and gets 136.
                mCrcDictionary.Add("fBSpeed", 2371327096U, 56);
                mCrcDictionary.Add("fBSpeedMoniker", 2466576108U, 112);
                mCrcDictionary.Add("overflow", 3898683279U, 64);
                mCrcDictionary.Add("fBCamMonitor", 3338303698U, 96);
                mCrcDictionary.Add("fBCamMonitorMoniker", 2798937973U, 152);
                mCrcDictionary.Add("stopDetectionTime", 281472901U, 136);
                mCrcDictionary.Add("allowedPositionJitter", 1545867487U, 168);
                mCrcDictionary.Add("operationMode", 1893554703U, 104);
                mCrcDictionary.Add("excentricMode", 332137449U, 104);
                mCrcDictionary.Add("pendulumMode", 2844958483U, 96);
                mCrcDictionary.Add("pressStartDelayTime", 3157061972U, 152);
                mCrcDictionary.Add("moveDetectionTime", 2723046206U, 136);
                mCrcDictionary.Add("minPositionChange", 4205913298U, 136);
                mCrcDictionary.Add("fBSpeedShape", 141461415U, 96);
                mCrcDictionary.Add("fBSpeedShapeMoniker", 3912804396U, 152);
                mCrcDictionary.Add("fBCamMonitorShape", 2709326171U, 136);
                mCrcDictionary.Add("fBCamMonitorShapeMoniker", 3122603288U, 192);
                // Load-sensing block type, its shapes and its table rows.
                mCrcDictionary.Add("fBLoadSensing", 399208413U, 104);
                mCrcDictionary.Add("fBLoadSensingMoniker", 4007387851U, 160);
                mCrcDictionary.Add("outside", 1768715411U, 56);
                mCrcDictionary.Add("loadSensingTableRows", 3262924678U, 160);
                mCrcDictionary.Add("fBLoadSensingShape", 74065424U, 144);
                mCrcDictionary.Add("fBLoadSensingShapeMoniker", 794334051U, 200);
                mCrcDictionary.Add("loadSensingTableRow", 134841233U, 152);
                mCrcDictionary.Add("loadSensingTableRowMoniker", 3988888610U, 208);
                mCrcDictionary.Add("index", 1972109684U, 40);
                // The single-character name "x" gets 8, the smallest integer in the list. The
                // two-character names "y1" and "y2" get 16, and a digit counts as one character.
                mCrcDictionary.Add("x", 3334271071U, 8);
                mCrcDictionary.Add("y1", 4178981840U, 16);
                mCrcDictionary.Add("y2", 4099216649U, 16);
                mCrcDictionary.Add("wY1", 2349480755U, 24);
                mCrcDictionary.Add("wY2", 2169052650U, 24);
                // Relationship between a load-sensing block and its table. It has 19 characters
                // and gets 152, and the moniker has 26 characters and gets 208.
                mCrcDictionary.Add("loadSensingHasTable", 440333129U, 152);
                mCrcDictionary.Add("loadSensingHasTableMoniker", 4122005078U, 208);
                mCrcDictionary.Add("commentReferencesNetworks", 4075717944U, 200);
                mCrcDictionary.Add("commentReferencesNetworksMoniker", 283808401U, 256);
                // User-defined function block element and its properties. "userFunctionBlock" has
                // 17 characters and gets 136; "schematicGuid" has 13 characters and gets 104.
                mCrcDictionary.Add("userFunctionBlock", 2782443293U, 136);
                mCrcDictionary.Add("userFunctionBlockMoniker", 1448781168U, 192);
                mCrcDictionary.Add("userFunctionName", 2957049883U, 128);
                mCrcDictionary.Add("schematicGuid", 805215038U, 104);
                mCrcDictionary.Add("userFunctionBlockShape", 3334997252U, 176);
                mCrcDictionary.Add("userFunctionBlockShapeMoniker", 2699310505U, 232);
                // Meta port elements and the references from them to the ports they describe.
                // "metaInPortReferencesInPort" has 26 characters and gets 208.
                mCrcDictionary.Add("metaInPort", 2343637402U, 80);
                mCrcDictionary.Add("metaInPortMoniker", 916534599U, 136);
                mCrcDictionary.Add("metaOutPort", 3465184112U, 88);
                mCrcDictionary.Add("metaOutPortMoniker", 980007466U, 144);
                mCrcDictionary.Add("metaInPortReferencesInPort", 1482094752U, 208);
                mCrcDictionary.Add("metaInPortReferencesInPortMoniker", 3161739427U, 264);
                mCrcDictionary.Add("metaOutPortReferencesOutPort", 1995608049U, 224);
                mCrcDictionary.Add("metaOutPortReferencesOutPortMoniker", 2256941817U, 280);
                mCrcDictionary.Add("metaParameterPort", 506689582U, 136);
                mCrcDictionary.Add("metaParameterPortMoniker", 3539378463U, 192);
                mCrcDictionary.Add("checkboxGuid", 3581128428U, 96);
                mCrcDictionary.Add("functionBlockGuid", 1740468603U, 136);
                mCrcDictionary.Add("metaParamPortReferencesParamPort", 2127299243U, 256);
                mCrcDictionary.Add("metaParamPortReferencesParamPortMoniker", 4001343152U, 312);
                // Analog function block element, its moniker and its shape. The name has 19
                // characters and gets 152, and "analogFunctionBlockShape" has 24 characters and
                // gets 192.
                mCrcDictionary.Add("analogFunctionBlock", 3414957005U, 152);
                mCrcDictionary.Add("analogFunctionBlockMoniker", 999577497U, 208);
                mCrcDictionary.Add("analogFunctionBlockShape", 1743623962U, 192);
                mCrcDictionary.Add("analogFunctionBlockShapeMoniker", 3351307884U, 248);
                // Function block base element with execution-order properties.
                // "orderOfExecutionSize" has 20 characters and gets 160, and "orderOfExecution"
                // has 16 characters and gets 128.
                mCrcDictionary.Add("functionBlock", 765731721U, 104);
                mCrcDictionary.Add("functionBlockMoniker", 811657479U, 160);
                mCrcDictionary.Add("instanceName", 1583641932U, 96);
                mCrcDictionary.Add("orderOfExecutionSize", 1994216415U, 160);
                mCrcDictionary.Add("orderOfExecution", 77871382U, 128);
                // Relationships from networks and blocks to their ports and children.
                // "networkHasFunctionBlockBases" has 28 characters and gets 224.
                mCrcDictionary.Add("networkHasFunctionBlockBases", 3086678594U, 224);
                mCrcDictionary.Add("networkHasFunctionBlockBasesMoniker", 2636196470U, 280);
                mCrcDictionary.Add("functionBlockBaseHasInPorts", 687999027U, 216);
                mCrcDictionary.Add("functionBlockBaseHasInPortsMoniker", 4193615948U, 272);
                mCrcDictionary.Add("functionBlockBaseHasOutPorts", 1871168568U, 224);
                mCrcDictionary.Add("functionBlockBaseHasOutPortsMoniker", 3956456764U, 280);
                mCrcDictionary.Add("functionBlockBaseHasParamPorts", 2839250151U, 240);
                mCrcDictionary.Add("functionBlockBaseHasParamPortsMoniker", 1490224552U, 296);
                mCrcDictionary.Add("commentReferencesSubjects", 4012425320U, 200);
                mCrcDictionary.Add("commentReferencesSubjectsMoniker", 2514524046U, 256);
                // Relationship names taken exactly as written. "functioBlockHasInPorts" has 22
                // characters and gets 176, and its moniker gets 232.
                mCrcDictionary.Add("functioBlockHasInPorts", 3632591944U, 176);
                mCrcDictionary.Add("functioBlockHasInPortsMoniker", 1628483670U, 232);
                mCrcDictionary.Add("functionBlockHasOutPorts", 2280439162U, 192);
                mCrcDictionary.Add("functionBlockHasOutPortsMoniker", 1190662560U, 248);
                mCrcDictionary.Add("functionBlockHasParamPorts", 1052133553U, 208);
                mCrcDictionary.Add("functionBlockHasParamPortsMoniker", 4240189447U, 264);
                mCrcDictionary.Add("userFunctionBlockHasInPorts", 2566110030U, 216);
                mCrcDictionary.Add("userFunctionBlockHasInPortsMoniker", 3337187355U, 272);
                mCrcDictionary.Add("userFunctionBlockHasOutPorts", 667625969U, 224);
                mCrcDictionary.Add("userFunctionBlockHasOutPortsMoniker", 459225617U, 280);
                mCrcDictionary.Add("userFunctionBlockHasParamPorts", 2390114538U, 240);
                mCrcDictionary.Add("userFunctionBlockHasParamPortsMoniker", 1946647156U, 296);
                mCrcDictionary.Add("networkHasFunctionBlocks", 4205642959U, 192);
                mCrcDictionary.Add("networkHasFunctionBlocksMoniker", 2889724941U, 248);
                mCrcDictionary.Add("networkHasUserFunctionBlocks", 2798356103U, 224);
                mCrcDictionary.Add("networkHasUserFunctionBlocksMoniker", 3240233151U, 280);
                mCrcDictionary.Add("functionBlockBaseShape", 1046552183U, 176);
                mCrcDictionary.Add("functionBlockBaseShapeMoniker", 4270285158U, 232);
                // Violation counter, SLI and envelope block types with their shapes.
                // "fBViolationCNT" has 14 characters and gets 112, and "fBSLI" has 5 characters
                // and gets 40.
                mCrcDictionary.Add("fBViolationCNT", 785843296U, 112);
                mCrcDictionary.Add("fBViolationCNTMoniker", 2189088095U, 168);
                mCrcDictionary.Add("fBSLI", 736453650U, 40);
                mCrcDictionary.Add("fBSLIMoniker", 1773766796U, 96);
                mCrcDictionary.Add("fBEnvelope", 1622923202U, 80);
                mCrcDictionary.Add("fBEnvelopeMoniker", 1817185926U, 136);
                mCrcDictionary.Add("fBViolationCNTShape", 279660175U, 152);
                mCrcDictionary.Add("fBViolationCNTShapeMoniker", 803572075U, 208);
                mCrcDictionary.Add("fBSLIShape", 1154289500U, 80);
                mCrcDictionary.Add("fBSLIShapeMoniker", 1745673878U, 136);
                mCrcDictionary.Add("fBEnvelopeShape", 3703579629U, 120);
                mCrcDictionary.Add("fBEnvelopeShapeMoniker", 2068948563U, 176);
                // Variable element, its usage collections and the relationships to them.
                // "variable" has 8 characters and gets 64; "safetyApplicationHasVariables" has 29
                // characters and gets 232.
                mCrcDictionary.Add("variable", 198900978U, 64);
                mCrcDictionary.Add("variableMoniker", 3048576234U, 120);
                mCrcDictionary.Add("usages", 2431252265U, 48);
                mCrcDictionary.Add("sourceUsages", 3030153079U, 96);
                mCrcDictionary.Add("targetUsages", 3112348634U, 96);
                mCrcDictionary.Add("safetyApplicationHasVariables", 2419419044U, 232);
                mCrcDictionary.Add("safetyApplicationHasVariablesMoniker", 2870204813U, 288);
                mCrcDictionary.Add("variableUsages", 128495745U, 112);
                mCrcDictionary.Add("variableUsagesMoniker", 210294497U, 168);
                mCrcDictionary.Add("variableHasUsages", 321391132U, 136);
                mCrcDictionary.Add("variableHasUsagesMoniker", 553466120U, 192);
                mCrcDictionary.Add("variableHasSourceUsages", 1831073514U, 184);
                mCrcDictionary.Add("variableHasSourceUsagesMoniker", 4194534271U, 240);
                mCrcDictionary.Add("variableHasTargetUsages", 1614621255U, 184);
                mCrcDictionary.Add("variableHasTargetUsagesMoniker", 921442723U, 240);
                mCrcDictionary.Add("variableUsage", 1488240845U, 104);
                mCrcDictionary.Add("variableUsageMoniker", 889092690U, 160);
                mCrcDictionary.Add("variableUsagesHasUsages", 1592989308U, 184);
                mCrcDictionary.Add("variableUsagesHasUsagesMoniker", 1602596310U, 240);
                // Usage kinds that point at ports or device IO. "fbPortUsage" has 11 characters
                // and gets 88; "aliasDeviceIoUsage" has 18 characters and gets 144.
                mCrcDictionary.Add("fbPortUsage", 1421838859U, 88);
                mCrcDictionary.Add("fbPortUsageMoniker", 3896558297U, 144);
                mCrcDictionary.Add("aliasDeviceIoUsage", 1790500954U, 144);
                mCrcDictionary.Add("aliasDeviceIoUsageMoniker", 2146639561U, 200);
                // "fbPortUsageReferencesFunctionBlockPort" has 38 characters and gets 304, and
                // adding "Moniker" gives 45 characters and 360.
                mCrcDictionary.Add("fbPortUsageReferencesFunctionBlockPort", 523160592U, 304);
                mCrcDictionary.Add("fbPortUsageReferencesFunctionBlockPortMoniker", 201805177U, 360);
                mCrcDictionary.Add("functionBlockPortReference", 3238907527U, 208);
                mCrcDictionary.Add("functionBlockPortReferenceMoniker", 494273680U, 264);
                mCrcDictionary.Add("portId", 817313956U, 48);
                mCrcDictionary.Add("lastKnownPath", 1483137615U, 104);
                mCrcDictionary.Add("globalReferenceLink", 2792593530U, 152);
                mCrcDictionary.Add("globalReferenceLinkMoniker", 537253747U, 208);
                mCrcDictionary.Add("localReferenceLink", 2002167158U, 144);
                mCrcDictionary.Add("localReferenceLinkMoniker", 34264775U, 200);
                mCrcDictionary.Add("groupPortUsage", 2605811642U, 112);
                mCrcDictionary.Add("groupPortUsageMoniker", 463364331U, 168);
                // Group port usage with its reference relationship. The relationship name has 46
                // characters and gets 368, and its moniker has 53 characters and gets 424.
                mCrcDictionary.Add("groupPortUsageReferencesTwinSAFEGroupAliasPort", 1759320113U, 368);
                mCrcDictionary.Add("groupPortUsageReferencesTwinSAFEGroupAliasPortMoniker", 1182113183U, 424);
                // Schematic and library identifiers, one per entry. "schematicFunctionblockId" has
                // 24 characters and gets 192; "ufbDefCrc" has 9 characters and gets 72.
                mCrcDictionary.Add("schematicPortId", 3240225148U, 120);
                mCrcDictionary.Add("schematicFunctionblockId", 3908701148U, 192);
                mCrcDictionary.Add("schematicVarId", 2358788593U, 112);
                mCrcDictionary.Add("notes", 1690547142U, 40);
                mCrcDictionary.Add("userFbId", 879068414U, 64);
                mCrcDictionary.Add("libraryGuid", 2113244142U, 88);
                mCrcDictionary.Add("ufbDefCrc", 2945025308U, 72);
                mCrcDictionary.Add("userFbIconBackgroundColor", 585304240U, 200);
                // Global variable reference elements and the relationships that attach them to
                // ports. "globalVariableReference" has 23 characters and gets 184.
                mCrcDictionary.Add("globalVariableReference", 2274536164U, 184);
                mCrcDictionary.Add("globalVariableReferenceMoniker", 3674786908U, 240);
                mCrcDictionary.Add("variableId", 2633424695U, 80);
                mCrcDictionary.Add("fbPortGlobalVariableReference", 2323365041U, 232);
                mCrcDictionary.Add("fbPortGlobalVariableReferenceMoniker", 3057487241U, 288);
                mCrcDictionary.Add("groupPortGlobalVariableReference", 1184321498U, 256);
                mCrcDictionary.Add("groupPortGlobalVariableReferenceMoniker", 532020382U, 312);
                mCrcDictionary.Add("functionBlockPortHasFbPortGlobalVariableReferences", 3767280222U, 400);
                mCrcDictionary.Add("functionBlockPortHasFbPortGlobalVariableReferencesMoniker", 3903237019U, 456);
                // The longest names in the list. This one has 58 characters and gets 464, and its
                // moniker has 65 characters and gets 520.
                mCrcDictionary.Add("twinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences", 493053716U, 464);
                mCrcDictionary.Add("twinSAFEGroupAliasPortHasGroupPortGlobalVariableReferencesMoniker", 69089590U, 520);
                mCrcDictionary.Add("isLocal", 2675698199U, 56);
                mCrcDictionary.Add("userFbPortName", 3480801726U, 112);
                mCrcDictionary.Add("useInUserFb", 1622552609U, 88);
                // XOR block type with its moniker, shape and shape moniker, stepping 40, 96, 80
                // and 136.
                mCrcDictionary.Add("fBXor", 2323135143U, 40);
                mCrcDictionary.Add("fBXorMoniker", 331651419U, 96);
                mCrcDictionary.Add("fBXorShape", 1329971846U, 80);
                mCrcDictionary.Add("fBXorShapeMoniker", 1343789698U, 136);
                // Names containing digits keep the same relation: "fBTon2" has 6 characters and
                // gets 48, and "fBTon2ShapeMoniker" has 18 characters and gets 144.
                mCrcDictionary.Add("fBTon2", 3106859553U, 48);
                mCrcDictionary.Add("fBTon2Moniker", 1054507057U, 104);
                mCrcDictionary.Add("fBTon2Shape", 312504726U, 88);
                mCrcDictionary.Add("fBTon2ShapeMoniker", 3971231400U, 144);
                mCrcDictionary.Add("startsWithRemainingTime", 4246350899U, 184);
                mCrcDictionary.Add("fBSLI2", 2344368511U, 48);
                mCrcDictionary.Add("fBSLI2Moniker", 3881917885U, 104);
                mCrcDictionary.Add("fBSLI2Shape", 1458756954U, 88);
                mCrcDictionary.Add("fBSLI2ShapeMoniker", 2352108310U, 144);
                // Options following the SLI2 entries. "overflowAllowed" and "exceededSupport" both
                // have 15 characters, so both get 120.
                mCrcDictionary.Add("overflowAllowed", 727001092U, 120);
                mCrcDictionary.Add("exceededSupport", 1707188705U, 120);
                mCrcDictionary.Add("fBSLP", 1161645933U, 40);
                mCrcDictionary.Add("fBSLPMoniker", 1263283891U, 96);
                mCrcDictionary.Add("fBSLPShape", 820290515U, 80);
                mCrcDictionary.Add("fBSLPShapeMoniker", 1829152996U, 136);
                // Scaling options for the SLP block type. "scalingFactorDenominator" has 24
                // characters and gets 192, and "scalingFactorNominator" has 22 characters and gets
                // 176.
                mCrcDictionary.Add("scalingUnit", 1527824629U, 88);
                mCrcDictionary.Add("scalingFactorDenominator", 1621805364U, 192);
                mCrcDictionary.Add("scalingFactorNominator", 2295519602U, 176);
                // Brake-test block type and its timing and encoder options. "brakeTestInterval"
                // has 17 characters and gets 136; "encoderSubMask" has 14 characters and gets 112.
                mCrcDictionary.Add("fBSBT", 967296325U, 40);
                mCrcDictionary.Add("fBSBTMoniker", 2328462627U, 96);
                mCrcDictionary.Add("fBSBTShape", 2286911492U, 80);
                mCrcDictionary.Add("fBSBTShapeMoniker", 1612259454U, 136);
                mCrcDictionary.Add("brakeTestInterval", 2095870160U, 136);
                mCrcDictionary.Add("maxPositionDeviation", 146028786U, 160);
                mCrcDictionary.Add("minDuration", 1591300024U, 88);
                mCrcDictionary.Add("maxDuration", 1956439995U, 88);
                mCrcDictionary.Add("encoderMask", 627696959U, 88);
                mCrcDictionary.Add("encoderSubMask", 694272246U, 112);
                // Advanced position monitor block type with its shape. "fBAdvPosMon" has 11
                // characters and gets 88, and "fBAdvPosMonShapeMoniker" has 23 characters and gets
                // 184.
                mCrcDictionary.Add("fBAdvPosMon", 622484674U, 88);
                mCrcDictionary.Add("fBAdvPosMonMoniker", 3487053266U, 144);
                mCrcDictionary.Add("fBAdvPosMonShape", 3278632919U, 128);
                mCrcDictionary.Add("fBAdvPosMonShapeMoniker", 3485184791U, 184);
                mCrcDictionary.Add("channelFeedback", 2395294273U, 120);
                mCrcDictionary.Add("physicalPorts", 3634341940U, 104);
                // Element-independent names start here. "dslVersion" has 10 characters and gets
                // 80, and "Id", with its capital I, has 2 characters and gets 16.
                mCrcDictionary.Add("dslVersion", 1100747847U, 80);
                mCrcDictionary.Add("Id", 2796969609U, 16);
                // Diagram layout names for bounds, child shapes and connector routing.
                // "absoluteBounds" has 14 characters and gets 112; "edgePoints" has 10 characters
                // and gets 80.
                mCrcDictionary.Add("absoluteBounds", 4153808927U, 112);
                mCrcDictionary.Add("nestedChildShapes", 2542381110U, 136);
                mCrcDictionary.Add("relativeChildShapes", 3355014220U, 152);
                mCrcDictionary.Add("edgePoints", 3917566135U, 80);
                mCrcDictionary.Add("fixedFrom", 983711455U, 72);
                mCrcDictionary.Add("fixedTo", 390217673U, 56);
                mCrcDictionary.Add("manuallyRouted", 854888052U, 112);
                mCrcDictionary.Add("nodes", 2034858934U, 40);
                // Begins with a capital T. It has 31 characters and gets 248.
                mCrcDictionary.Add("TargetRelationshipDomainClassId", 809346006U, 248);
                mCrcDictionary.Add("isExpanded", 723159804U, 80);
                // The last literal entry. After it the static constructor ends, and the populated
                // dictionary becomes visible through CrcDictionary; "diagramId" has 9 characters
                // and gets 72.
                mCrcDictionary.Add("diagramId", 8511794U, 72);
            }
        }
    }
}
