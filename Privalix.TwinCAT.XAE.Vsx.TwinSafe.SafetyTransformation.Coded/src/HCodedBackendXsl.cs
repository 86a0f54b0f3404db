/*
 * Holds an XSLT 1.0 stylesheet as a string constant. The stylesheet turns an XML tree rooted at
 * SafeUserApplicationHCoded into the text of a C-style header. The root template wraps the output
 * in a marker comment that carries the root's crc32 attribute. Section templates such as
 * UserDefinedIncludes and UserDefinedTypes write opening and closing marker comments around their
 * children. Leaf templates print element attributes into macro calls such as DEF_CODED_ARRAY_TYPE,
 * CODED_CONSTRUCTOR or CODED_REF_TO_UNCODED_CRC_SYMBOL. The empty text() template drops text nodes
 * reached by apply-templates, so element text appears only where ID or comment() prints it through
 * value-of.
 */
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Represent the transformation XSL file which takes in the XML AST as input source data and
	/// produces the H header file for the coded layer as an output
	/// </summary>
    public class HCodedBackendXsl
    {
        public static string mContent = @"<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
		  <xsl:output omit-xml-declaration=""yes"" method=""text""/>
		  <xsl:strip-space elements=""*""/>
		
		  <xsl:template match=""text()""/>
		
		  <!-- Nonterminal template for the top-level H file node -->
		  <xsl:template match=""/SafeUserApplicationHCoded"">
		    <xsl:text>/*&lt;SafeUserApplicationHBackend crc32=""</xsl:text>
		    <xsl:value-of select=""@crc32""/>
		    <xsl:text>""&gt;*/&#10;</xsl:text>
		    <xsl:apply-templates/>
		    <xsl:text>/*&lt;/SafeUserApplicationHBackend&gt;*/&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating TsGroup C++ namespace -->
		  <xsl:template match=""TsGroup"">
		    <xsl:text>NAMESPACE(</xsl:text>
		    <xsl:value-of select=""@ns""/>
		    <xsl:text>Coded) {&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for generating pragma directives -->
		  <xsl:template match=""PRGM"">
		    <xsl:text>#pragma </xsl:text>
		    <xsl:value-of select=""@op""/>
		    <xsl:text>&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for generating include directives -->
		  <xsl:template match=""INCL"">
		    <xsl:text>#include ""</xsl:text>
		    <xsl:value-of select=""@header""/>
		    <xsl:text>.h""&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating UserDefinedIncludes section-->
		  <xsl:template match=""UserDefinedIncludes"">
		    <xsl:text>/*&lt;UserDefinedIncludes&gt;*/&#10;</xsl:text>
		    <xsl:apply-templates/>
		    <xsl:text>/*&lt;/UserDefinedIncludes&gt;*/&#10;&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating TcCycleUpdate function definition-->
		  <xsl:template match=""UserClassDeclaration"">
		    <xsl:text>SAFE_MODULE(</xsl:text>
		    <xsl:value-of select=""@name""/>
		    <xsl:text>)</xsl:text>
		    <!--  <xsl:if test=""@base"">
		      <xsl:text>: </xsl:text>
		      <xsl:value-of select=""@base""/>
		    </xsl:if> -->
		    <xsl:text>&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating UserDefinedDefines section-->
		  <xsl:template match=""UserDefinedDefines"">
		    <xsl:text>/*&lt;UserDefinedDefines&gt;*/&#10;</xsl:text>
		    <xsl:apply-templates/>
		    <xsl:text>/*&lt;/UserDefinedDefines&gt;*/&#10;&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating UserDefinedFunctions section-->
		  <xsl:template match=""UserDefinedFunctions"">

		    <xsl:text>/*&lt;UserDefinedFunctions&gt;*/&#10;</xsl:text>
		    <xsl:apply-templates/>

		    <xsl:text>/*&lt;/UserDefinedFunctions&gt;*/&#10;&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating UserDefinedVariables section-->
		  <xsl:template match=""UserDefinedVariables"">
		    <xsl:variable name=""d"" select=""count(ancestor::*) - 2""/>

		    <xsl:text>/*&lt;UserDefinedVariables&gt;*/&#10;</xsl:text>
		    <xsl:apply-templates/>

		    <xsl:text>/*&lt;/UserDefinedVariables&gt;*/&#10;&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating class member function signature -->
		  <xsl:template match=""MFD"">

		    <xsl:value-of select=""@type""/>
		    <xsl:text> </xsl:text>
		    <xsl:apply-templates select=""ID""/>
		    <xsl:text>(</xsl:text>
		    <xsl:apply-templates select=""AL""/>
		    <xsl:text>)</xsl:text>
		    <xsl:text>;&#10;</xsl:text>
		  </xsl:template>
		  <!-- Nonterminal template for generating class member variable declaration -->
		  <xsl:template match=""MVD"">

		    <xsl:value-of select=""@type""/>
		    <xsl:text> </xsl:text>
		    <xsl:apply-templates select=""ID""/>
		    <xsl:text>;&#10;</xsl:text>
		  </xsl:template>
		  <!-- Terminal template for generating class member struct declaration -->
		  <xsl:template match=""MSD"">

		    <xsl:text>struct </xsl:text>
		    <xsl:if test=""@name"">
		      <xsl:value-of select=""@name""/>
		    </xsl:if>
		    <xsl:text>&#10;</xsl:text>
		  </xsl:template>
		  <!-- Terminal template for generating array declaration -->
		  <xsl:template match=""A1D"">

		    <xsl:text>DEF_CODED_ARRAY_TYPE(</xsl:text>
		    <xsl:value-of select=""@name""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@type""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@n""/>
		    <xsl:text>);&#10;</xsl:text>
		  </xsl:template>
		  <!-- Terminal template for generating 2D array declaration -->
		  <xsl:template match=""A2D"">

		    <xsl:text>DEF_CODED_ARRAY_TYPE_2D(</xsl:text>
		    <xsl:value-of select=""@name""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@type""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@n""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@k""/>
		    <xsl:text>);&#10;</xsl:text>
		  </xsl:template>
		  <!-- Terminal template for generating 3D array declaration -->
		  <xsl:template match=""A3D"">

		    <xsl:text>DEF_CODED_ARRAY_TYPE_3D(</xsl:text>
		    <xsl:value-of select=""@name""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@type""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@n""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@k""/>
		    <xsl:text>, </xsl:text>
		    <xsl:value-of select=""@l""/>
		    <xsl:text>);&#10;</xsl:text>
		  </xsl:template>
		  <!-- Nonterminal template for generating class member struct instantiation -->
		  <xsl:template match=""MSI"">

		    <xsl:apply-templates select=""ID""/>
		    <xsl:text>;&#10;</xsl:text>
		  </xsl:template>
		  <!-- Nonterminal template for generating signature argument lists-->
		  <xsl:template match=""AL"">
		    <xsl:apply-templates select=""AG""/>
		  </xsl:template>
		  <!-- Noterminal template for generating signature argument -->
		  <xsl:template match=""AG"">
		    <xsl:value-of select=""@type""/>
		    <xsl:if test=""@isref"">
		      <xsl:text>&amp;</xsl:text>
		    </xsl:if>
		    <xsl:text> </xsl:text>
		    <xsl:apply-templates select=""ID""/>
		    <xsl:if test=""following-sibling::AG"">
		      <xsl:text>, </xsl:text>
		    </xsl:if>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating code body enclosed by curly brackets -->
		  <xsl:template match=""CBH"">

		    <xsl:text>{&#10;</xsl:text>
		    <xsl:apply-templates/>

		    <xsl:text>}</xsl:text>
		    <xsl:if test=""@semicolon"">
		      <xsl:text>;</xsl:text>
		    </xsl:if>
		    <xsl:text>&#10;</xsl:text>
		    <xsl:if test=""preceding-sibling::UserClassDeclaration"">
		      <xsl:text>};</xsl:text>
		      <xsl:text>&#10;</xsl:text>
		    </xsl:if>
		  </xsl:template>
		
		  <!-- Nonterminal template for generating expressions enclosed by round brackets -->
		  <xsl:template match=""RB"">
		    <xsl:text>(</xsl:text>
		    <xsl:apply-templates/>
		    <xsl:text>)</xsl:text>
		  </xsl:template>
		
		  <xsl:template match=""MVA"">
		    <xsl:text>.</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for generating commas -->
		  <xsl:template match=""CM"">
		    <xsl:text>,</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for public labels -->
		  <xsl:template match=""PB"">

		    <xsl:text>public:&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for public labels -->
		  <xsl:template match=""PV"">

		    <xsl:text>public:&#10;</xsl:text>
		    <!-- <xsl:text>private:&#10;</xsl:text> -->
		  </xsl:template>
		
		  <!-- Terminal template for generating IDs -->
		  <xsl:template match=""ID"">
		    <xsl:value-of select="".""/>
		  </xsl:template>
		
		  <!-- Terminal template for generating decimal constants -->
		  <xsl:template match=""D"">
		    <xsl:value-of select=""@v""/>
		  </xsl:template>
		  <!-- Templates for generating logic constants -->
		  <xsl:template match=""L"">
		    <xsl:value-of select=""@v""/>
		  </xsl:template>
		
		  <!-- Templates for coded constant values -->
		  <xsl:template match=""CodedConstValues"">
		    <xsl:text>/*&lt;CodedConstValues&gt;*/&#10;</xsl:text>
		    <xsl:apply-templates/>
		    <xsl:text>/*&lt;/CodedConstValues&gt;*/&#10;</xsl:text>
		  </xsl:template>
		  <!-- Templates for user defined types -->
		  <xsl:template match=""UserDefinedTypes"">
		    <xsl:text>/*&lt;UserDefinedTypes&gt;*/&#10;</xsl:text>
		    <xsl:apply-templates/>
		    <xsl:text>/*&lt;/UserDefinedTypes&gt;*/&#10;</xsl:text>
		  </xsl:template>
		  <xsl:template match=""CV"">
		    <!--<xsl:text>const </xsl:text>-->
		    <xsl:value-of select=""@type""/>
		    <xsl:text> </xsl:text>
		    <xsl:apply-templates/>
		    <xsl:text>(</xsl:text>
		    <xsl:value-of select=""@cc1""/>
		    <xsl:text>,</xsl:text>
		    <xsl:value-of select=""@cc2""/>
		    <xsl:text>);&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for generating C++ comments from XML comments -->
		  <xsl:template match=""comment()"">

		    <xsl:text>/*&lt;</xsl:text>
		    <xsl:value-of select="".""/>
		    <xsl:text>&gt;*/ #line </xsl:text>
		    <xsl:value-of select="".""/>
		    <xsl:text> &quot;</xsl:text>
		    <xsl:choose>
		      <xsl:when test=""/SafeUserApplicationHCoded/@file"">
		        <xsl:if test=""/SafeUserApplicationHCoded/@path"">
		          <xsl:value-of select=""/SafeUserApplicationHCoded/@path""/>
		        </xsl:if>
		        <xsl:value-of select=""/SafeUserApplicationHCoded/@file""/>
		      </xsl:when>
		      <xsl:otherwise>
		        <xsl:text>SafeUserApplication.h</xsl:text>
		      </xsl:otherwise>
		    </xsl:choose>
		    <xsl:text>&quot;&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for generating CODED_CONSTRUCTOR preprocessor macro -->
		  <xsl:template match=""CTR"">

		    <xsl:text>CODED_CONSTRUCTOR(</xsl:text>
		    <xsl:value-of select=""@name""/>
		    <xsl:text>);&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for generating CODED_TYPE_ASSIGNMENT preprocessor macro -->
		  <xsl:template match=""CTA"">

		    <xsl:text>CODED_TYPE_ASSIGNMENT;&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for generating CRC32 reference macro -->
		  <xsl:template match=""CRC"">
		    <xsl:text>CODED_REF_TO_UNCODED_CRC_SYMBOL(</xsl:text>
		    <xsl:value-of select=""/SafeUserApplicationHCoded/TsGroup/@ns""/>
		    <xsl:text>,</xsl:text>
		    <xsl:value-of select=""@prefix""/>
		    <xsl:text>,</xsl:text>
		    <xsl:value-of select=""@crc32""/>
		    <xsl:text>);&#10;</xsl:text>
		  </xsl:template>
		
		  <!-- Terminal template for generating DYNAMIC_LIBRARY_INTERFACE preprocessor macro -->
		  <xsl:template match=""DLI"">
		    <xsl:text>DYNAMIC_LIBRARY_INTERFACE(</xsl:text>
		    <xsl:value-of select=""@name""/>
		    <xsl:text>Coded);&#10;</xsl:text>
		  </xsl:template>
		
		
		</xsl:stylesheet>
		
		";
    }
}
