/*
 * Passes the XML it receives to its output unchanged. DoProcess reads the input port's data into a
 * new XDocument, stores that on the output port and always reports success.
 */
using System;
using System.Xml.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Transformation.Errors;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public class HFaultInjectionModule : XmlTrafoModuleBase
    {
        CodingTransformationObject mTrafoObject;
        int line;
        String name = "";

        public HFaultInjectionModule(string name, params object[] list)
            : base(name, list)
        {
            this.mTrafoObject = CodingTransformationObject.Instance;
        }

        public override bool DoInit()
        {
            return true;
        }

        public override bool DoReinit()
        {
            this.name = "";
            this.line = 0;

            return true;
        }

        public override void DoCleanup()
        {
        }

        public override bool DoProcess()
        {
            System.Xml.Linq.XDocument xdocIn = new System.Xml.Linq.XDocument(((XmlRequestPort)XmlIn).GetXmlData());
            XmlOut.StoreXmlData(xdocIn);
            return true;
        }
    }
}
