/*
 * Carries an item id and its new checked state as event data, both fixed when the object is
 * constructed.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public class HashValueDefinitionChangedArgs : EventArgs
    {
        public string Id { get; private set; }
        public bool IsChecked { get; private set; }
        public HashValueDefinitionChangedArgs(string id, bool isChecked) { Id = id; IsChecked = isChecked; }
    }
}
