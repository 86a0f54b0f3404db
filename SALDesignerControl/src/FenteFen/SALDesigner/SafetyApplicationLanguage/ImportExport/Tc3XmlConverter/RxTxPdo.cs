/*
 * Gives Pdo two concrete kinds that differ only in the XML element wrapped around the shared Pdo
 * output. RxPdo and TxPdo each hide Pdo.XML_NAME with their own constant, require format version
 * 0.19 or later, open their element, let Pdo.Write fill it and then close it. Either kind can be
 * created under an AliasDevice or a TargetSystemConfiguration.
 */
using System;
using System.Xml;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class RxPdo : Pdo
    {
        #region Xml names
        public new const string XML_NAME = "RxPdo";
        #endregion // Xml names

        public RxPdo(AliasDevice parent) : base(parent)
        {
        }

        public RxPdo(TargetSystemConfiguration parent) : base(parent)
        {
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
            {
                return;
            }

            // The wrapper element is opened before base.Write, so everything Pdo writes lands
            // inside it.
            writer.WriteStartElement(RxPdo.XML_NAME);

            base.Write(result, writer, version);
            if (result.Failed)
            {
                return;
            }

            writer.WriteEndElement();
        }
    }

    public class TxPdo : Pdo
    {
        #region Xml names
        public new const string XML_NAME = "TxPdo";
        #endregion // Xml names

        public TxPdo(AliasDevice parent) : base(parent)
        {
        }

        public TxPdo(TargetSystemConfiguration parent) : base(parent)
        {
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
            {
                return;
            }

            // Same sequence as RxPdo.Write, with only the TxPdo element name changed.
            writer.WriteStartElement(TxPdo.XML_NAME);

            base.Write(result, writer, version);
            if (result.Failed)
            {
                return;
            }

            writer.WriteEndElement();
        }
    }
}
