using System.Collections.ObjectModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// The rows of the compare view of a hash value document.
    /// </summary>
    public class HashValueCompareList : ObservableCollection<ListItemCompareBase>
    {
        private readonly HashValueDocData mDocData;

        public HashValueCompareList(HashValueDocData docData)
        {
            mDocData = docData;
        }
    }
}
