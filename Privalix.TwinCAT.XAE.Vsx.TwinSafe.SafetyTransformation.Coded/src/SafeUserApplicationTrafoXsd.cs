namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Holds the XSD schema the model validators check the frontend, intermediate and coded
	/// models of the .cpp and .h files against: the model roots the transformation names, with
	/// any content below them.
	/// </summary>
	public class SafeUserApplicationTrafoXsd
	{
		public static string mContent = "" +
		"<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\">\r\n" +
		"  <xs:complexType name=\"Model\" mixed=\"true\">\r\n" +
		"    <xs:sequence>\r\n" +
		"      <xs:any minOccurs=\"0\" maxOccurs=\"unbounded\" processContents=\"lax\"/>\r\n" +
		"    </xs:sequence>\r\n" +
		"    <xs:anyAttribute processContents=\"lax\"/>\r\n" +
		"  </xs:complexType>\r\n" +
		"  <xs:element name=\"SafeUserApplicationCppFrontend\" type=\"Model\"/>\r\n" +
		"  <xs:element name=\"SafeUserApplicationCppIntermediate\" type=\"Model\"/>\r\n" +
		"  <xs:element name=\"SafeUserApplicationCppCoded\" type=\"Model\"/>\r\n" +
		"  <xs:element name=\"SafeUserApplicationHFrontend\" type=\"Model\"/>\r\n" +
		"  <xs:element name=\"SafeUserApplicationHIntermediate\" type=\"Model\"/>\r\n" +
		"  <xs:element name=\"SafeUserApplicationHCoded\" type=\"Model\"/>\r\n" +
		"</xs:schema>\r\n";
	}
}
