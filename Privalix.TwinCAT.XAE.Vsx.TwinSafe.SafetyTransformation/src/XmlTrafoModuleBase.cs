/*
 * Typed bases for single-input, single-output modules: XML to XML, text to text, and XML to text.
 * Each constructor creates concrete port objects and stores each one in two fields.
 * TrafoModuleBase's generic RPort and PPort, used by scheduling and connection checks, and a typed
 * field for the subclass both point to the same object. The casts always succeed because the
 * objects were just created with those types. Each new port also adds itself to DataPortBase's
 * shared list, so ResetAll covers it.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class XmlTrafoModuleBase : TrafoModuleBase<IPipelineXmlData, IPipelineXmlData>
    {
        public XmlRequestCopyPort XmlIn;      // The Xml-data-port typed request port 
        public XmlProvidePort XmlOut;       // The Xml-data-port typed provide port


        public XmlTrafoModuleBase(string name, params object[] list)
            : base(name, list)
        {
            // Ports are created after the base constructor has already registered the module by
            // name.
            RPort = new XmlRequestCopyPort(this);
            PPort = new XmlProvidePort(this);
            XmlIn = (XmlRequestCopyPort)RPort;
            XmlOut = (XmlProvidePort)PPort;
        }
    }


    public abstract class TextTrafoModuleBase : TrafoModuleBase<IPipelineTextData, IPipelineTextData>
    {
        public TextRequestCopyPort TextIn;      // The text-data-port typed request port 
        public TextProvidePort TextOut;       // The text-data-port typed provide port


        public TextTrafoModuleBase(string name, params object[] list)
            : base(name, list)
        {
            RPort = new TextRequestCopyPort(this);
            PPort = new TextProvidePort(this);
            TextIn = (TextRequestCopyPort)RPort;
            TextOut = (TextProvidePort)PPort;
        }
    }


    public abstract class XmlTextTrafoModuleBase : TrafoModuleBase<IPipelineXmlData, IPipelineTextData>
    {
        public XmlRequestForwardPort XmlIn;     // The Xml-data-port typed request port
        public TextProvidePort TextOut;  // The text-data-port typed provide port


        public XmlTextTrafoModuleBase(string name, params object[] list)
            : base(name, list)
        {
            // This is the only base here that uses a forward request port instead of a copy port
            // for its input.
            RPort = new XmlRequestForwardPort(this);
            PPort = new TextProvidePort(this);
            XmlIn = (XmlRequestForwardPort)RPort;
            TextOut = (TextProvidePort)PPort;
        }
    }
}
