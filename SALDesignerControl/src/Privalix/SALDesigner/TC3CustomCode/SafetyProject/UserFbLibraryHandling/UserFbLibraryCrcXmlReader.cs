/*
 * A reader type that adds no behavior of its own: each constructor passes its input, and the
 * settings where given, unchanged to ModelAndDiagramCrcXmlReader, so all reading comes from that
 * base.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    using System;
    using System.IO;
    using System.Xml;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    /// Declares the type not CLS-compliant, so compilers checking CLS compliance do not require its
    /// public members to follow CLS rules.
    /// </summary>
    [CLSCompliant(false)]
    public class UserFbLibraryCrcXmlReader : ModelAndDiagramCrcXmlReader
    {
        public UserFbLibraryCrcXmlReader(Stream input) : base(input)
        {

        }

        public UserFbLibraryCrcXmlReader(Stream input, ModelAndDiagramCrcXmlReaderSettings settings) : base(input, settings)
        {

        }

        public UserFbLibraryCrcXmlReader(TextReader input) : base(input)
        {

        }

        public UserFbLibraryCrcXmlReader(string inputUri) : base(inputUri)
        {

        }

        public UserFbLibraryCrcXmlReader(XmlReader input) : base(input)
        {

        }

        public UserFbLibraryCrcXmlReader(XmlReader input, ModelAndDiagramCrcXmlReaderSettings settings) : base(input, settings)
        {

        }
    }
}
