/*
 * Fills in the default ports and parameters of safety function blocks. A caller passes in a block
 * that already exists, and createBlock(FunctionBlock) looks up its exact runtime type in the
 * static mFbTypes table, switches on the stored integer and hands the block to the overload for
 * that concrete type. Each typed overload sets FunctionName, then builds InPort, OutPort and
 * ParameterPort objects on the block's own Store. It gives each port an ObjectIndex, a VarId,
 * names, a PortNum, a connection Filter and a data type, and adds the ports to InPorts, OutPorts
 * and ParameterPorts in a fixed order. The block passed in is the one returned, and the
 * initializer instance keeps no state of its own, because mFbTypes is written only by the static
 * constructor.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// FunctionBlockInitializer
    /// </summary>
    public class FunctionBlockInitializer
    {

        // The following dictionary maps function block types to integer values
        // representing those function blocks.
        static Dictionary<Type, int> mFbTypes;

        /// <summary>
        /// Runs once, before the first use of FunctionBlockInitializer, so mFbTypes is complete
        /// before any createBlock call reads it. Dictionary.Add throws ArgumentException on a
        /// repeated key, so listing one type twice here would make the static constructor fail, and
        /// every later use of the class would then throw TypeInitializationException.
        /// </summary>
        static FunctionBlockInitializer()
        {
            // Keys are exact System.Type objects, and lookups do not walk base classes. A class
            // derived from one of the listed blocks has no entry of its own, so
            // createBlock(FunctionBlock) rejects it even though a matching typed overload exists.
            mFbTypes = new Dictionary<Type, int>();

            // Initialize the hash-based lookup table (dictionary) for fast access.

            mFbTypes.Add(typeof(FBAnd), 0);
            // Values count upward from the 0 given to FBAnd just above, and each value has a case
            // with the same number in the switch of createBlock(FunctionBlock). Adding a block
            // type takes both a new entry here and a new case there carrying the same integer.
            mFbTypes.Add(typeof(FBConnShutdown), 1);
            mFbTypes.Add(typeof(FBDecouple), 2);
            mFbTypes.Add(typeof(FBEdm), 3);
            mFbTypes.Add(typeof(FBEstop), 4);
            mFbTypes.Add(typeof(FBMon), 5);
            mFbTypes.Add(typeof(FBMuting), 6);
            mFbTypes.Add(typeof(FBOpmode), 7);
            mFbTypes.Add(typeof(FBOr), 8);
            mFbTypes.Add(typeof(FBRs), 9);
            mFbTypes.Add(typeof(FBSr), 10);
            mFbTypes.Add(typeof(FBTof), 11);
            mFbTypes.Add(typeof(FBTon), 12);
            mFbTypes.Add(typeof(FBTwohand), 13);

            // Values 14 to 24 belong to blocks whose overloads build their Filter values from
            // FunctionBlockPortConnectableFilter flag combinations. Values 0 to 13 belong to
            // blocks that assign plain integer filter codes.
            mFbTypes.Add(typeof(FBAdd), 14);
            mFbTypes.Add(typeof(FBCompare), 15);
            mFbTypes.Add(typeof(FBCounter), 16);
            mFbTypes.Add(typeof(FBDiv), 17);
            mFbTypes.Add(typeof(FBLimit), 18);
            mFbTypes.Add(typeof(FBMul), 19);
            mFbTypes.Add(typeof(FBScaling), 20);

            mFbTypes.Add(typeof(FBSub), 21);
            mFbTypes.Add(typeof(FBSpeed), 22);
            mFbTypes.Add(typeof(FBCamMonitor), 23);
            mFbTypes.Add(typeof(FBLoadSensing), 24);

            // From 25 onward the two styles mix. FBXor (28), FBTon2 (29) and FBAdvPosMon (33) use
            // plain integer filter codes, and the other blocks in this group use flag
            // combinations.
            mFbTypes.Add(typeof(FBViolationCNT), 25);
            mFbTypes.Add(typeof(FBSLI), 26);
            mFbTypes.Add(typeof(FBEnvelope), 27);
            mFbTypes.Add(typeof(FBXor), 28);
            mFbTypes.Add(typeof(FBTon2), 29);
            mFbTypes.Add(typeof(FBSLI2), 30);
            mFbTypes.Add(typeof(FBSLP), 31);
            
            // Dispatch depends only on these numbers and the matching switch cases. The order in
            // which the typed overloads appear in the class plays no part, and here FBAdvPosMon's
            // overload sits before FBSBT's even though its value is higher.
            mFbTypes.Add(typeof(FBSBT), 32);

            // 33 is the highest value, so switch cases 0 to 33 cover every entry, which gives 34
            // block types and 34 typed overloads.
            mFbTypes.Add(typeof(FBAdvPosMon), 33);
        }

        /// <summary>
        /// Initializes a new instance of the FunctionBlockInitializer class.
        /// </summary>
        public FunctionBlockInitializer()
        {
            // nothing to do in constructor
        }

        /// <summary>
        /// Initializes a new function block with the default values for the specific function block.
        /// </summary>
        /// <param name="newFB">FunctionBlock passed containing the general information.</param>
        /// <returns>Returns the function block passed in with members set to the default values for the specific
        /// object passed in.</returns>
        public FunctionBlock createBlock(FunctionBlock newFB)
        {
            // This is the only overload that checks for null. The typed overloads below read newFB
            // on their first line, so a null passed straight to them raises NullReferenceException
            // rather than ArgumentNullException.
            if (newFB == null)
                throw new System.ArgumentNullException("newFB");

            // GetType returns the runtime type, so a block held in a FunctionBlock variable still
            // dispatches by its concrete class. An FBTon instance, for example, yields
            // typeof(FBTon), TryGetValue returns 12, and case 12 calls createBlock(FBTon).
            Type type = newFB.GetType();
            int value;
            // A type with no entry skips the switch entirely and reaches the ArgumentException at
            // the end of the method.
            if (mFbTypes.TryGetValue(type, out value))
            {
                // Each case casts with as so that overload resolution picks the typed createBlock
                // at compile time. Without the cast, this.createBlock(newFB) would bind to this
                // same method and call itself without end. The cast never yields null here,
                // because the key that produced the value was the exact runtime type.
                switch (value)
                {
                    // The typed overload returns the same object it received, typed as its
                    // subclass, and it is returned from here as FunctionBlock.
                    case 0: return this.createBlock(newFB as FBAnd);
                    case 1: return this.createBlock(newFB as FBConnShutdown);
                    case 2: return this.createBlock(newFB as FBDecouple);
                    case 3: return this.createBlock(newFB as FBEdm);
                    case 4: return this.createBlock(newFB as FBEstop);
                    case 5: return this.createBlock(newFB as FBMon);
                    case 6: return this.createBlock(newFB as FBMuting);
                    case 7: return this.createBlock(newFB as FBOpmode);
                    case 8: return this.createBlock(newFB as FBOr);
                    case 9: return this.createBlock(newFB as FBRs);
                    case 10: return this.createBlock(newFB as FBSr);
                    case 11: return this.createBlock(newFB as FBTof);
                    case 12: return this.createBlock(newFB as FBTon);
                    case 13: return this.createBlock(newFB as FBTwohand);

                    // Case numbers must stay equal to the values stored in the static constructor.
                    // If two were swapped, the as cast would give null for the wrong type, and the
                    // chosen overload would throw NullReferenceException on its first line when it
                    // sets FunctionName.
                    case 14: return this.createBlock(newFB as FBAdd);
                    case 15: return this.createBlock(newFB as FBCompare);
                    case 16: return this.createBlock(newFB as FBCounter);
                    case 17: return this.createBlock(newFB as FBDiv);
                    case 18: return this.createBlock(newFB as FBLimit);
                    case 19: return this.createBlock(newFB as FBMul);
                    case 20: return this.createBlock(newFB as FBScaling);
                    case 21: return this.createBlock(newFB as FBSub);
                    case 22: return this.createBlock(newFB as FBSpeed);
                    case 23: return this.createBlock(newFB as FBCamMonitor);
                    case 24: return this.createBlock(newFB as FBLoadSensing);

                    case 25: return this.createBlock(newFB as FBViolationCNT);
                    case 26: return this.createBlock(newFB as FBSLI);
                    case 27: return this.createBlock(newFB as FBEnvelope);
                    case 28: return this.createBlock(newFB as FBXor);
                    case 29: return this.createBlock(newFB as FBTon2);
                    case 30: return this.createBlock(newFB as FBSLI2);
                    case 31: return this.createBlock(newFB as FBSLP);

                    case 32: return this.createBlock(newFB as FBSBT);

                    case 33: return this.createBlock(newFB as FBAdvPosMon);

                    // Every value in mFbTypes has a case above, so this branch is reached only if
                    // an entry is added to the table without a matching case.
                    default: throw new System.ArgumentException();
                }
            }

            // Reached when the runtime type has no entry, for example the base FunctionBlock
            // itself or a subclass of a listed block. The exception carries neither a message nor
            // a parameter name.
            throw new System.ArgumentException();
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBAnd.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type And.</returns>
        public FBAnd createBlock(FBAnd newFB)
        {
            // The typed overloads are public, so a caller holding a concrete type can call them
            // directly and skip the dispatcher and its null check. FunctionName is the only
            // block-level property set here; the rest of the method only appends ports to
            // collections the block already owns.
            newFB.FunctionName = "safeAnd";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            // Every port in this class is built with the block's own Store. The eight And inputs
            // follow one pattern: input k gets ObjectIndex 7 + k, VarId k + 1 and PortNum k + 1,
            // so input 3 has ObjectIndex 10, VarId 4 and PortNum 4.
            input1.ObjectIndex = 8;
            input1.VarId = 2;
            // Every And input starts with ChannelInterface "Deactivated". The text is assigned as
            // written and is not checked here.
            input1.ChannelInterface = "Deactivated";

            input1.PortName    = "AndIn1";
            input1.Name        = "AndIn1";
            input1.PortNum     = 2;
            // The first input takes filter code 3 and the seven others take 2. These are plain
            // integers, unlike the flag combinations cast to int that the numeric blocks further
            // down use.
            input1.Filter      = 3;
            // The default data type is the first entry of the port's PossibleDataTypes, cast to
            // int. This needs that list to hold at least one entry, and here it is read after
            // Filter has been assigned.
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            // Ports are appended in creation order, so index 1 of InPorts holds AndIn2. Any code
            // that reads these ports by list position depends on this order staying as it is.
            input2.ObjectIndex = 9;
            input2.VarId = 3;
            input2.ChannelInterface = "Deactivated";

            input2.PortName    = "AndIn2";
            input2.Name        = "AndIn2";
            input2.PortNum     = 3;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 10;
            input3.VarId = 4;
            input3.ChannelInterface = "Deactivated";

            input3.PortName    = "AndIn3";
            input3.Name        = "AndIn3";
            input3.PortNum     = 4;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 11;
            input4.VarId = 5;
            input4.ChannelInterface = "Deactivated";

            input4.PortName    = "AndIn4";
            input4.Name        = "AndIn4";
            input4.PortNum     = 5;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            //
            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 12;
            input5.VarId = 6;
            input5.ChannelInterface = "Deactivated";

            input5.PortName    = "AndIn5";
            input5.Name        = "AndIn5";
            input5.PortNum     = 6;
            input5.Filter      = 2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input 6
            //
            InPort input6 = new InPort(newFB.Store);
            input6.ObjectIndex = 13;
            input6.VarId = 7;
            input6.ChannelInterface = "Deactivated";

            input6.PortName    = "AndIn6";
            input6.Name        = "AndIn6";
            input6.PortNum     = 7;
            input6.Filter      = 2;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input 7
            //
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 14;
            input7.VarId = 8;
            input7.ChannelInterface = "Deactivated";

            input7.PortName    = "AndIn7";
            input7.Name        = "AndIn7";
            input7.PortNum     = 8;
            input7.Filter      = 2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input 8
            //
            InPort input8 = new InPort(newFB.Store);
            input8.ObjectIndex = 15;
            input8.VarId = 9;
            input8.ChannelInterface = "Deactivated";

            input8.PortName    = "AndIn8";
            input8.Name        = "AndIn8";
            input8.PortNum     = 9;
            input8.Filter      = 2;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // The single output takes ObjectIndex 1 and VarId 20, clear of the inputs' VarIds 2 to
            // 9, so every VarId in this block is distinct. Its PortNum 8 is also input 7's number,
            // but outputs are kept in the separate OutPorts collection.
            output.ObjectIndex = 1;
            output.VarId = 20;

            output.PortName    = "AndOut";
            output.Name        = "AndOut";
            output.PortNum     = 8;
            // Output filter code 7 differs from both input codes, 2 and 3.
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBConnShutdown.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type ConnShutdown.</returns>
        public FBConnShutdown createBlock(FBConnShutdown newFB)
        {
            // Builds two inputs, two outputs and one parameter. Unlike And, the inputs start at
            // VarId 1, and the outputs take VarIds 3 and 4 right after them.
            newFB.FunctionName = "safeConnShutdown";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            input1.VarId = 1;
            // Both inputs start as "Both Deactivated", a different ChannelInterface text from the
            // "Deactivated" that And and Or use.
            input1.ChannelInterface = "Both Deactivated";

            input1.PortName    = "Deactivate1";
            input1.Name        = "Deactivate1";
            input1.PortNum     = 2;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 9;
            input2.VarId = 2;
            input2.ChannelInterface = "Both Deactivated";

            input2.PortName    = "Deactivate2";
            input2.Name        = "Deactivate2";
            input2.PortNum     = 3;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // Error takes ObjectIndex 0 and Deactivated takes ObjectIndex 1, so OutPorts holds
            // them in that order. Both use output filter code 6 rather than the 7 that And uses.
            output.ObjectIndex = 0;
            output.VarId = 3;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 2;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];


            // add output to function block
            newFB.OutPorts.Add(output);

            // Out param 2
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId = 4;

            // The output variable is reassigned only after the first OutPort has been added, so
            // OutPorts keeps both ports and the variable just moves on to the newer one.
            output.PortName    = "Deactivated";
            output.Name        = "Deactivated";
            output.PortNum     = 4;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);

            // A parameter's default value is held as text in Timing, here "1". Its PortNum 4 is
            // also the Deactivated output's number, and the two sit in different collections.
            parameter.PortName    = "Connection ID";
            parameter.Timing      = "1";
            parameter.Name        = "Connection ID";
            parameter.PortNum     = 4;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBDecouple.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Decouple.</returns>
        public FBDecouple createBlock(FBDecouple newFB)
        {
            // Builds eight inputs and eight outputs that pair up by position, and adds no
            // parameters. Input k and output k share ObjectIndex 7 + k and PortNum k + 2, while
            // their VarIds are k + 4 and k + 16.
            newFB.FunctionName = "safeDecouple";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            // No Decouple input is given a ChannelInterface, so each one keeps whatever value the
            // InPort constructor gives it.
            input1.VarId = 5;

            input1.PortName    = "DecIn1";
            input1.Name        = "DecIn1";
            input1.PortNum     = 3;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 9;
            input2.VarId = 6;

            input2.PortName    = "DecIn2";
            input2.Name        = "DecIn2";
            input2.PortNum     = 4;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 10;
            input3.VarId = 7;

            input3.PortName    = "DecIn3";
            input3.Name        = "DecIn3";
            input3.PortNum     = 5;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 11;
            input4.VarId = 8;

            input4.PortName    = "DecIn4";
            input4.Name        = "DecIn4";
            input4.PortNum     = 6;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            //
            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 12;
            input5.VarId = 9;

            input5.PortName    = "DecIn5";
            input5.Name        = "DecIn5";
            input5.PortNum     = 7;
            input5.Filter      = 2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input 6
            //
            InPort input6 = new InPort(newFB.Store);
            input6.ObjectIndex = 13;
            input6.VarId = 10;

            input6.PortName    = "DecIn6";
            input6.Name        = "DecIn6";
            input6.PortNum     = 8;
            input6.Filter      = 2;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input 7
            //
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 14;
            input7.VarId = 11;

            input7.PortName    = "DecIn7";
            input7.Name        = "DecIn7";
            input7.PortNum     = 9;
            input7.Filter      = 2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input 8
            //
            InPort input8 = new InPort(newFB.Store);
            input8.ObjectIndex = 15;
            input8.VarId = 12;

            input8.PortName    = "DecIn8";
            input8.Name        = "DecIn8";
            input8.PortNum     = 10;
            input8.Filter      = 2;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            // Out param
            // Dec

            //
            // Create output 1
            //
            OutPort output = new OutPort(newFB.Store);
            // Worked case for output 5: its ObjectIndex 12 and PortNum 7 match DecIn5, and its
            // VarId 21 is DecIn5's VarId 9 plus 12.
            output.ObjectIndex = 8;
            output.VarId = 17;

            output.PortName    = "DecOut1";
            output.Name        = "DecOut1";
            output.PortNum     = 3;
            // Every Decouple output uses filter code 7 and every Decouple input uses 2.
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 2
            //
            output = new OutPort(newFB.Store);
            // Like the first output, each later output is added before the output variable is
            // pointed at the next new OutPort.
            output.ObjectIndex = 9;
            output.VarId = 18;

            output.PortName    = "DecOut2";
            output.Name        = "DecOut2";
            output.PortNum     = 4;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 10;
            output.VarId = 19;

            output.PortName    = "DecOut3";
            output.Name        = "DecOut3";
            output.PortNum     = 5;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 4
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 11;
            output.VarId = 20;

            output.PortName    = "DecOut4";
            output.Name        = "DecOut4";
            output.PortNum     = 6;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 5
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 12;
            output.VarId = 21;

            output.PortName    = "DecOut5";
            output.Name        = "DecOut5";
            output.PortNum     = 7;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 6
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 13;
            output.VarId = 22;

            output.PortName    = "DecOut6";
            output.Name        = "DecOut6";
            output.PortNum     = 8;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 7
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 14;
            output.VarId = 23;

            output.PortName    = "DecOut7";
            output.Name        = "DecOut7";
            output.PortNum     = 9;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 8
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 15;
            output.VarId = 24;

            output.PortName    = "DecOut8";
            output.Name        = "DecOut8";
            output.PortNum     = 10;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBEdm.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Edm.</returns>
        public FBEdm createBlock(FBEdm newFB)
        {
            // Builds two monitoring inputs, one Error output and two timing parameters.
            newFB.FunctionName = "safeEdm";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            input1.VarId = 1;

            input1.PortName    = "Mon1";
            input1.Name        = "Mon1";
            input1.PortNum     = 5;
            // Both inputs use filter code 3, which And uses only for its first input.
            input1.Filter      = 3;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            // Here ChannelInterface is assigned after PortDataType, whereas And assigns it right
            // after VarId. In the shown code, "Single-Channel Both Activated" is used only by
            // these two inputs.
            input1.ChannelInterface = "Single-Channel Both Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            // Create input 2
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 9;
            input2.VarId = 2;

            input2.PortName    = "Mon2";
            input2.Name        = "Mon2";
            input2.PortNum     = 6;
            input2.Filter      = 3;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Single-Channel Both Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // Error is the only output. It takes ObjectIndex 0, VarId 3 (straight after the
            // inputs' 1 and 2) and PortNum 2.
            output.ObjectIndex = 0;
            output.VarId = 3;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 2;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);
            // Parameter names carry their unit, here milliseconds, and the default is "0". This
            // parameter's PortNum 5 is the same number as the Mon1 input, and the next one uses 6,
            // like Mon2.
            parameter.PortName    = "Switch On Monitoring (ms)";
            parameter.Timing      = "0";
            parameter.Name        = "Switch On Monitoring (ms)";
            parameter.PortNum     = 5;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 2
            parameter       = new ParameterPort(newFB.Store);
            // The second parameter reuses the variable after the first was added, so
            // ParameterPorts ends with the switch-on time first and the switch-off time second.
            parameter.PortName    = "Switch Off Monitoring (ms)";
            parameter.Timing      = "0";
            parameter.Name        = "Switch Off Monitoring (ms)";
            parameter.PortNum     = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBEstop.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Estop.</returns>
        public FBEstop createBlock(FBEstop newFB)
        {
            // Builds a Restart input, eight emergency-stop inputs, two EDM inputs, three outputs
            // and one delay parameter. Local variable numbers count ports in creation order, so
            // input2 holds EStopIn1 and input9 holds EStopIn8.
            newFB.FunctionName = "safeEstop";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            // Restart takes ObjectIndex 0 and filter code 3, set apart from the emergency-stop
            // channels, which begin at ObjectIndex 8.
            input1.ObjectIndex = 0;
            input1.VarId = 1;

            input1.PortName    = "Restart";
            input1.Name        = "Restart";
            input1.PortNum     = 2;
            input1.Filter      = 3;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            // EStopIn k uses ObjectIndex 7 + k, VarId k + 2 and PortNum k + 3, so EStopIn4 gets
            // 11, 6 and 7. All eight start as "Both Deactivated".
            input2.ObjectIndex = 8;
            input2.VarId = 3;
            input2.ChannelInterface = "Both Deactivated";

            input2.PortName    = "EStopIn1";
            input2.Name        = "EStopIn1";
            input2.PortNum     = 4;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 9;
            input3.VarId = 4;
            input3.ChannelInterface = "Both Deactivated";

            input3.PortName    = "EStopIn2";
            input3.Name        = "EStopIn2";
            input3.PortNum     = 5;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 10;
            input4.VarId = 5;
            input4.ChannelInterface = "Both Deactivated";

            input4.PortName    = "EStopIn3";
            input4.Name        = "EStopIn3";
            input4.PortNum     = 6;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 11;
            input5.VarId = 6;
            input5.ChannelInterface = "Both Deactivated";

            input5.PortName    = "EStopIn4";
            input5.Name        = "EStopIn4";
            input5.PortNum     = 7;
            input5.Filter      = 2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input 6
            //
            InPort input6 = new InPort(newFB.Store);
            input6.ObjectIndex = 12;
            input6.VarId = 7;
            input6.ChannelInterface = "Both Deactivated";

            input6.PortName    = "EStopIn5";
            input6.Name        = "EStopIn5";
            input6.PortNum     = 8;
            input6.Filter      = 2;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input 7
            //
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 13;
            input7.VarId = 8;
            input7.ChannelInterface = "Both Deactivated";

            input7.PortName    = "EStopIn6";
            input7.Name        = "EStopIn6";
            input7.PortNum     = 9;
            input7.Filter      = 2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input 8
            //
            InPort input8 = new InPort(newFB.Store);
            input8.ObjectIndex = 14;
            input8.VarId = 9;
            input8.ChannelInterface = "Both Deactivated";

            input8.PortName    = "EStopIn7";
            input8.Name        = "EStopIn7";
            input8.PortNum     = 10;
            input8.Filter      = 2;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            //
            // Create input 9
            //
            InPort input9 = new InPort(newFB.Store);
            input9.ObjectIndex = 15;
            input9.VarId = 10;
            input9.ChannelInterface = "Both Deactivated";

            input9.PortName    = "EStopIn8";
            input9.Name        = "EStopIn8";
            input9.PortNum     = 11;
            input9.Filter      = 2;
            input9.PortDataType = (int)input9.PossibleDataTypes[0];

            // add input 9 to function block
            newFB.InPorts.Add(input9);

            //
            // Create input 10
            //
            InPort input10 = new InPort(newFB.Store);
            // The EDM inputs take the low ObjectIndex slots 1 and 2 after Restart's 0, and they
            // get no ChannelInterface. Their VarIds 12 and 13 follow the channels' 3 to 10,
            // leaving 11 unassigned, and their PortNums 13 and 14 leave 12 unused among the
            // inputs.
            input10.ObjectIndex = 1;
            input10.VarId = 12;

            input10.PortName    = "EDM1";
            input10.Name        = "EDM1";
            input10.PortNum     = 13;
            input10.Filter      = 3;
            input10.PortDataType = (int)input10.PossibleDataTypes[0];

            // add input 10 to function block
            newFB.InPorts.Add(input10);

            //
            // Create input 11
            //
            InPort input11 = new InPort(newFB.Store);
            input11.ObjectIndex = 2;
            input11.VarId = 13;

            input11.PortName    = "EDM2";
            input11.Name        = "EDM2";
            input11.PortNum     = 14;
            input11.Filter      = 3;
            input11.PortDataType = (int)input11.PossibleDataTypes[0];

            // add input 11 to function block
            newFB.InPorts.Add(input11);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // The outputs take ObjectIndex 0 to 2 in creation order, with VarIds 16, 23 and 26 and
            // PortNums 4, 11 and 12, all with filter code 7.
            output.ObjectIndex = 0;
            output.VarId = 16;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 4;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Out param 2
            output = new OutPort(newFB.Store);
            // EStopOut keeps PortNum 11, which EStopIn8 also uses in InPorts.
            output.ObjectIndex = 1;
            output.VarId = 23;

            output.PortName    = "EStopOut";
            output.Name        = "EStopOut";
            output.PortNum     = 11;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId = 26;

            output.PortName    = "EStopDelOut";
            output.Name        = "EStopDelOut";
            output.PortNum     = 12;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = "Delay Time (ms)";
            // The delay default is "100", with the unit given in the name. PortNum 8 matches the
            // EStopIn5 input.
            parameter.Timing      = "100";
            parameter.Name        = "Delay Time (ms)";
            parameter.PortNum     = 8;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }


        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBMon.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Mon.</returns>
        public FBMon createBlock(FBMon newFB)
        {
            // Same overall shape as FBEstop: Restart, channel inputs, two EDM inputs, Error plus
            // two more outputs, and a delay parameter. Here the channels are four MonIn inputs
            // followed by two Secure inputs.
            newFB.FunctionName = "safeMon";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 0;
            input1.VarId = 1;

            input1.PortName    = "Restart";
            input1.Name        = "Restart";
            input1.PortNum     = 2;
            input1.Filter      = 3;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            // MonIn k uses ObjectIndex 7 + k and has VarId and PortNum both equal to k + 3, so
            // MonIn3 gets 10, 6 and 6.
            input2.ObjectIndex = 8;
            input2.VarId = 4;
            input2.ChannelInterface = "Both Deactivated";

            input2.PortName    = "MonIn1";
            input2.Name        = "MonIn1";
            input2.PortNum     = 4;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 9;
            input3.VarId = 5;
            input3.ChannelInterface = "Both Deactivated";

            input3.PortName    = "MonIn2";
            input3.Name        = "MonIn2";
            input3.PortNum     = 5;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 10;
            input4.VarId = 6;
            input4.ChannelInterface = "Both Deactivated";

            input4.PortName    = "MonIn3";
            input4.Name        = "MonIn3";
            input4.PortNum     = 6;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            //
            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 11;
            input5.VarId = 7;
            input5.ChannelInterface = "Both Deactivated";

            input5.PortName    = "MonIn4";
            input5.Name        = "MonIn4";
            input5.PortNum     = 7;
            input5.Filter      = 2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input 6
            //
            InPort input6 = new InPort(newFB.Store);
            // Secure1 jumps to VarId 9 and PortNum 9, so no input gets 8 in either count. PortNum
            // 8 is taken by the Delay Time parameter further down.
            input6.ObjectIndex = 12;
            input6.VarId = 9;
            input6.ChannelInterface = "Both Deactivated";

            input6.PortName    = "Secure1";
            input6.Name        = "Secure1";
            input6.PortNum     = 9;
            input6.Filter      = 2;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input 7
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 13;
            input7.VarId = 10;
            input7.ChannelInterface = "Both Deactivated";

            input7.PortName    = "Secure2";
            input7.Name        = "Secure2";
            input7.PortNum     = 10;
            input7.Filter      = 2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input 8
            //
            InPort input8 = new InPort(newFB.Store);
            // EDM1 and EDM2 take ObjectIndex 1 and 2, VarIds 13 and 14, and PortNums 13 and 14.
            // The PortNums are the same as in FBEstop.
            input8.ObjectIndex = 1;
            input8.VarId = 13;


            input8.PortName    = "EDM1";
            input8.Name        = "EDM1";
            input8.PortNum     = 13;
            input8.Filter      = 3;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            //
            // Create input 9
            //
            InPort input9 = new InPort(newFB.Store);
            input9.ObjectIndex = 2;
            input9.VarId = 14;

            input9.PortName    = "EDM2";
            input9.Name        = "EDM2";
            input9.PortNum     = 14;
            input9.Filter      = 3;
            input9.PortDataType = (int)input9.PossibleDataTypes[0];

            // add input 9 to function block
            newFB.InPorts.Add(input9);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // Error has the same numbers as in FBEstop: ObjectIndex 0, VarId 16, PortNum 4.
            output.ObjectIndex = 0;
            output.VarId = 16;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 4;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Out param 2
            output = new OutPort(newFB.Store);
            // MonOut and MonDelOut take VarIds 23 and 25, where FBEstop's delayed output uses 26.
            // Their PortNums 11 and 12 match FBEstop's.
            output.ObjectIndex = 1;
            output.VarId = 23;

            output.PortName    = "MonOut";
            output.Name        = "MonOut";
            output.PortNum     = 11;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId = 25;

            output.PortName    = "MonDelOut";
            output.Name        = "MonDelOut";
            output.PortNum     = 12;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = "Delay Time (ms)";
            // The default "100" is the same as FBEstop's delay, at the same PortNum 8.
            parameter.Timing      = "100";
            parameter.Name        = "Delay Time (ms)";
            parameter.PortNum     = 8;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBMuting.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Muting.</returns>
        public FBMuting createBlock(FBMuting newFB)
        {
            // Builds Enable, four muting inputs, two OSSD inputs, two EDM inputs, four outputs and
            // three parameters. The channel inputs are added in the order Muting1, Muting2,
            // OSSDIn1, OSSDIn2, Muting3, Muting4, and InPorts keeps that order.
            newFB.FunctionName = "safeMuting";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 0;
            input1.VarId = 1;

            input1.PortName    = "Enable";
            input1.Name        = "Enable";
            input1.PortNum     = 2;
            input1.Filter      = 3;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            // The channel inputs take ObjectIndex 8 to 13 and VarIds 4 to 9 in creation order.
            // Their PortNums run 4, 5, 7, 8, 10, 11, skipping 6 and 9.
            input2.ObjectIndex = 8;
            input2.VarId = 4;
            input2.ChannelInterface = "Both Deactivated";

            input2.PortName    = "Muting1";
            input2.Name        = "Muting1";
            input2.PortNum     = 4;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 9;
            input3.VarId = 5;
            input3.ChannelInterface = "Both Deactivated";

            input3.PortName    = "Muting2";
            input3.Name        = "Muting2";
            input3.PortNum     = 5;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 10;
            input4.VarId = 6;
            input4.ChannelInterface = "Both Deactivated";

            input4.PortName    = "OSSDIn1";
            input4.Name        = "OSSDIn1";
            input4.PortNum     = 7;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 11;
            input5.VarId = 7;
            input5.ChannelInterface = "Both Deactivated";

            input5.PortName    = "OSSDIn2";
            input5.Name        = "OSSDIn2";
            input5.PortNum     = 8;
            input5.Filter      = 2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input 6
            //
            InPort input6 = new InPort(newFB.Store);
            input6.ObjectIndex = 12;
            input6.VarId = 8;
            input6.ChannelInterface = "Both Deactivated";

            input6.PortName    = "Muting3";
            input6.Name        = "Muting3";
            input6.PortNum     = 10;
            input6.Filter      = 2;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input 7
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 13;
            input7.VarId = 9;
            input7.ChannelInterface = "Both Deactivated";

            input7.PortName    = "Muting4";
            input7.Name        = "Muting4";
            input7.PortNum     = 11;
            input7.Filter      = 2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input 8
            //
            InPort input8 = new InPort(newFB.Store);
            // The EDM inputs are created last but get VarIds 2 and 3, right after Enable's 1, so
            // in this block VarId order does not follow list order.
            input8.ObjectIndex = 1;
            input8.VarId = 2;

            input8.PortName    = "EDM1";
            input8.Name        = "EDM1";
            input8.PortNum     = 13;
            input8.Filter      = 3;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            //
            // Create input 9
            //
            InPort input9 = new InPort(newFB.Store);
            input9.ObjectIndex = 2;
            input9.VarId = 3;

            input9.PortName    = "EDM2";
            input9.Name        = "EDM2";
            input9.PortNum     = 14;
            input9.Filter      = 3;
            input9.PortDataType = (int)input9.PossibleDataTypes[0];

            // add input 9 to function block
            newFB.InPorts.Add(input9);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // All four outputs use filter code 6 and take ObjectIndex 0 to 3 and VarIds 10 to 13
            // in creation order. Their PortNums are 4, 5, 11 and 12.
            output.ObjectIndex = 0;
            output.VarId = 10;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 4;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Out param 2
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId = 11;

            output.PortName    = "MutingActive";
            output.Name        = "MutingActive";
            output.PortNum     = 5;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId = 12;

            output.PortName    = "MuteOut";
            output.Name        = "MuteOut";
            output.PortNum     = 11;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 4
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 3;
            output.VarId = 13;

            output.PortName    = "MuteDelOut";
            output.Name        = "MuteDelOut";
            output.PortNum     = 12;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);

            // The first parameter is in minutes, unlike the millisecond parameters after it. All
            // three default to "0", and their PortNums are 2, 3 and 8.
            parameter.PortName    = "Max. Muting Time (minutes)";
            parameter.Timing      = "0";
            parameter.Name        = "Max. Muting Time (minutes)";
            parameter.PortNum     = 2;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 2
            parameter       = new ParameterPort(newFB.Store);
            // The filter time parameter takes PortNum 3, which is not an input PortNum in this
            // block.
            parameter.PortName    = "Filter Time Muting (ms)";
            parameter.Timing      = "0";
            parameter.Name        = "Filter Time Muting (ms)";
            parameter.PortNum     = 3;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 3
            parameter       = new ParameterPort(newFB.Store);

            // The Delay Time parameter uses PortNum 8, as in FBEstop and FBMon, but its default
            // here is "0" rather than "100".
            parameter.PortName    = "Delay Time (ms)";
            parameter.Timing      = "0";
            parameter.Name        = "Delay Time (ms)";
            parameter.PortNum     = 8;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBOpmode.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Opmode.</returns>
        public FBOpmode createBlock(FBOpmode newFB)
        {
            // Builds Restart, eight OpIn inputs, an Error output, eight OpOut outputs and a
            // discrepancy parameter. OpIn k and OpOut k share ObjectIndex 7 + k and PortNum k + 3,
            // so OpIn1 and OpOut1 both have 8 and 4.
            newFB.FunctionName = "safeOpmode";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 0;
            input1.VarId = 1;

            input1.PortName    = "Restart";
            input1.Name        = "Restart";
            input1.PortNum     = 2;
            input1.Filter      = 3;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 8;
            // OpIn k has VarId k + 5, so OpIn1 gets 6 and OpIn8 gets 13. None of these inputs is
            // given a ChannelInterface.
            input2.VarId = 6;

            input2.PortName    = "OpIn1";
            input2.Name        = "OpIn1";
            input2.PortNum     = 4;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 9;
            input3.VarId = 7;

            input3.PortName    = "OpIn2";
            input3.Name        = "OpIn2";
            input3.PortNum     = 5;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 10;
            input4.VarId = 8;

            input4.PortName    = "OpIn3";
            input4.Name        = "OpIn3";
            input4.PortNum     = 6;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 11;
            input5.VarId = 9;

            input5.PortName    = "OpIn4";
            input5.Name        = "OpIn4";
            input5.PortNum     = 7;
            input5.Filter      = 2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input 6
            //
            InPort input6 = new InPort(newFB.Store);
            input6.ObjectIndex = 12;
            input6.VarId = 10;

            input6.PortName    = "OpIn5";
            input6.Name        = "OpIn5";
            input6.PortNum     = 8;
            input6.Filter      = 2;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input 7
            //
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 13;
            input7.VarId = 11;

            input7.PortName    = "OpIn6";
            input7.Name        = "OpIn6";
            input7.PortNum     = 9;
            input7.Filter      = 2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input 8
            //
            InPort input8 = new InPort(newFB.Store);
            input8.ObjectIndex = 14;
            input8.VarId = 12;

            input8.PortName    = "OpIn7";
            input8.Name        = "OpIn7";
            input8.PortNum     = 10;
            input8.Filter      = 2;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            //
            // Create input 9
            //
            InPort input9 = new InPort(newFB.Store);
            input9.ObjectIndex = 15;
            input9.VarId = 13;

            input9.PortName    = "OpIn8";
            input9.Name        = "OpIn8";
            input9.PortNum     = 11;
            input9.Filter      = 2;
            input9.PortDataType = (int)input9.PossibleDataTypes[0];

            // add input 9 to function block
            newFB.InPorts.Add(input9);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // Error takes ObjectIndex 0, VarId 16 and PortNum 2.
            output.ObjectIndex = 0;
            output.VarId = 16;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 2;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Out param 2
            output = new OutPort(newFB.Store);
            // The OpOut outputs use VarIds 18 to 25, so OpOut k has VarId k + 17 and no port in
            // this block gets VarId 17.
            output.ObjectIndex = 8;
            output.VarId = 18;

            output.PortName    = "OpOut1";
            output.Name        = "OpOut1";
            output.PortNum     = 4;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 9;
            output.VarId = 19;

            output.PortName    = "OpOut2";
            output.Name        = "OpOut2";
            output.PortNum     = 5;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 4
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 10;
            output.VarId = 20;

            output.PortName    = "OpOut3";
            output.Name        = "OpOut3";
            output.PortNum     = 6;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 5
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 11;
            output.VarId = 21;

            output.PortName    = "OpOut4";
            output.Name        = "OpOut4";
            output.PortNum     = 7;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 6
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 12;
            output.VarId = 22;

            output.PortName    = "OpOut5";
            output.Name        = "OpOut5";
            output.PortNum     = 8;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 7
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 13;
            output.VarId = 23;

            output.PortName    = "OpOut6";
            output.Name        = "OpOut6";
            output.PortNum     = 9;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 8
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 14;
            output.VarId = 24;

            output.PortName    = "OpOut7";
            output.Name        = "OpOut7";
            output.PortNum     = 10;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 9
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 15;
            output.VarId = 25;

            output.PortName    = "OpOut8";
            output.Name        = "OpOut8";
            output.PortNum     = 11;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);
            // Discrepancy defaults to "100" ms at PortNum 2, the same number as the Restart input
            // and the Error output.
            parameter.PortName    = "Discrepancy (ms)";
            parameter.Timing      = "100";
            parameter.Name        = "Discrepancy (ms)";
            parameter.PortNum     = 2;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBOr.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Or.</returns>
        public FBOr createBlock(FBOr newFB)
        {
            // Same port layout as FBAnd: eight inputs with ObjectIndex 8 to 15 and VarId and
            // PortNum 2 to 9, plus one output at ObjectIndex 1, VarId 20, PortNum 8.
            newFB.FunctionName = "safeOr";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            // The one difference from And is the filter: every Or input uses code 2, the first one
            // included.
            input1.ObjectIndex = 8;
            input1.VarId = 2;
            input1.ChannelInterface = "Deactivated";

            input1.PortName    = "OrIn1";
            input1.Name        = "OrIn1";
            input1.PortNum     = 2;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 9;
            input2.VarId = 3;
            input2.ChannelInterface = "Deactivated";

            input2.PortName    = "OrIn2";
            input2.Name        = "OrIn2";
            input2.PortNum     = 3;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 10;
            input3.VarId = 4;
            input3.ChannelInterface = "Deactivated";

            input3.PortName    = "OrIn3";
            input3.Name        = "OrIn3";
            input3.PortNum     = 4;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 11;
            input4.VarId = 5;
            input4.ChannelInterface = "Deactivated";

            input4.PortName    = "OrIn4";
            input4.Name        = "OrIn4";
            input4.PortNum     = 5;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            //
            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 12;
            input5.VarId = 6;
            input5.ChannelInterface = "Deactivated";

            input5.PortName    = "OrIn5";
            input5.Name        = "OrIn5";
            input5.PortNum     = 6;
            input5.Filter      = 2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input 6
            //
            InPort input6 = new InPort(newFB.Store);
            input6.ObjectIndex = 13;
            input6.VarId = 7;
            input6.ChannelInterface = "Deactivated";

            input6.PortName    = "OrIn6";
            input6.Name        = "OrIn6";
            input6.PortNum     = 7;
            input6.Filter      = 2;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input 7
            //
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 14;
            input7.VarId = 8;
            input7.ChannelInterface = "Deactivated";

            input7.PortName    = "OrIn7";
            input7.Name        = "OrIn7";
            input7.PortNum     = 8;
            input7.Filter      = 2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input 8
            //
            InPort input8 = new InPort(newFB.Store);
            input8.ObjectIndex = 15;
            input8.VarId = 9;
            input8.ChannelInterface = "Deactivated";

            input8.PortName    = "OrIn8";
            input8.Name        = "OrIn8";
            input8.PortNum     = 9;
            input8.Filter      = 2;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // Output filter code 7, the same as AndOut.
            output.ObjectIndex = 1;
            output.VarId = 20;

            output.PortName    = "OrOut";
            output.Name        = "OrOut";
            output.PortNum     = 8;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBRs.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Rs.</returns>
        public FBRs createBlock(FBRs newFB)
        {

            // Builds Reset and Set inputs and one output. FBSr below uses the same numbers with
            // the names swapped, so Reset sits at PortNum 2 here and at PortNum 3 in Sr.
            newFB.FunctionName = "safeRs";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            input1.VarId = 1;

            input1.PortName    = "Reset";
            input1.Name        = "Reset";
            input1.PortNum     = 2;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            // "Activated" is assigned last on each input, after PortDataType.
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 9;
            input2.VarId = 2;

            input2.PortName    = "Set";
            input2.Name        = "Set";
            input2.PortNum     = 3;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // The output takes VarId 4, so VarId 3 goes unused after the two inputs. FBTof and
            // FBTon leave a gap the same way.
            output.ObjectIndex = 1;
            output.VarId = 4;

            output.PortName    = "RsOut";
            output.Name        = "RsOut";
            output.PortNum     = 4;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBSr.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Sr.</returns>
        public FBSr createBlock(FBSr newFB)
        {
            // Mirror of FBRs: Set is created first at ObjectIndex 8, VarId 1, PortNum 2, and Reset
            // second at 9, 2, 3.
            newFB.FunctionName = "safeSr";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            input1.VarId = 1;

            input1.PortName    = "Set";
            input1.Name        = "Set";
            input1.PortNum     = 2;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 9;
            input2.VarId = 2;

            input2.PortName    = "Reset";
            input2.Name        = "Reset";
            input2.PortNum     = 3;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            // The output numbers match RsOut exactly: ObjectIndex 1, VarId 4, PortNum 4, filter
            // code 6.
            output.ObjectIndex = 1;
            output.VarId = 4;

            output.PortName    = "SrOut";
            output.Name        = "SrOut";
            output.PortNum     = 4;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBTof.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Tof.</returns>
        public FBTof createBlock(FBTof newFB)
        {
            // Builds one input, one output and one delay parameter, with the delay given in
            // seconds rather than milliseconds.
            newFB.FunctionName = "safeTof";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            input1.VarId = 1;

            input1.PortName    = "TofIn";
            input1.Name        = "TofIn";
            input1.PortNum     = 2;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId = 4;

            output.PortName    = "TofOut";
            output.Name        = "TofOut";
            output.PortNum     = 4;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = "Delay Time (s)";
            // The default "0.1" is written with a decimal point. Timing is assigned a string, and
            // this method stores the text without parsing it.
            parameter.Timing      = "0.1";
            parameter.Name        = "Delay Time (s)";
            // This PortNum 4 is the same as the TofOut output's PortNum.
            parameter.PortNum     = 4;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBTon.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Ton.</returns>
        public FBTon createBlock(FBTon newFB)
        {
            // Identical to FBTof apart from the port names and the delay default, which is "0.0"
            // instead of "0.1".
            newFB.FunctionName = "safeTon";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            input1.VarId = 1;

            input1.PortName    = "TonIn";
            input1.Name        = "TonIn";
            input1.PortNum     = 2;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId = 4;

            output.PortName    = "TonOut";
            output.Name        = "TonOut";
            output.PortNum     = 4;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = "Delay Time (s)";
            // Written as "0.0" rather than "0", unlike the millisecond defaults elsewhere in this
            // class.
            parameter.Timing      = "0.0";
            parameter.Name        = "Delay Time (s)";
            parameter.PortNum     = 4;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBTon2.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Ton2.</returns>
        public FBTon2 createBlock(FBTon2 newFB)
        {
            // Extends the FBTon layout with an Enable input at ObjectIndex 9, VarId 2, PortNum 3.
            // The output therefore takes VarId 3 instead of Ton's 4 and keeps PortNum 4.
            newFB.FunctionName = "safeTon2";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            input1.VarId = 1;

            input1.PortName    = "TonIn";
            input1.Name        = "TonIn";
            input1.PortNum     = 2;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            // Unlike TonIn, Enable is given no ChannelInterface.
            input2.ObjectIndex = 9;
            input2.VarId = 2;

            input2.PortName    = "Enable";
            input2.Name        = "Enable";
            input2.PortNum     = 3;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Out param
            OutPort output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId = 3;

            output.PortName    = "TonOut";
            output.Name        = "TonOut";
            output.PortNum     = 4;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = "Delay Time (s)";
            // The delay default is "0.0", as in FBTon.
            parameter.Timing      = "0.0";
            parameter.Name        = "Delay Time (s)";
            parameter.PortNum     = 4;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBTwohand.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Twohand.</returns>
        public FBTwohand createBlock(FBTwohand newFB)
        {
            newFB.FunctionName = "safeTwohand";

            // Builds four two-hand inputs in two pairs, an Error output, a TwoHandOut output and a
            // discrepancy parameter. All four inputs start as "Both Deactivated".
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 8;
            input1.VarId = 1;
            input1.ChannelInterface = "Both Deactivated";

            input1.PortName    = "TwoHand1";
            input1.Name        = "TwoHand1";
            input1.PortNum     = 2;
            input1.Filter      = 2;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 9;
            input2.VarId = 2;
            input2.ChannelInterface = "Both Deactivated";

            input2.PortName    = "TwoHand2";
            input2.Name        = "TwoHand2";
            input2.PortNum     = 3;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 10;
            input3.VarId = 3;
            input3.ChannelInterface = "Both Deactivated";

            input3.PortName    = "TwoHand3";
            input3.Name        = "TwoHand3";
            // The second pair jumps from PortNum 3 to 6 and 7, leaving 4 and 5 free, while
            // ObjectIndex 10 and 11 and VarIds 3 and 4 continue without a gap.
            input3.PortNum     = 6;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 11;
            input4.VarId = 4;
            input4.ChannelInterface = "Both Deactivated";

            input4.PortName    = "TwoHand4";
            input4.Name        = "TwoHand4";
            input4.PortNum     = 7;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            // Out param
            // Two output
            OutPort output = new OutPort(newFB.Store);
            // The outputs take VarIds 5 and 6, straight after the inputs' 1 to 4, and both use
            // filter code 6.
            output.ObjectIndex = 0;
            output.VarId = 5;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 2;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Two hand out
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId = 6;

            output.PortName    = "TwoHandOut";
            output.Name        = "TwoHandOut";
            output.PortNum     = 10;
            output.Filter      = 6;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);

            // The default is "0" ms. PortNum 7 is the same number as TwoHand4.
            parameter.PortName    = "Discrepancy between groups (ms)";
            parameter.Timing      = "0";
            parameter.Name        = "Discrepancy between groups (ms)";
            parameter.PortNum     = 7;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBXor.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type Xor.</returns>
        public FBXor createBlock(FBXor newFB)
        {
            // Builds sixteen inputs in two groups of eight, created alternately from each group,
            // plus eight outputs and no parameters. For each k from 1 to 8, Xor1In k is created
            // with ObjectIndex k - 1, VarId 2k - 1 and PortNum 2k, then Xor2In k with ObjectIndex
            // k + 7, VarId 2k and PortNum 2k + 1.
            newFB.FunctionName = "safeXor";

            //
            // Create input 1
            //
            InPort input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 0;
            input1.VarId = 1;
            input1.ChannelInterface = "Both Deactivated";

            input1.PortName    = "Xor1In1";
            input1.Name        = "Xor1In1";
            input1.PortNum     = 2;
            // Xor1In1 and Xor1In5 use filter code 3, and every other Xor input uses 2. All sixteen
            // start as "Both Deactivated".
            input1.Filter      = 3;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input 2
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 8;
            input2.VarId = 2;
            input2.ChannelInterface = "Both Deactivated";

            input2.PortName    = "Xor2In1";
            input2.Name        = "Xor2In1";
            input2.PortNum     = 3;
            input2.Filter      = 2;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input 3
            //
            InPort input3 = new InPort(newFB.Store);
            // Worked case k = 2: Xor1In2 gets ObjectIndex 1, VarId 3 and PortNum 4, and the
            // Xor2In2 created next gets 9, 4 and 5.
            input3.ObjectIndex = 1;
            input3.VarId = 3;
            input3.ChannelInterface = "Both Deactivated";

            input3.PortName    = "Xor1In2";
            input3.Name        = "Xor1In2";
            input3.PortNum     = 4;
            input3.Filter      = 2;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4
            //
            InPort input4 = new InPort(newFB.Store);
            input4.ObjectIndex = 9;
            input4.VarId = 4;
            input4.ChannelInterface = "Both Deactivated";

            input4.PortName    = "Xor2In2";
            input4.Name        = "Xor2In2";
            input4.PortNum     = 5;
            input4.Filter      = 2;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            //
            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 2;
            input5.VarId = 5;
            input5.ChannelInterface = "Both Deactivated";

            input5.PortName    = "Xor1In3";
            input5.Name        = "Xor1In3";
            input5.PortNum     = 6;
            input5.Filter      = 2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input 6
            //
            InPort input6 = new InPort(newFB.Store);
            input6.ObjectIndex = 10;
            input6.VarId = 6;
            input6.ChannelInterface = "Both Deactivated";

            input6.PortName    = "Xor2In3";
            input6.Name        = "Xor2In3";
            input6.PortNum     = 7;
            input6.Filter      = 2;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input 7
            //
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 3;
            input7.VarId = 7;
            input7.ChannelInterface = "Both Deactivated";

            input7.PortName    = "Xor1In4";
            input7.Name        = "Xor1In4";
            input7.PortNum     = 8;
            input7.Filter      = 2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input 8
            //
            InPort input8 = new InPort(newFB.Store);
            input8.ObjectIndex = 11;
            input8.VarId = 8;
            input8.ChannelInterface = "Both Deactivated";

            input8.PortName    = "Xor2In4";
            input8.Name        = "Xor2In4";
            input8.PortNum     = 9;
            input8.Filter      = 2;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            //
            // Create input 9
            //
            InPort input9 = new InPort(newFB.Store);
            input9.ObjectIndex = 4;
            input9.VarId = 9;
            input9.ChannelInterface = "Both Deactivated";

            input9.PortName    = "Xor1In5";
            input9.Name        = "Xor1In5";
            input9.PortNum     = 10;
            // Xor1In5 is the second input with filter code 3. Its PortNum 10 is 2k for k = 5.
            input9.Filter      = 3;
            input9.PortDataType = (int)input9.PossibleDataTypes[0];

            // add input 9 to function block
            newFB.InPorts.Add(input9);

            //
            // Create input 10
            //
            InPort input10 = new InPort(newFB.Store);
            input10.ObjectIndex = 12;
            input10.VarId = 10;
            input10.ChannelInterface = "Both Deactivated";

            input10.PortName    = "Xor2In5";
            input10.Name        = "Xor2In5";
            input10.PortNum     = 11;
            input10.Filter      = 2;
            input10.PortDataType = (int)input10.PossibleDataTypes[0];

            // add input 10 to function block
            newFB.InPorts.Add(input10);

            //
            // Create input 11
            //
            InPort input11 = new InPort(newFB.Store);
            input11.ObjectIndex = 5;
            input11.VarId = 11;
            input11.ChannelInterface = "Both Deactivated";

            input11.PortName    = "Xor1In6";
            input11.Name        = "Xor1In6";
            input11.PortNum     = 12;
            input11.Filter      = 2;
            input11.PortDataType = (int)input11.PossibleDataTypes[0];

            // add input 11 to function block
            newFB.InPorts.Add(input11);

            //
            // Create input 12
            //
            InPort input12 = new InPort(newFB.Store);
            input12.ObjectIndex = 13;
            input12.VarId = 12;
            input12.ChannelInterface = "Both Deactivated";

            input12.PortName    = "Xor2In6";
            input12.Name        = "Xor2In6";
            input12.PortNum     = 13;
            input12.Filter      = 2;
            input12.PortDataType = (int)input12.PossibleDataTypes[0];

            // add input 12 to function block
            newFB.InPorts.Add(input12);

            //
            // Create input 13
            //
            InPort input13 = new InPort(newFB.Store);
            input13.ObjectIndex = 6;
            input13.VarId = 13;
            input13.ChannelInterface = "Both Deactivated";

            input13.PortName    = "Xor1In7";
            input13.Name        = "Xor1In7";
            input13.PortNum     = 14;
            input13.Filter      = 2;
            input13.PortDataType = (int)input13.PossibleDataTypes[0];

            // add input 13 to function block
            newFB.InPorts.Add(input13);

            //
            // Create input 14
            //
            InPort input14 = new InPort(newFB.Store);
            input14.ObjectIndex = 14;
            input14.VarId = 14;
            input14.ChannelInterface = "Both Deactivated";

            input14.PortName    = "Xor2In7";
            input14.Name        = "Xor2In7";
            input14.PortNum     = 15;
            input14.Filter      = 2;
            input14.PortDataType = (int)input14.PossibleDataTypes[0];

            // add input 14 to function block
            newFB.InPorts.Add(input14);

            //
            // Create input 15
            //
            InPort input15 = new InPort(newFB.Store);
            input15.ObjectIndex = 7;
            input15.VarId = 15;
            input15.ChannelInterface = "Both Deactivated";

            input15.PortName    = "Xor1In8";
            input15.Name        = "Xor1In8";
            input15.PortNum     = 16;
            input15.Filter      = 2;
            input15.PortDataType = (int)input15.PossibleDataTypes[0];

            // add input 15 to function block
            newFB.InPorts.Add(input15);

            //
            // Create input 16
            //
            InPort input16 = new InPort(newFB.Store);
            input16.ObjectIndex = 15;
            input16.VarId = 16;
            input16.ChannelInterface = "Both Deactivated";

            input16.PortName    = "Xor2In8";
            input16.Name        = "Xor2In8";
            input16.PortNum     = 17;
            input16.Filter      = 2;
            input16.PortDataType = (int)input16.PossibleDataTypes[0];

            // add input 16 to function block
            newFB.InPorts.Add(input16);

            // Out param
            OutPort output1 = new OutPort(newFB.Store);
            // XorOut k takes ObjectIndex k + 7 and PortNum 2k + 1, the same two numbers as Xor2In
            // k, and VarId k + 16. For k = 3 that gives 10, 7 and 19, all with filter code 7.
            output1.ObjectIndex = 8;
            output1.VarId = 17;

            output1.PortName    = "XorOut1";
            output1.Name        = "XorOut1";
            output1.PortNum     = 3;
            output1.Filter      = 7;
            output1.PortDataType = (int)output1.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output1);

            //
            // Create output 2
            //
            OutPort output2 = new OutPort(newFB.Store);
            // Each output keeps its own local variable, output1 to output8, instead of one
            // variable being reused as in the other methods. OutPorts ends up the same either way.
            output2.ObjectIndex = 9;
            output2.VarId = 18;

            output2.PortName    = "XorOut2";
            output2.Name        = "XorOut2";
            output2.PortNum     = 5;
            output2.Filter      = 7;
            output2.PortDataType = (int)output2.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output2);

            //
            // Create output 3
            //
            OutPort output3 = new OutPort(newFB.Store);
            output3.ObjectIndex = 10;
            output3.VarId = 19;

            output3.PortName    = "XorOut3";
            output3.Name        = "XorOut3";
            output3.PortNum     = 7;
            output3.Filter      = 7;
            output3.PortDataType = (int)output3.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output3);

            //
            // Create output 4
            //
            OutPort output4 = new OutPort(newFB.Store);
            output4.ObjectIndex = 11;
            output4.VarId = 20;

            output4.PortName    = "XorOut4";
            output4.Name        = "XorOut4";
            output4.PortNum     = 9;
            output4.Filter      = 7;
            output4.PortDataType = (int)output4.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output4);

            //
            // Create output 5
            //
            OutPort output5 = new OutPort(newFB.Store);
            output5.ObjectIndex = 12;
            output5.VarId = 21;

            output5.PortName    = "XorOut5";
            output5.Name        = "XorOut5";
            output5.PortNum     = 11;
            output5.Filter      = 7;
            output5.PortDataType = (int)output5.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output5);

            //
            // Create output 6
            //
            OutPort output6 = new OutPort(newFB.Store);
            output6.ObjectIndex = 13;
            output6.VarId = 22;

            output6.PortName    = "XorOut6";
            output6.Name        = "XorOut6";
            output6.PortNum     = 13;
            output6.Filter      = 7;
            output6.PortDataType = (int)output6.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output6);

            //
            // Create output 7
            //
            OutPort output7 = new OutPort(newFB.Store);
            output7.ObjectIndex = 14;
            output7.VarId = 23;

            output7.PortName    = "XorOut7";
            output7.Name        = "XorOut7";
            output7.PortNum     = 15;
            output7.Filter      = 7;
            output7.PortDataType = (int)output7.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output7);

            //
            // Create output 8
            //
            OutPort output8 = new OutPort(newFB.Store);
            output8.ObjectIndex = 15;
            output8.VarId = 24;

            output8.PortName    = "XorOut8";
            output8.Name        = "XorOut8";
            output8.PortNum     = 17;
            output8.Filter      = 7;
            output8.PortDataType = (int)output8.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output8);

            // done
            return newFB;
        }

        /// <summary>
        /// Initializes a function block based on the provided object which is of type FBAdvPosMon.
        /// </summary>
        /// <param name="newFB">The default object to create an additional object from.</param>
        /// <returns>Newly construction function block of type AdvPosMon.</returns>
        public FBAdvPosMon createBlock(FBAdvPosMon newFB)
        {
            // Builds a Restart and an Enable input, four status outputs and one read-only
            // parameter.
            newFB.FunctionName = "safeAdvPosMon";

            //
            // Create input 1
            InPort input = new InPort(newFB.Store);
            // One input variable serves both inputs, and each InPort is added before the variable
            // is pointed at the next one.
            input.ObjectIndex = 0;
            input.VarId = 1;

            input.PortName    = "Restart";
            input.Name        = "Restart";
            input.PortNum     = 2;
            input.Filter      = 3;
            input.PortDataType = (int)input.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input);

            //
            // Create input 2.
            input = new InPort(newFB.Store);
            input.ObjectIndex = 8;
            input.VarId = 2;

            input.PortName    = "Enable";
            input.Name        = "Enable";
            input.PortNum     = 3;
            input.Filter      = 2;
            input.PortDataType = (int)input.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input);
            // Enable's ChannelInterface is assigned after the port has been added to InPorts,
            // through the same variable, whereas most methods here assign it before the Add call.
            input.ChannelInterface = "Activated";

            // Leave out params below

            // Add output 1
            OutPort output = new OutPort(newFB.Store);
            // The outputs take ObjectIndex 0 to 3 and VarIds 17 to 20 in creation order, but their
            // PortNums are 3, 6, 5 and 4, so PortNum order does not follow creation order.
            output.ObjectIndex = 0;
            output.VarId = 17;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Add output 2
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId = 18;

            output.PortName    = "Active";
            output.Name        = "Active";
            output.PortNum     = 6;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Add output 3
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId = 19;

            output.PortName    = "Wait";
            output.Name        = "Wait";
            output.PortNum     = 5;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Add output 4
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 3;
            output.VarId = 20;
            output.PortName    = "OverRange";
            output.Name        = "OverRange";
            output.PortNum     = 4;
            output.Filter      = 7;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter   = new ParameterPort(newFB.Store);

            parameter.PortName        = "Feedback";
            // Timing holds the text "ChA Primary Feedback" rather than a number, so this default
            // is a text choice and not a numeric value.
            parameter.Timing          = "ChA Primary Feedback";
            parameter.Name            = "Feedback";
            parameter.PortNum         = 2;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // IsReadOnly is assigned after the Add call, through the same parameter variable.
            parameter.IsReadOnly = true;
            // done
            return newFB;
        }

        /// <summary>
        /// FBAdd
        /// </summary>
        public FBAdd createBlock(FBAdd newFB)
        {
            // Flags are joined with bitwise OR into one FunctionBlockPortConnectableFilter value
            // and later cast to int for Filter. analogFilter allows Standard, Sil1 to Sil3 and
            // FbPort, plus the four integer types INT, UINT, DINT and UDINT.
            var analogFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds two numeric inputs, an Error output and an AnalogOut output, and adds no
            // parameters.
            newFB.FunctionName = "safeAdd";

            //
            // Create input Speed 1
            //
            InPort input1 = new InPort(newFB.Store); 
            // Both numeric inputs take ObjectIndex values from 16 up (16 and 17) and get VarIds 1
            // and 2, while the outputs take ObjectIndex 0 and 1.
            input1.ObjectIndex = 16;
            input1.VarId = 1;

            input1.PortName    = "AnalogIn1";
            input1.Name        = "AnalogIn1";
            input1.PortNum     = 2;
            input1.Filter      = (int)analogFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            // Both inputs start as "Activated". Here Filter is assigned before PortDataType, so
            // the data-type lookup runs after the flag combination is set.
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Speed 2
            //
            InPort input2 = new InPort(newFB.Store); 
            input2.ObjectIndex = 17;
            input2.VarId = 2;

            input2.PortName    = "AnalogIn2";
            input2.Name        = "AnalogIn2";
            input2.PortNum     = 3;
            input2.Filter      = (int)analogFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // analogOutFilter lists the same nine flags as analogFilter; the two variables are
            // separate but hold equal values.
            var analogOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;


            // Error uses errorFilter, which keeps the five base flags and replaces the integer
            // types with BOOL. Error takes PortNum 3, the same as AnalogIn2.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 3;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - AnalogOut
            //
            output = new OutPort(newFB.Store);
            // AnalogOut continues with VarId 4 and PortNum 4, at ObjectIndex 1.
            output.ObjectIndex = 1;
            output.VarId       = 4;

            output.PortName    = "AnalogOut";
            output.Name        = "AnalogOut";
            output.PortNum     = 4;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// FBCompare
        /// </summary>
        public FBCompare createBlock(FBCompare newFB)
        {
            // commonFilter allows the five base flags and all four integer types, and all five
            // inputs share it.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds five numeric inputs, three outputs and two parameters.
            newFB.FunctionName = "safeCompare";

            //
            // Create input Speed 1
            //
            InPort input1 = new InPort(newFB.Store); 
            // CompIn k takes ObjectIndex 15 + k, VarId k and PortNum k + 1, so CompIn5 ends at 20,
            // 5 and 6. Each input starts as "Deactivated".
            input1.ObjectIndex = 16;
            input1.VarId = 1;
            input1.ChannelInterface = "Deactivated";

            input1.PortName    = "CompIn1";
            input1.Name        = "CompIn1";
            input1.PortNum     = 2;
            input1.Filter      = (int)commonFilter;
            input1.PortDataType    = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Speed 2
            //
            InPort input2 = new InPort(newFB.Store); 
            input2.ObjectIndex = 17;
            input2.VarId = 2;
            input2.ChannelInterface = "Deactivated";

            input2.PortName    = "CompIn2";
            input2.Name        = "CompIn2";
            input2.PortNum     = 3;
            input2.Filter      = (int)commonFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input speed 3
            //
            InPort input3 = new InPort(newFB.Store); 
            input3.ObjectIndex = 18;
            input3.VarId = 3;
            input3.ChannelInterface = "Deactivated";

            input3.PortName    = "CompIn3";
            input3.Name        = "CompIn3";
            input3.PortNum     = 4;
            input3.Filter      = (int)commonFilter;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input 4.
            //
            InPort input4 = new InPort(newFB.Store); 
            input4.ObjectIndex = 19;
            input4.VarId = 4;
            input4.ChannelInterface = "Deactivated";

            input4.PortName    = "CompIn4";
            input4.Name        = "CompIn4";
            input4.PortNum     = 5;
            input4.Filter      = (int)commonFilter;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input 5
            //
            InPort input5 = new InPort(newFB.Store); 
            input5.ObjectIndex = 20;
            input5.VarId = 5;
            input5.ChannelInterface = "Deactivated";

            input5.PortName    = "CompIn5";
            input5.Name        = "CompIn5";
            input5.PortNum     = 6;
            input5.Filter      = (int)commonFilter;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            // Leave out params below


            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            var analogOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;


            // The outputs carry the VarId count on to 6, 7 and 8 and take PortNums 3, 4 and 5, at
            // ObjectIndex 0 to 2.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 6;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 2 - IsValid
            //
            output = new OutPort(newFB.Store);
            // IsValid reuses errorFilter, so it takes the same BOOL-based flag set as Error.
            // CompOut below uses the integer-type analogOutFilter instead.
            output.ObjectIndex = 1;
            output.VarId = 7;

            output.PortName = "IsValid";
            output.Name = "IsValid";
            output.PortNum = 4;
            output.Filter = (int)errorFilter;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3 - CompOut
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId       = 8;

            output.PortName    = "CompOut";
            output.Name        = "CompOut";
            output.PortNum     = 5;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 2
            ParameterPort parameter = new ParameterPort(newFB.Store);

            // These are the first and second entries added to ParameterPorts, at PortNum 6 and 7,
            // and both default to "0". The numbering in the comments plays no part; the order of
            // the Add calls sets list order.
            parameter.PortName    = "Allowed deviation";
            parameter.Timing      = "0";
            parameter.Name        = "Allowed deviation";
            parameter.PortNum     = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 3

            parameter       = new ParameterPort(newFB.Store);

            // Tolerance time is given in milliseconds, with the unit in the name only.
            parameter.PortName    = "Tolerance time (ms)";
            parameter.Timing      = "0";
            parameter.Name        = "Tolerance time (ms)";
            parameter.PortNum     = 7;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// FBCounter
        /// </summary>
        public FBCounter createBlock(FBCounter newFB)
        {
            // controlFilter and outFilter hold the same six flags, ending in BOOL, and errorFilter
            // below is a third copy of that set.
            var controlFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // outFilter is used for CounterOut and CounterZero, while ActValue gets its
            // integer-type filter written inline.
            var outFilter  = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                             FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                             FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // Builds three boolean inputs, three boolean outputs, one numeric output and two
            // parameters.
            newFB.FunctionName = "safeCounter";

            //
            // Create input. Reset
            //
            InPort input = new InPort(newFB.Store); 
            // Reset is given no ChannelInterface, whereas CountUp and CountDown start as
            // "Deactivated".
            input.ObjectIndex = 0;
            input.VarId = 1;


            input.PortName    = "Reset";
            input.Name        = "Reset";
            input.PortNum     = 2;
            input.Filter      = (int)controlFilter; 
            input.PortDataType = (int)input.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input);

            //
            // Create input Count-up
            //
            input = new InPort(newFB.Store); 
            // The input variable is reused. The inputs take ObjectIndex 0 to 2, VarIds 1 to 3 and
            // PortNums 2 to 4 in creation order.
            input.ObjectIndex = 1;
            input.VarId = 2;
            input.ChannelInterface = "Deactivated";

            input.PortName    = "CountUp";
            input.Name        = "CountUp";
            input.PortNum     = 3;
            input.Filter      = (int)controlFilter; 
            input.PortDataType = (int)input.PossibleDataTypes[0];

            // add input to function block
            newFB.InPorts.Add(input);

            //
            // Create input Count-down
            //
            input = new InPort(newFB.Store); 
            input.ObjectIndex = 2;
            input.VarId = 3;
            input.ChannelInterface = "Deactivated";

            input.PortName    = "CountDown";
            input.Name        = "CountDown";
            input.PortNum     = 4;
            input.Filter      = (int)controlFilter; 
            input.PortDataType = (int)input.PossibleDataTypes[0];

            // add input to function block
            newFB.InPorts.Add(input);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // Error, CounterOut and CounterZero take ObjectIndex 0 to 2, VarIds 4 to 6 and
            // PortNums 2 to 4, which are the same PortNums as the three inputs.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 4;

            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 2;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output CounterOut
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 5;

            output.PortName    = "CounterOut";
            output.Name        = "CounterOut";
            output.PortNum     = 3;
            output.Filter      = (int)outFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output CounteZero
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId       = 6;

            output.PortName    = "CounterZero";
            output.Name        = "CounterZero";
            output.PortNum     = 4;
            output.Filter      = (int)outFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create Output Actual Value
            //
            output = new OutPort(newFB.Store);
            // ActValue jumps to ObjectIndex 16 and takes its integer-type filter inline rather
            // than through a named variable. VarId 7 and PortNum 5 carry on the count.
            output.ObjectIndex = 16;
            output.VarId       = 7;

            output.PortName    = "ActValue";
            output.Name        = "ActValue";
            output.PortNum     = 5;
            output.Filter      = (int)(FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT);

            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter Preset Value
            ParameterPort parameter = new ParameterPort(newFB.Store); 

            // Preset Value defaults to "0" at PortNum 5, which is also ActValue's number in
            // OutPorts.
            parameter.PortName    = "Preset Value";
            parameter.Timing      = "0";
            parameter.Name        = "Preset Value";
            parameter.PortNum     = 5;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter Counter Limit

            parameter                = new ParameterPort(newFB.Store); 

            // Counter Limit defaults to "0" at PortNum 6.
            parameter.PortName       = "Counter Limit";
            parameter.Timing         = "0";
            parameter.Name           = "Counter Limit";
            parameter.PortNum        = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// FBDiv
        /// </summary>
        public FBDiv createBlock(FBDiv newFB)
        {
            // Same flags, port numbers, channel settings and filters as FBAdd. Only FunctionName
            // and the local name commonFilter, which stands for Add's analogFilter, differ.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Inputs at ObjectIndex 16 and 17 and outputs at 0 and 1 follow the FBAdd numbering
            // exactly.
            newFB.FunctionName = "safeDiv";

            //
            // Create input Speed 1
            //
            InPort input1 = new InPort(newFB.Store); 
            input1.ObjectIndex = 16;
            input1.VarId = 1;

            input1.PortName    = "AnalogIn1";
            input1.Name        = "AnalogIn1";
            input1.PortNum     = 2;
            input1.Filter      = (int)commonFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            // Both inputs start as "Activated", as in FBAdd and FBMul.
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Input 2
            //
            InPort input2 = new InPort(newFB.Store); 
            input2.ObjectIndex = 17;
            input2.VarId = 2;

            input2.PortName    = "AnalogIn2";
            input2.Name        = "AnalogIn2";
            input2.PortNum     = 3;
            input2.Filter      = (int)commonFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            var analogOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;


            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 3;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - AnalogOut
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 4;

            output.PortName    = "AnalogOut";
            output.Name        = "AnalogOut";
            output.PortNum     = 4;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// FBLimit
        /// </summary>
        public FBLimit createBlock(FBLimit newFB)
        {
            // commonFilter allows the five base flags and all four integer types, and all three
            // inputs share it.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds a value input, minimum and maximum inputs, an Error output, three range
            // outputs and two parameters.
            newFB.FunctionName = "safeLimit";

            //
            // Create input AnalogIn
            //
            InPort input1   = new InPort(newFB.Store); 
            input1.ObjectIndex = 16;
            input1.VarId = 1;

            input1.PortName    = "AnalogIn";
            input1.Name        = "AnalogIn";
            input1.PortNum     = 2;
            input1.Filter      = (int)commonFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            // Only AnalogIn starts as "Activated"; MinValue and MaxValue start as "Deactivated".
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Min Value
            //
            InPort input2 = new InPort(newFB.Store); 
            // MinValue and MaxValue take ObjectIndex 17 and 18, VarIds 2 and 3 and PortNums 3 and
            // 4.
            input2.ObjectIndex = 17;
            input2.VarId = 2;
            input2.ChannelInterface = "Deactivated";

            input2.PortName    = "MinValue";
            input2.Name        = "MinValue";
            input2.PortNum     = 3;
            input2.Filter      = (int)commonFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input Max Value
            //
            InPort input3 = new InPort(newFB.Store); 
            input3.ObjectIndex = 18;
            input3.VarId = 3;
            input3.ChannelInterface = "Deactivated";

            input3.PortName    = "MaxValue";
            input3.Name        = "MaxValue";
            input3.PortNum     = 4;
            input3.Filter      = (int)commonFilter;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // boolOutFilter matches errorFilter flag for flag and is the one used for the three
            // range outputs.
            var boolOutFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // The outputs take ObjectIndex 0 to 3, VarIds 4 to 7 and PortNums 2 to 5 in creation
            // order: Error, InLimit, BelowMin, AboveMax.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 4;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 2;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output In Limit
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 5;

            output.PortName    = "InLimit";
            output.Name        = "InLimit";
            output.PortNum     = 3;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output Below Min
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId       = 6;

            output.PortName    = "BelowMin";
            output.Name        = "BelowMin";
            output.PortNum     = 4;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output Above Max
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 3;
            output.VarId       = 7;

            output.PortName    = "AboveMax";
            output.Name        = "AboveMax";
            output.PortNum     = 5;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter Minimum Value
            ParameterPort parameter = new ParameterPort(newFB.Store); 

            // Minimum Value and Maximum Value default to "0" at PortNum 5 and 6, which are
            // different numbers from the MinValue and MaxValue inputs at 3 and 4.
            parameter.PortName    = "Minimum Value";
            parameter.Timing      = "0";
            parameter.Name        = "Minimum Value";
            parameter.PortNum     = 5;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter Maximum Value

            parameter                = new ParameterPort(newFB.Store); 

            parameter.PortName       = "Maximum Value";
            parameter.Timing         = "0";
            parameter.Name           = "Maximum Value";
            parameter.PortNum        = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// FBMul
        /// </summary>
        public FBMul createBlock(FBMul newFB)
        {
            // Same layout, filters and numbering as FBAdd and FBDiv, with FunctionName safeMul.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Inputs at ObjectIndex 16 and 17 with VarIds 1 and 2, Error at VarId 3 and AnalogOut
            // at VarId 4.
            newFB.FunctionName = "safeMul";

            //
            // Create input Speed 1
            //
            InPort input1 = new InPort(newFB.Store); 
            input1.ObjectIndex = 16;
            input1.VarId = 1;

            input1.PortName    = "AnalogIn1";
            input1.Name        = "AnalogIn1";
            input1.PortNum     = 2;
            input1.Filter      = (int)commonFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Speed 2
            //
            InPort input2 = new InPort(newFB.Store); 
            input2.ObjectIndex = 17;
            input2.VarId = 2;

            input2.PortName    = "AnalogIn2";
            input2.Name        = "AnalogIn2";
            input2.PortNum     = 3;
            input2.Filter      = (int)commonFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            var analogOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;


            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 3;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - AnalogOut
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 4;

            output.PortName    = "AnalogOut";
            output.Name        = "AnalogOut";
            output.PortNum     = 4;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// FBScaling
        /// </summary>
        public FBScaling createBlock(FBScaling newFB)
        {
            // commonFilter allows the five base flags and all four integer types, and it is used
            // only for the single AnalogIn input.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds one numeric input, two error outputs, one numeric output and four parameters.
            newFB.FunctionName = "safeScaling";

            //
            // Create input Analog In
            //
            InPort input1   = new InPort(newFB.Store); 
            input1.ObjectIndex = 16;
            input1.VarId = 1;

            input1.PortName    = "AnalogIn";
            input1.Name        = "AnalogIn";
            // AnalogIn starts at PortNum 3, not 2 as in FBSpeed, and PortNum 3 is shared with the
            // Error output.
            input1.PortNum     = 3;
            input1.Filter      = (int)commonFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            var analogOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;


            // Error and StuckAtError take ObjectIndex 0 and 1 with VarIds 2 and 3, and both use
            // errorFilter.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 2;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - StuckAtError
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 3;

            output.PortName    = "StuckAtError";
            output.Name        = "StuckAtError";
            output.PortNum     = 4;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3 AnalogOut
            //
            output = new OutPort(newFB.Store);
            // AnalogOut takes ObjectIndex 16, the same as AnalogIn, with VarId 4 and PortNum 5.
            output.ObjectIndex = 16;
            output.VarId       = 4;

            output.PortName    = "AnalogOut";
            output.Name        = "AnalogOut";
            output.PortNum     = 5;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1

            ParameterPort parameter = new ParameterPort(newFB.Store); 

            // The multiplier has an empty PortName and only a Name, whereas the divisor below has
            // PortName "Scaling Factor" but Name "Scaling Factor Divisor". For these two
            // parameters, PortName and Name carry different text.
            parameter.PortName    = string.Empty;
            // The multiplier and divisor both default to "1", and the offset below defaults to
            // "0".
            parameter.Timing      = "1";
            parameter.Name        = "Scaling Factor Multiplier";
            parameter.PortNum     = 5;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);
            
            // Create parameter 2

            parameter                = new ParameterPort(newFB.Store); 

            // The divisor takes PortNum 6, next to the multiplier's 5.
            parameter.PortName       = "Scaling Factor";
            parameter.Timing         = "1";
            parameter.Name           = "Scaling Factor Divisor";
            parameter.PortNum        = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 3
            parameter                = new ParameterPort(newFB.Store); 
            // Scaling Offset takes PortNum 7 with default "0".
            parameter.PortName       = "Scaling Offset";
            parameter.Timing         = "0";
            parameter.Name           = "Scaling Offset";
            parameter.PortNum        = 7;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 4
            parameter = new ParameterPort(newFB.Store); 

            // Watchdog defaults to "0" ms at PortNum 8, the last of the four parameter slots 5 to
            // 8.
            parameter.PortName       = "Watchdog (ms)";
            parameter.Timing         = "0";
            parameter.Name           = "Watchdog (ms)";
            parameter.PortNum        = 8;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            return newFB;
        }

        /// <summary>
        /// FBSub
        /// </summary>
        public FBSub createBlock(FBSub newFB)
        {
            // Same layout, filters and numbering as FBAdd, FBDiv and FBMul, with FunctionName
            // safeSub.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Inputs at ObjectIndex 16 and 17 start as "Activated", and the outputs follow at
            // ObjectIndex 0 and 1.
            newFB.FunctionName = "safeSub";

            //
            // Create input Speed 1
            //
            InPort input1 = new InPort(newFB.Store); 
            input1.ObjectIndex = 16;
            input1.VarId = 1;

            input1.PortName    = "AnalogIn1";
            input1.Name        = "AnalogIn1";
            input1.PortNum     = 2;
            input1.Filter      = (int)commonFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Speed 2
            //
            InPort input2 = new InPort(newFB.Store); 
            input2.ObjectIndex = 17;
            input2.VarId = 2;

            input2.PortName    = "AnalogIn2";
            input2.Name        = "AnalogIn2";
            input2.PortNum     = 3;
            input2.Filter      = (int)commonFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            var analogOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;


            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 3;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - AnalogOut
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 4;

            output.PortName    = "AnalogOut";
            output.Name        = "AnalogOut";
            output.PortNum     = 4;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// FBSpeed
        /// </summary>
        public FBSpeed createBlock(FBSpeed newFB)
        {
            // commonFilter allows the five base flags and all four integer types, and it is used
            // only for the Position input.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds one Position input, an Error output, a numeric Speed output and a
            // time-interval parameter.
            newFB.FunctionName = "safeSpeed";

            //
            // Create input Position
            //
            InPort input1 = new InPort(newFB.Store); 
            // Position takes ObjectIndex 16, VarId 1 and PortNum 2, and starts as "Activated".
            input1.ObjectIndex = 16;
            input1.VarId = 1;

            input1.PortName    = "Position";
            input1.Name        = "Position";
            input1.PortNum     = 2;
            input1.Filter      = (int)commonFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter    = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // analogOutFilter holds the same nine flags as commonFilter.
            var analogOutFilter =FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;


            // Error is at ObjectIndex 0, VarId 2, PortNum 3; the Speed output then takes
            // ObjectIndex 1, VarId 3, PortNum 4.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 2;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - AnalogOut
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 3;

            output.PortName    = "Speed";
            output.Name        = "Speed";
            output.PortNum     = 4;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter       = new ParameterPort(newFB.Store);
            // Time Interval defaults to "0" ms at PortNum 4, the same PortNum as the Speed output.
            parameter.PortName = "Time Interval (ms)";
            parameter.Timing = "0";
            parameter.Name = "Time Interval (ms)";
            parameter.PortNum = 4;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// FBCamMonitor
        /// </summary>
        public FBCamMonitor createBlock(FBCamMonitor newFB)
        {
            // analogInReqFilter holds Standard, Sil1 to Sil3, FbPort and BOOL, the same set as
            // errorFilter, and is used below for the Reset and PressStarted inputs.
            var analogInReqFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // boolFilter is narrower, with only Sil3, FbPort and BOOL and without Standard, Sil1
            // or Sil2. It is applied to Automatic, SettingMode, BackwardsMove, OverrunCam and
            // UpwardCam.
            var boolFilter        = FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // analogInFilter allows only the unsigned types UINT and UDINT beyond the five base
            // flags, and it is applied to Position and the seven limit inputs.
            var analogInFilter    = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                    FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds fifteen inputs, seven outputs and eight parameters. Boolean inputs take
            // ObjectIndex 0 to 6 and numeric ones 16 to 23, while VarIds 1 to 15 and PortNums 2 to
            // 16 follow creation order.
            newFB.FunctionName = "safeCamMonitor";

            //
            // Create input Automatic
            //
            InPort input1   = new InPort(newFB.Store);
            input1.ObjectIndex = 0;
            input1.VarId = 1;

            input1.PortName    = "Automatic";
            input1.Name        = "Automatic";
            input1.PortNum     = 2;
            input1.Filter      = (int)boolFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input SettingMode
            //
            InPort input2 = new InPort(newFB.Store);
            // SettingMode is second in creation order but takes the highest boolean ObjectIndex,
            // 6.
            input2.ObjectIndex = 6;
            input2.VarId = 2;

            input2.PortName    = "SettingMode";
            input2.Name        = "SettingMode";
            input2.PortNum     = 3;
            input2.Filter      = (int)boolFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input position
            //
            InPort input3 = new InPort(newFB.Store);
            // Position takes ObjectIndex 16, VarId 3 and PortNum 4. The limit inputs that follow
            // continue at ObjectIndex 17 to 22, and OverrunMax at 23.
            input3.ObjectIndex = 16;
            input3.VarId = 3;

            input3.PortName    = "Position";
            input3.Name        = "Position";
            input3.PortNum     = 4;
            input3.Filter      = (int)analogInFilter;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input reset
            //
            InPort input4 = new InPort(newFB.Store);
            // Reset and PressStarted take boolean ObjectIndex 2 and 3 with the wider
            // analogInReqFilter rather than boolFilter.
            input4.ObjectIndex = 2;
            input4.VarId = 4;

            input4.PortName    = "Reset";
            input4.Name        = "Reset";
            input4.PortNum     = 5;
            input4.Filter      = (int)analogInReqFilter;
            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input PressStarted
            //

            InPort input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 3;
            input5.VarId = 5;

            input5.PortName    = "PressStarted";
            input5.Name        = "PressStarted";
            input5.PortNum     = 6;
            input5.Filter      = (int)analogInReqFilter;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input TDC1-LowerLimit
            //
            InPort input6 = new InPort(newFB.Store);
            // For the six limit inputs and OverrunMax, VarId is ObjectIndex - 11 and PortNum is
            // ObjectIndex - 10. TDC2_UpperLimit, for example, has ObjectIndex 20, VarId 9 and
            // PortNum 10.
            input6.ObjectIndex = 17;
            input6.VarId = 6;

            input6.PortName    = "TDC1_LowerLimit";
            input6.Name        = "TDC1_LowerLimit";
            input6.PortNum     = 7;
            input6.Filter      = (int)analogInFilter;
            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input TDC1-UpperLimit
            //
            InPort input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 18;
            input7.VarId = 7;

            input7.PortName    = "TDC1_UpperLimit";
            input7.Name        = "TDC1_UpperLimit";
            input7.PortNum     = 8;
            input7.Filter      = (int)analogInFilter;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            //
            // Create input TDC2-LowerLimit
            //
            InPort input8 = new InPort(newFB.Store);
            input8.ObjectIndex = 19;
            input8.VarId = 8;

            input8.PortName    = "TDC2_LowerLimit";
            input8.Name        = "TDC2_LowerLimit";
            input8.PortNum     = 9;
            input8.Filter      = (int)analogInFilter;
            input8.PortDataType = (int)input8.PossibleDataTypes[0];

            // add input 8 to function block
            newFB.InPorts.Add(input8);

            //
            // Create input TDC2-UpperLimit
            //
            InPort input9 = new InPort(newFB.Store);
            input9.ObjectIndex = 20;
            input9.VarId = 9;

            input9.PortName    = "TDC2_UpperLimit";
            input9.Name        = "TDC2_UpperLimit";
            input9.PortNum     = 10;
            input9.Filter      = (int)analogInFilter;
            input9.PortDataType = (int)input9.PossibleDataTypes[0];

            // add input 9 to function block
            newFB.InPorts.Add(input9);

            //
            // Create input BDC-LowerLimit
            //
            InPort input10 = new InPort(newFB.Store);
            input10.ObjectIndex = 21;
            input10.VarId = 10;

            input10.PortName    = "BDC_LowerLimit";
            input10.Name        = "BDC_LowerLimit";
            input10.PortNum     = 11;
            input10.Filter      = (int)analogInFilter;
            input10.PortDataType = (int)input10.PossibleDataTypes[0];

            // add input 10 to function block
            newFB.InPorts.Add(input10);

            //
            // Create input BDC-UpperLimit
            //
            InPort input11 = new InPort(newFB.Store);
            input11.ObjectIndex = 22;
            input11.VarId = 11;

            input11.PortName    = "BDC_UpperLimit";
            input11.Name        = "BDC_UpperLimit";
            input11.PortNum     = 12;
            input11.Filter      = (int)analogInFilter;
            input11.PortDataType = (int)input11.PossibleDataTypes[0];

            // add input 11 to function block
            newFB.InPorts.Add(input11);

            //
            // Overrun Max
            //
            InPort input12 = new InPort(newFB.Store);
            input12.ObjectIndex = 23;
            input12.VarId = 12;

            input12.PortName    = "OverrunMax";
            input12.Name        = "OverrunMax";
            input12.PortNum     = 13;
            input12.Filter      = (int)analogInFilter;
            input12.PortDataType = (int)input12.PossibleDataTypes[0];

            // add input 12 to function block
            newFB.InPorts.Add(input12);

            //
            // Backwards move
            //
            InPort input13 = new InPort(newFB.Store);
            // BackwardsMove, OverrunCam and UpwardCam fill boolean ObjectIndex 1, 4 and 5, the
            // slots the earlier inputs left open.
            input13.ObjectIndex = 1;
            input13.VarId = 13;

            input13.PortName    = "BackwardsMove";
            input13.Name        = "BackwardsMove";
            input13.PortNum     = 14;
            input13.Filter      = (int)boolFilter;
            input13.PortDataType = (int)input13.PossibleDataTypes[0];

            // add input 13 to function block
            newFB.InPorts.Add(input13);

            //
            // OverrunCam
            //
            InPort input14 = new InPort(newFB.Store);
            input14.ObjectIndex = 4;
            input14.VarId = 14;

            input14.PortName    = "OverrunCam";
            input14.Name        = "OverrunCam";
            input14.PortNum     = 15;
            input14.Filter      = (int)boolFilter;
            input14.PortDataType = (int)input14.PossibleDataTypes[0];

            // add input 14 to function block
            newFB.InPorts.Add(input14);

            //
            // Upward cam
            //
            InPort input15 = new InPort(newFB.Store);
            input15.ObjectIndex = 5;
            input15.VarId = 15;

            input15.PortName    = "UpwardCam";
            input15.Name        = "UpwardCam";
            input15.PortNum     = 16;
            input15.Filter      = (int)boolFilter;
            input15.PortDataType = (int)input15.PossibleDataTypes[0];

            // add input 15 to function block
            newFB.InPorts.Add(input15);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // boolOutFilter has the same flags as errorFilter, and analogOutFilter below has the
            // same flags as analogInFilter.
            var boolOutFilter =  FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // analogOutFilter allows only UINT and UDINT among the integer types and is used for
            // OverrunTDC and OverrunStop.
            var analogOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;


            // Error takes VarId 16, carrying on after the fifteen inputs, and the outputs keep
            // counting up to VarId 22.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 16;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)errorFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output TDC
            //
            output             = new OutPort(newFB.Store);
            // TDC, BDC, CamMonOK and Upwardsmove take ObjectIndex 3, 4, 1 and 2 with PortNums 12
            // to 15, so ObjectIndex order differs from creation order here.
            output.ObjectIndex = 3;
            output.VarId       = 17;

            output.PortName    = "TDC";
            output.Name        = "TDC";
            output.PortNum     = 12;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output BDC
            //
            output             = new OutPort(newFB.Store);
            output.ObjectIndex = 4;
            output.VarId       = 18;

            output.PortName    = "BDC";
            output.Name        = "BDC";
            output.PortNum     = 13;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output CamMonOK
            //
            output             = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 19;

            output.PortName    = "CamMonOK";
            output.Name        = "CamMonOK";
            output.PortNum     = 14;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output Upward move
            //
            output             = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId       = 20;

            output.PortName    = "Upwardsmove";
            output.Name        = "Upwardsmove";
            output.PortNum     = 15;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Output OverrunTDC
            //
            output             = new OutPort(newFB.Store);
            // OverrunTDC and OverrunStop both take ObjectIndex 26 and the unsigned-only
            // analogOutFilter. They differ in VarId (21 and 22) and PortNum (16 and 17).
            output.ObjectIndex = 26;
            output.VarId       = 21;

            output.PortName    = "OverrunTDC";
            output.Name        = "OverrunTDC";
            output.PortNum     = 16;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Output OverrunStop
            //
            output             = new OutPort(newFB.Store);
            output.ObjectIndex = 26;
            output.VarId       = 22;

            output.PortName    = "OverrunStop";
            output.Name        = "OverrunStop";
            output.PortNum     = 17;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create param 1
            ParameterPort parameter    = new ParameterPort(newFB.Store); 

            // Max Position defaults to "0" at PortNum 5, which is also the Reset input's PortNum.
            parameter.PortName    = "Max Position";
            parameter.Timing      = "0";
            parameter.Name        = "Max Position";
            parameter.PortNum     = 5;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create param 2
            parameter = new ParameterPort(newFB.Store); 
            // The seven limit parameters each have an empty PortName, a Name equal to the matching
            // limit input's Name, and the same PortNum as that input, running from 7 for
            // TDC1_LowerLimit to 13 for OverrunMax. Each defaults to "0".
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "TDC1_LowerLimit";
            parameter.PortNum     = 7;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create param 3
            parameter = new ParameterPort(newFB.Store); 
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "TDC1_UpperLimit";
            parameter.PortNum     = 8;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create param 4
            parameter = new ParameterPort(newFB.Store); 
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "TDC2_LowerLimit";
            parameter.PortNum     = 9;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create param 5
            parameter = new ParameterPort(newFB.Store); 
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "TDC2_UpperLimit";
            parameter.PortNum     = 10;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create param 6
            parameter = new ParameterPort(newFB.Store); 
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "BDC_LowerLimit";
            parameter.PortNum     = 11;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create param 7
            parameter = new ParameterPort(newFB.Store); 
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "BDC_UpperLimit";
            parameter.PortNum     = 12;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create param 8
            parameter = new ParameterPort(newFB.Store); 
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "OverrunMax";
            parameter.PortNum     = 13;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);
            
            // done
            return newFB;
        }

        /// <summary>
        /// FBLoadSensing
        /// </summary>
        public FBLoadSensing createBlock(FBLoadSensing newFB)
        {
            // controlFilter and outputFilter below hold the same boolean flag set.
            var controlFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // analogInFilter allows the five base flags and all four integer types, and it is
            // shared by the two numeric inputs.
            var analogInFilter  = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_INT          |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_DINT         |
                                  FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // outputFilter is used for both outputs, Valid and Warning.
            var outputFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1              |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2              |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3              |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // Builds one boolean input, two numeric inputs and two boolean outputs. No Error
            // output and no parameters are added.
            newFB.FunctionName = "safeLoadSensing";

            //
            // Create input Inactive
            //
            InPort input1   = new InPort(newFB.Store); 
            // Inactive takes ObjectIndex 6, VarId 1 and PortNum 2. No input in this block is given
            // a ChannelInterface.
            input1.ObjectIndex = 6;
            input1.VarId = 1;

            input1.PortName    = "Inactive";
            input1.Name        = "Inactive";
            input1.PortNum     = 2;
            input1.Filter      = (int)controlFilter; 
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input AnalogInX
            //
            InPort input2   = new InPort(newFB.Store);
            // AnalogInX and AnalogInY take ObjectIndex 16 and 17, VarIds 2 and 3 and PortNums 4
            // and 5, so no input here has PortNum 3.
            input2.ObjectIndex = 16;
            input2.VarId = 2;

            input2.PortName    = "AnalogInX";
            input2.Name        = "AnalogInX";
            input2.PortNum     = 4;
            input2.Filter      = (int)analogInFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input AnalogInY
            //
            InPort input3 = new InPort(newFB.Store);
            input3.ObjectIndex = 17;
            input3.VarId = 3;

            input3.PortName    = "AnalogInY";
            input3.Name        = "AnalogInY";
            input3.PortNum     = 5;
            input3.Filter      = (int)analogInFilter;
            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create output 1 - Valid
            //

            var output = new OutPort(newFB.Store);
            // Valid and Warning take ObjectIndex 1 and 2, VarIds 5 and 6 and PortNums 4 and 5.
            // ObjectIndex 0 and VarId 4 are not assigned in this block.
            output.ObjectIndex = 1;
            output.VarId       = 5;

            output.PortName    = "Valid";
            output.Name        = "Valid";
            output.PortNum     = 4;
            output.Filter      = (int)outputFilter;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output warning
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId       = 6;

            output.PortName    = "Warning";
            output.Name        = "Warning";
            output.PortNum     = 5;
            output.Filter      = (int)outputFilter;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // done
            return newFB;
        }

        /// <summary>
        /// FBViolationCNT
        /// </summary>
        public FBViolationCNT createBlock(FBViolationCNT newFB)
        {
            // boolFilter leaves out the Standard flag, unlike the output filters of this block.
            var boolFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil2              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil3              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_FbPort            |
                             FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // analogOutFilter allows only UINT and UDINT among the integer types, and it is used
            // for ActViolationCnt.
            var analogOutFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UINT         |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds Input and Enable, an InputOK output, a counter output and three parameters.
            newFB.FunctionName = "safeViolationCNT";

            //
            // Create input in
            //
            InPort input1 = new InPort(newFB.Store);
            // Input is created first but takes PortNum 3, and Enable, created second, takes
            // PortNum 2, so InPorts order does not match PortNum order. Both start as "Activated".
            input1.ObjectIndex = 0;
            input1.VarId = 1;

            input1.PortName    = "Input";
            input1.Name        = "Input";
            input1.PortNum     = 3;
            input1.Filter      = (int)boolFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Enable
            //
            InPort input2 = new InPort(newFB.Store);
            // Enable takes ObjectIndex 1 and VarId 2, straight after Input's 0 and 1.
            input2.ObjectIndex = 1;
            input2.VarId = 2;

            input2.PortName    = "Enable";
            input2.Name        = "Enable";
            input2.PortNum     = 2;
            input2.Filter      = (int)boolFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            //
            // Create output 1 - InputOK.
            //

            var outFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                              FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                              FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                              FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                              FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                              FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            var output = new OutPort(newFB.Store);
            // InputOK takes ObjectIndex 1 and VarId 3, and ActViolationCnt takes ObjectIndex 16
            // and VarId 4, so no output here uses ObjectIndex 0.
            output.ObjectIndex = 1;
            output.VarId = 3;
             
            output.PortName    = "InputOK";
            output.Name        = "InputOK";
            output.PortNum     = 4;
            output.Filter      = (int)outFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - Act Violation Cnt
            //
            output = new OutPort(newFB.Store);
            // ActViolationCnt is the only numeric port in this block and follows InputOK at
            // PortNum 5.
            output.ObjectIndex = 16;
            output.VarId       = 4;

            output.PortName    = "ActViolationCnt";
            output.Name        = "ActViolationCnt";
            output.PortNum     = 5;
            output.Filter      = (int)analogOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 3
            ParameterPort parameter = new ParameterPort(newFB.Store); 
            parameter.PortName = "Increment Error";
            // The defaults are "5" for Increment Error, "50" for Counter Limit and "1" for
            // Decrement No Error, at PortNums 6, 7 and 8 in that order.
            parameter.Timing = "5";
            parameter.Name = "Increment Error";
            parameter.PortNum = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 3

            parameter = new ParameterPort(newFB.Store); 

            parameter.PortName    = "Counter Limit";
            // Counter Limit is the only default in this block above 5.
            parameter.Timing      = "50";
            parameter.Name        = "Counter Limit";
            parameter.PortNum     = 7;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 4

            parameter = new ParameterPort(newFB.Store); 

            parameter.PortName    = "Decrement No Error";
            parameter.Timing      = "1";
            parameter.Name        = "Decrement No Error";
            parameter.PortNum     = 8;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// FBSLI
        /// </summary>
        public FBSLI createBlock(FBSLI newFB)
        {
            // The input filters leave out Standard, while the output filters below include it.
            var boolFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil2              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil3              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_FbPort            |
                             FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // commonFilter accepts all four integer types without Standard, and it is used for the
            // Position input.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds an SLI request input and a Position input, three outputs and two limit
            // parameters.
            newFB.FunctionName = "safeSLI";

            //
            // Create input SLI
            //
            InPort input1 = new InPort(newFB.Store);
            // SLI takes ObjectIndex 0, VarId 1 and PortNum 2, and Position takes ObjectIndex 16,
            // VarId 2 and PortNum 3. Both start as "Activated".
            input1.ObjectIndex = 0;
            input1.VarId = 1;

            input1.PortName    = "SLI";
            input1.Name        = "SLI";
            input1.PortNum     = 2;
            input1.Filter      = (int)boolFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Position
            //
            InPort input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 16;
            input2.VarId = 2;

            input2.PortName    = "Position";
            input2.Name        = "Position";
            input2.PortNum     = 3;
            input2.Filter      = (int)commonFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var boolOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard        |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // Among the integer-type flags, dintFilter includes only the signed INT and DINT,
            // whereas the Position input's commonFilter also includes UINT and UDINT.
            var dintFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort           |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT              |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT;




            // The outputs use VarIds 6 to 8, so VarIds 3 to 5 are not assigned in this block.
            // Error and SLIActive take ObjectIndex 0 and 1.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 6;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - SLI Active
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 7;

            output.PortName    = "SLIActive";
            output.Name        = "SLIActive";
            output.PortNum     = 4;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3 - CompOut
            //
            output = new OutPort(newFB.Store);
            // PositionDiff takes ObjectIndex 16, like the Position input, with VarId 8 and PortNum
            // 5.
            output.ObjectIndex = 16;
            output.VarId       = 8;

            output.PortName    = "PositionDiff";
            output.Name        = "PositionDiff";
            output.PortNum     = 5;
            output.Filter      = (int)dintFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 2
            ParameterPort parameter = new ParameterPort(newFB.Store); 
            // Limit pos and Limit neg default to "0" at PortNums 6 and 7.
            parameter.PortName = "Limit pos";
            parameter.Timing = "0";
            parameter.Name = "Limit pos";
            parameter.PortNum = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 3

            parameter = new ParameterPort(newFB.Store); 

            parameter.PortName    = "Limit neg";
            parameter.Timing      = "0";
            parameter.Name        = "Limit neg";
            parameter.PortNum     = 7;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// FBSLI2
        /// </summary>
        public FBSLI2 createBlock(FBSLI2 newFB)
        {
            // boolFilter and commonFilter carry the same flags as in FBSLI.
            var boolFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil2              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil3              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_FbPort            |
                             FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Extends the FBSLI layout with BelowMin and AboveMax outputs, which push PositionDiff
            // to VarId 10 and PortNum 7.
            newFB.FunctionName = "safeSLI2";

            //
            // Create input SLI
            //
            var input1 = new InPort(newFB.Store);
            input1.ObjectIndex = 0;
            input1.VarId = 1;

            input1.PortName    = "SLI";
            input1.Name        = "SLI";
            input1.PortNum     = 2;
            input1.Filter      = (int)boolFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Position
            //
            var input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 16;
            input2.VarId = 2;

            input2.PortName    = "Position";
            input2.Name        = "Position";
            input2.PortNum     = 3;
            input2.Filter      = (int)commonFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            //
            // Create output 1 - error.
            //

            var boolOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard        |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // dintOutFilter has the same flags as dintFilter in FBSLI: the base five plus INT and
            // DINT.
            var dintOutFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard         |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort           |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT              |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT;


            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 6;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 3;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - SLI Active
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 7;

            output.PortName    = "SLIActive";
            output.Name        = "SLIActive";
            output.PortNum     = 4;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 3 - Below Min
            //
            output = new OutPort(newFB.Store);
            // BelowMin and AboveMax take ObjectIndex 2 and 3, VarIds 8 and 9 and PortNums 5 and 6,
            // with boolOutFilter.
            output.ObjectIndex = 2;
            output.VarId       = 8;

            output.PortName    = "BelowMin";
            output.Name        = "BelowMin";
            output.PortNum     = 5;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 4 - Above Max
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 3;
            output.VarId       = 9;

            output.PortName    = "AboveMax";
            output.Name        = "AboveMax";
            output.PortNum     = 6;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 4 - PositionDiff
            //
            output = new OutPort(newFB.Store);
            // PositionDiff keeps ObjectIndex 16, as in FBSLI, but moves to VarId 10 and PortNum 7.
            output.ObjectIndex = 16;
            output.VarId       = 10;

            output.PortName    = "PositionDiff";
            output.Name        = "PositionDiff";
            output.PortNum     = 7;
            output.Filter      = (int)dintOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 2
            ParameterPort parameter = new ParameterPort(newFB.Store); 
            // The limit parameters keep the PortNums 6 and 7 from FBSLI, although the outputs here
            // now reach PortNum 7. Parameters are held in their own collection.
            parameter.PortName = "Limit pos";
            parameter.Timing = "0";
            parameter.Name = "Limit pos";
            parameter.PortNum = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 3

            parameter = new ParameterPort(newFB.Store); 

            parameter.PortName    = "Limit neg";
            parameter.Timing      = "0";
            parameter.Name        = "Limit neg";
            parameter.PortNum     = 7;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

#region new in v1.1.

        /// <summary>
        /// FBEnvelope
        /// </summary>
        public FBEnvelope createBlock(FBEnvelope newFB)
        {
            // boolFilter and commonFilter carry the same flags as in FBSLI.
            var boolFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil2              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil3              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_FbPort            |
                             FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_INT             |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UINT            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_DINT            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Builds a SafeFunction input, an InValue input, two boolean outputs and four
            // parameters.
            newFB.FunctionName = "safeEnvelope";

            //
            // Create input SLI
            //
            var input1          = new InPort(newFB.Store);
            // The inputs follow FBSLI's numbers: ObjectIndex 0 and 16, VarIds 1 and 2, PortNums 2
            // and 3, both "Activated".
            input1.ObjectIndex  = 0;
            input1.VarId        = 1;

            input1.PortName     = "SafeFunction";
            input1.Name         = "SafeFunction";
            input1.PortNum      = 2;
            input1.Filter       = (int)boolFilter;
            input1.PortDataType = (int)input1.PossibleDataTypes[0];
            input1.ChannelInterface = "Activated";

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Position
            //
            var input2          = new InPort(newFB.Store);
            input2.ObjectIndex  = 16;
            input2.VarId        = 2;

            input2.PortName     = "InValue";
            input2.Name         = "InValue";
            input2.PortNum      = 3;
            input2.Filter       = (int)commonFilter;
            input2.PortDataType = (int)input2.PossibleDataTypes[0];
            input2.ChannelInterface = "Activated";

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            // Leave out params below

            // Create output 1 - error.
            //
            var errorFilter   = FunctionBlockPortConnectableFilter.ConnectableTo_Standard     |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil1         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3         |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort       |
                                FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // Error and SafeFunctionOut both use errorFilter and take ObjectIndex 0 and 1, VarIds
            // 3 and 4 and PortNums 4 and 5.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 3;

            output.PortName = "Error";
            output.Name = "Error";
            output.PortNum = 4;
            output.Filter = (int)errorFilter;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output 2 - SLI Active
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId = 4;

            output.PortName = "SafeFunctionOut";
            output.Name = "SafeFunctionOut";
            output.PortNum = 5;
            output.Filter = (int)errorFilter;
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 1
            ParameterPort parameter = new ParameterPort(newFB.Store);
            // Parameters are added in the order Target Value, Time after in target, Offset, Max
            // Time, at PortNums 6 to 9, all with default "0". The Add calls fix this order, not
            // the numbering in the comments.
            parameter.PortName      = "Target Value";
            parameter.Timing        = "0"; 
            parameter.Name          = "Target Value";
            parameter.PortNum       = 6;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 3
            parameter               = new ParameterPort(newFB.Store);
            // This parameter is added second, at PortNum 7.
            parameter.PortName      = "Time after in target (ms)";
            parameter.Timing        = "0";
            parameter.Name          = "Time after in target (ms)";
            parameter.PortNum       = 7;
            
            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter 2
            parameter               = new ParameterPort(newFB.Store);
            // Offset is added third, at PortNum 8.
            parameter.PortName      = "Offset";
            parameter.Timing        = "0";
            parameter.Name          = "Offset";
            parameter.PortNum       = 8;
            
            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Max Time is the fourth and last parameter, at PortNum 9.
            parameter               = new ParameterPort(newFB.Store);
            parameter.PortName      = "Max Time (ms)";
            parameter.Timing        = "0";
            parameter.Name          = "Max Time (ms)";
            parameter.PortNum       = 9;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // done
            return newFB;
        }

        /// <summary>
        /// FBSLP
        /// </summary>
        public FBSLP createBlock(FBSLP newFB)
        {
            // boolFilter leaves out Standard, as in the other position blocks.
            var boolFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil2              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil3              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_FbPort            |
                             FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // Among the integer types, commonFilter accepts only UDINT, and it is used for the
            // single-turn inputs.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // Among the integer types, commonFilter2 accepts only DINT, and it is used for the
            // multi-turn inputs. Neither filter includes Standard.
            var commonFilter2 = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                                FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                                FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                                FunctionBlockPortConnectableFilter.ConnectableTo_DINT;

            // Builds seven inputs, four boolean outputs and ten parameters, six of which are made
            // read-only.
            newFB.FunctionName = "safeSLP";

            //
            // Create input Single Turn Pos
            var input1 = new InPort(newFB.Store);
            // VarIds start at 2 for SingleturnPos and run to 8 for MultiturnPosUL. No input is
            // given VarId 1, and the outputs carry on from 9.
            input1.ObjectIndex = 16;
            input1.VarId = 2;

            input1.PortName = "SingleturnPos";
            input1.Name = "SingleturnPos";
            input1.PortNum = 3;
            // Single-turn ports take the UDINT-only commonFilter and multi-turn ports the
            // DINT-only commonFilter2, so the two position halves have different integer types.
            input1.Filter = (int)commonFilter;
            input1.ChannelInterface = "Activated";
            input1.PortDataType = (int)input1.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input1);

            //
            // Create input Multi Turn Pos
            //
            var input2 = new InPort(newFB.Store);
            input2.ObjectIndex = 17;
            input2.VarId = 3;

            input2.PortName    = "MultiturnPos";
            input2.Name        = "MultiturnPos";
            input2.PortNum     = 4;
            input2.Filter      = (int)commonFilter2;
            // MultiturnPos starts as "Deactivated", while SingleturnPos and SafePosValid are
            // "Activated". The four limit inputs are given no ChannelInterface.
            input2.ChannelInterface = "Deactivated";

            input2.PortDataType = (int)input2.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input2);

            //
            // Create input SafePosValid
            //
            var input3 = new InPort(newFB.Store);
            // SafePosValid takes ObjectIndex 0 and the boolean filter, whereas the numeric inputs
            // use ObjectIndex 16 to 21.
            input3.ObjectIndex = 0;
            input3.VarId = 4;

            input3.PortName    = "SafePosValid";
            input3.Name        = "SafePosValid";
            input3.PortNum     = 5;
            input3.Filter      = (int)boolFilter;
            input3.ChannelInterface = "Activated";

            input3.PortDataType = (int)input3.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input3);

            //
            // Create input Single Turn Pos LL
            //
            var input4 = new InPort(newFB.Store);
            // The lower-limit inputs take PortNums 8 and 9 and the upper-limit inputs 12 and 13,
            // so no input uses 10 or 11.
            input4.ObjectIndex = 18;
            input4.VarId = 5;

            input4.PortName    = "SingleturnPosLL";
            input4.Name        = "SingleturnPosLL";
            input4.PortNum     = 8;
            input4.Filter      = (int)commonFilter;

            input4.PortDataType = (int)input4.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input4);

            //
            // Create input Multi Turn Pos LL
            //
            var input5 = new InPort(newFB.Store);
            input5.ObjectIndex = 19;
            input5.VarId = 6;

            input5.PortName    = "MultiturnPosLL";
            input5.Name        = "MultiturnPosLL";
            input5.PortNum     = 9;
            input5.Filter      = (int)commonFilter2;
            input5.PortDataType = (int)input5.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input5);

            //
            // Create input Single Turn Pos UL
            //
            var input6 = new InPort(newFB.Store);
            input6.ObjectIndex = 20;
            input6.VarId = 7;

            input6.PortName    = "SingleturnPosUL";
            input6.Name        = "SingleturnPosUL";
            input6.PortNum     = 12;
            input6.Filter      = (int)commonFilter;

            input6.PortDataType = (int)input6.PossibleDataTypes[0];

            // add input 6 to function block
            newFB.InPorts.Add(input6);

            //
            // Create input Multi Turn Pos UL
            //

            var input7 = new InPort(newFB.Store);
            input7.ObjectIndex = 21;
            input7.VarId = 8;

            input7.PortName    = "MultiturnPosUL";
            input7.Name        = "MultiturnPosUL";
            input7.PortNum     = 13;
            input7.Filter      = (int)commonFilter2;
            input7.PortDataType = (int)input7.PossibleDataTypes[0];

            // add input 7 to function block
            newFB.InPorts.Add(input7);

            // Leave out params below
            
            //
            // Create output 1 - error.
            //

            var boolOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard        |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // The outputs take ObjectIndex 0 to 3 and VarIds 9 to 12 in creation order, with
            // PortNums 2, 4, 5 and 6.
            var output = new OutPort(newFB.Store);
            output.ObjectIndex = 0;
            output.VarId = 9;
             
            output.PortName    = "Error";
            output.Name        = "Error";
            output.PortNum     = 2;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output 2 - 
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 1;
            output.VarId       = 10;

            output.PortName    = "PositionInLimit";
            output.Name        = "PositionInLimit";
            output.PortNum     = 4;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output - CompOut
            //
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 2;
            output.VarId       = 11;

            output.PortName    = "BelowMin";
            output.Name        = "BelowMin";
            output.PortNum     = 5;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Create output AboveMax
            output = new OutPort(newFB.Store);
            output.ObjectIndex = 3;
            output.VarId       = 12;

            output.PortName    = "AboveMax";
            output.Name        = "AboveMax";
            output.PortNum     = 6;
            output.Filter      = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter
            ParameterPort parameter = new ParameterPort(newFB.Store);

            // Four editable limit parameters come first, at PortNums 8, 9, 12 and 13. Each has an
            // empty PortName, a Name and the default "0".
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "SingleturnPosUL";
            parameter.PortNum     = 8;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "MultiturnPosUL";
            parameter.PortNum     = 9;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "SingleturnPosLL";
            parameter.PortNum     = 12;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "MultiturnPosLL";
            parameter.PortNum     = 13;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            // Six display parameters follow in value-and-unit pairs at PortNums 14 to 19. Each
            // value entry has a PortName and default "0", and each unit entry has an empty
            // PortName and default "mm".
            parameter.PortName    = "ScaledViewUL";
            parameter.Timing      = "0";
            parameter.Name        = "ScaledViewUL";
            parameter.PortNum     = 14;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);
            // IsReadOnly is assigned after the Add call and before the variable moves on to the
            // next parameter. The same sequence repeats for all six display parameters.
            parameter.IsReadOnly = true;

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = string.Empty;
            // Unit parameters hold the unit text "mm" in Timing rather than a number.
            parameter.Timing      = "mm";
            parameter.Name        = "ScaledViewULUnit";
            parameter.PortNum     = 15;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);
            parameter.IsReadOnly = true;

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = "ScaledActualPosition";
            parameter.Timing      = "0";
            parameter.Name        = "ScaledActualPosition";
            parameter.PortNum     = 16;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);
            parameter.IsReadOnly = true;

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = string.Empty;
            parameter.Timing      = "mm";
            parameter.Name        = "ScaledActualPositionUnit";
            parameter.PortNum     = 17;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);
            parameter.IsReadOnly = true;

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = "ScaledViewLL";
            parameter.Timing      = "0";
            parameter.Name        = "ScaledViewLL";
            parameter.PortNum     = 18;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);
            parameter.IsReadOnly = true;

            // Create parameter
            parameter = new ParameterPort(newFB.Store);

            parameter.PortName    = string.Empty;
            parameter.Timing      = "mm"; 
            parameter.Name        = "ScaledViewLLUnit";
            parameter.PortNum     = 19;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);
            parameter.IsReadOnly = true;

            // The method returns the block with seven inputs, four outputs and ten parameters in
            // place.
            return newFB;
        }

#endregion

#region New in v1.2.
        /// <summary>
        /// FBSBT
        /// </summary>
        public FBSBT createBlock(FBSBT newFB)
        {
            // boolFilter leaves out Standard, as in the other position blocks.
            var boolFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil2              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_Sil3              |
                             FunctionBlockPortConnectableFilter.ConnectableTo_FbPort            |
                             FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // commonFilter includes Standard and, among the integer types, allows only UDINT. It
            // is used for SingleturnPos.
            var commonFilter = FunctionBlockPortConnectableFilter.ConnectableTo_Standard        |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            // commonFilter2 allows only DINT and leaves out Standard. It is used for the two
            // current inputs.
            var commonFilter2  = FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                                 FunctionBlockPortConnectableFilter.ConnectableTo_DINT;

            // Builds five inputs, three outputs and one parameter.
            newFB.FunctionName = "safeSBT";

            //
            // Create input SBT
            //
            var input           = new InPort(newFB.Store);
            // SBT and SBC In take boolean ObjectIndex 0 and 1, VarIds 1 and 2 and PortNums 2 and
            // 3, and both start as "Activated".
            input.ObjectIndex   = 0;
            input.VarId         = 1;

            input.PortName      = "SBT";
            input.Name          = "SBT";
            input.PortNum       = 2;
            input.Filter        = (int)boolFilter;
            input.ChannelInterface = "Activated";
            input.PortDataType  = (int)input.PossibleDataTypes[0];

            // add input 1 to function block
            newFB.InPorts.Add(input);

            //
            // Create input SBC In
            //
            input               = new InPort(newFB.Store);
            input.ObjectIndex   = 1;
            input.VarId         = 2;

            input.PortName      = "SBC In";
            input.Name          = "SBC In";
            input.PortNum       = 3;
            input.Filter        = (int)boolFilter;
            input.ChannelInterface = "Activated";
            input.PortDataType  = (int)input.PossibleDataTypes[0];

            // add input 2 to function block
            newFB.InPorts.Add(input);

            //
            // Create input Single Turn Pos
            //
            input               = new InPort(newFB.Store);
            // SingleturnPos takes the UDINT-only commonFilter at ObjectIndex 16, and ActCurrentIq
            // and MinCurrentIq take the DINT-only commonFilter2 at ObjectIndex 17 and 18.
            input.ObjectIndex   = 16;
            input.VarId         = 3;

            input.PortName      = "SingleturnPos";
            input.Name          = "SingleturnPos";
            input.PortNum       = 4;
            input.Filter        = (int)commonFilter;
            input.ChannelInterface = "Activated";
            input.PortDataType  = (int)input.PossibleDataTypes[0];

            // add input 3 to function block
            newFB.InPorts.Add(input);

            //
            // Create input ActCurrentIq
            //
            input               = new InPort(newFB.Store);
            input.ObjectIndex   = 17;
            input.VarId         = 4;

            input.PortName      = "ActCurrentIq";
            input.Name          = "ActCurrentIq";
            input.PortNum       = 5;
            input.Filter        = (int)commonFilter2;
            input.ChannelInterface = "Activated";
            input.PortDataType  = (int)input.PossibleDataTypes[0];

            // add input 4 to function block
            newFB.InPorts.Add(input);

            //
            // Create input MinCurrentIq
            //
            input               = new InPort(newFB.Store);
            input.ObjectIndex   = 18;
            input.VarId         = 5;

            // MinCurrentIq jumps to PortNum 7, so no input uses 6, and it is the only input in
            // this block without a ChannelInterface.
            input.PortName      = "MinCurrentIq";
            input.Name          = "MinCurrentIq";
            input.PortNum       = 7;
            input.Filter        = (int)commonFilter2;
            input.PortDataType  = (int)input.PossibleDataTypes[0];

            // add input 5 to function block
            newFB.InPorts.Add(input);
            
            //
            // Create output 1 - error.
            //

            var boolOutFilter= FunctionBlockPortConnectableFilter.ConnectableTo_Standard        |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;

            // dintOutFilter combines Standard, Sil1 to Sil3, FbPort and UDINT, and it is used only
            // for RemainingTime.
            var dintOutFilter  = FunctionBlockPortConnectableFilter.ConnectableTo_Standard        |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil1            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil2            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_Sil3            |
                               FunctionBlockPortConnectableFilter.ConnectableTo_FbPort          |
                               FunctionBlockPortConnectableFilter.ConnectableTo_UDINT;

            //
            // Create output TestError
            //
            var output          = new OutPort(newFB.Store);
            // No output here takes ObjectIndex 0: TestError and BrakeValid use 1 and 2, with
            // VarIds 6 and 7 and PortNums 3 and 4.
            output.ObjectIndex  = 1;
            output.VarId        = 6;

            output.PortName     = "TestError";
            output.Name         = "TestError";
            output.PortNum      = 3;
            output.Filter       = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);


            //
            // Create output BrakeValid
            //
            output              = new OutPort(newFB.Store);
            output.ObjectIndex  = 2;
            output.VarId        = 7;

            output.PortName     = "BrakeValid";
            output.Name         = "BrakeValid";
            output.PortNum      = 4;
            output.Filter       = (int)boolOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            //
            // Create output RemainingTime
            //
            output              = new OutPort(newFB.Store);
            // RemainingTime takes ObjectIndex 16, VarId 8 and PortNum 5.
            output.ObjectIndex  = 16;
            output.VarId        = 8;

            output.PortName     = "RemainingTime";
            output.Name         = "RemainingTime";
            output.PortNum      = 5;
            output.Filter       = (int)dintOutFilter; 
            output.PortDataType = (int)output.PossibleDataTypes[0];

            // add output to function block
            newFB.OutPorts.Add(output);

            // Params

            // Create parameter 
            ParameterPort parameter = new ParameterPort(newFB.Store);

            // The single parameter has an empty PortName, the Name of the MinCurrentIq input and
            // the same PortNum 7, with default "0".
            parameter.PortName    = string.Empty;
            parameter.Timing      = "0";
            parameter.Name        = "MinCurrentIq";
            parameter.PortNum     = 7;

            // Add parameter to the function block
            newFB.ParameterPorts.Add(parameter);


            // Returns the same block with its five inputs, three outputs and one parameter added.
            return newFB;
        }



#endregion

    }
}
