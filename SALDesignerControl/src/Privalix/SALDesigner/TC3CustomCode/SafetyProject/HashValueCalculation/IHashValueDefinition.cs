/*
 * Contract for a named and commented hash value definition. It stores a check state and a
 * calculated hash per item, and it belongs to a HashValueDefinitions collection. It raises events
 * when its name, comment or changeability changes. The getters return a bool together with an out
 * value, in the try-get style.
 */
using System;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public interface IHashValueDefinition : IHashValueDefinitionBase, INotifyPropertyChanged
    {
        string Name { get; set; }
        string Comment { get; set; }

        bool IsDefaultChangeable { get; }
        bool DefaultIsChecked { get; }

        bool IsChangeable { get; set; }
        event EventHandler<EventArgs> IsChangeableChanged;
        event EventHandler<EventArgs> NameChanged;
        event EventHandler<EventArgs> CommentChanged;

        HashValueDefinitions HashValueDefinitions { get; set; }

        event EventHandler<HashValueDefinitionChangedArgs> HashValueDefinitionChanged;

        string HashValueOfCompleteDefinition { get; }

        bool GetIsChecked(string Id, out bool result);
        void SetIsChecked(string Id, bool value);

        /// <summary>
        /// Calculated hashes are looked up by an IListItem, while check states use a plain string
        /// id.
        /// </summary>
        bool GetCalculatedHashValue(IListItem Id, out byte[] result);
        void SetCalculatedHashValue(IListItem Id, byte[] value);
        void Prune(System.Collections.Generic.ICollection<string> keepIds);
    }
}
