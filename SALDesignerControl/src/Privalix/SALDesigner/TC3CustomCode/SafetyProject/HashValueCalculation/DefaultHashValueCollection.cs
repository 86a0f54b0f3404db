/*
 * Implements a fixed hash value definition that cannot be edited and always has the same Id, the
 * name "Default" and a preset comment. Every id counts as checked. Setting checked states, reading
 * XML and pruning do nothing, so it keeps no state per item. It serializes its Id, name, comment
 * and the hash of the whole definition only while the owning HashValueDefinitions is handling a
 * baseline file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public class DefaultHashValueCollection : HashValueDefinitionBase, IHashValueDefinition, IHashValueDefinitionBase, System.ComponentModel.INotifyPropertyChanged, IXmlSerializable, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel.ISerializingStatus {

        /// <summary>
        /// Assigned to mId in the constructor, so every default collection reports the same Id.
        /// </summary>
        public static Guid DefaultHashValueDefinitionId = new Guid("74A4E726-DB54-497F-97D3-2F6FC2306B2A");

        public DefaultHashValueCollection()
        {
            this.IsChangeable = false;
            this.Name = "Default";
            this.Comment = "Default hash value collection.";
            this.mId = DefaultHashValueDefinitionId;
        }

        public override bool IsDefaultChangeable
        {
            get { return false; }
        }

        public override bool DefaultIsChecked
        {
            get { return true; }
        }

        /// <summary>
        /// Always reads as false. A set ignores the value and only raises the change notification,
        /// so the constructor's assignment just notifies.
        /// </summary>
        public override bool IsChangeable
        {
            get
            {
                return false;
            }
            set
            {
                this.OnPropertyChanged(DefaultHashValueCollection.XML_CHANGEABLE);
            }
        }

        /// <summary>
        /// Answers every id with DefaultIsChecked, which is true, and always returns true.
        /// </summary>
        public override bool GetIsChecked(string Id, out bool result)
        {
            result = DefaultIsChecked;
            return true;
        }

        public override void ReadXml(XmlReader reader)
        {
        }

        public override void SetIsChecked(string Id, bool value)
        {
        }

        public override void Prune(ICollection<string> keepIds)
        {
        }

        protected override void WriteAttributes(XmlWriter writer) { }

        protected override void WriteElements(XmlWriter writer) {
            // Outside baseline handling nothing is written, so the element stays empty.
            if (this.HashValueDefinitions.HandlingBaselineFile){
                writer.WriteElementString(XML_ID, this.Id.ToString());
                if (this.Name != null)
                {
                    // A non-empty name made only of whitespace is wrapped in CDATA. Any other
                    // name, including an empty one, is written as plain element text.
                    if (!string.IsNullOrWhiteSpace(this.Name) || string.IsNullOrEmpty(this.Name))
                    {
                        writer.WriteElementString(XML_NAME, this.Name);
                    }
                    else
                    {
                        writer.WriteStartElement(XML_NAME);
                        writer.WriteCData(this.Name);
                        writer.WriteEndElement();
                    }
                }
                if (this.Comment != null)
                {
                    if (!string.IsNullOrWhiteSpace(this.Comment) || string.IsNullOrEmpty(this.Comment))
                    {
                        writer.WriteElementString(XML_COMMENT, this.Comment);
                    }
                    else
                    {
                        writer.WriteStartElement(XML_COMMENT);
                        writer.WriteCData(this.Comment);
                        writer.WriteEndElement();
                    }
                }
                if (this.HashValueDefinitions != null)
                {
                    // The hash element is left out when the computed hash is null or empty.
                    var hash = HashValueOfCompleteDefinition;
                    if (!String.IsNullOrEmpty(hash))
                        writer.WriteElementString(XML_HASH, hash);
                }
            }

        }
    }

}
