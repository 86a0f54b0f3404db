using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public class HashValueDefinitionsCompare : System.Collections.ObjectModel.ObservableCollection<HashValueDefinitionCompare>
    {
        /// <summary>
        /// Loads a the defintions of ComapreTab with two HashValueDefinitions.<br></br>
        /// All objects of lDefinitions are loaded first.<br></br>
        /// Then the objects of rDefinitions that are not in lDefinitions are loaded.
        /// </summary>
        /// <param name="lDefinitions">Definitions loaded first</param>
        /// <param name="rDefinitions">Definitions that are not in lDefinitions</param>
        internal void Load(HashValueDefinitions lDefinitions, HashValueDefinitions rDefinitions)
        {
            // The old rows are dropped first so that repeated loads do not pile up.
            this.Clear();
            foreach (IHashValueDefinition ldefinition in lDefinitions)
            {
                this.Add(new HashValueDefinitionCompare(ldefinition, rDefinitions.FirstOrDefault(d => d.Id == ldefinition.Id)));
            }
            foreach (IHashValueDefinition rdefinition in rDefinitions)
            {
                // Right items already paired through a left row are skipped. The left side is null
                // for a right-only row. Each check scans all rows, so cost grows with the product
                // of both sizes.
                if (!this.Any(d => d.Id == rdefinition.Id))
                {
                    this.Add(new HashValueDefinitionCompare(null, rdefinition));
                }
            }
        }
    }
}
