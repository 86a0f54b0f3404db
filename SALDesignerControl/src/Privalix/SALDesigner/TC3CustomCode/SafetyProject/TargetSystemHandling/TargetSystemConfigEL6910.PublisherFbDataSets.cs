/*
 * Builds one byte record per function block of the safety application and stores the records, in
 * block order, in mTscEL6910.mFbDataSets. BuildFbDataSets empties LocalMappings and the output
 * list, then visits every block in AllFunctionBlocks, sorts its input ports by PortNum inside a
 * store transaction and picks a layout by comparing the block's domain class id with each known
 * block class. Each layout fills a fixed-size little-endian record: a length word in bytes 0-1, a
 * type code in byte 2, flag and mask bytes, then timing, limit and constant fields. For each input
 * fed by another block's port it appends the bytes SrcAddrOfLocMapp returns plus one tag byte, and
 * finally rewrites the length word as half the total byte count plus 0x3000. The first exception
 * from any block stops the pass and the method returns 1; otherwise it returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910
        : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Internal class used to publish the Target System
        /// specific information.
        /// This class handles the publishing
        /// in a Privalix EL6910 Safety project.
        /// </summary>
        public partial class PublisherEL6910
            : TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC
        {
            // build the FB dataset
            /// <summary>
            /// Buiild function block datasets.
            /// </summary>
            /// <remarks>
            /// The domain class identifier (GUID) of every function block
            /// within the SAL selects how its dataset is built.
            /// </remarks>
            /// <returns>
            /// Error code.
            /// </returns>
            protected virtual int BuildFbDataSets()
            {
                #region local variables
                // Emptied before any record is built, so a repeated call does not start from the
                // entries an earlier build left in LocalMappings.
                LocalMappings.Clear();

                // Result code: it stays 0 when the loop finishes and is set to 1 only by the catch
                // at the end; the caller learns nothing about which block failed.
                int retVal = 0;
                byte[] fbDataSetArray;
                int intByteShift;
                int intByteShift2;
                int intIndex;
                int intStartAddr;
                int intAssignValue;
                // These locals are shared scratch for every branch below; values left by one block
                // carry into the next, so a branch that accumulates bits into intTemp, intIndex,
                // intStartAddr or intAssignValue sets it to zero before its loop.
                int intTemp = 0;
                string strPortName;

                bool blnPortIsConnectedToFb;
                bool blnPortIsConnectedToFbInPort;
                #endregion

                // The output list is rebuilt from nothing. After the loop it holds one record per
                // block whose class id matches a branch, in AllFunctionBlocks order; a block of
                // any other class adds no record and leaves no placeholder.
                mTscEL6910.mFbDataSets.Clear();
                // One try block covers the whole loop, so the first exception from any block (a
                // First() with no match, a Parse of text that is not a number, a numeric overflow,
                // a null port) abandons that block and all later ones.
                try
                {
                    // The wrapper is kept next to the block because the verifier, the parameter
                    // lookups and SrcAddrOfLocMapp all take it; the block itself is only read
                    // from, apart from the port sort below.
                    foreach (FunctionBlockWrapper fbWrapper in mTscEL6910.ApplicationLanguage.AllFunctionBlocks)
                    {
                        var fb = fbWrapper.FunctionBlock;

                        // ensure the correct ordering
                        using (var tx = fb.Network.SafetyApplication.Store.TransactionManager.BeginTransaction("Get the InPorts in the right order"))
                        {
                            // The stored InPorts list is put in PortNum order before anything
                            // reads it. Several branches pick ports by stored position (First,
                            // FirstOrDefault, LastOrDefault, InPorts[0] and [1]) or loop in stored
                            // order, so the choice of port and the order of appended entries
                            // depend on this sort.
                            fb.InPorts.Sort((InPort a, InPort b) => { return a.PortNum.CompareTo(b.PortNum); });
                            // The modeling store accepts changes only inside a transaction;
                            // disposing the transaction without Commit would roll the new port
                            // order back, and later blocks would see the unsorted list.
                            tx.Commit();
                        }

                        // The exact class id of the block is compared, so each block matches at
                        // most one branch and the first matching branch in the chain below wins.
                        var fbClassId = fb.GetDomainClass().Id;

                        #region FBEstop
                        // FBEstop
                        if (fbClassId == FBEstop.DomainClassId)
                        {
                            // The fixed part is 20 bytes: bytes 0-1 get the length word at the
                            // end, byte 2 the type code, byte 3 the EDM flags, bytes 4 and 5 the
                            // channel and make-contact masks, bytes 6-13 four two-byte discrepancy
                            // slots, bytes 14-15 the delay time and bytes 16-19 two response
                            // times. Address entries are appended after byte 19.
                            fbDataSetArray = new byte[20];

                            // Header [0..3]
                            // Type: FBEstop = 0x20 [4...7]
                            fbDataSetArray[2] = 0x20;
                            // Byte 3 starts at zero so the two EDM bits can be added; 0x02 and
                            // 0x04 do not overlap, so += here has the same effect as a bitwise OR.
                            fbDataSetArray[3] = 0;

                            /* Band 2 */
                            // EDM 1 connected
                            var edm1 = fb.InPorts.First(p => (p.PortName == "EDM1"));
                            // EDM1 and EDM2 are looked up by PortName and must exist, otherwise
                            // First() throws and the catch ends the build. The same two port
                            // objects also decide the response-time fields at bytes 16-19 further
                            // down.
                            if (mTscEL6910.Verifier.IsPortConnected(edm1, fbWrapper))
                            {
                                fbDataSetArray[3] += 0x02;
                            }

                            // EDM 2 connected
                            var edm2 = fb.InPorts.First(p => (p.PortName == "EDM2"));
                            if (mTscEL6910.Verifier.IsPortConnected(edm2, fbWrapper))
                            {
                                // With both EDM ports wired byte 3 ends as 0x06, with only EDM2 as
                                // 0x04, with neither it stays 0.
                                fbDataSetArray[3] += 0x04;
                            }

                            // Per-block masks: intStartAddr collects one bit per active channel
                            // and intAssignValue one bit per channel configured as make contact;
                            // only their low bytes reach bytes 4 and 5.
                            intStartAddr = 0;
                            intAssignValue = 0;

                            /* Band 3 */
                            // cnt for connections
                            var lstAddr = new List<byte>();

                            // The loop walks ports in ObjectIndex order, which fixes the order of
                            // the appended address entries; the PortNum sort above governs the
                            // stored list, this loop uses its own order.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // intIndex stays 0 for any port not named in the switch, such as
                                // EDM1 or EDM2, and that routes the port to the address-only path
                                // below; resetTimeOffset is then not used.
                                intIndex = 0;
                                var resetTimeOffset = 0;

                                // Odd-numbered EStop inputs map to keys 1, 3, 5 and 7 and to the
                                // byte offset of their discrepancy slot (6, 8, 10, 12). Key k uses
                                // mask bit k-1 for its first channel and bit k for its second, so
                                // the four inputs together cover bits 0-7 of bytes 4 and 5.
                                switch (inport.PortName)
                                {
                                    case "EStopIn1":
                                        intIndex = 1;
                                        resetTimeOffset = 6;
                                        break;
                                    case "EStopIn3":
                                        intIndex = 3;
                                        resetTimeOffset = 8;
                                        break;
                                    case "EStopIn5":
                                        intIndex = 5;
                                        resetTimeOffset = 10;
                                        break;
                                    case "EStopIn7":
                                        intIndex = 7;
                                        resetTimeOffset = 12;
                                        break;
                                    case "EStopIn2":
                                    case "EStopIn4":
                                    case "EStopIn6":
                                    case "EStopIn8":
                                        // The even-numbered inputs add nothing by themselves here;
                                        // any second-channel data comes only through GetSlave of
                                        // the odd-numbered port being processed.
                                        continue;
                                }

                                // indicate if port is connected
                                blnPortIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // blnPortIsConnectedToFbInPort means the input is fed by another
                                // block's port and is what triggers address entries;
                                // blnPortIsConnectedToFb widens it to any connection
                                // IsPortConnected reports and is what drives the mask bits.
                                blnPortIsConnectedToFb = blnPortIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                // 1. Addr part
                                if (intIndex == 0)
                                {
                                    // For a port outside the EStop groups only a feed from another
                                    // block's port matters: it adds an address entry and sets no
                                    // mask bit.
                                    if (blnPortIsConnectedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        lstAddr.AddRange(sourceAddrBytesInformation);
                                        // Each address entry is the bytes SrcAddrOfLocMapp returns
                                        // followed by one tag byte with the port's ObjectIndex;
                                        // the cast keeps only the low byte of the index.
                                        lstAddr.Add((byte)inport.ObjectIndex);
                                    }
                                }
                                // 2. AliasIO part
                                else
                                {
                                    // 2.1 Relevant information
                                    var siblingIoInPort = inport.GetSlave();
                                    // A null GetSlave means the port has no partner input, so the
                                    // second channel counts as not connected.
                                    var isSlaveInput = siblingIoInPort != null;
                                    // The second channel counts only when the partner exists,
                                    // IsInPortSecondChannelOfGroupActive holds for this port and
                                    // the partner itself is connected. The && operators stop at
                                    // the first false test, so the verifier is not asked about a
                                    // null partner.
                                    var isSlavePortConnected = isSlaveInput && (mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(inport) && mTscEL6910.Verifier.IsPortConnected(siblingIoInPort, fbWrapper));

                                    // 2.2 Byte 4 - 5: FBs that are to be monitored
                                    if (blnPortIsConnectedToFb 
                                        && mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(inport)
                                        )
                                    {
                                        // First channel of key k sets bit k-1, so EStopIn1 sets
                                        // 0x01, EStopIn3 0x04, EStopIn5 0x10 and EStopIn7 0x40.
                                        // The bit is set only when the port is connected and its
                                        // first channel is active.
                                        intByteShift = (1 << (intIndex - 1));
                                        intStartAddr += intByteShift;

                                        // Alias Self triggered JOB
                                        if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                        {
                                            // A first channel with make-contact Deactivate1 also
                                            // sets the same bit in intAssignValue; any other
                                            // Deactivate1 value leaves it clear, so in this branch
                                            // each assign bit has its matching start bit.
                                            intAssignValue += (1 << (intIndex - 1));
                                        }

                                        // Alias Partner triggered JOB
                                        if (inport.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel && isSlavePortConnected)
                                        {
                                            // The discrepancy time is read as a double with
                                            // invariant culture and stored in tens of
                                            // milliseconds. Convert.ToInt32 rounds to nearest with
                                            // ties to even, so 30 gives 3, 25 gives 2 and 35 gives
                                            // 4.
                                            var d = Convert.ToDouble(inport.DiscrepancyTime, System.Globalization.CultureInfo.InvariantCulture);
                                            intTemp = Convert.ToInt32(d / 10);
                                            // Only the low two bytes of the int are copied into
                                            // the slot the switch chose (6, 8, 10 or 12). The slot
                                            // is written only for a two-channel port whose partner
                                            // channel is connected; otherwise it stays 0.
                                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, resetTimeOffset, 2);
                                        }

                                        // adding input to change the fb state
                                        if (blnPortIsConnectedToFbInPort)
                                        {
                                            // Inside the mask block a port fed by another block
                                            // also gets an address entry, so a first channel that
                                            // is inactive contributes neither mask bits nor an
                                            // entry.
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                            lstAddr.AddRange(sourceAddrBytesInformation);
                                            lstAddr.Add((byte)inport.ObjectIndex);
                                        }
                                    }

                                    if (isSlavePortConnected)
                                    {
                                        // Second channel of key k sets bit k, so EStopIn1 with
                                        // both channels active gives 0x01 + 0x02 = 0x03 in byte 4.
                                        intByteShift2 = (1 << intIndex);
                                        intStartAddr += intByteShift2;

                                        // Alias Self triggered JOB
                                        if (inport.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                        {
                                            // Deactivate2 is read from the master port, not from
                                            // the partner, to decide the second channel's
                                            // make-contact bit.
                                            intAssignValue += (1 << intIndex);
                                        }

                                        // Alias Partner triggered JOB
                                        if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(siblingIoInPort, fbWrapper))
                                        {
                                            // The partner's entry carries the partner's own
                                            // ObjectIndex, so both channels of one group can
                                            // appear in the list, first channel before second.
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(siblingIoInPort, fbWrapper);
                                            lstAddr.AddRange(sourceAddrBytesInformation);
                                            lstAddr.Add((byte)siblingIoInPort.ObjectIndex);
                                        }
                                    }
                                }
                            }

                            // build array
                            fbDataSetArray[4] = BitConverter.GetBytes(intStartAddr).First();
                            // Worked example: EStopIn1 with both channels active and make contact
                            // on channel 1 only, plus EStopIn3 with only channel 1 active as break
                            // contact, gives byte 4 = 0x01 + 0x02 + 0x04 = 0x07 and byte 5 = 0x01.
                            fbDataSetArray[5] = BitConverter.GetBytes(intAssignValue).First();

                            /* Band 4 */
                            // read fbEstop Out
                            intTemp = 0;
                            // The delay output is looked up by Name, not PortName, and must exist.
                            // Its delay comes from the first parameter port and is written only
                            // when the output is connected; otherwise bytes 14-15 stay 0.
                            var estopOut = fb.OutPorts.First(op => op.Name == "EStopDelOut");
                            if (mTscEL6910.Verifier.IsPortConnected(estopOut, fbWrapper))
                            {
                                double timing;
                                // The TryParse result is not checked: on failure timing is 0 and 0
                                // is written. The text is read with invariant culture and
                                // NumberStyles.Float, so a fraction or exponent is accepted.
                                double.TryParse(fbWrapper.ParameterPort(fb.ParameterPorts[0]).Timing, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out timing);
                                // The value is cut to whole milliseconds before the integer
                                // division, so 1234.9 becomes 1234 and then 123, i.e. tens of
                                // milliseconds with the remainder dropped; only the low two bytes
                                // are copied.
                                intTemp = ((int)(timing)) / 10;
                                Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 14, 2);
                            }

                            // Response Time
                            if (mTscEL6910.mVerifierEL6910.IsPortConnected(edm1, fbWrapper))
                            {
                                // The response times are checked through mVerifierEL6910 rather
                                // than Verifier. A ResetTime of 1500 gives 150, which is narrowed
                                // to 16 bits and copied to bytes 16-17.
                                var responseTime = edm1.ResetTime / 10;
                                Array.Copy(BitConverter.GetBytes((UInt16)responseTime), 0, fbDataSetArray, 16, 2);
                            }
                            // EDM2's response time goes to bytes 18-19; an EDM port that is not
                            // wired leaves its pair of bytes at 0.
                            if (mTscEL6910.mVerifierEL6910.IsPortConnected(edm2, fbWrapper))
                            {
                                var responseTime = edm2.ResetTime / 10;
                                Array.Copy(BitConverter.GetBytes((UInt16)responseTime), 0, fbDataSetArray, 18, 2);
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Address entries follow the 20 fixed bytes directly, in the order the
                            // loop collected them.
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // The length counts 16-bit words of the whole record, header included:
                            // 20 fixed bytes plus, say, six address bytes give 26 / 2 = 13, so the
                            // word is 0x300D. An odd total loses its last half word in the integer
                            // division.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            // Written over bytes 0-1 after every append, low byte first on a
                            // little-endian host, so it covers the appended part as well.
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBMon
                        // FBMon
                        else if (fbClassId == FBMon.DomainClassId)
                        {
                            // The 20-byte layout is like FBEstop but shifted: byte 3 holds
                            // restart, EDM and manual-test flags, bytes 4-5 the masks, bytes 6-11
                            // three discrepancy slots, bytes 12-13 the delay time and bytes 14-17
                            // two response times; bytes 18-19 stay 0.
                            fbDataSetArray = new byte[20];

                            // Header [0..3]
                            // Type: FBMon = 0x21 [4...7]
                            fbDataSetArray[2] = 0x21;

                            // The byte 3 flags are summed here: 0x01 Restart wired, 0x02 EDM1
                            // wired, 0x04 EDM2 wired, 0x08 ManualFunctionTest; all four give 0x0F.
                            intTemp = 0;

                            /* Band 1 */
                            // lch
                            var lchLowISO = fb.InPorts.First(p => p.PortName == "Restart");

                            // check if lch is conncected and set bit
                            if (mTscEL6910.Verifier.IsPortConnected(lchLowISO, fbWrapper))
                            {
                                intTemp += 0x01;
                            }

                            // The EDM ports are found by PortName and must exist; the same port
                            // objects are reused for the response times at bytes 14-17.
                            var icEDM1 = fb.InPorts.First(p => p.PortName == "EDM1");

                            // check if edm1 is conncected and set bit
                            if (mTscEL6910.Verifier.IsPortConnected(icEDM1, fbWrapper))
                            {
                                intTemp += 0x02;
                            }

                            var icEDM2 = fb.InPorts.First(p => p.PortName == "EDM2");

                            // check if edm12 is conncected and set bit
                            if (mTscEL6910.Verifier.IsPortConnected(icEDM2, fbWrapper))
                            {
                                intTemp += 0x04;
                            }

                            // Manual Test in OSSD Mode
                            if ((fb as FBMon).ManualFunctionTest)
                            {
                                // Unlike the other three flags, this one comes from a property of
                                // the block and not from a port connection.
                                intTemp += 0x08;
                            }

                            // fixed length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intTemp)[0]; // set byte explicitly since we are in LE

                            // Band 2
                            intStartAddr = 0;
                            // Both masks restart from zero for this block; the loop fills them the
                            // same way as in the FBEstop branch.
                            intAssignValue = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // Ports are walked in ObjectIndex order; MonIn1, MonIn3 and Secure1
                            // take keys 1, 3 and 5, so bits 0-5 of bytes 4 and 5 can be used and
                            // bits 6-7 stay clear.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                var aliasIoIndexKeyId = 0;
                                // Offset of the discrepancy slot for the key: 6, 8 or 10; it stays
                                // 0 for ports outside the groups, which never reach the code that
                                // uses it.
                                var aliasIOIndexOffsetForRedundancyJob = 0;

                                switch (inport.PortName)
                                {
                                    case "MonIn1":
                                        aliasIoIndexKeyId = 1;
                                        aliasIOIndexOffsetForRedundancyJob = 6;
                                        break;
                                    case "MonIn3":
                                        aliasIoIndexKeyId = 3;
                                        aliasIOIndexOffsetForRedundancyJob = 8;
                                        break;
                                    case "Secure1":
                                        aliasIoIndexKeyId = 5;
                                        aliasIOIndexOffsetForRedundancyJob = 10;
                                        break;
                                    case "MonIn2":
                                    case "MonIn4":
                                    case "Secure2":
                                        // Second-channel ports are skipped; GetSlave of the
                                        // first-channel port supplies their data.
                                        continue;
                                }

                                // Indication if port is connected
                                blnPortIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // Same two connection flags as in the FBEstop branch: a feed from
                                // another block's port drives entries, any connection drives mask
                                // bits.
                                blnPortIsConnectedToFb = blnPortIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                // 1. Addr part
                                if (aliasIoIndexKeyId == 0)
                                {
                                    // Ports outside the three groups, such as Restart and the EDM
                                    // ports, add only an address entry, and only when fed by
                                    // another block.
                                    if (blnPortIsConnectedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        lstAddr.AddRange(sourceAddrBytesInformation);
                                        lstAddr.Add((byte)inport.ObjectIndex);
                                    }
                                }
                                // 2. AliasIO part
                                else
                                {
                                    //  2.1 Relevant information
                                    var siblingIoInPort = inport.GetSlave();
                                    var isSlaveInput = siblingIoInPort != null;
                                    // The second channel needs a partner, an active second channel
                                    // on this port and a connected partner; any false test makes
                                    // it count as absent.
                                    var isSlavePortConnected = isSlaveInput && (mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(inport) && mTscEL6910.Verifier.IsPortConnected(siblingIoInPort, fbWrapper));

                                    //  2.2 Bytes 4 - 5
                                    if (blnPortIsConnectedToFb
                                        && mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(inport)
                                        )
                                    {
                                        // address of fb
                                        intByteShift = (1 << (aliasIoIndexKeyId - 1));
                                        // Example: Secure1 (key 5) with both channels active and
                                        // make contact on both sets bits 4 and 5 in both masks,
                                        // giving 0x30 in byte 4 and 0x30 in byte 5.
                                        intStartAddr += intByteShift;

                                        // Alias Self triggered JOB
                                        if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                        {
                                            intAssignValue += (1 << (aliasIoIndexKeyId - 1));
                                        }

                                        // Alias Partner triggered JOB
                                        if (inport.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel && isSlavePortConnected)
                                        {
                                            var d = Convert.ToDouble(inport.DiscrepancyTime, System.Globalization.CultureInfo.InvariantCulture);
                                            intTemp = Convert.ToInt32(d / 10);
                                            // Written only for a two-channel port whose second
                                            // channel is connected, into the slot the switch
                                            // chose; 40 ms gives 4, ties rounding to even.
                                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, aliasIOIndexOffsetForRedundancyJob, 2);
                                        }

                                        // fb addr
                                        if (blnPortIsConnectedToFbInPort)
                                        {
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                            lstAddr.AddRange(sourceAddrBytesInformation);
                                            lstAddr.Add((byte)inport.ObjectIndex);
                                        }
                                    }

                                    // 2.3 second channel
                                    if (isSlavePortConnected)
                                    {
                                        // address of fb
                                        intByteShift2 = (1 << aliasIoIndexKeyId);
                                        // Second channel of key k sets bit k, the bit just above
                                        // the first channel's.
                                        intStartAddr += intByteShift2;

                                        // Alias Self triggered JOB
                                        if (inport.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                        {
                                            intAssignValue += (1 << aliasIoIndexKeyId);
                                        }

                                        // Alias Partner triggered JOB
                                        if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(siblingIoInPort, fbWrapper))
                                        {
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(siblingIoInPort, fbWrapper);
                                            lstAddr.AddRange(sourceAddrBytesInformation);
                                            lstAddr.Add((byte)siblingIoInPort.ObjectIndex);
                                        }
                                    }
                                }
                            }

                            // Set length element
                            fbDataSetArray[4] = BitConverter.GetBytes(intStartAddr)[0]; // set byte explicitly since we are in LE
                            // Only the low bytes of the two masks are stored; with keys up to 5
                            // the highest bit used is bit 5.
                            fbDataSetArray[5] = BitConverter.GetBytes(intAssignValue)[0]; // set byte explicitly since we are in LE

                            /* Band 3 */

                            // fbMon Out
                            intTemp = 0;
                            // MonDelOut must exist; its delay comes from the first parameter port
                            // and is read like the FBEstop delay, so 500 ms gives 50 at bytes
                            // 12-13.
                            var monitoringDelayOut = fb.OutPorts.First(op => op.Name == "MonDelOut");
                            if (mTscEL6910.Verifier.IsPortConnected(monitoringDelayOut, fbWrapper))
                            {
                                double timing;
                                double.TryParse(fbWrapper.ParameterPort(fb.ParameterPorts[0]).Timing, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out timing);
                                intTemp = ((int)(timing)) / 10;
                                Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 12, 2);
                            }

                            // Response Time
                            if (mTscEL6910.mVerifierEL6910.IsPortConnected(icEDM1, fbWrapper))
                            {
                                // ResetTime divided by 10 and narrowed to 16 bits; EDM1 goes to
                                // bytes 14-15 and EDM2 to bytes 16-17.
                                var responseTime = icEDM1.ResetTime / 10;
                                Array.Copy(BitConverter.GetBytes((UInt16)responseTime), 0, fbDataSetArray, 14, 2);
                            }
                            if (mTscEL6910.mVerifierEL6910.IsPortConnected(icEDM2, fbWrapper))
                            {
                                var responseTime = icEDM2.ResetTime / 10;
                                Array.Copy(BitConverter.GetBytes((UInt16)responseTime), 0, fbDataSetArray, 16, 2);
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // With no appended entries the 20 fixed bytes give 10 words, so bytes
                            // 0-1 become 0x0A and 0x30.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);
                        
                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBTwoHand
                        // FBTwoHand
                        else if (fbClassId == FBTwohand.DomainClassId)
                        {
                            // 12 fixed bytes: bytes 4-5 hold the masks, bytes 6-9 two discrepancy
                            // slots and bytes 10-11 the discrepancy between groups; bytes 3 stays
                            // 0 and address entries follow.
                            fbDataSetArray = new byte[12];

                            // Header [0..3]
                            intTemp = 6; // length of data
                            // This provisional length of 6 words matches the 12 fixed bytes; it is
                            // overwritten at the end once the appended entries are known.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // Type: Twohand = 0x26 [4...7]
                            fbDataSetArray[2] = 0x26;

                            /* Band 1 */
                            intStartAddr = 0;
                            intAssignValue = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // Ports are walked in ObjectIndex order so the entry order is fixed by
                            // the index.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                var aliasIoIndexKeyId = 0;
                                var aliasIOIndexOffsetForRedundancyJob = 0;

                                // Only TwoHand1 and TwoHand3 get keys (1 and 3), with slots at 6
                                // and 8, so only bits 0-3 of the masks can be set.
                                switch (inport.PortName)
                                {
                                    case "TwoHand1":
                                        aliasIoIndexKeyId = 1;
                                        aliasIOIndexOffsetForRedundancyJob = 6;
                                        break;
                                    case "TwoHand3":
                                        aliasIoIndexKeyId = 3;
                                        aliasIOIndexOffsetForRedundancyJob = 8;
                                        break;
                                    case "TwoHand2":
                                    case "TwoHand4":
                                        continue;
                                }

                                // Unlike FBEstop and FBMon, a port outside the two groups is
                                // ignored completely and adds no address entry even when another
                                // block feeds it.
                                if (aliasIoIndexKeyId > 0)
                                {
                                    // Indication if port is connected
                                    blnPortIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                    // A feed from another block's port drives entries; any
                                    // connection drives the mask bits.
                                    blnPortIsConnectedToFb = blnPortIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                    // 1.1 Relevant information
                                    var siblingIoInPort = inport.GetSlave();
                                    var isSlaveInput = siblingIoInPort != null;
                                    // The second channel counts only with a partner, an active
                                    // second channel and a connected partner.
                                    var isSlavePortConnected = isSlaveInput && (mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(inport) && mTscEL6910.Verifier.IsPortConnected(siblingIoInPort, fbWrapper));

                                    // 1.2 Bytes 4 - 5
                                    if (blnPortIsConnectedToFb 
                                        && mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(inport)
                                        )
                                    {
                                        // address of fb
                                        intByteShift = (1 << (aliasIoIndexKeyId - 1));
                                        // TwoHand1 sets 0x01 for channel 1 and 0x02 for channel 2;
                                        // TwoHand3 sets 0x04 and 0x08, so both hands with both
                                        // channels active give 0x0F in byte 4.
                                        intStartAddr += intByteShift;

                                        // Alias Self triggered JOB
                                        if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                        {
                                            intAssignValue += (1 << (aliasIoIndexKeyId - 1));
                                        }

                                        // Alias Partner triggered JOB
                                        if (inport.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel && isSlavePortConnected)
                                        {
                                            var d = Convert.ToDouble(inport.DiscrepancyTime, System.Globalization.CultureInfo.InvariantCulture);
                                            intTemp = Convert.ToInt32(d / 10);
                                            // Discrepancy in tens of ms, rounded to nearest with
                                            // ties to even, written only when the port is
                                            // two-channel and its partner is connected.
                                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, aliasIOIndexOffsetForRedundancyJob, 2);
                                        }

                                        // fb addr
                                        if (blnPortIsConnectedToFbInPort)
                                        {
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                            lstAddr.AddRange(sourceAddrBytesInformation);
                                            lstAddr.Add((byte)inport.ObjectIndex);
                                        }
                                    }

                                    // 1.3 second channel
                                    if (isSlavePortConnected)
                                    {
                                        // address of fb
                                        intByteShift2 = (1 << aliasIoIndexKeyId);
                                        intStartAddr += intByteShift2;

                                        // Alias Self triggered JOB
                                        if (inport.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                        {
                                            // Make contact on the second channel, read from the
                                            // master port's Deactivate2, sets bit k in byte 5.
                                            intAssignValue += (1 << aliasIoIndexKeyId);
                                        }

                                        // Alias Partner triggered JOB
                                        if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(siblingIoInPort, fbWrapper))
                                        {
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(siblingIoInPort, fbWrapper);
                                            lstAddr.AddRange(sourceAddrBytesInformation);
                                            lstAddr.Add((byte)siblingIoInPort.ObjectIndex);
                                        }
                                    }
                                }
                            }

                            // build array
                            fbDataSetArray[4] = BitConverter.GetBytes(intStartAddr)[0];
                            // Only the low bytes of the masks are kept, which is enough for bits
                            // 0-3.
                            fbDataSetArray[5] = BitConverter.GetBytes(intAssignValue)[0];

                            // Band 2
                            intTemp = 0;

                            // read fbTwohand Parameter
                            var fbParameterTwoHand = (fb as FBTwohand).ParameterPorts.First(pp => pp.PortName == "Discrepancy between groups (ms)");
                            // The group discrepancy is found by its exact PortName and must exist.
                            // int.TryParse uses the current culture and whole numbers only, so 500
                            // gives 50 at bytes 10-11, while 500.0 fails and leaves them 0.
                            if (int.TryParse(fbWrapper.ParameterPort(fbParameterTwoHand).Timing, out intTemp))
                            {
                                Array.Copy(BitConverter.GetBytes(intTemp / 10), 0, fbDataSetArray, 10, 2);
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // The final length replaces the provisional one written at the start.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBAnd
                        // FBAnd
                        else if (fbClassId == FBAnd.DomainClassId)
                        {
                            // 8 fixed bytes: byte 3 gets the active-input mask, byte 4 the
                            // make-contact mask, bytes 5-7 stay 0, then address entries follow.
                            fbDataSetArray = new byte[8];

                            // Type: And
                            fbDataSetArray[2] = 0x22;

                            // Band 1
                            intTemp = 0;
                            // intTemp, zeroed just above, becomes the make-contact mask;
                            // intStartAddr is the active-input mask.
                            intStartAddr = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // Bits are numbered by position in this ObjectIndex-ordered list, not
                            // by ObjectIndex itself: the third input sets bit 2 whatever its
                            // index.
                            var flowControlInports = fb.InPorts.OrderBy(p => p.ObjectIndex).ToList();
                            for (var i = 0; i < flowControlInports.Count; i++)
                            {
                                var flowControlInport = flowControlInports[i];
                                var flowControlInportIsConncetedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(flowControlInport, fbWrapper);
                                var flowControlInportIsConncetedToFb = flowControlInportIsConncetedToFbInPort || mTscEL6910.Verifier.IsPortConnected(flowControlInport, fbWrapper);

                                // An input counts only when it is connected and
                                // IsInPortStandaloneActive holds; an input failing either test
                                // leaves both its bits clear and adds no entry.
                                if ((flowControlInportIsConncetedToFb || flowControlInportIsConncetedToFbInPort) 
                                    && mTscEL6910.Verifier.IsInPortStandaloneActive(flowControlInport)
                                    )
                                {
                                    // Address of fb
                                    intStartAddr += (1 << i);

                                    // Alias Self triggered JOB
                                    if (flowControlInport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                    {
                                        // Example: inputs 0 and 2 active and only input 2 make
                                        // contact give byte 3 = 0x05 and byte 4 = 0x04.
                                        intTemp += (1 << i);
                                    }

                                    // Alias Partner triggered JOB
                                    // fb addr
                                    if (flowControlInportIsConncetedToFbInPort) {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(flowControlInport, fbWrapper);
                                        lstAddr.AddRange(sourceAddrBytesInformation);
                                        // The tag byte is the input's ObjectIndex, not its list
                                        // position used for the mask bits.
                                        lstAddr.Add((byte)flowControlInport.ObjectIndex);
                                    }
                                }
                            }

                            // Set length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intStartAddr)[0]; // set byte explicitly since we are in LE
                            // Only the low byte of each mask is stored, so list positions from 8
                            // upward have no bit in the record.
                            fbDataSetArray[4] = BitConverter.GetBytes(intTemp)[0]; // set byte explicitly since we are in LE

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 8 fixed bytes in the list order above.
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 8 fixed bytes with no entries give 4 words, 0x3004.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBOr
                        // FBOr
                        else if (fbClassId == FBOr.DomainClassId)
                        {
                            // Same layout as FBAnd with its own type code: byte 3 is the
                            // active-input mask and byte 4 the make-contact mask, both by list
                            // position.
                            fbDataSetArray = new byte[8];

                            // Type: Or
                            fbDataSetArray[2] = 0x23;

                            // Band 1
                            intTemp = 0;
                            intStartAddr = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // List position, not ObjectIndex, decides the bit for each input.
                            var flowControlInports = fb.InPorts.OrderBy(p => p.ObjectIndex).ToList();
                            for (var i = 0; i < flowControlInports.Count; i++)
                            {
                                var flowControlInport = flowControlInports[i];
                                var flowControlInportIsConncetedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(flowControlInport, fbWrapper);
                                var flowControlInportIsConncetedToFb = flowControlInportIsConncetedToFbInPort || mTscEL6910.Verifier.IsPortConnected(flowControlInport, fbWrapper);

                                // Connected and standalone-active inputs count; the others leave
                                // their bits clear.
                                if ((flowControlInportIsConncetedToFb || flowControlInportIsConncetedToFbInPort) 
                                    && mTscEL6910.Verifier.IsInPortStandaloneActive(flowControlInport))
                                {
                                    // Address of fb
                                    intStartAddr += (1 << i);

                                    // Alias Self triggered JOB
                                    if (flowControlInport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                    {
                                        // Example: three active inputs, all make contact, give
                                        // 0x07 in both byte 3 and byte 4.
                                        intTemp += (1 << i);
                                    }

                                    // Alias Partner triggered JOB
                                    // fb addr
                                    if (flowControlInportIsConncetedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(flowControlInport, fbWrapper);
                                        lstAddr.AddRange(sourceAddrBytesInformation);
                                        lstAddr.Add((byte)flowControlInport.ObjectIndex);
                                    }
                                }
                            }

                            // Set length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intStartAddr)[0]; // set byte explicitly since we are in LE
                            // Low bytes only, so at most eight inputs are represented.
                            fbDataSetArray[4] = BitConverter.GetBytes(intTemp)[0]; // set byte explicitly since we are in LE

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Appended entries follow byte 7.
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // The length includes the appended entries.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBRs
                        // FBRs
                        else if (fbClassId == FBRs.DomainClassId)
                        {
                            // 4 fixed bytes only: length, type code and one flag byte; everything
                            // after byte 3 is address entries.
                            fbDataSetArray = new byte[4];

                            // Type: Rs
                            fbDataSetArray[2] = 0x29;

                            // Band 1
                            intTemp = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // Inputs are walked in stored order (PortNum after the sort), not
                            // ObjectIndex, so entries come out in that order.
                            foreach (var inport in fb.InPorts)
                            {
                                // Inputs are matched by Name: a make-contact Reset adds 1 and a
                                // make-contact Set adds 2, so both together give 3 in byte 3.
                                if (inport.Name == "Reset" && inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                {
                                    intTemp++;
                                }
                                else
                                if (inport.Name == "Set" && inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                {
                                    intTemp += 2;
                                }

                                // fb addr
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                                {
                                    // Every input fed by another block adds an entry, whatever its
                                    // name or contact type.
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                    lstAddr.AddRange(sourceAddrBytesInformation);
                                    lstAddr.Add((byte)inport.ObjectIndex);
                                }
                            }

                            // fixed length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intTemp)[0]; // set byte explicitly since we are in LE

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // Four fixed bytes and, for example, one six-byte entry give 10 / 2 =
                            // 5 words, 0x3005.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBSr
                        // FBSr
                        else if (fbClassId == FBSr.DomainClassId)
                        {
                            // 4 fixed bytes like FBRs, but the two inputs are picked by stored
                            // position and tagged with fixed values instead of their indexes.
                            fbDataSetArray = new byte[4];

                            // Type: Sr
                            fbDataSetArray[2] = 0x2A;

                            // Band 1
                            intTemp = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // The last stored input, after the PortNum sort, is read first and
                            // drives bit 0; LastOrDefault gives null on an empty list, and the
                            // next line then throws and ends the build.
                            var inport = fb.InPorts.LastOrDefault();
                            if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                            {
                                intTemp++;
                            }

                            // fb addr
                            if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                            {
                                var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                lstAddr.AddRange(sourceAddrBytesInformation);
                                // The tag byte is the fixed value 8 rather than the port's
                                // ObjectIndex.
                                lstAddr.Add((byte)8);
                            }

                            // The first stored input drives bit 1 and is tagged 9, so its entry
                            // comes after the last input's entry.
                            inport = fb.InPorts.FirstOrDefault();
                            if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                            {
                                // Make contact on both inputs gives byte 3 = 1 + 2 = 3.
                                intTemp += 2;
                            }

                            // fb addr
                            if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                            {
                                var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                lstAddr.AddRange(sourceAddrBytesInformation);
                                lstAddr.Add((byte)9);
                            }

                            // fixed length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intTemp)[0]; // set byte explicitly since we are in LE

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBTof
                        // FBTof
                        else if (fbClassId == FBTof.DomainClassId)
                        {
                            // 8 fixed bytes: byte 3 holds bit 0 (make contact) and bit 7 (time
                            // unit), bytes 6-7 the delay and bytes 4-5 stay 0.
                            fbDataSetArray = new byte[8];

                            // Type: Tof
                            fbDataSetArray[2] = 0x2B;

                            // Only the first stored input is used, both for the make-contact bit
                            // and for the single address entry.
                            var inport = fb.InPorts.FirstOrDefault();
                            if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                            {
                                fbDataSetArray[3] = 1;
                            }

                            // Stays 0.0 when TryParse fails, since TryParse writes 0 to its out
                            // argument then; the delay bytes are 0 and bit 7 stays clear.
                            var timing = 0.0;
                            // The first parameter port holds the delay in seconds as text, read
                            // with invariant culture.
                            var parameter = (fb as FBTof).ParameterPorts.FirstOrDefault();
                            if (double.TryParse(fbWrapper.ParameterPort(parameter).Timing, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out timing))
                            {
                                // Bit 7 is set when the time in seconds has no digit below 10 ms.
                                // For example, 1.5 s gives 1500 % 10 = 0, so the flag is set and
                                // 1.5 × 100 = 150 is stored in units of 10 ms. 1.234 s gives a
                                // remainder of 4, so the flag stays clear and 1234 is stored in
                                // milliseconds. The product is rounded first, as a decimal that
                                // is not exactly representable leaves a tiny fraction.
                                if (Math.Round(timing * 1000, 6) % 10 == 0)
                                {
                                    fbDataSetArray[3] |= 0x80;
                                }
                            }

                            // Bit 7 clear means the delay is stored in milliseconds (times 1000),
                            // set means tens of milliseconds (times 100).
                            var multiple = ((fbDataSetArray[3] & 0x80) == 0) ? 1000 : 100; // for new runtime delay is stored in 0.01s
                            // Convert.ToUInt16 rounds to nearest and throws above 65535: 65.537 s
                            // has a 7 ms remainder, stays in milliseconds as 65537 and throws,
                            // ending the build with 1, while 70 s takes the times-100 path and
                            // gives 7000.
                            Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(timing * multiple)), 0, fbDataSetArray, 6, 2);

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>(fbDataSetArray);

                            // fb addr
                            if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                            {
                                // lstAddr was seeded with the 8 fixed bytes, so the entry lands
                                // right after them; the tag is the fixed value 8.
                                var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                lstAddr.AddRange(sourceAddrBytesInformation);
                                lstAddr.Add((byte)8);
                            }

                            // The seeded list already holds the fixed bytes, so no separate merge
                            // is needed.
                            fbDataSetArray = lstAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 8 bytes plus an entry of n bytes and the tag give (9 + n) / 2 words,
                            // the division dropping any half word.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBTon
                        // FBTon
                        else if (fbClassId == FBTon.DomainClassId)
                        {
                            // Same 8-byte layout as FBTof: byte 3 flags, bytes 6-7 the delay, one
                            // optional entry tagged 8.
                            fbDataSetArray = new byte[8];

                            // Type: Ton
                            fbDataSetArray[2] = 0x2C;

                            // The first stored input supplies the make-contact bit and the address
                            // entry.
                            var inport = fb.InPorts.FirstOrDefault();
                            if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                            {
                                fbDataSetArray[3] = 1;
                            }

                            var timing = 0.0;
                            // The first parameter port is handed to CalculateFBTonTimeRange, which
                            // works out the delay and its scale.
                            var parameter = (fb as FBTon).ParameterPorts.FirstOrDefault();

                            int multiple = 1000;
                            // The array goes in by ref and both results come back as out
                            // arguments, which the callee must assign, so the initial 0.0 and 1000
                            // do not reach the next line.
                            CalculateFBTonTimeRange(fbWrapper, parameter, ref fbDataSetArray, out timing, out multiple);

                            // timing times multiple must round into 0-65535, or Convert.ToUInt16
                            // throws and the build ends with 1.
                            Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(timing * multiple)), 0, fbDataSetArray, 6, 2);

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>(fbDataSetArray);

                            // fb addr
                            if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                            {
                                // An entry is added only when the first input is fed by another
                                // block; its tag is the fixed value 8.
                                var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                lstAddr.AddRange(sourceAddrBytesInformation);
                                lstAddr.Add((byte)8);
                            }

                            fbDataSetArray = lstAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // The length covers the 8 fixed bytes and the optional entry.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBTon2
                        // FBTon2
                        else if (fbClassId == FBTon2.DomainClassId)
                        {
                            // Uses the same type code as FBTon; it differs in the input chosen,
                            // bit 1, bytes 4-5 and the full address list.
                            fbDataSetArray = new byte[8];

                            // Type: Ton
                            fbDataSetArray[2] = 0x2C;

                            // The input with ObjectIndex 8 drives bit 0; FirstOrDefault gives null
                            // when no such input exists, and the next line then throws, ending the
                            // build.
                            var inport = fb.InPorts.FirstOrDefault(i => i.ObjectIndex == 8);
                            if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                            {
                                fbDataSetArray[3] = 1;
                            }

                            var fbTon2 = fb as FBTon2;
                            if (fbTon2.StartsWithRemainingTime)
                            {
                                // Bit 1 marks StartsWithRemainingTime and is ORed in, so bit 0
                                // survives: make contact plus remaining time gives 0x03.
                                fbDataSetArray[3] |= 0x2;
                            }


                            var timing = 0.0;
                            var parameter = (fb as FBTon2).ParameterPorts.FirstOrDefault();

                            int multiple = 1000;
                            // Called after bits 0 and 1 are set, with the array passed by ref;
                            // timing and multiple come back from the call.
                            CalculateFBTonTimeRange(fbWrapper, parameter, ref fbDataSetArray, out timing, out multiple);

                            if (fbTon2.StartsWithRemainingTime)
                            {
                                // Only with StartsWithRemainingTime: the low two bytes of
                                // FbFramCyclicDataOffset for this block go to bytes 4-5, which
                                // otherwise stay 0.
                                Array.Copy(
                                    BitConverter.GetBytes(
                                         mTscEL6910.FbFramCyclicDataOffset(fbWrapper)
                                    ),
                                    0,
                                    fbDataSetArray,
                                    4,
                                    2
                                    );
                            }

                            // Same overflow rule as FBTon: the product must round into 16 unsigned
                            // bits or the build ends with 1.
                            Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(timing * multiple)), 0, fbDataSetArray, 6, 2);

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>(fbDataSetArray);
                            // Unlike FBTon, every input fed by another block adds an entry tagged
                            // with its own ObjectIndex, in stored order.
                            foreach (var input in fb.InPorts)
                            {
                                // fb addr
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(input, fbWrapper))
                                {
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(input, fbWrapper);
                                    lstAddr.AddRange(sourceAddrBytesInformation);
                                    lstAddr.Add((byte)input.ObjectIndex);
                                }
                            }

                            // The seeded list holds the fixed bytes followed by all entries.
                            fbDataSetArray = lstAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBOpmode
                        // FBOpmode
                        else if (fbClassId == FBOpmode.DomainClassId)
                        {
                            // 8 fixed bytes: byte 3 is a flag, byte 4 the OpIn mask, byte 5 stays
                            // 0 and bytes 6-7 hold the discrepancy; entries follow.
                            fbDataSetArray = new byte[8];

                            // Type: Opmode
                            fbDataSetArray[2] = 0x25;

                            // Byte 3 becomes 1 only when the first stored input is connected in
                            // any way.
                            var inport = fb.InPorts.FirstOrDefault();
                            if (mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper))
                            {
                                fbDataSetArray[3] = 1;
                            }


                            // intStartAddr collects one bit per OpIn input that is wired.
                            intStartAddr = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // Inputs are walked in ObjectIndex order, which fixes the entry order.
                            foreach (var masterInPort in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                strPortName = masterInPort.PortName;
                                intIndex = 0;
                                // OpIn1 to OpIn8 map to keys 1-8 and so to bits 0-7 of byte 4; any
                                // other name keeps key 0.
                                switch (strPortName)
                                {
                                    case "OpIn1":
                                        intIndex = 1;
                                        break;
                                    case "OpIn2":
                                        intIndex = 2;
                                        break;
                                    case "OpIn3":
                                        intIndex = 3;
                                        break;
                                    case "OpIn4":
                                        intIndex = 4;
                                        break;
                                    case "OpIn5":
                                        intIndex = 5;
                                        break;
                                    case "OpIn6":
                                        intIndex = 6;
                                        break;
                                    case "OpIn7":
                                        intIndex = 7;
                                        break;
                                    case "OpIn8":
                                        intIndex = 8;
                                        break;
                                }

                                // An input wired to an alias device I/O sets its bit and adds no
                                // entry; this test comes first, so such an input does not reach
                                // the address branch.
                                if (mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(masterInPort, fbWrapper) && intIndex > 0)
                                {
                                    // OpIn3 alone gives 1 << 2 = 0x04; OpIn1 and OpIn8 together
                                    // give 0x81.
                                    intStartAddr += (1 << (intIndex - 1));
                                }
                                else if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(masterInPort, fbWrapper))
                                {
                                    // Address of fb
                                    intStartAddr += (1 << (intIndex - 1));

                                    //  Alias Partner triggered JOB
                                    // fb addr
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(masterInPort, fbWrapper);
                                    // An input fed by another block's port sets the same bit and
                                    // adds an entry tagged with its ObjectIndex.
                                    lstAddr.AddRange(sourceAddrBytesInformation);
                                    lstAddr.Add((byte)masterInPort.ObjectIndex);
                                }
                            }

                            // Set length element
                            fbDataSetArray[4] = BitConverter.GetBytes(intStartAddr)[0]; // set byte explicitly since we are in LE

                            // read OpMode
                            intTemp = 0;
                            var fb_OperationMode = (fb as FBOpmode).ParameterPorts.First(pp => pp.PortName == "Discrepancy (ms)");
                            // int.TryParse uses the current culture and whole numbers only; 40
                            // gives 4 tens of ms at bytes 6-7, any other text leaves them 0.
                            if (int.TryParse(fbWrapper.ParameterPort(fb_OperationMode).Timing, out intTemp))
                            {
                                Array.Copy(BitConverter.GetBytes(intTemp / 10), 0, fbDataSetArray, 6, 2);
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow byte 7.
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // The length covers fixed bytes and entries.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBDecouple
                        // FBDecouple
                        else if (fbClassId == FBDecouple.DomainClassId)
                        {
                            // 4 fixed bytes: byte 3 holds one bit per DecIn1 to DecIn8 that is
                            // wired; everything after is address entries.
                            fbDataSetArray = new byte[4];

                            // Type: Decouple
                            fbDataSetArray[2] = 0x24;

                            // Band 1
                            intTemp = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // ObjectIndex order fixes the entry order.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                strPortName = inport.PortName;
                                intIndex = 0;
                                // DecIn1 to DecIn8 map to bits 0-7; the key stays 0 for other
                                // names.
                                switch (strPortName)
                                {
                                    case "DecIn1":
                                        intIndex = 1;
                                        break;
                                    case "DecIn2":
                                        intIndex = 2;
                                        break;
                                    case "DecIn3":
                                        intIndex = 3;
                                        break;
                                    case "DecIn4":
                                        intIndex = 4;
                                        break;
                                    case "DecIn5":
                                        intIndex = 5;
                                        break;
                                    case "DecIn6":
                                        intIndex = 6;
                                        break;
                                    case "DecIn7":
                                        intIndex = 7;
                                        break;
                                    case "DecIn8":
                                        intIndex = 8;
                                        break;
                                }

                                // An alias-device connection sets the bit only; a feed from
                                // another block's port sets it and adds an entry. Example: DecIn2
                                // from alias I/O and DecIn5 from a block give 0x02 + 0x10 = 0x12
                                // and one entry.
                                if (mTscEL6910.Verifier.IsPortConnectedToIAliasDeviceIO(inport, fbWrapper))
                                {
                                    intTemp += (1 << (intIndex - 1));
                                }
                                else if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                                {
                                    // Address of fb
                                    intTemp += (1 << (intIndex - 1));

                                    //  Alias Partner triggered JOB
                                    // fb addr
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                    lstAddr.AddRange(sourceAddrBytesInformation);
                                    // The tag byte is the input's ObjectIndex.
                                    lstAddr.Add((byte)inport.ObjectIndex);
                                }
                            }

                            // Set length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intTemp)[0]; // set byte explicitly since we are in LE

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow byte 3.
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 4 fixed bytes give 2 words before entries.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBConnShutdown
                        // FBConnShutdown
                        else if (fbClassId == FBConnShutdown.DomainClassId)
                        {
                            // 8 fixed bytes: byte 3 is the channel mask, byte 4 the make-contact
                            // mask, byte 5 the connection number and bytes 6-7 the discrepancy;
                            // entries follow.
                            fbDataSetArray = new byte[8];

                            // Type: FBConnShutdown = 0x2d [4...7]
                            fbDataSetArray[2] = 0x2D;

                            // intStartAddr collects the channel bits, intTemp the make-contact
                            // bits.
                            intStartAddr = 0;
                            intTemp = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            /* Band 1 */
                            // AliasDeviceIO
                            var input = fb.InPorts.First(ip => ip.Name == "Deactivate1");
                            // The input named Deactivate1 serves as the first channel and must
                            // exist, otherwise First() throws.
                            bool portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(input, fbWrapper);
                            // Unlike the other group branches, the first-channel-active test is
                            // folded into this flag, so the discrepancy test below reuses it as
                            // is.
                            bool portIsConnectedToFb = (portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(input, fbWrapper))
                                && mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(input);

                            // Indication if port is connected
                            if (portIsConnectedToFb
                                )
                            {
                                // Bit 0 is the first channel and bit 1, added below, the second,
                                // so both channels active give 0x03.
                                intStartAddr++;

                                // Alias Self triggered JOB
                                if (input.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                {
                                    // A make-contact first channel sets bit 0 of byte 4.
                                    intTemp++;
                                }

                                // Alias Partner triggered JOB
                                // fb addr
                                if (portIsConnectedToFbInPort)
                                {
                                    // Only a feed from another block's port adds the first
                                    // channel's entry.
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(input, fbWrapper);
                                    lstAddr.AddRange(sourceAddrBytesInformation);
                                    lstAddr.Add((byte)input.ObjectIndex);
                                }
                            }

                            // The partner from GetSlave is the second channel; the as InPort cast
                            // yields null for anything else, which the next test treats as not
                            // connected.
                            var inport = input.GetSlave() as InPort;
                            // The second channel counts with a partner, an active second channel
                            // on the first input and a connected partner, tested in that order.
                            var isSlavePortConnected = inport != null
                                && mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(input)
                                && mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                            if (isSlavePortConnected)
                            {
                                intStartAddr += 2;

                                // Alias Self triggered JOB
                                if (input.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                {
                                    // Deactivate2 of the first-channel input, not of the partner,
                                    // decides the second channel's make-contact bit.
                                    intTemp += 2;
                                }

                                // Alias Partner triggered JOB
                                // fb addr
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                                {
                                    // The partner's entry carries the partner's ObjectIndex.
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                    lstAddr.AddRange(sourceAddrBytesInformation);
                                    lstAddr.Add((byte)inport.ObjectIndex);
                                }
                            }

                            // build addr and value dataset
                            fbDataSetArray[3] = BitConverter.GetBytes(intStartAddr)[0];
                            // Byte 3 gets the channel mask and byte 4 the make-contact mask, low
                            // bytes only.
                            fbDataSetArray[4] = BitConverter.GetBytes(intTemp)[0];

                            // determine and set connection id
                            var connectionId = 0;
                            // The parameter's Timing text holds the connection id typed in for the
                            // block; if it is not a whole number, byte 5 stays 0.
                            var connectionIdParameter = (fb as FBConnShutdown).ParameterPorts.FirstOrDefault(pp => pp.Name == "Connection ID");
                            if (int.TryParse(fbWrapper.ParameterPort(connectionIdParameter).Timing, out connectionId))
                            {
                                // NeedsFixConnectionShutdownConnIds decides whether the id is
                                // matched against ConnectionNo or ConnectionId of the alias
                                // devices; the first matching device wins.
                                var siblingAliasDevice = (fb as FBConnShutdown).Network.SafetyApplication.NeedsFixConnectionShutdownConnIds() ?
                                       mTscEL6910.SafetyAliasDevices.FirstOrDefault(a => a.ConnectionNo == connectionId)
                                       : mTscEL6910.SafetyAliasDevices.FirstOrDefault(a => a.ConnectionId == connectionId);
                                // Whichever field matched, the value stored is that device's
                                // ConnectionNo; with no match 0 is stored.
                                connectionId = siblingAliasDevice != null ? siblingAliasDevice.ConnectionNo : 0;
                                var connectionIdBytesInformation = BitConverter.GetBytes(connectionId);
                                // Only the low byte of the connection number goes into byte 5.
                                fbDataSetArray[5] = connectionIdBytesInformation[0];
                            }

                            // determine and set discrepancy time of both channels
                            if (input.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel && portIsConnectedToFb && isSlavePortConnected)
                            {
                                // Written only when the port is two-channel and both channels
                                // count. The value is converted to an int and integer-divided by
                                // 10, so 45 gives 4.
                                Array.Copy(BitConverter.GetBytes(Convert.ToInt32(input.DiscrepancyTime) / 10), 0, fbDataSetArray, 6, 2);
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow byte 7 in collection order, first channel before
                            // second.
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 8 fixed bytes plus entries, counted in words.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBEdm
                        // FBEdm
                        else if (fbClassId == FBEdm.DomainClassId)
                        {
                            // 8 fixed bytes: byte 3 holds the channel make-contact flags, bytes
                            // 4-5 and 6-7 the two monitoring times; entries follow.
                            fbDataSetArray = new byte[8];

                            // Type: EDLM = 0x27 [4...7]
                            fbDataSetArray[2] = 0x27;

                            /* Band 1 */
                            var icEDM1 = fb.InPorts[0];
                            // The inputs are taken by stored position, which the PortNum sort
                            // fixes; a block with fewer than two inputs throws here and ends the
                            // build.
                            var icEDM2 = fb.InPorts[1];

                            // Byte 3 flags are summed into intTemp.
                            intTemp = 0;

                            // check channel 1 of edm
                            if (icEDM1.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                            {
                                // Both flags come from the first input: Deactivate1 adds 1 and
                                // Deactivate2 adds 2 when set to make contact, so both give 3.
                                intTemp++;
                            }

                            // check channel 2 of edm
                            if (icEDM1.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                            {
                                intTemp += 2;
                            }

                            // fixed length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intTemp)[0]; // set byte explicitly since we are in LE


                            // 2nd band
                            var fb_Edlm = fb as FBEdm;
                            // intTemp is reused for the parsed times.
                            intTemp = 0;

                            // read fbEdm In Parameter
                            foreach (var fb_Param in fb_Edlm.ParameterPorts)
                            {
                                // Offset 0 is the fallback for a parameter with neither name; a
                                // value parsed there lands in bytes 0-1, which the length word
                                // overwrites at the end.
                                var intStartValueAdvanced = 0;

                                // read edlmMinValueBeforeHighStep
                                if (fb_Param.Name == "Switch Off Monitoring (ms)")
                                {
                                    // Switch Off Monitoring goes to bytes 4-5.
                                    intStartValueAdvanced = 4;
                                }
                                // read edlmMinValueBeforeLowStep
                                else if (fb_Param.Name == "Switch On Monitoring (ms)")
                                {
                                    // Switch On Monitoring goes to bytes 6-7.
                                    intStartValueAdvanced = 6;
                                }

                                // int.TryParse uses the current culture; 120 gives 12 tens of ms.
                                // A failed parse writes nothing and leaves intTemp at 0.
                                if (int.TryParse(fbWrapper.ParameterPort(fb_Param).Timing, out intTemp))
                                {
                                    Array.Copy(BitConverter.GetBytes(intTemp / 10), 0, fbDataSetArray, intStartValueAdvanced, 2);
                                }
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);

                            // addresses of connected ffb's
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // Entries are appended straight onto the fixed bytes, in
                                // ObjectIndex order.
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                                {
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                    fbDataSetArrayListWithAddr.AddRange(sourceAddrBytesInformation);
                                    fbDataSetArrayListWithAddr.Add((byte)inport.ObjectIndex);
                                }
                            }

                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // The length covers the 8 fixed bytes and the appended entries.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBMuting
                        // FBMuting
                        else if (fbClassId == FBMuting.DomainClassId)
                        {
                            var fb_Muting = fb as FBMuting;
                            // 24 fixed bytes: byte 3 flags, bytes 4-5 masks, 6-11 three
                            // discrepancy slots, 12-13 filter time, 14-15 max muting time, 16-17
                            // delay time, 18-21 two response times, 22-23 zero; entries follow.
                            fbDataSetArray = new byte[24];

                            // Type: Muting = 0x28 [4...7]
                            fbDataSetArray[2] = 0x28;

                            // Band 2
                            intTemp = 0;

                            // Sequential input
                            if (fb_Muting.SequentialInputs)
                            {
                                // Flags: 0x01 sequential inputs, 0x02 EDM1 wired, 0x04 EDM2 wired,
                                // 0x08 backwards mode and, below, 0x10 OSSD check optional;
                                // sequential with both EDM ports gives 0x07.
                                intTemp += 0x01;
                            }

                            // EDM 1 connected
                            var edm1 = fb.InPorts.First(p => p.PortName == "EDM1");
                            // EDM1 and EDM2 are found by PortName and must exist; the same ports
                            // decide the response times at bytes 18-21.
                            if (mTscEL6910.Verifier.IsPortConnected(edm1, fbWrapper))
                            {
                                intTemp += 0x02;
                            }

                            // EDM 2 connected
                            var edm2 = fb.InPorts.First(p => p.PortName == "EDM2");
                            if (mTscEL6910.Verifier.IsPortConnected(edm2, fbWrapper))
                            {
                                intTemp += 0x04;
                            }

                            // Backwards connected
                            if (fb_Muting.BackwardsMode)
                            {
                                intTemp += 0x08;
                            }

                            // fixed length element
                            intTemp = intTemp | (fb_Muting.OSSDCheckOptional ? 0x10 : 0);
                            // The cast keeps the low byte; with all five flags set it is 0x1F.
                            fbDataSetArray[3] = (byte)intTemp;

                            // Band 3
                            // byte 4, 5
                            // FB dynamic element
                            intStartAddr = 0;
                            // Both masks restart from zero for this block.
                            intAssignValue = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // Inputs are walked in ObjectIndex order, which fixes the entry order.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // what is the address of the ffb
                                var FBStartAddressOffset = 0;
                                // Discrepancy slot for the key: 6, 8 or 10.
                                var aliasIOIndexOffsetForRedundancyJob = 0;

                                strPortName = inport.PortName;
                                // Muting1, OSSDIn1 and Muting3 get keys 1, 3 and 5, so bits 0-5
                                // can be set; Enable, the EDM ports and other names keep key 0.
                                switch (strPortName)
                                {
                                    case "Muting1":
                                        FBStartAddressOffset = 1;
                                        aliasIOIndexOffsetForRedundancyJob = 6;
                                        break;
                                    case "OSSDIn1":
                                        FBStartAddressOffset = 3;
                                        aliasIOIndexOffsetForRedundancyJob = 8;
                                        break;
                                    case "Muting3":
                                        FBStartAddressOffset = 5;
                                        aliasIOIndexOffsetForRedundancyJob = 10;
                                        break;
                                    case "Muting2":
                                    case "OSSDIn2":
                                    case "Muting4":
                                        // Second-channel ports are skipped; GetSlave of the
                                        // first-channel port supplies them.
                                        continue;
                                }

                                // Indication if port is connected
                                blnPortIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // A feed from another block's port drives entries; any connection
                                // drives mask bits.
                                blnPortIsConnectedToFb = blnPortIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                // 1. Non AliasIO part
                                if (blnPortIsConnectedToFbInPort)
                                {
                                    // 1.1 Addr part
                                    if (strPortName == "Enable"
                                        || strPortName == "EDM1"
                                        || strPortName == "EDM2"
                                        )
                                    {
                                        // Enable and the EDM ports fed by another block get an
                                        // address entry and skip the group logic; fed any other
                                        // way they fall through and, with key 0, add nothing.
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        lstAddr.AddRange(sourceAddrBytesInformation);
                                        lstAddr.Add((byte)inport.ObjectIndex);

                                        // Without this continue the port would go on to the group
                                        // code, where key 0 adds nothing more.
                                        continue;
                                    }
                                }

                                // 2. AliasIO part
                                if (FBStartAddressOffset > 0)
                                {
                                    //  2.1 Relevant information
                                    var siblingIoInPort = inport.GetSlave();
                                    var isSlaveInput = siblingIoInPort != null;
                                    // The second channel counts only with a partner, an active
                                    // second channel and a connected partner.
                                    var isSlavePortConnected = isSlaveInput && (mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(inport) && mTscEL6910.Verifier.IsPortConnected(siblingIoInPort, fbWrapper));

                                    //  2.2 Bytes 4 - 5: FBs that are to be started / stopped
                                    if (blnPortIsConnectedToFb  
                                        && mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(inport)
                                        )
                                    {
                                        // fb addr
                                        intByteShift = (1 << (FBStartAddressOffset - 1));
                                        // Example: OSSDIn1 (key 3) with both channels active sets
                                        // bits 2 and 3, giving 0x0C in byte 4.
                                        intStartAddr += intByteShift;

                                        // Alias Self triggered JOB
                                        if (inport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                        {
                                            // A make-contact first channel sets the same bit in
                                            // byte 5.
                                            intAssignValue += (1 << (FBStartAddressOffset - 1));
                                        }

                                        // Alias Partner triggered JOB
                                        if (inport.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel && isSlavePortConnected)
                                        {
                                            var d = Convert.ToDouble(inport.DiscrepancyTime, System.Globalization.CultureInfo.InvariantCulture);
                                            intTemp = Convert.ToInt32(d / 10);
                                            // Discrepancy in tens of ms, ties rounding to even,
                                            // written only when the port is two-channel and its
                                            // partner is connected.
                                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, aliasIOIndexOffsetForRedundancyJob, 2);
                                        }

                                        if (blnPortIsConnectedToFbInPort)
                                        {
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                            lstAddr.AddRange(sourceAddrBytesInformation);
                                            // The first channel's entry carries this port's
                                            // ObjectIndex.
                                            lstAddr.Add((byte)inport.ObjectIndex);
                                        }
                                    }

                                    if (isSlavePortConnected)
                                    {
                                        intByteShift2 = (1 << (FBStartAddressOffset));
                                        // The second channel of key k sets bit k, just above the
                                        // first channel's bit.
                                        intStartAddr += intByteShift2;

                                        if (inport.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                        {
                                            // Deactivate2 of the master port decides the second
                                            // channel's make-contact bit.
                                            intAssignValue += (1 << (FBStartAddressOffset));
                                        }

                                        // fb addr
                                        if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(siblingIoInPort, fbWrapper))
                                        {
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(siblingIoInPort, fbWrapper);
                                            lstAddr.AddRange(sourceAddrBytesInformation);
                                            // The partner's entry carries the partner's
                                            // ObjectIndex and follows the first channel's entry.
                                            lstAddr.Add((byte)siblingIoInPort.ObjectIndex);
                                        }
                                    }
                                }
                            }

                            // build array
                            fbDataSetArray[4] = BitConverter.GetBytes(intStartAddr)[0];
                            // Only the low bytes of the masks are stored; keys up to 5 use bits
                            // 0-5.
                            fbDataSetArray[5] = BitConverter.GetBytes(intAssignValue)[0];

                            // Band 4
                            // read parameters
                            intTemp = 0;
                            // Parameters are matched by Name and unknown names are skipped;
                            // int.TryParse uses the current culture and a failed parse leaves the
                            // field 0.
                            foreach (var fb_Param in fb_Muting.ParameterPorts)
                            {
                                // read filter time [12...13]
                                if (fb_Param.Name == "Filter Time Muting (ms)")
                                {
                                    if (int.TryParse(fbWrapper.ParameterPort(fb_Param).Timing, out intTemp))
                                    {
                                        // Filter time in tens of ms: 50 gives 5 at bytes 12-13.
                                        Array.Copy(BitConverter.GetBytes(intTemp / 10), 0, fbDataSetArray, 12, 2);
                                    }
                                }
                                // read max muting time [14...15]
                                else if (fb_Param.Name == "Max. Muting Time (minutes)")
                                {
                                    if (int.TryParse(fbWrapper.ParameterPort(fb_Param).Timing, out intTemp))
                                    {
                                        // Minutes become tens of ms: 5 minutes times 60 times 100
                                        // gives 30000. Only the low two bytes are copied, so the
                                        // field holds values up to 65535, i.e. up to 10 whole
                                        // minutes.
                                        Array.Copy(BitConverter.GetBytes(intTemp * 60 * 100), 0, fbDataSetArray, 14, 2);
                                    }
                                }
                                // read delay time [16...17]
                                else if (fb_Param.Name == "Delay Time (ms)" && int.TryParse(fbWrapper.ParameterPort(fb_Param).Timing, out intTemp))
                                {
                                    // Here the TryParse sits in the branch condition, so a failed
                                    // parse writes nothing.
                                    Array.Copy(BitConverter.GetBytes(intTemp / 10), 0, fbDataSetArray, 16, 2);
                                }
                            }

                            // response time
                            if (mTscEL6910.mVerifierEL6910.IsPortConnected(edm1, fbWrapper))
                            {
                                // ResetTime divided by 10 and narrowed to 16 bits; EDM1 goes to
                                // bytes 18-19.
                                var responseTime = edm1.ResetTime / 10;
                                Array.Copy(BitConverter.GetBytes((UInt16)responseTime), 0, fbDataSetArray, 18, 2);
                            }

                            if (mTscEL6910.mVerifierEL6910.IsPortConnected(edm2, fbWrapper))
                            {
                                // EDM2's response time goes to bytes 20-21.
                                var responseTime = edm2.ResetTime / 10;
                                Array.Copy(BitConverter.GetBytes((UInt16)responseTime), 0, fbDataSetArray, 20, 2);
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 24 fixed bytes.
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 24 fixed bytes alone give 12 words, 0x300C.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBXor
                        // FBXor
                        else if (fbClassId == FBXor.DomainClassId)
                        {
                            // 4 fixed bytes: byte 3 is a mask over inputs with ObjectIndex 0-7;
                            // entries follow.
                            fbDataSetArray = new byte[4];

                            // Type: Xor
                            fbDataSetArray[2] = 0x2E;

                            // Band 1
                            intTemp = 0;

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>();

                            // ObjectIndex order matters: the inputs below 8 set their mask bits
                            // before any input with index 8 or more checks them.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                if (inport.ObjectIndex < 8)
                                {
                                    var flowControlInportIsConncetedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                    var flowControlInportIsConncetedToFb = flowControlInportIsConncetedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);
                                    // Both the first and second channel must be active for an
                                    // input to count.
                                    var inport1_2_ON = mTscEL6910.Verifier.IsInPortFirstChannelOfGroupActive(inport) && mTscEL6910.Verifier.IsInPortSecondChannelOfGroupActive(inport);

                                    if (flowControlInportIsConncetedToFb && inport1_2_ON)
                                    {
                                        // The bit number is the ObjectIndex itself, so the input
                                        // with index 3 sets 0x08.
                                        intTemp += 1 << inport.ObjectIndex;
                                    }

                                    // fb addr
                                    if (flowControlInportIsConncetedToFbInPort && inport1_2_ON)
                                    {
                                        // Only counted inputs fed by another block add an entry.
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        lstAddr.AddRange(sourceAddrBytesInformation);
                                        lstAddr.Add((byte)inport.ObjectIndex);
                                    }
                                }
                                else
                                {
                                    // An input with ObjectIndex 8 + n adds an entry only when bit
                                    // n was set by input n, so input 9 needs input 1 to be
                                    // counted.
                                    if ((intTemp & (1 << (inport.ObjectIndex - 8))) == (1 << (inport.ObjectIndex - 8))
                                        && inport != null
                                        && mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        lstAddr.AddRange(sourceAddrBytesInformation);
                                        lstAddr.Add((byte)inport.ObjectIndex);
                                    }
                                }
                            }

                            // fixed length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intTemp)[0]; // set byte explicitly since we are in LE

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow byte 3 in ObjectIndex order.
                            fbDataSetArrayListWithAddr.AddRange(lstAddr);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // The length covers the 4 fixed bytes and all entries.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region Advpos monitoring

                        // Advanced position Monitoring
                        else if (fbClassId == FBAdvPosMon.DomainClassId)
                        {
                            var fbAdvPosMon = fb as FBAdvPosMon;
                            // 4 fixed bytes: byte 3 holds the flags; all other content is address
                            // entries.
                            fbDataSetArray = new byte[4];

                            // Type: Advanced position Monitoring
                            fbDataSetArray[2] = 0x50;
                            // Bit 0 marks Restart as wired; bits 1-2 hold ChannelFeedback masked
                            // to two bits, so ChannelFeedback 2 with Restart wired gives 0x01 +
                            // 0x04 = 0x05.
                            var intFbAdvPosMon = 0;

                            // Restart
                            var RestartInput = fb.InPorts.First(p => p.PortName == "Restart");
                            // Restart is found by PortName and must exist.
                            if (mTscEL6910.Verifier.IsPortConnected(RestartInput, fbWrapper))
                            {
                                intFbAdvPosMon += 0x01;
                            }

                            // Channel Feedback
                            intFbAdvPosMon += ((int)fbAdvPosMon.ChannelFeedback & 0x3) << 1;

                            // fixed length element
                            fbDataSetArray[3] = BitConverter.GetBytes(intFbAdvPosMon)[0]; // set byte explicitly since we are in LE

                            // addresses of connected ffb's
                            var lstAddr = new List<byte>(fbDataSetArray);

                            // The list was seeded with the fixed bytes, so entries follow byte 3
                            // in ObjectIndex order.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                                {
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                    lstAddr.AddRange(sourceAddrBytesInformation);
                                    lstAddr.Add((byte)inport.ObjectIndex);
                                }
                            }

                            // add addr dataset
                            fbDataSetArray = lstAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // The length covers the seeded fixed bytes and the entries.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }

                        #endregion

                        #region FBCompare
                        // FBCompare
                        else if (fbClassId == FBCompare.DomainClassId)
                        {
                            // 12 fixed bytes: byte 3 compare mode, bytes 4-5 type fields, 6-7 a
                            // time in tens of ms, 8-11 a 32-bit value; entries follow. The mode is
                            // converted by name into FBCompareMode through its string form, so a
                            // name missing there makes Enum.Parse throw.
                            fbDataSetArray = new byte[12];

                            // Type: Compare
                            fbDataSetArray[2] = 0x40;

                            // Band 1: compare mode
                            var compareMode = (FBCompareMode)Enum.Parse(typeof(FBCompareMode), ((FBCompare)fb).CompareMode.ToString());
                            intTemp = 0;
                            // Equal gives 0, Greater 1 and Less 2; any other mode leaves 0.
                            switch (compareMode)
                            {
                                case FBCompareMode.Equal:
                                    intTemp = 0;
                                    break;
                                case FBCompareMode.Greater:
                                    intTemp += 0x01;
                                    break;
                                case FBCompareMode.Less:
                                    intTemp += 0x02;
                                    break;
                            }

                            fbDataSetArray[3] = (byte)intTemp;

                            // Band 2: data types
                            var connectedFbInport = new List<byte>();

                            // intTemp collects 2-bit type fields and intIndex their bit position.
                            intTemp = 0;
                            intIndex = 0;

                            // Inputs are walked in ObjectIndex order, which fixes both the field
                            // positions and the entry order.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // indication if port is connected
                                var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // A feed from another block's port drives entries; any connection
                                // makes the input's type count.
                                var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                if (portIsConnectedToFb)
                                {
                                    var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;

                                    // Type codes: INT 0, DINT 1, UINT 2, UDINT 3; any other type
                                    // adds nothing and reads the same as INT.
                                    switch (typeOfTheSrcFB)
                                    {
                                        case TwinSAFEFBPortDataType.INT:
                                            intTemp += (0 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.DINT:
                                            intTemp += (1 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UINT:
                                            intTemp += (2 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UDINT:
                                            intTemp += (3 << intIndex);
                                            break;
                                    }

                                    // fb addr
                                    if (portIsConnectedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        connectedFbInport.AddRange(sourceAddrBytesInformation);
                                        connectedFbInport.Add((byte)inport.ObjectIndex);
                                    }
                                }

                                // The position moves two bits per input whether or not it is
                                // connected, so each input owns a fixed field.
                                intIndex = intIndex + 2;
                            }

                            // The output type takes the next 2-bit field: DINT and UINT inputs
                            // with an INT output give 0x01 + 0x08 + 0x00 = 0x09 in bytes 4-5.
                            var typeOfTheSrcFBCompare = (TwinSAFEFBPortDataType)(fb.OutPorts.First(p => p.Name == "CompOut").PortDataType);

                            switch (typeOfTheSrcFBCompare)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    intTemp += (0 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    intTemp += (1 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    intTemp += (2 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    intTemp += (3 << intIndex);
                                    break;
                            }

                            // Two bytes are copied, so up to eight 2-bit fields fit.
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 4, 2);

                            // Band 3
                            var lastParameterPort = (fb as FBCompare).ParameterPorts.Last();
                            // The last parameter port is parsed as UInt16 with the current
                            // culture, which throws for a negative or too large value, and divided
                            // by 10 with the remainder dropped.
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(lastParameterPort).Timing) / 10), 0, fbDataSetArray, 6, 2);

                            // Band 4
                            var firstParameterPort = (fb as FBCompare).ParameterPorts.First();
                            // The first parameter port goes whole into bytes 8-11 as an unsigned
                            // 32-bit value.
                            Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(firstParameterPort).Timing)), 0, fbDataSetArray, 8, 4);

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 12 fixed bytes.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 12 fixed bytes alone give 6 words, 0x3006.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBLimit
                        // FBLimit
                        else if (fbClassId == FBLimit.DomainClassId)
                        {
                            var fbLimit = fb as FBLimit;
                            // 12 fixed bytes: byte 3 type bits plus Min/Max flags, bytes 4-7 lower
                            // limit constant, 8-11 upper limit constant; entries follow.
                            fbDataSetArray = new byte[12];

                            // Type: Limit
                            fbDataSetArray[2] = 0x46;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // FBLimit Input is Minimum
                            var isMinConsidered = false;

                            // FBLimit Input is Maximum
                            var isMaxConsidered = false;

                            // skip parameter inports
                            var skip_bytes = 0;

                            // bit for input type
                            intTemp = 0;

                            // Inputs are walked in ObjectIndex order; skip_bytes gives each input
                            // a fixed 2-bit type field.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {

                                // Only standalone-active inputs can set type bits, flags or
                                // entries.
                                if (mTscEL6910.Verifier.IsInPortStandaloneActive(inport))
                                {
                                    // indication if port is connected
                                    var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                    // A feed from another block's port drives entries; any
                                    // connection makes the input count.
                                    var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                    if ( portIsConnectedToFb)
                                    {
                                        var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;

                                        // INT 0, DINT 1, UINT 2, UDINT 3 at the input's field.
                                        switch (typeOfTheSrcFB)
                                        {
                                            case TwinSAFEFBPortDataType.INT:
                                                intTemp += (0 << skip_bytes);
                                                break;
                                            case TwinSAFEFBPortDataType.DINT:
                                                intTemp += (1 << skip_bytes);
                                                break;
                                            case TwinSAFEFBPortDataType.UINT:
                                                intTemp += (2 << skip_bytes);
                                                break;
                                            case TwinSAFEFBPortDataType.UDINT:
                                                intTemp += (3 << skip_bytes);
                                                break;
                                        }

                                        var strTemp = inport.PortName;


                                        // A connected MinValue input sets bit 6 and suppresses the
                                        // lower-limit constant; a connected MaxValue sets bit 7
                                        // and suppresses the upper one.
                                        switch (strTemp)
                                        {
                                            case "MinValue":
                                                isMinConsidered = true;
                                                intTemp += (1 << 6);
                                                break;
                                            case "MaxValue":
                                                isMaxConsidered = true;
                                                intTemp += (1 << 7);
                                                break;
                                        }

                                        // fb addr
                                        if (portIsConnectedToFbInPort)
                                        {
                                            var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                            connectedFbInport.AddRange(sourceAddrBytesInformation);
                                            connectedFbInport.Add((byte)inport.ObjectIndex);
                                        }
                                    }
                                }

                                // The field position moves two bits per input, active or not.
                                skip_bytes += 2;
                            }

                            // Only the low byte is stored, so type fields at bit 8 and above are
                            // not kept.
                            fbDataSetArray[3] = BitConverter.GetBytes(intTemp)[0];

                            // Band 2
                            var parameter_LowerLimit_Inport = fbLimit.InPorts.FirstOrDefault();

                            // The lower constant is written only when no MinValue input counted;
                            // its encoding follows the type of the first stored input, INT and
                            // DINT parsed signed, UINT and UDINT unsigned, always four bytes.
                            if (!isMinConsidered && parameter_LowerLimit_Inport != null)
                            {
                                var mfb_Limit_Parameter = fbLimit.ParameterPorts.First();

                                var typeOfTheSrcFB = (TwinSAFEFBPortDataType)parameter_LowerLimit_Inport.PortDataType;

                                switch (typeOfTheSrcFB)
                                {
                                    case TwinSAFEFBPortDataType.INT:
                                    case TwinSAFEFBPortDataType.DINT:
                                        // Int32.Parse with the current culture; text outside the
                                        // int range throws and ends the build.
                                        Array.Copy(BitConverter.GetBytes(Int32.Parse(fbWrapper.ParameterPort(mfb_Limit_Parameter).Timing)), 0, fbDataSetArray, 4, 4);
                                        break;
                                    case TwinSAFEFBPortDataType.UINT:
                                    case TwinSAFEFBPortDataType.UDINT:
                                        Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(mfb_Limit_Parameter).Timing)), 0, fbDataSetArray, 4, 4);
                                        break;
                                }
                            }

                            // Band 3
                            if (!isMaxConsidered && parameter_LowerLimit_Inport != null)
                            {
                                // The upper constant comes from the last parameter port and is
                                // also typed by the first input.
                                var mfb_Limit_Parameter = fbLimit.ParameterPorts.Last();

                                var typeOfTheSrcFB = (TwinSAFEFBPortDataType)parameter_LowerLimit_Inport.PortDataType;

                                switch (typeOfTheSrcFB)
                                {
                                    case TwinSAFEFBPortDataType.INT:
                                    case TwinSAFEFBPortDataType.DINT:
                                        Array.Copy(BitConverter.GetBytes(Int32.Parse(fbWrapper.ParameterPort(mfb_Limit_Parameter).Timing)), 0, fbDataSetArray, 8, 4);
                                        break;
                                    case TwinSAFEFBPortDataType.UINT:
                                    case TwinSAFEFBPortDataType.UDINT:
                                        Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(mfb_Limit_Parameter).Timing)), 0, fbDataSetArray, 8, 4);
                                        break;
                                }
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 12 fixed bytes.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // Length in words of the whole record.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion


                        #region FBSpeed
                        // FBSpeed
                        else if (fbClassId == FBSpeed.DomainClassId)
                        {
                            var fbSpeed = fb as FBSpeed;
                            // 8 fixed bytes: byte 3 holds the type bits and the overflow flag,
                            // bytes 4-5 the response time; entries follow.
                            fbDataSetArray = new byte[8];

                            // Type: Speed
                            fbDataSetArray[2] = 0x49;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // bit for input type
                            intTemp = 0;
                            intIndex = 0;

                            // Here intIndex advances by 4 and only for connected inputs, so the
                            // first connected input fills bits 0-1 and the next one bits 4-5.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {

                                // indication if port is connected
                                var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // A feed from another block's port drives entries; any connection
                                // makes the type count.
                                var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                if ( portIsConnectedToFb)
                                {
                                    var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;

                                    switch (typeOfTheSrcFB)
                                    {
                                        case TwinSAFEFBPortDataType.INT:
                                            intTemp += (0 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.DINT:
                                            intTemp += (1 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UINT:
                                            intTemp += (2 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UDINT:
                                            intTemp += (3 << intIndex);
                                            break;
                                    }

                                    // fb addr
                                    if (portIsConnectedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        connectedFbInport.AddRange(sourceAddrBytesInformation);
                                        connectedFbInport.Add((byte)inport.ObjectIndex);
                                    }

                                    // Advanced only inside the connected branch, unlike the
                                    // two-bit steps of the arithmetic blocks.
                                    intIndex = intIndex + 4;
                                }
                            }


                            // The Speed output must exist; its type takes the next field.
                            var typeOfTheSrcFbSpeed = (TwinSAFEFBPortDataType)(fb.OutPorts.First(p => p.Name == "Speed").PortDataType);

                            switch (typeOfTheSrcFbSpeed)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    intTemp += (0 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    intTemp += (1 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    intTemp += (2 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    intTemp += (3 << intIndex);
                                    break;
                            }

                            // Example: one connected DINT input gives 0x01 and a UINT output at
                            // bit 4 gives 0x20, so 0x21; Overflow adds 0x40 for 0x61.
                            if (fbSpeed.Overflow)
                            {
                                intTemp += 0x40;
                            }

                            // The cast keeps the low byte.
                            fbDataSetArray[3] = (byte)intTemp;


                            // Band 2
                            // read response time
                            var timing_Parameter = fbSpeed.ParameterPorts.First();
                            // The first parameter port is parsed as UInt16 with the current
                            // culture and stored as is, without the division by 10 used elsewhere.
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(timing_Parameter).Timing)), 0, fbDataSetArray, 4, 2);

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 8 fixed bytes.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // Length in words, including entries.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBCamMonitoring
                        // FBCamMonitor
                        else if (fbClassId == FBCamMonitor.DomainClassId)
                        {
                            var fbCam = fb as FBCamMonitor;
                            // 52 fixed bytes: byte 3 mode flags, byte 4 bool-input mask, byte 6
                            // connected-limit mask, then times, jitter, positions and seven 4-byte
                            // limits from byte 8 to 51; entries follow.
                            fbDataSetArray = new byte[52];

                            // Type: Cam Monitoring
                            fbDataSetArray[2] = 0x48;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // bit for boolean inputs
                            intTemp = 0;

                            // prepare checkbox for bit 1-7
                            var intIndex2 = 0;

                            // tell about the usage of operation mode 3 
                            var isUsedOperationMode3 = false;

                            // Inputs are walked in ObjectIndex order, which fixes the entry order.
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                // indication if port is connected
                                if ( portIsConnectedToFb)
                                {

                                    // fb addr
                                    if (portIsConnectedToFbInPort)
                                    {
                                        // Entries are added before the type test, so bool inputs
                                        // fed by another block get one as well.
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        connectedFbInport.AddRange(sourceAddrBytesInformation);
                                        connectedFbInport.Add((byte)inport.ObjectIndex);
                                    }

                                    var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;

                                    // A connected bool input sets bit ObjectIndex and skips the
                                    // limit logic; only the low byte reaches byte 4, so inputs
                                    // with index 8 or more leave no bit.
                                    if (typeOfTheSrcFB.IsBoolValue())
                                    {
                                        intTemp += (1 << inport.ObjectIndex);
                                        continue;
                                    }

                                    var strTemp = inport.Name;

                                    // Each connected limit input sets its own bit, from 0x01 for
                                    // TDC1_LowerLimit up to 0x40 for OverrunMax; these bits decide
                                    // which constants are written below.
                                    switch (strTemp)
                                    {
                                        case "TDC1_LowerLimit":
                                            intIndex2 += 0x01;
                                            break;
                                        case "TDC1_UpperLimit":
                                            intIndex2 += 0x02;
                                            break;
                                        case "TDC2_LowerLimit":
                                            intIndex2 += 0x04;
                                            break;
                                        case "TDC2_UpperLimit":
                                            intIndex2 += 0x08;
                                            break;
                                        case "BDC_LowerLimit":
                                            intIndex2 += 0x10;
                                            break;
                                        case "BDC_UpperLimit":
                                            intIndex2 += 0x20;
                                            break;
                                        case "OverrunMax":
                                            intIndex2 += 0x40;
                                            break;
                                    }

                                    // determine, if operation mode 3 (jitter) is used
                                    if (typeOfTheSrcFB == TwinSAFEFBPortDataType.UDINT)
                                    {
                                        // Any connected non-bool UDINT input sets this flag.
                                        isUsedOperationMode3 = true;
                                    }
                                }
                            }

                            fbDataSetArray[4] = (byte)intTemp;
                            // Byte 6 holds the limit mask that the tests below read back.
                            fbDataSetArray[6] = (byte)intIndex2;

                            // Each property is copied at the width the record reserves for it: 2
                            // bytes here and at 10, 16 and 18, 4 bytes at 20.
                            Array.Copy(BitConverter.GetBytes(fbCam.StopDetectionTime), 0, fbDataSetArray, 8, 2);

                            Array.Copy(BitConverter.GetBytes(fbCam.AllowedPositionJitter), 0, fbDataSetArray, 10, 2);

                            // determine max_pos
                            var maxPosPort = fb.ParameterPorts.First(p => p.Name == "Max Position");
                            // Max Position is parsed as UInt32 with the current culture; a
                            // negative or non-numeric text throws and ends the build.
                            Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(maxPosPort).Timing)), 0, fbDataSetArray, 12, 4);


                            Array.Copy(BitConverter.GetBytes(fbCam.PressStartDelayTime), 0, fbDataSetArray, 16, 2);

                            Array.Copy(BitConverter.GetBytes(fbCam.MoveDetectionTime), 0, fbDataSetArray, 18, 2);

                            Array.Copy(BitConverter.GetBytes(fbCam.MinPositionChange), 0, fbDataSetArray, 20, 4);

                            // A limit whose input is connected gets no constant and its 4-byte
                            // slot stays 0. With only TDC1_LowerLimit wired, byte 6 is 0x01, bytes
                            // 24-27 stay 0 and bytes 28-51 are filled from parameters.
                            if ((fbDataSetArray[6] & 0x01) != 0x01)
                            {
                                var fb_TDC1_Low_Port = fb.ParameterPorts.First(p => p.Name == "TDC1_LowerLimit");
                                Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_TDC1_Low_Port).Timing)), 0, fbDataSetArray, 24, 4);
                            }

                            if ((fbDataSetArray[6] & 0x02) != 0x02)
                            {
                                var fb_TDC1_High_Port = fb.ParameterPorts.First(p => p.Name == "TDC1_UpperLimit");
                                Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_TDC1_High_Port).Timing)), 0, fbDataSetArray, 28, 4);
                            }

                            if ((fbDataSetArray[6] & 0x04) != 0x04)
                            {
                                var fb_TDC2_Low_Port = fb.ParameterPorts.First(p => p.Name == "TDC2_LowerLimit");
                                Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_TDC2_Low_Port).Timing)), 0, fbDataSetArray, 32, 4);
                            }

                            if ((fbDataSetArray[6] & 0x08) != 0x08)
                            {
                                var fb_TDC2_High_Port = fb.ParameterPorts.First(p => p.Name == "TDC2_UpperLimit");
                                Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_TDC2_High_Port).Timing)), 0, fbDataSetArray, 36, 4);
                            }

                            if ((fbDataSetArray[6] & 0x10) != 0x10)
                            {
                                var fb_BDC_Low_Port = fb.ParameterPorts.First(p => p.Name == "BDC_LowerLimit");
                                Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_BDC_Low_Port).Timing)), 0, fbDataSetArray, 40, 4);
                            }

                            if ((fbDataSetArray[6] & 0x20) != 0x20)
                            {
                                var fb_BDC_High_Port = fb.ParameterPorts.First(p => p.Name == "BDC_UpperLimit");
                                Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_BDC_High_Port).Timing)), 0, fbDataSetArray, 44, 4);
                            }

                            if ((fbDataSetArray[6] & 0x40) != 0x40)
                            {
                                var fb_Overrun_Max = fb.ParameterPorts.First(p => p.Name == "OverrunMax");
                                Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_Overrun_Max).Timing)), 0, fbDataSetArray, 48, 4);
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 52 fixed bytes.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // mode flags
                            intTemp = 0;

                            // Byte 3 is written after the append; its position does not move, so
                            // the flags land in the fixed part.
                            if (isUsedOperationMode3)
                            {
                                // 0x10 marks that a connected non-bool input is UDINT.
                                intTemp += 0x10;
                            }

                            if (!fbCam.ExcentricMode)
                            {
                                // 0x80 is set when ExcentricMode is off.
                                intTemp += 0x80;
                            }

                            // fixed length element
                            fbDataSetArray[3] = (byte)intTemp;

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 52 fixed bytes alone give 26 words, 0x301A.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBScaling
                        // FBScaling
                        else if (fbClassId == FBScaling.DomainClassId)
                        {
                            var fbScale = fb as FBScaling;
                            // intByteShift is reused as the output width in bits: 16 unless the
                            // output type below is DINT or UDINT, and it picks how the offset is
                            // encoded.
                            intByteShift = 16;
                            // 16 fixed bytes: byte 3 flags, 4-5 multiplier, 6-7 divisor, 8-11
                            // offset, 12-13 watchdog, 14-15 zero; entries follow.
                            fbDataSetArray = new byte[16];

                            // Type: Scale
                            fbDataSetArray[2] = 0x47;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // bit for input type
                            intTemp = 0; /*source type*/

                            // cntr for fbScale
                            intIndex = 0;

                            // indication if port is connected
                            var flowControlInport = fb.InPorts.First() as InPort;
                            // Only the first stored input is examined.
                            var isPortConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(flowControlInport, fbWrapper);
                            var isPortConnectedToFb = isPortConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(flowControlInport, fbWrapper);

                            // The input type, division order and make-contact bits are set only
                            // when the first input is connected and standalone active; otherwise
                            // bits 0-3 stay clear.
                            if (isPortConnectedToFb
                                && mTscEL6910.Verifier.IsInPortStandaloneActive(flowControlInport)
                                )
                            {
                                var typeOfTheSrcFB = (TwinSAFEFBPortDataType)flowControlInport.PortDataType;

                                switch (typeOfTheSrcFB)
                                {
                                    case TwinSAFEFBPortDataType.INT:
                                        intTemp += (0 << intIndex);
                                        break;
                                    case TwinSAFEFBPortDataType.DINT:
                                        intTemp += (1 << intIndex);
                                        break;
                                    case TwinSAFEFBPortDataType.UINT:
                                        intTemp += (2 << intIndex);
                                        break;
                                    case TwinSAFEFBPortDataType.UDINT:
                                        intTemp += (3 << intIndex);
                                        break;
                                }

                                if (!fbScale.MultiplicationFirst)
                                {
                                    // 0x04 is set when MultiplicationFirst is off.
                                    intTemp += 0x04;
                                }

                                if (flowControlInport.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                                {
                                    // 0x08 marks a make-contact input.
                                    intTemp += 0x08;
                                }

                                // fb addr
                                if (isPortConnectedToFbInPort)
                                {
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(flowControlInport, fbWrapper);
                                    connectedFbInport.AddRange(sourceAddrBytesInformation);
                                    connectedFbInport.Add((byte)flowControlInport.ObjectIndex);
                                }
                            }

                            // The output type always lands at bits 4-5, whether or not the input
                            // counted.
                            intIndex += 4;

                            // Band 1b
                            var typeOfTheSrcFbScale = (TwinSAFEFBPortDataType)(fb.OutPorts.First(p => p.Name == "AnalogOut").PortDataType);

                            switch (typeOfTheSrcFbScale)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    intTemp += (0 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    intTemp += (1 << intIndex);
                                    // A DINT or UDINT output switches the offset to 32 bits.
                                    intByteShift = 32;
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    intTemp += (2 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    intTemp += (3 << intIndex);
                                    intByteShift = 32;
                                    break;
                            }

                            // Rounding Logic
                            if (fbScale.DivisionRounding_Floor)
                            {
                                // Rounding bits 6-7: floor 0, ceil 0x40, round 0x80; the first
                                // true flag in this order wins. A DINT output with round gives
                                // 0x10 + 0x80 = 0x90.
                                intTemp += 0x00;
                            }
                            else if (fbScale.DivisionRounding_Ceil)
                            {
                                intTemp += 0x40;
                            }
                            else if (fbScale.DivisionRounding_Round)
                            {
                                intTemp += 0x80;
                            }

                            fbDataSetArray[3] = (byte)intTemp;

                            // Band 2
                            /*Scaling factor -> numerator*/
                            var multiplierPort = fb.ParameterPorts.First(p => p.Name == "Scaling Factor Multiplier");
                            // Multiplier parsed as UInt16 with the current culture; a negative or
                            // too large value throws.
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(multiplierPort).Timing)), 0, fbDataSetArray, 4, 2);

                            // Band 3
                            var divisorParameter = fb.ParameterPorts.First(p => p.Name == "Scaling Factor Divisor");
                            // Divisor parsed the same way into bytes 6-7.
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(divisorParameter).Timing)), 0, fbDataSetArray, 6, 2);

                            // Band 4
                            /*Offset*/
                            var scalingOffsetParameter = fb.ParameterPorts.First(p => p.Name == "Scaling Offset");
                            // Four-byte buffer for the offset: a 32-bit output stores an Int32,
                            // otherwise an Int16 fills bytes 0-1 and bytes 2-3 stay 0, so -1
                            // becomes FF FF 00 00.
                            var temparray = new byte[4];

                            if (intByteShift == 32)
                            {
                                temparray = BitConverter.GetBytes(Int32.Parse(fbWrapper.ParameterPort(scalingOffsetParameter).Timing));
                            }
                            else
                            {
                                Array.Copy(BitConverter.GetBytes(Int16.Parse(fbWrapper.ParameterPort(scalingOffsetParameter).Timing)), 0, temparray, 0, 2);
                            }

                            Array.Copy(temparray, 0, fbDataSetArray, 8, 4);

                            // Band 5
                            var watchdogParameter = fb.ParameterPorts.First(p => p.Name == "Watchdog (ms)");
                            // The watchdog is parsed as UInt32, divided with the remainder dropped
                            // and narrowed to 16 bits: 250 ms gives 25.
                            Array.Copy(BitConverter.GetBytes((UInt16)(UInt32.Parse(fbWrapper.ParameterPort(watchdogParameter).Timing) / 10)), 0, fbDataSetArray, 12, 2);

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 16 fixed bytes.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 16 fixed bytes alone give 8 words.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion


                        #region FBAdd
                        // FBAdd
                        else if (fbClassId == FBAdd.DomainClassId)
                        {
                            // 4 fixed bytes: byte 3 packs the input and output type fields and a
                            // fixed 0x80; entries follow.
                            fbDataSetArray = new byte[4];

                            // Type: Add
                            fbDataSetArray[2] = 0x41;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // bit for input type
                            intTemp = 0; /*source type*/

                            // bit position of the input type
                            intIndex = 0;

                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // indication if port is connected
                                var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // A feed from another block's port drives entries; any connection
                                // makes the type count.
                                var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                if (portIsConnectedToFb)
                                {

                                    var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;

                                    // INT 0, DINT 1, UINT 2, UDINT 3 at the input's field.
                                    switch (typeOfTheSrcFB)
                                    {
                                        case TwinSAFEFBPortDataType.INT:
                                            intTemp += (0 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.DINT:
                                            intTemp += (1 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UINT:
                                            intTemp += (2 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UDINT:
                                            intTemp += (3 << intIndex);
                                            break;
                                    }

                                    // fb addr
                                    if (portIsConnectedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        connectedFbInport.AddRange(sourceAddrBytesInformation);
                                        connectedFbInport.Add((byte)inport.ObjectIndex);
                                    }
                                }

                                // Two bits per input in ObjectIndex order, connected or not, so
                                // the output field follows the last input.
                                intIndex = intIndex + 2;
                            }

                            // Band 1a
                            var typeOfTheSrcFBAdd = (TwinSAFEFBPortDataType)(fb.OutPorts.First(p => p.Name == "AnalogOut").PortDataType);

                            switch (typeOfTheSrcFBAdd)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    intTemp += (0 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    intTemp += (1 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    intTemp += (2 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    intTemp += (3 << intIndex);
                                    break;
                            }

                            // Example: two INT inputs and a DINT output at bit 4 give 0x10, plus
                            // the fixed 0x80, so 0x90.
                            intTemp += 0x80;
                            fbDataSetArray[3] = (byte)intTemp;

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow byte 3.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBSub
                        // FBSub
                        else if (fbClassId == FBSub.DomainClassId)
                        {
                            // Same layout as FBAdd without the fixed 0x80: byte 3 holds the type
                            // fields, entries follow.
                            fbDataSetArray = new byte[4];

                            // Type: Sub
                            fbDataSetArray[2] = 0x42;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // bit for input type
                            intTemp = 0; /*source type*/

                            // bit position of the input type
                            intIndex = 0;

                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // indication if port is connected
                                var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // A feed from another block's port drives entries; any connection
                                // makes the type count.
                                var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                if (portIsConnectedToFb)
                                {

                                    var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;

                                    switch (typeOfTheSrcFB)
                                    {
                                        case TwinSAFEFBPortDataType.INT:
                                            intTemp += (0 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.DINT:
                                            intTemp += (1 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UINT:
                                            intTemp += (2 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UDINT:
                                            intTemp += (3 << intIndex);
                                            break;
                                    }

                                    // fb addr
                                    if (portIsConnectedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        connectedFbInport.AddRange(sourceAddrBytesInformation);
                                        connectedFbInport.Add((byte)inport.ObjectIndex);
                                    }
                                }

                                // Each input owns a fixed 2-bit field.
                                intIndex = intIndex + 2;
                            }

                            // Band 1a
                            var typeOfTheSrcFBSub = (TwinSAFEFBPortDataType)(fb.OutPorts.First(p => p.Name == "AnalogOut").PortDataType);

                            switch (typeOfTheSrcFBSub)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    intTemp += (0 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    intTemp += (1 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    intTemp += (2 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    intTemp += (3 << intIndex);
                                    break;
                            }

                            // Two inputs put the output field at bits 4-5: UINT inputs and a UDINT
                            // output give 0x02 + 0x08 + 0x30 = 0x3A.
                            fbDataSetArray[3] = (byte)intTemp;

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow byte 3.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }

                        #endregion

                        #region FBMul
                        // FBMul
                        else if (fbClassId == FBMul.DomainClassId)
                        {
                            // Same layout as FBSub: byte 3 holds the input and output type fields,
                            // entries follow.
                            fbDataSetArray = new byte[4];

                            // Type: Mul
                            fbDataSetArray[2] = 0x43;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // bit for input type
                            intTemp = 0; /*source type*/

                            // bit position of the input type
                            intIndex = 0;

                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // indication if port is connected
                                var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // A feed from another block's port drives entries; any connection
                                // makes the type count.
                                var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                if (portIsConnectedToFb)
                                {

                                    var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;

                                    switch (typeOfTheSrcFB)
                                    {
                                        case TwinSAFEFBPortDataType.INT:
                                            intTemp += (0 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.DINT:
                                            intTemp += (1 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UINT:
                                            intTemp += (2 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UDINT:
                                            intTemp += (3 << intIndex);
                                            break;
                                    }

                                    // fb addr
                                    if (portIsConnectedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        connectedFbInport.AddRange(sourceAddrBytesInformation);
                                        connectedFbInport.Add((byte)inport.ObjectIndex);
                                    }
                                }

                                // Fixed 2-bit field per input.
                                intIndex = intIndex + 2;
                            }

                            // Band 1a
                            var typeOfTheSrcFBMul = (TwinSAFEFBPortDataType)(fb.OutPorts.First(p => p.Name == "AnalogOut").PortDataType);

                            switch (typeOfTheSrcFBMul)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    intTemp += (0 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    intTemp += (1 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    intTemp += (2 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    intTemp += (3 << intIndex);
                                    break;
                            }

                            // The cast keeps the low byte, so type fields beyond bit 7 are
                            // dropped.
                            fbDataSetArray[3] = (byte)intTemp;

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow byte 3.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }

                        #endregion

                        #region FBDiv
                        // FBDiv
                        else if (fbClassId == FBDiv.DomainClassId)
                        {
                            var fbDiv = fb as FBDiv;
                            // Same layout as FBMul, with rounding bits 6-7 added below.
                            fbDataSetArray = new byte[4];

                            // Type: Div
                            fbDataSetArray[2] = 0x44;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // bit for input type
                            intTemp = 0; /*source type*/

                            // bit position of the input type
                            intIndex = 0;

                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // indication if port is connected
                                var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                // A feed from another block's port drives entries; any connection
                                // makes the type count.
                                var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                if (portIsConnectedToFb)
                                {

                                    var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;

                                    switch (typeOfTheSrcFB)
                                    {
                                        case TwinSAFEFBPortDataType.INT:
                                            intTemp += (0 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.DINT:
                                            intTemp += (1 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UINT:
                                            intTemp += (2 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UDINT:
                                            intTemp += (3 << intIndex);
                                            break;
                                    }

                                    // fb addr
                                    if (portIsConnectedToFbInPort)
                                    {
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        connectedFbInport.AddRange(sourceAddrBytesInformation);
                                        connectedFbInport.Add((byte)inport.ObjectIndex);
                                    }
                                }

                                // Fixed 2-bit field per input.
                                intIndex = intIndex + 2;
                            }

                            // Band 1a
                            var typeOfTheSrcFBDiv = (TwinSAFEFBPortDataType)(fb.OutPorts.First(p => p.Name == "AnalogOut").PortDataType);

                            switch (typeOfTheSrcFBDiv)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    intTemp += (0 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    intTemp += (1 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    intTemp += (2 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    intTemp += (3 << intIndex);
                                    break;
                            }

                            // Rounding Logic
                            if (fbDiv.DivisionRounding_Floor)
                            {
                                // Rounding bits: floor 0, ceil 0x40, round 0x80, the first true
                                // flag winning; two INT inputs, an INT output and ceil give 0x40.
                                intTemp += 0x00;
                            }
                            else if (fbDiv.DivisionRounding_Ceil)
                            {
                                intTemp += 0x40;
                            }
                            else if (fbDiv.DivisionRounding_Round)
                            {
                                intTemp += 0x80;
                            }
                            fbDataSetArray[3] = (byte)intTemp;

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow byte 3.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion


                        #region FBCounter
                        // FBCounter
                        else if (fbClassId == FBCounter.DomainClassId)
                        {
                            var fbCounter = fb as FBCounter;
                            // 12 fixed bytes: byte 3 input bits and output type, 4-7 preset value,
                            // 8-11 counter limit; entries follow.
                            fbDataSetArray = new byte[12];

                            // Type: Counter
                            fbDataSetArray[2] = 0x45;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // intTemp collects the bits and intIndex the bit position.
                            intTemp = 0;
                            intIndex = 0;

                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                var isAllowebInport = false;
                                // A break-contact-only single-channel input counts only when its
                                // ChannelInterface text is exactly Activated; inputs with other
                                // settings always count.
                                if (inport.InPortSettings is BreakContactOnlySingleChannelInPortSettings)
                                {
                                    if (inport.ChannelInterface == "Activated")
                                    {
                                        isAllowebInport = true;
                                    }
                                }
                                else
                                {
                                    isAllowebInport = true;
                                }

                                if (isAllowebInport)
                                {
                                    // indication if EventDetected is connected
                                    var portIsConnectedToFbInPort = mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper);
                                    var portIsConnectedToFb = portIsConnectedToFbInPort || mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper);

                                    // A counted input that is connected sets bit intIndex, its
                                    // position in ObjectIndex order.
                                    if (portIsConnectedToFb)
                                    {
                                        intTemp += (1 << intIndex);
                                    }

                                    // fb addr
                                    if (portIsConnectedToFbInPort)
                                    {
                                        // A counted input fed by another block adds an entry.
                                        var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                        connectedFbInport.AddRange(sourceAddrBytesInformation);
                                        connectedFbInport.Add((byte)inport.ObjectIndex);
                                    }
                                }

                                // The position advances by one per input, counted or not.
                                intIndex = intIndex + 1;
                            }

                            var outport = fb.OutPorts.First(p => p.Name == "ActValue");
                            // One bit is skipped before the output type field: with three inputs
                            // the field starts at bit 4, so a UINT output adds 0x20.
                            intIndex = intIndex + 1;

                            var typeOfTheDestTypeFromCntr = (TwinSAFEFBPortDataType)(outport.PortDataType);

                            switch (typeOfTheDestTypeFromCntr)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    intTemp += (0 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    intTemp += (1 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    intTemp += (2 << intIndex);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    intTemp += (3 << intIndex);
                                    break;
                            }

                            fbDataSetArray[3] = (byte)intTemp;


                            // Band 2

                            // determine SetStop value
                            var cntrPresetParameterPort_Bool_Int16_UInt16_UInt32 = fbCounter.ParameterPorts.FirstOrDefault(p => p.Name == "Preset Value");

                            // determine CntrLimit value
                            var cntrLimitParameterPort_Int16_UInt16_UInt32 = fbCounter.ParameterPorts.FirstOrDefault(p => p.Name == "Counter Limit");

                            // Both values are parsed with the output's width and the current
                            // culture; INT and UINT fill two bytes of each four-byte slot, DINT
                            // and UDINT all four, and other types write nothing.
                            switch (typeOfTheDestTypeFromCntr)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    // short.Parse throws for text outside -32768 to 32767, which
                                    // ends the build.
                                    var fbCntrSetStop_INT16 = short.Parse(fbWrapper.ParameterPort(cntrPresetParameterPort_Bool_Int16_UInt16_UInt32).Timing);
                                    var fbCntrLimit_INT16 = short.Parse(fbWrapper.ParameterPort(cntrLimitParameterPort_Int16_UInt16_UInt32).Timing);
                                    Array.Copy(BitConverter.GetBytes(fbCntrSetStop_INT16), 0, fbDataSetArray, 4, 2);
                                    Array.Copy(BitConverter.GetBytes(fbCntrLimit_INT16), 0, fbDataSetArray, 8, 2);
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    var fbCntrSetStop_SINT32 = int.Parse(fbWrapper.ParameterPort(cntrPresetParameterPort_Bool_Int16_UInt16_UInt32).Timing);
                                    var fbCntrLimit_INT32 = int.Parse(fbWrapper.ParameterPort(cntrLimitParameterPort_Int16_UInt16_UInt32).Timing);
                                    Array.Copy(BitConverter.GetBytes(fbCntrSetStop_SINT32), 0, fbDataSetArray, 4, 4);
                                    Array.Copy(BitConverter.GetBytes(fbCntrLimit_INT32), 0, fbDataSetArray, 8, 4);
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    var fbCntrSetStop_UINT16 = ushort.Parse(fbWrapper.ParameterPort(cntrPresetParameterPort_Bool_Int16_UInt16_UInt32).Timing);
                                    var fbCntrLimit_UINT16 = ushort.Parse(fbWrapper.ParameterPort(cntrLimitParameterPort_Int16_UInt16_UInt32).Timing);
                                    Array.Copy(BitConverter.GetBytes(fbCntrSetStop_UINT16), 0, fbDataSetArray, 4, 2);
                                    Array.Copy(BitConverter.GetBytes(fbCntrLimit_UINT16), 0, fbDataSetArray, 8, 2);
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    var fbCntrSetStop_UINT32 = uint.Parse(fbWrapper.ParameterPort(cntrPresetParameterPort_Bool_Int16_UInt16_UInt32).Timing);
                                    var fbCntrLimit_UINT32 = uint.Parse(fbWrapper.ParameterPort(cntrLimitParameterPort_Int16_UInt16_UInt32).Timing);
                                    Array.Copy(BitConverter.GetBytes(fbCntrSetStop_UINT32), 0, fbDataSetArray, 4, 4);
                                    Array.Copy(BitConverter.GetBytes(fbCntrLimit_UINT32), 0, fbDataSetArray, 8, 4);
                                    break;
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 12 fixed bytes.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBLoadSensing
                        // FBLoadSensing
                        else if (fbClassId == FBLoadSensing.DomainClassId)
                        {
                            var fbLoadSensing = fb as FBLoadSensing;
                            // 8 fixed bytes: byte 3 type bits and flags, byte 4 the point count,
                            // bytes 5-7 zero; the X table, Y tables and entries follow.
                            fbDataSetArray = new byte[8];

                            // Type: Load sensing
                            fbDataSetArray[2] = 0x4A;

                            // Band 1
                            intTemp = 0; /*source type*/

                            // bit position of the input type
                            intIndex = 0;

                            // Only analog inputs get 2-bit type fields, in stored order; an analog
                            // input that is not connected still takes its field.
                            foreach (var inport in fbLoadSensing.InPorts.Where(ip => ((TwinSAFEFBPortDataType)ip.PortDataType).IsAnalogValue()))
                            {
                                // indication if port is connected
                                if (mTscEL6910.Verifier.IsPortConnected(inport, fbWrapper))
                                {

                                    var typeOfTheSrcFB = (TwinSAFEFBPortDataType)inport.PortDataType;
                                    switch (typeOfTheSrcFB)
                                    {
                                        case TwinSAFEFBPortDataType.INT:
                                            intTemp += (0 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.DINT:
                                            intTemp += (1 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UINT:
                                            intTemp += (2 << intIndex);
                                            break;
                                        case TwinSAFEFBPortDataType.UDINT:
                                            intTemp += (3 << intIndex);
                                            break;
                                    }
                                }

                                // Two bits per analog input.
                                intIndex = intIndex + 2;
                            }

                            // hold low status

                            if (mTscEL6910.Verifier.IsPortConnected(fbLoadSensing.InPorts.First(), fbWrapper))
                            {
                                // 0x40 marks the first stored input as connected.
                                intTemp += 0x40;
                            }

                            // invert status
                            if (fbLoadSensing.Outside)
                            {
                                // 0x80 marks the Outside setting.
                                intTemp += 0x80;
                            }

                            fbDataSetArray[3] = (byte)intTemp;


                            // Band 2
                            // datapoints +1
                            intTemp = 1;
                            // The count starts at 1 for the first row and grows while X strictly
                            // increases from one row to the next.
                            var loadSensingTable_startStomp = fbLoadSensing.LoadSensingTableRows.First().X;
                            foreach (var fb_loadsensing_row in fbLoadSensing.LoadSensingTableRows.Where(t => t.Index > 1))
                            {
                                // Example: X values 0, 10, 20, 15, 30 give a count of 3; the row
                                // with 15 stops the scan and 30 is never reached.
                                if (fb_loadsensing_row.X > loadSensingTable_startStomp)
                                {
                                    intTemp += 1;
                                    loadSensingTable_startStomp = fb_loadsensing_row.X;
                                }
                                else
                                {
                                    // table data not valid
                                    break;
                                }
                            }

                            // Byte 4 holds the count: rows with Index up to it supply X points and
                            // rows below it supply Y points.
                            fbDataSetArray[4] = (byte)intTemp;

                            // Make dynamic DataPoints
                            // Lists
                            var lstBytes = new List<byte>();
                            // Separate lists keep all Y1 values together, then all Y2, WY1 and
                            // WY2, in row order.
                            var lstBytes_Y1 = new List<byte>();
                            var lstBytes_Y2 = new List<byte>();
                            var lstBytes_WY1 = new List<byte>();
                            var lstBytes_WY2 = new List<byte>();

                            // dummy vars
                            var byteArray_X = new byte[4];
                            // Each value is put into a 4-byte buffer, so every table entry takes 4
                            // bytes even for INT and UINT.
                            var byteArray_Y1 = new byte[4];
                            var byteArray_Y2 = new byte[4];
                            var byteArray_WY1 = new byte[4];
                            var byteArray_WY2 = new byte[4];

                            // determine DataType for Datapoints.X
                            var srcAnalogInDataType = (TwinSAFEFBPortDataType)fbLoadSensing.InPorts.FirstOrDefault(ip => ((TwinSAFEFBPortDataType)ip.PortDataType).IsAnalogValue()).PortDataType;
                            // determine DataType for Datapoints.Y
                            var xTableDataType = (TwinSAFEFBPortDataType)fbLoadSensing.InPorts.Last().PortDataType;


                            // build dynamic X-Datapoints from modeling tool
                            foreach (var loadSensingTableRow in fbLoadSensing.LoadSensingTableRows.Where(t => t.Index <= intTemp))
                            {
                                // The X encoding follows the type of the first analog input; rows
                                // with Index up to the count are encoded.
                                switch (srcAnalogInDataType)
                                {
                                    case TwinSAFEFBPortDataType.INT:
                                        Array.Copy(BitConverter.GetBytes((short)loadSensingTableRow.X), 0, byteArray_X, 0, 2);
                                        break;
                                    case TwinSAFEFBPortDataType.DINT:
                                        Array.Copy(BitConverter.GetBytes((Int32)loadSensingTableRow.X), 0, byteArray_X, 0, 4);
                                        break;
                                    case TwinSAFEFBPortDataType.UINT:
                                        Array.Copy(BitConverter.GetBytes((ushort)loadSensingTableRow.X), 0, byteArray_X, 0, 2);
                                        break;
                                    case TwinSAFEFBPortDataType.UDINT:
                                        Array.Copy(BitConverter.GetBytes((UInt32)loadSensingTableRow.X), 0, byteArray_X, 0, 4);
                                        break;
                                }

                                // fill Y-Datapoints only if row index < table size
                                // build dynamic Y1-Datapoints, Y2-Datapoints with Weight WY1, WY2 from modeling tool
                                if (loadSensingTableRow.Index < intTemp)
                                {
                                    // Y1, Y2, WY1 and WY2 follow the type of the last stored
                                    // input, and only rows with Index below the count add them, so
                                    // there is one Y point fewer than X points.
                                    switch (xTableDataType)
                                    {
                                        case TwinSAFEFBPortDataType.INT:
                                            Array.Copy(BitConverter.GetBytes((short)loadSensingTableRow.Y1), 0, byteArray_Y1, 0, 2);
                                            Array.Copy(BitConverter.GetBytes((short)loadSensingTableRow.Y2), 0, byteArray_Y2, 0, 2);
                                            Array.Copy(BitConverter.GetBytes((short)loadSensingTableRow.WY1), 0, byteArray_WY1, 0, 2);
                                            Array.Copy(BitConverter.GetBytes((short)loadSensingTableRow.WY2), 0, byteArray_WY2, 0, 2);
                                            break;
                                        case TwinSAFEFBPortDataType.DINT:
                                            Array.Copy(BitConverter.GetBytes((Int32)loadSensingTableRow.Y1), 0, byteArray_Y1, 0, 4);
                                            Array.Copy(BitConverter.GetBytes((Int32)loadSensingTableRow.Y2), 0, byteArray_Y2, 0, 4);
                                            Array.Copy(BitConverter.GetBytes((Int32)loadSensingTableRow.WY1), 0, byteArray_WY1, 0, 4);
                                            Array.Copy(BitConverter.GetBytes((Int32)loadSensingTableRow.WY2), 0, byteArray_WY2, 0, 4);
                                            break;
                                        case TwinSAFEFBPortDataType.UINT:
                                            Array.Copy(BitConverter.GetBytes((ushort)loadSensingTableRow.Y1), 0, byteArray_Y1, 0, 2);
                                            Array.Copy(BitConverter.GetBytes((ushort)loadSensingTableRow.Y2), 0, byteArray_Y2, 0, 2);
                                            Array.Copy(BitConverter.GetBytes((ushort)loadSensingTableRow.WY1), 0, byteArray_WY1, 0, 2);
                                            Array.Copy(BitConverter.GetBytes((ushort)loadSensingTableRow.WY2), 0, byteArray_WY2, 0, 2);
                                            break;
                                        case TwinSAFEFBPortDataType.UDINT:
                                            Array.Copy(BitConverter.GetBytes((UInt32)loadSensingTableRow.Y1), 0, byteArray_Y1, 0, 4);
                                            Array.Copy(BitConverter.GetBytes((UInt32)loadSensingTableRow.Y2), 0, byteArray_Y2, 0, 4);
                                            Array.Copy(BitConverter.GetBytes((UInt32)loadSensingTableRow.WY1), 0, byteArray_WY1, 0, 4);
                                            Array.Copy(BitConverter.GetBytes((UInt32)loadSensingTableRow.WY2), 0, byteArray_WY2, 0, 4);
                                            break;
                                    }

                                    // move to a list allocated data
                                    lstBytes_Y1.AddRange(byteArray_Y1);
                                    // The Y2, WY1 and WY2 bytes are queued in their own lists.
                                    lstBytes_Y2.AddRange(byteArray_Y2);
                                    lstBytes_WY1.AddRange(byteArray_WY1);
                                    lstBytes_WY2.AddRange(byteArray_WY2);
                                    // recreate cleanup buffer
                                    byteArray_Y1 = new byte[4];
                                    // Fresh buffers keep the upper bytes of a 2-byte value at zero
                                    // instead of holding an earlier row's bytes.
                                    byteArray_Y2 = new byte[4];
                                    byteArray_WY1 = new byte[4];
                                    byteArray_WY2 = new byte[4];
                                }
                                // move to a list allocated data
                                lstBytes.AddRange(byteArray_X);
                                // recreate cleanup buffer
                                byteArray_X = new byte[4];
                            }

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>();
                            // Entries for inputs fed by other blocks, in stored order, end the
                            // record.
                            foreach (var input in fbLoadSensing.InPorts)
                            {
                                // fb addr
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(input, fbWrapper))
                                {
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(input, fbWrapper);
                                    fbDataSetArrayListWithAddr.AddRange(sourceAddrBytesInformation);
                                    fbDataSetArrayListWithAddr.Add((byte)input.ObjectIndex);
                                }
                            }

                            // copy one dataset together
                            lstBytes_Y1.AddRange(lstBytes_Y2);
                            // Final order: 8 fixed bytes, all X points, all Y1, Y2, WY1 and WY2,
                            // then entries. With rows indexed 1, 2, 3 and a count of 3 that is 8 +
                            // 12 + 32 = 52 bytes before entries, 26 words.
                            lstBytes_Y1.AddRange(lstBytes_WY1);
                            lstBytes_Y1.AddRange(lstBytes_WY2);
                            lstBytes_Y1.AddRange(fbDataSetArrayListWithAddr);
                            fbDataSetArray = fbDataSetArray.Concat(lstBytes).Concat(lstBytes_Y1).ToArray();


                            // correct the length element 
                            intTemp = fbDataSetArray.Count() / 2;
                            // Length in words of the whole record, tables and entries included.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }

                        #endregion

                        #region FBEnvelope
                        // FBEnvelope
                        else if (fbClassId == FBEnvelope.DomainClassId)
                        {
                            // 16 fixed bytes: byte 3 input type, 4-5 and 6-7 two times, 8-11
                            // target value, 12-13 offset, 14-15 zero; entries follow.
                            fbDataSetArray = new byte[16];

                            // Type: Envelope
                            fbDataSetArray[2] = 0x4D;

                            // Band 1
                            var connectedFbInport = new List<byte>();

                            // bit for input type
                            var typeOfTheSrcFB = (TwinSAFEFBPortDataType)(fb.InPorts.First(p => p.ObjectIndex == 16).PortDataType);

                            // The type of the input with ObjectIndex 16 picks bits 0-1: INT 0,
                            // DINT 1, UINT 2, UDINT 3; that input must exist or First() throws.
                            switch (typeOfTheSrcFB)
                            {
                                case TwinSAFEFBPortDataType.INT:
                                    fbDataSetArray[3] |= 0x00;
                                    break;
                                case TwinSAFEFBPortDataType.DINT:
                                    fbDataSetArray[3] += 0x01;
                                    break;
                                case TwinSAFEFBPortDataType.UINT:
                                    fbDataSetArray[3] += 0x02;
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    fbDataSetArray[3] += 0x03;
                                    break;
                            }

                            // Band 2
                            foreach (var inport in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // fb addr
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(inport, fbWrapper))
                                {
                                    // Every input fed by another block adds an entry, in
                                    // ObjectIndex order.
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(inport, fbWrapper);
                                    connectedFbInport.AddRange(sourceAddrBytesInformation);
                                    connectedFbInport.Add((byte)inport.ObjectIndex);
                                }
                            }

                            // Band 2a
                            var fb_EnvelopeParameterPort_Timing1 = fb.ParameterPorts.First(p => p.Name == "Time after in target (ms)");
                            // All four parameters are found by Name and parsed unsigned with the
                            // current culture; a negative or non-numeric value throws and ends the
                            // build.
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(fb_EnvelopeParameterPort_Timing1).Timing)), 0, fbDataSetArray, 4, 2);

                            // Band 3
                            var timeMax_Parameter = fb.ParameterPorts.First(p => p.Name == "Max Time (ms)");
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(timeMax_Parameter).Timing)), 0, fbDataSetArray, 6, 2);


                            // Band 4
                            var timming_Paramater = fb.ParameterPorts.First(p => p.Name == "Target Value");
                            // The target value fills four bytes.
                            Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(timming_Paramater).Timing)), 0, fbDataSetArray, 8, 4);

                            // Band 5
                            var EnvelopeParameterPort_Timing2 = fb.ParameterPorts.First(p => p.Name == "Offset");
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(EnvelopeParameterPort_Timing2).Timing)), 0, fbDataSetArray, 12, 2);

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);
                            // Entries follow the 16 fixed bytes.
                            fbDataSetArrayListWithAddr.AddRange(connectedFbInport);
                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBSLI
                        // FBSLI
                        else if (fbClassId == FBSLI.DomainClassId)
                        {
                            // The whole record, header and length included, comes from
                            // BuildBaseFbSliDataSet; nothing is added here.
                            fbDataSetArray = BuildBaseFbSliDataSet(fbWrapper, fb);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }

                        #endregion

                        #region FBSLI2
                        else if (fbClassId == FBSLI2.DomainClassId)
                        {
                            var fbSLI2 = fb as FBSLI2;

                            // The base record is built first so byte 3 can be extended.
                            fbDataSetArray = BuildBaseFbSliDataSet(fbWrapper, fb);

                            var X_bit = fbSLI2.OverflowAllowed ? 0x40 : 0x0;
                            X_bit += fbSLI2.ExceededSupport ? 0x80 : 0x00;
                            // Bits 6-7 are added to byte 3 of the base record: OverflowAllowed
                            // gives 0x40 and ExceededSupport 0x80.
                            fbDataSetArray[3] = (byte)(X_bit + fbDataSetArray[3]);

                            // The length word from the base record is kept, since no bytes are
                            // appended here.
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }

                        #endregion

                        #region FBViolationCNT
                        // FBViolationCNT
                        else if (fbClassId == FBViolationCNT.DomainClassId)
                        {
                            // 12 fixed bytes: byte 3 flags and output type, 4-5 and 6-7 the two
                            // step values, 8-11 the limit; entries follow.
                            fbDataSetArray = new byte[12];

                            // Type: FBViolationCNT
                            fbDataSetArray[2] = 0x4B;

                            // Band 1
                            // indication if port is high
                            if (fb.InPorts.First(p => p.PortName == "Input").Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                            {
                                fbDataSetArray[3] += 0x01;
                            }

                            // The output type adds 0x20 for UINT and 0x30 for UDINT; other types
                            // leave those bits clear, so make contact plus UDINT gives 0x31.
                            var fbEDWOutPut = fb.OutPorts.First(p => p.PortName == "ActViolationCnt");
                            var typeOfTheSrcFB = (TwinSAFEFBPortDataType)(fbEDWOutPut.PortDataType);

                            switch (typeOfTheSrcFB)
                            {
                                case TwinSAFEFBPortDataType.UINT:
                                    fbDataSetArray[3] += 0x20;
                                    break;
                                case TwinSAFEFBPortDataType.UDINT:
                                    fbDataSetArray[3] += 0x30;
                                    break;
                            }

                            // Band 2
                            var inport = fb.ParameterPorts.First(p => p.PortName == "Increment Error");
                            // These parameters are parsed with invariant culture; a negative or
                            // too large value throws.
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(inport).Timing, System.Globalization.CultureInfo.InvariantCulture)), 0, fbDataSetArray, 4, 2);



                            // Band 3
                            var followerParameterPort = fb.ParameterPorts.First(p => p.PortName == "Decrement No Error");
                            Array.Copy(BitConverter.GetBytes(UInt16.Parse(fbWrapper.ParameterPort(followerParameterPort).Timing, System.Globalization.CultureInfo.InvariantCulture)), 0, fbDataSetArray, 6, 2);



                            // Band 4
                            var counterLimitParameterPort = fb.ParameterPorts.First(p => p.PortName == "Counter Limit");
                            // The counter limit fills bytes 8-11 as an unsigned 32-bit value.
                            Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(counterLimitParameterPort).Timing, System.Globalization.CultureInfo.InvariantCulture)), 0, fbDataSetArray, 8, 4);

                            // add addr dataset
                            var fbDataSetArrayListWithAddr = new List<byte>(fbDataSetArray);

                            // addresses of connected ffb's
                            foreach (var port in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // fb addr
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(port, fbWrapper))
                                {
                                    // Every input fed by another block adds an entry, in
                                    // ObjectIndex order.
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(port, fbWrapper);
                                    fbDataSetArrayListWithAddr.AddRange(sourceAddrBytesInformation);
                                    fbDataSetArrayListWithAddr.Add((byte)port.ObjectIndex);
                                }
                            }

                            fbDataSetArray = fbDataSetArrayListWithAddr.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // Length in words of fixed bytes and entries.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);

                        }
                        #endregion


                        #region FBSLP
                        // FBSLP
                        else if (fbClassId == FBSLP.DomainClassId)
                        {
                            var fbsSLP = fb as FBSLP;

                            // 20 fixed bytes: byte 3 flags, then four 4-byte position limits at 4,
                            // 8, 12 and 16; entries follow.
                            fbDataSetArray = new byte[20];

                            // Type: FBSLP
                            fbDataSetArray[2] = 0x4E;

                            // Band 1
                            var singleTurnPos = fb.InPorts.First(p => p.PortName == "SingleturnPos");
                            // Bits 0-1 are set together when the single-turn input's PortDataType
                            // equals 4, and 0x04 is added when the multi-turn input's equals 260.
                            if (singleTurnPos.PortDataType == 4)
                            {
                                fbDataSetArray[3] = 0x03;
                            }

                            var multiTurnPos = fb.InPorts.First(p => p.PortName == "MultiturnPos");
                            if (multiTurnPos.PortDataType == 260)
                            {
                                fbDataSetArray[3] += 0x04;
                            }



                            // Band 2
                            var singleTurnPosLL = fb.InPorts.First(p => p.PortName == "SingleturnPosLL");
                            var multiTurnPosLL = fb.InPorts.First(p => p.PortName == "MultiturnPosLL");
                            // 0x10 marks the lower-limit inputs in use: single-turn connected and
                            // either multi-turn connected or OperationMode 1.
                            if (mTscEL6910.Verifier.IsPortConnected(singleTurnPosLL, fbWrapper)
                                && (mTscEL6910.Verifier.IsPortConnected(multiTurnPosLL, fbWrapper) || fbsSLP.OperationMode == 1)
                                )
                            {
                                fbDataSetArray[3] += 0x10;
                            }


                            // Band 3
                            var singleTurnPosUL = fb.InPorts.First(p => p.PortName == "SingleturnPosUL");
                            var multiTurnPosUL = fb.InPorts.First(p => p.PortName == "MultiturnPosUL");
                            // 0x20 is the same test for the upper-limit inputs.
                            if (mTscEL6910.Verifier.IsPortConnected(singleTurnPosUL, fbWrapper)
                                && (mTscEL6910.Verifier.IsPortConnected(multiTurnPosUL, fbWrapper) || fbsSLP.OperationMode == 1)
                                )
                            {
                                fbDataSetArray[3] += 0x20;
                            }

                            // Band 4
                            if (fbsSLP.OperationMode == 1)
                            {
                                // 0x80 marks OperationMode 1; with both limit pairs in use that
                                // adds up to 0x10 + 0x20 + 0x80 = 0xB0 on top of the type bits.
                                fbDataSetArray[3] += 0x80;
                            }


                            // Band 5
                            var fb_SingleturnPosLL_Port = fb.ParameterPorts.First(p => p.Name == "SingleturnPosLL");
                            // Single-turn limits are parsed unsigned and multi-turn limits signed,
                            // all with invariant culture.
                            Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_SingleturnPosLL_Port).Timing, System.Globalization.CultureInfo.InvariantCulture)), 0, fbDataSetArray, 4, 4);

                            // Band 6
                            var fb_MultiturnPosLL_Port = fb.ParameterPorts.First(p => p.Name == "MultiturnPosLL");
                            Array.Copy(BitConverter.GetBytes(Int32.Parse(fbWrapper.ParameterPort(fb_MultiturnPosLL_Port).Timing, System.Globalization.CultureInfo.InvariantCulture)), 0, fbDataSetArray, 8, 4);



                            // Band 7
                            var fb_SingleturnPosUL_Port = fb.ParameterPorts.First(p => p.Name == "SingleturnPosUL");
                            Array.Copy(BitConverter.GetBytes(UInt32.Parse(fbWrapper.ParameterPort(fb_SingleturnPosUL_Port).Timing, System.Globalization.CultureInfo.InvariantCulture)), 0, fbDataSetArray, 12, 4);



                            // Band 8
                            var fb_MultiturnPosUL_Port = fb.ParameterPorts.First(p => p.Name == "MultiturnPosUL");
                            Array.Copy(BitConverter.GetBytes(Int32.Parse(fbWrapper.ParameterPort(fb_MultiturnPosUL_Port).Timing, System.Globalization.CultureInfo.InvariantCulture)), 0, fbDataSetArray, 16, 4);

                            // add addr dataset
                            var lstBytes = new List<byte>(fbDataSetArray);

                            // addresses of connected ffb's
                            foreach (var port in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // fb addr
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(port, fbWrapper)
                                    && ((port.ObjectIndex != 17) || mTscEL6910.Verifier.IsInPortStandaloneActive(port))
                                    )
                                {
                                    // Inputs fed by other blocks add entries, except that the one
                                    // with ObjectIndex 17 also needs IsInPortStandaloneActive.
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(port, fbWrapper);
                                    lstBytes.AddRange(sourceAddrBytesInformation);
                                    lstBytes.Add((byte)port.ObjectIndex);
                                }
                            }

                            fbDataSetArray = lstBytes.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // 20 fixed bytes alone give 10 words.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                        #region FBSBT
                        // FBSBT
                        else if (fbClassId == FBSBT.DomainClassId)
                        {
                            var fbSBT = fb as FBSBT;

                            // 24 fixed bytes: byte 3 flags, 4-7 test interval, 8-11 min current,
                            // 12-15 max deviation, 16-17 and 18-19 durations, 20-21 buffer offset,
                            // 22-23 zero; entries follow.
                            fbDataSetArray = new byte[24];

                            // Type: FBSBT
                            fbDataSetArray[2] = 0x4F;

                            // Band 1
                            var SingleTurnPos = fb.InPorts.First(p => p.PortName == "SingleturnPos");
                            // Same type tests as FBSLP, but the second one reads ActCurrentIq.
                            if (SingleTurnPos.PortDataType == 4)
                            {
                                fbDataSetArray[3] = 0x03;
                            }

                            var MultiTurnPos = fb.InPorts.First(p => p.PortName == "ActCurrentIq");
                            if (MultiTurnPos.PortDataType == 260)
                            {
                                fbDataSetArray[3] += 0x04;
                            }



                            // Band 2

                            var MinCurrentIq = fb.InPorts.First(p => p.PortName == "MinCurrentIq");
                            if (mTscEL6910.Verifier.IsPortConnected(MinCurrentIq, fbWrapper))
                            {
                                // 0x80 marks the MinCurrentIq input as connected.
                                fbDataSetArray[3] += 0x80;
                            }

                            // BrakeTestInterval
                            Array.Copy(BitConverter.GetBytes(fbSBT.BrakeTestInterval), 0, fbDataSetArray, 4, 4);

                            // MinCurrentIq Value
                            var MinCurrentIqParam = fb.ParameterPorts.First(p => p.Name == "MinCurrentIq");
                            // The MinCurrentIq parameter is parsed signed with invariant culture.
                            Array.Copy(BitConverter.GetBytes(Int32.Parse(fbWrapper.ParameterPort(MinCurrentIqParam).Timing, System.Globalization.CultureInfo.InvariantCulture)), 0, fbDataSetArray, 8, 4);




                            // fbSBT_MaxPositionDeviation
                            Array.Copy(BitConverter.GetBytes(fbSBT.MaxPositionDeviation), 0, fbDataSetArray, 12, 4);



                            // fbSBT_MinDuration
                            Array.Copy(BitConverter.GetBytes(fbSBT.MinDuration), 0, fbDataSetArray, 16, 2);


                            // fbSBT_MaxDuration
                            Array.Copy(BitConverter.GetBytes(fbSBT.MaxDuration), 0, fbDataSetArray, 18, 2);


                            // The low two bytes of FbExBufferOffset for this block.
                            Array.Copy(BitConverter.GetBytes(mTscEL6910.FbExBufferOffset(fbWrapper)), 0, fbDataSetArray, 20, 2);

                            // add addr dataset
                            var lstBytes = new List<byte>(fbDataSetArray);

                            // addresses of connected ffb's
                            foreach (var port in fb.InPorts.OrderBy(p => p.ObjectIndex))
                            {
                                // fb addr
                                if (mTscEL6910.Verifier.IsPortConnectedToAnyGroupFbPorts(port, fbWrapper))
                                {
                                    // Every input fed by another block adds an entry, in
                                    // ObjectIndex order.
                                    var sourceAddrBytesInformation = SrcAddrOfLocMapp(port, fbWrapper);
                                    lstBytes.AddRange(sourceAddrBytesInformation);
                                    lstBytes.Add((byte)port.ObjectIndex);
                                }
                            }

                            fbDataSetArray = lstBytes.ToArray();

                            // correct the length since there are dynamic entries (address by other fb's)
                            intTemp = fbDataSetArray.Count() / 2;
                            // Length in words of the whole record.
                            intTemp += 0x3000; // add reset bits, lock code = no lock code needed
                            Array.Copy(BitConverter.GetBytes(intTemp), 0, fbDataSetArray, 0, 2);

                            // push dataset to lsit of datasets
                            mTscEL6910.mFbDataSets.Add(fbDataSetArray);
                        }
                        #endregion

                    }// end foreach
                }
                catch
                {
                    // Any exception lands here with no detail kept; records added for earlier
                    // blocks stay in mFbDataSets and later blocks are not processed.
                    retVal = 1;
                }

                // 0 when every block was processed, 1 when the loop was cut short.
                return retVal;
            }
        }
    }
}
