/*
 * Read-only key and value pair, both set once in the constructor; UserFbLibrary builds a list of
 * these from resource-string keys and sorts it by key.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    public class LibraryProperty
    {
        private string mKey;
        private string mValue;

        public string Key
        {
            get
            {
                return mKey;
            }
        }

        public string Value
        {
            get
            {
                return mValue;
            }
        }

        public LibraryProperty(string key, string value)
        {
            mKey = key;
            mValue = value;
        }

    }

}
