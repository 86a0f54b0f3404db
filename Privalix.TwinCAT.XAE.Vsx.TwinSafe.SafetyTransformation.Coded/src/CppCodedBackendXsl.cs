/*
 * Holds an XSLT 1.0 stylesheet, as text, that turns an XML tree rooted at
 * SafeUserApplicationCppCoded into C++ source text. Output is plain text with whitespace stripped
 * and an empty catch-all text() template, so only elements with their own templates, plus XML
 * comments, produce output. The root template wraps everything in marker comments carrying the
 * root's crc32 attribute, then recurses into its children. Function-like elements print a
 * Class::ID(argument list) signature followed by a brace-enclosed body. Statement, operator and
 * tracer elements each map to a fixed C++ token or macro call. The string has to be parsed by an
 * XSLT processor before it can transform anything.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Only holds the stylesheet string and has no other members or methods, so callers read the
	/// static field directly without creating an instance.
	/// </summary>
	public class CppCodedBackendXsl
	{
		/// <summary>
		/// Public, static and not readonly, so any code can reassign it, and code that reads it
		/// afterwards gets the new text. The embedded \r\n\t\t runs only lay out the stylesheet,
		/// because XSLT drops whitespace-only text nodes outside xsl:text. Output newlines
		/// therefore come only from &amp;#10;, giving LF endings. Example: an IF with a BXC child a
		/// yields if(((a).Value())==(_cnst_val_t.Value())) followed by its BBC or EL. AG arguments
		/// int x and bool y with isref give int x, bool&amp; y, with the comma added only when
		/// another AG follows.
		/// </summary>
		public static string mContent = "" + 
		"<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">\r\n\t\t" +
		"  <xsl:output omit-xml-declaration=\"yes\" method=\"text\"/>\r\n\t\t" +
		"  <xsl:strip-space elements=\"*\"/>\r\n\t\t" +
		"\r\n\t\t" +
		"  <xsl:template match=\"text()\"/>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for the top-level CPP file node -->\r\n\t\t" +
		"  <xsl:template match=\"/SafeUserApplicationCppCoded\">\r\n\t\t" +
		"    <xsl:text>/*&lt;SafeUserApplicationCppBackend crc32=\"</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@crc32\"/>\r\n\t\t" +
		"    <xsl:text>\"&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/SafeUserApplicationCppBackend&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating TsGroup C++ namespace -->\r\n\t\t" +
		"  <xsl:template match=\"TsGroup\">\r\n\t\t" +
		"    <xsl:text>USE_NAMESPACE(</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@ns\"/>\r\n\t\t" +
		"    <xsl:text>Coded);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating pragma directives -->\r\n\t\t" +
		"  <xsl:template match=\"PRGM\">\r\n\t\t" +
		"    <xsl:text>#pragma </xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@op\"/>\r\n\t\t" +
		"    <xsl:text>&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating include directives -->\r\n\t\t" +
		"  <xsl:template match=\"INCL\">\r\n\t\t" +
		"    <xsl:text>#include \"</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@header\"/>\r\n\t\t" +
		"    <xsl:text>.h\"&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating class constructor definition-->\r\n\t\t" +
		"  <xsl:template match=\"ClassConstructor\">\r\n\t\t" +
		"    <xsl:text>/*&lt;ClassConstructor&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>::</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"AL\"/>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"    <xsl:text>&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"VBC\"/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/ClassConstructor&gt;*/&#10;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating class destructor definition-->\r\n\t\t" +
		"  <xsl:template match=\"ClassDestructor\">\r\n\t\t" +
		"    <xsl:text>/*&lt;ClassDestructor&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <!-- Nonterminal template for generating class destructor signature -->\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>::~</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"    <xsl:text>&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"VBC\"/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/ClassDestructor&gt;*/&#10;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating TcInit function definition-->\r\n\t\t" +
		"  <xsl:template match=\"TcInit\">\r\n\t\t" +
		"    <xsl:text>/*&lt;TcInit&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@class\"/>\r\n\t\t" +
		"    <xsl:text>::</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"AL\"/>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"    <xsl:text>&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"VBC\"/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/TcInit&gt;*/&#10;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating TcInputUpdate function definition-->\r\n\t\t" +
		"  <xsl:template match=\"TcInputUpdate\">\r\n\t\t" +
		"    <xsl:text>/*&lt;TcInputUpdate&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@class\"/>\r\n\t\t" +
		"    <xsl:text>::</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"AL\"/>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"    <xsl:text>&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"VBC\"/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/TcInputUpdate&gt;*/&#10;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating TcOutputUpdate function definition-->\r\n\t\t" +
		"  <xsl:template match=\"TcOutputUpdate\">\r\n\t\t" +
		"    <xsl:text>/*&lt;TcOutputUpdate&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@class\"/>\r\n\t\t" +
		"    <xsl:text>::</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"AL\"/>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"    <xsl:text>&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"VBC\"/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/TcOutputUpdate&gt;*/&#10;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating TcCycleUpdate function definition-->\r\n\t\t" +
		"  <xsl:template match=\"TcCycleUpdate\">\r\n\t\t" +
		"    <xsl:text>/*&lt;TcCycleUpdate&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@class\"/>\r\n\t\t" +
		"    <xsl:text>::</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"AL\"/>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"    <xsl:text>&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"VBC\"/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/TcCycleUpdate&gt;*/&#10;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating UserDefinedFunctionsDef section-->\r\n\t\t" +
		"  <xsl:template match=\"UserDefinedFunctionsDef\">\r\n\t\t" +
		"    <xsl:text>/*&lt;UserDefinedFunctionsDef&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/UserDefinedFunctionsDef&gt;*/&#10;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating class member function signature -->\r\n\t\t" +
		"  <xsl:template match=\"UDF\">\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@class\"/>\r\n\t\t" +
		"    <xsl:text>::</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"AL\"/>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"    <xsl:text>&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"VBC|FBC\"/>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating signature argument lists-->\r\n\t\t" +
		"  <xsl:template match=\"AL\">\r\n\t\t" +
		"    <xsl:apply-templates select=\"AG\"/>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Noterminal template for generating signature argument -->\r\n\t\t" +
		"  <xsl:template match=\"AG\">\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:if test=\"@isref\">\r\n\t\t" +
		"      <xsl:text>&amp;</xsl:text>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID\"/>\r\n\t\t" +
		"    <xsl:if test=\"following-sibling::AG\">\r\n\t\t" +
		"      <xsl:text>, </xsl:text>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating code body enclosed by curly brackets -->\r\n\t\t" +
		"  <xsl:template match=\"FBC|VBC|LBC|BBC\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>{&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>}&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating expressions enclosed by round brackets -->\r\n\t\t" +
		"  <xsl:template match=\"RB\">\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating if-clause header code-->\r\n\t\t" +
		"  <xsl:template match=\"IF\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>if(((</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"BXC\"/>\r\n\t\t" +
		"    <xsl:text>).Value())==(_cnst_val_t.Value()))&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"BBC|EL\"/>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating if-clause header code-->\r\n\t\t" +
		"  <xsl:template match=\"EL\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>else&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating while-loop header code-->\r\n\t\t" +
		"  <xsl:template match=\"WL\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>while(((</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"BXC\"/>\r\n\t\t" +
		"    <xsl:text>).Value())==(_cnst_val_t.Value()))&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"LBC\"/>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating return statement-->\r\n\t\t" +
		"  <xsl:template match=\"RT\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>return</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"SXC/*\">\r\n\t\t" +
		"      <xsl:text> </xsl:text>\r\n\t\t" +
		"      <xsl:apply-templates select=\"SXC\"/>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating single line statement type 0-->\r\n\t\t" +
		"  <xsl:template match=\"S0C\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:apply-templates select=\"SXC\"/>\r\n\t\t" +
		"    <xsl:text>;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating single line statement type 1-->\r\n\t\t" +
		"  <xsl:template match=\"S1C\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:if test=\"@const\">\r\n\t\t" +
		"      <xsl:text>const </xsl:text>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID|MVA\"/>\r\n\t\t" +
		"    <xsl:text>;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating single line statement type 2-->\r\n\t\t" +
		"  <xsl:template match=\"S2C\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID|MVA\"/>\r\n\t\t" +
		"    <xsl:text>=</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"SXC\"/>\r\n\t\t" +
		"    <xsl:text>;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Nonterminal template for generating single line statement type 3-->\r\n\t\t" +
		"  <xsl:template match=\"S3C\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:if test=\"@const\">\r\n\t\t" +
		"      <xsl:text>const </xsl:text>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"ID|MVA\"/>\r\n\t\t" +
		"    <xsl:text>=</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates select=\"SXC\"/>\r\n\t\t" +
		"    <xsl:text>;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal templates for operator generation -->\r\n\t\t" +
		"  <xsl:template match=\"ADD\">\r\n\t\t" +
		"    <xsl:text>+</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"SUB\">\r\n\t\t" +
		"    <xsl:text>-</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"MUL\">\r\n\t\t" +
		"    <xsl:text>*</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"DIV\">\r\n\t\t" +
		"    <xsl:text>/</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"MOD\">\r\n\t\t" +
		"    <xsl:text>%</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"INC\">\r\n\t\t" +
		"    <xsl:text>++</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"DEC\">\r\n\t\t" +
		"    <xsl:text>--</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"ADA\">\r\n\t\t" +
		"    <xsl:text>+=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"SBA\">\r\n\t\t" +
		"    <xsl:text>-=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"MLA\">\r\n\t\t" +
		"    <xsl:text>*=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"DVA\">\r\n\t\t" +
		"    <xsl:text>/=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"MDA\">\r\n\t\t" +
		"    <xsl:text>%=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CEQ\">\r\n\t\t" +
		"    <xsl:text>==</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CNE\">\r\n\t\t" +
		"    <xsl:text>!=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CLT\">\r\n\t\t" +
		"    <xsl:text>&lt;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CGT\">\r\n\t\t" +
		"    <xsl:text>&gt;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CLE\">\r\n\t\t" +
		"    <xsl:text>&lt;=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CGE\">\r\n\t\t" +
		"    <xsl:text>&gt;=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CND\">\r\n\t\t" +
		"    <xsl:text>?</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CAS\">\r\n\t\t" +
		"    <xsl:text>:</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"LNT\">\r\n\t\t" +
		"    <xsl:text>!</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"LAN\">\r\n\t\t" +
		"    <xsl:text>&amp;&amp;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"LOR\">\r\n\t\t" +
		"    <xsl:text>||</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BNT\">\r\n\t\t" +
		"    <xsl:text>~</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BAN\">\r\n\t\t" +
		"    <xsl:text>&amp;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BOR\">\r\n\t\t" +
		"    <xsl:text>|</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BXR\">\r\n\t\t" +
		"    <xsl:text>^</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BLS\">\r\n\t\t" +
		"    <xsl:text>&lt;&lt;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BRS\">\r\n\t\t" +
		"    <xsl:text>&gt;&gt;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BAA\">\r\n\t\t" +
		"    <xsl:text>&amp;=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BOA\">\r\n\t\t" +
		"    <xsl:text>|=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BXA\">\r\n\t\t" +
		"    <xsl:text>^=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BLA\">\r\n\t\t" +
		"    <xsl:text>&lt;&lt;=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"BRA\">\r\n\t\t" +
		"    <xsl:text>&gt;&gt;=</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"MVA\">\r\n\t\t" +
		"    <xsl:text>.</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Template for generating non-pure function calls -->\r\n\t\t" +
		"  <xsl:template match=\"FC\">\r\n\t\t" +
		"    <xsl:value-of select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:for-each select=\"SXC\">\r\n\t\t" +
		"      <xsl:apply-templates/>\r\n\t\t" +
		"      <xsl:if test=\"following-sibling::SXC\">\r\n\t\t" +
		"        <xsl:text>, </xsl:text>\r\n\t\t" +
		"      </xsl:if>\r\n\t\t" +
		"    </xsl:for-each>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Template for generating pure function calls -->\r\n\t\t" +
		"  <xsl:template match=\"PFC\">\r\n\t\t" +
		"    <xsl:value-of select=\"ID\"/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:for-each select=\"CXC|BXC\">\r\n\t\t" +
		"      <xsl:apply-templates/>\r\n\t\t" +
		"      <xsl:if test=\"following-sibling::*\">\r\n\t\t" +
		"        <xsl:text>, </xsl:text>\r\n\t\t" +
		"      </xsl:if>\r\n\t\t" +
		"    </xsl:for-each>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating commas -->\r\n\t\t" +
		"  <xsl:template match=\"CM\">\r\n\t\t" +
		"    <xsl:text>,</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating IDs -->\r\n\t\t" +
		"  <xsl:template match=\"ID\">\r\n\t\t" +
		"    <xsl:value-of select=\".\"/>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating decimal constants -->\r\n\t\t" +
		"  <xsl:template match=\"D\">\r\n\t\t" +
		"    <xsl:value-of select=\"@v\"/>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <!-- Templates for generating logic constants -->\r\n\t\t" +
		"  <xsl:template match=\"L\">\r\n\t\t" +
		"    <xsl:value-of select=\"@v\"/>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Templates for coded constant values -->\r\n\t\t" +
		"  <xsl:template match=\"CodedConstValues\">\r\n\t\t" +
		"    <xsl:text>/*&lt;CodedConstValues&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n\t\t" +
		"    <xsl:text>/*&lt;/CodedConstValues&gt;*/&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CV\">\r\n\t\t" +
		"    <xsl:text>static </xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text> </xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@cc1\"/>\r\n\t\t" +
		"    <xsl:text>,</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@cc2\"/>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating C++ comments from XML comments -->\r\n\t\t" +
		"  <xsl:template match=\"comment()\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>/*&lt;</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\".\"/>\r\n\t\t" +
		"    <xsl:text>&gt;*/ #line </xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\".\"/>\r\n\t\t" +
		"    <xsl:text> &quot;</xsl:text>\r\n\t\t" +
		"    <xsl:choose>\r\n\t\t" +
		"      <xsl:when test=\"/SafeUserApplicationCppCoded/@file\">\r\n\t\t" +
		"        <xsl:if test=\"/SafeUserApplicationCppCoded/@path\">\r\n\t\t" +
		"          <xsl:value-of select=\"/SafeUserApplicationCppCoded/@path\"/>\r\n\t\t" +
		"        </xsl:if>\r\n\t\t" +
		"        <xsl:value-of select=\"/SafeUserApplicationCppCoded/@file\"/>\r\n\t\t" +
		"      </xsl:when>\r\n\t\t" +
		"      <xsl:otherwise>\r\n\t\t" +
		"        <xsl:text></xsl:text>\r\n\t\t" +
		"        <!-- default file name?? -->\r\n\t\t" +
		"      </xsl:otherwise>\r\n\t\t" +
		"    </xsl:choose>\r\n\t\t" +
		"    <xsl:text>&quot;&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for NOP statements -->\r\n\t\t" +
		"  <xsl:template match=\"NOP\">\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating explicit typecast -->\r\n\t\t" +
		"  <xsl:template match=\"ETC\">\r\n\t\t" +
		"    <xsl:text>EXPL_CAST</xsl:text>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@type\"/>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Non-terminal template for generating auto typecast -->\r\n\t\t" +
		"  <xsl:template match=\"ATC\">\r\n\t\t" +
		"    <xsl:text>AUTO_CAST</xsl:text>\r\n\t\t" +
		"    <xsl:text>(</xsl:text>\r\n\t\t" +
		"    <xsl:for-each select=\"CXC|BXC|SXC\">\r\n\t\t" +
		"      <xsl:apply-templates/>\r\n\t\t" +
		"      <xsl:if test=\"following-sibling::*\">\r\n\t\t" +
		"        <xsl:text>, </xsl:text>\r\n\t\t" +
		"      </xsl:if>\r\n\t\t" +
		"    </xsl:for-each>\r\n\t\t" +
		"    <xsl:text>)</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for channel switching elements -->\r\n\t\t" +
		"  <xsl:template match=\"CC1\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>CC1(</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@N\"/>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"CC2\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>CC2(</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@N\"/>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal templates for control struture related local tracer statements -->\r\n\t\t" +
		"  <xsl:template match=\"FPRO\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>FPRO(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"FEPI\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>FEPI(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"LEPI\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>LEPI(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"LPRO\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>LPRO(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"PREL\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>PREL(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"PSTL\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>PSTL(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"PREI\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>PREI(</xsl:text>\r\n\t\t" +
		"    <xsl:apply-templates/>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"PSTI\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>PSTI(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"IPRO\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>IPRO(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"EPRO\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>EPRO(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"IEPI\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>IEPI(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"  <xsl:template match=\"EEPI\">\r\n" +
		"\r\n\t\t" +
		"    <xsl:text>EEPI(</xsl:text>\r\n\t\t" +
		"    <xsl:if test=\"@id\">\r\n\t\t" +
		"      <xsl:value-of select=\"@id\"></xsl:value-of>\r\n\t\t" +
		"    </xsl:if>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"  <!-- Terminal template for generating CRC32 reference macro -->\r\n\t\t" +
		"  <xsl:template match=\"CRC\">\r\n\t\t" +
		"    <xsl:text>CODED_REF_TO_UNCODED_CRC_SYMBOL(</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"/SafeUserApplicationCppCoded/TsGroup/@ns\"/>\r\n\t\t" +
		"    <xsl:text>,</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@prefix\"/>\r\n\t\t" +
		"    <xsl:text>,</xsl:text>\r\n\t\t" +
		"    <xsl:value-of select=\"@crc32\"/>\r\n\t\t" +
		"    <xsl:text>);&#10;</xsl:text>\r\n\t\t" +
		"  </xsl:template>\r\n\t\t" +
		"\r\n\t\t" +
		"</xsl:stylesheet>\r\n\t\t" +
		"\r\n\t\t";
	}
}
