using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    ///   preprocessing the hierarchical XML files - mainly for HIEROARCHICAL trans-
    ///   formation.
    ///   For hints: syntax order is not considered: a CallByHierarchicalReference (CBH) has to occur all 
    ///   together containing its 3 params to be supplied for BACK  located directly before the MSI. Here we
    ///   modify the structure such that the MSI receives inner structure by wrapping data into the CBH token. 
    ///   This allows for simpler code generation.     
    /// </summary>
    public class HTreePreprocessorModule : XmlTrafoModuleBase
    {
        private int line = 0;
        private string name = ""; // debug info

        public HTreePreprocessorModule(string name, params object[] list)
            : base(name, list)
        {
        }

        public override bool DoInit()
        {
            return true;
        }

        public override bool DoReinit()
        {
            // Clearing these keeps one run's error location from being reported for the next run.
            name = "";
            line = 0;

            return true;
        }

        public override void DoCleanup()
        {
        }

        private void PreprocessStructuralElements(XDocument xml)
        {
            var elements = xml.Descendants("CBH");

            foreach( var cbh in elements )
            {
                // The position and name are kept in fields so the error report in DoProcess can
                // say where the failure happened.
                line = XmlRequestPort.GetInputLineByElement( cbh );
                name = cbh.Name.ToString();

                // add a hints to semicolon generation as we enforce standard syntaz relaxing rules
                if( cbh.ElementsAfterSelf().Count() == 0 || !cbh.ElementsAfterSelf().First().Name.ToString().Equals( "MSI" ) )
                    cbh.Add( new XAttribute( "semicolon", "true" ) );
            }
        }

        /// <summary>
        /// disregard some prefix the source markup imparted to the naming of the type
        /// </summary>
        private void PreprocessTypenames(XDocument xml)
        {
            // adjust repaired node names in order to get plain types
            foreach( var element in xml.Descendants() )
            {
                var aType = element.Attribute("type");
                if( aType != null && aType.Value.StartsWith("safe") )
                    aType.Value = aType.Value.Substring(4);
            }            
        }

        public override bool DoProcess()
        {
            var xmlTree = new XDocument(((XmlRequestPort)XmlIn).GetXmlData());

            // mark as now transformed
            var newRoot = xmlTree.Root; 
            // Frontend becomes Intermediate so the root name shows later stages that this tree has
            // already been preprocessed.
            newRoot.Name = newRoot.Name.ToString().Replace("Frontend", "Intermediate");
            newRoot.Name = newRoot.Name.ToString().Replace("Backend", "Verified");

            try 
            {
                PreprocessStructuralElements(xmlTree);

                var ctObj = CodingTransformationObject.Instance;
                int mv = 0;

                // The module variables are recorded only while the shared table is empty, so a
                // second run neither renumbers them nor adds duplicate keys.
                if( ctObj.mModuleVariables.Count() == 0 )
                {
                    mv = 0;

                    // This throws if the root has no CBH child or it has no UserDefinedVariables
                    // element, and the catch below reports that as T1400.
                    foreach( var userVar in xmlTree.Root.Element("CBH").Element("UserDefinedVariables").Elements("MVD") )
                    {
                        // Each ID maps to its type and its position in document order, so the
                        // first MVD gets 0, the second 1, and so on.
                        ctObj.mModuleVariables.Add( userVar.Element("ID").Value, new System.Tuple<string, int>( userVar.Attribute("type").Value, mv ) );
                        mv++;
                    }
                }
            }
            catch( System.Exception e )
            {
                System.Diagnostics.Trace.WriteLine( e.Message );
                // The message names the last CBH that was visited, or an empty name with line 0 if
                // the failure came before any CBH.
                Errors.AddItem( string.Format( "T1400: internal transformation model error related to element {0} close to line {1}", name, line ) );
                Errors.AddItem( new ReportItem( 1400, line, string.Format( "internal transformation model error" ), false ) );
                return false;
            }


            if( Config.HasAttrib( "InputFile" ) )
                xmlTree.Root.Add( new XAttribute( "file", ((string) Config.GetAttrib( "InputFile" )).Replace( "\\", "\\\\" ) ) );

            XmlOut.StoreXmlData(xmlTree);
            return true;
        }
    }
}
