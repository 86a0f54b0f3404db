using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// An installed library in the repository tree, with the names of its user function blocks
    /// below it.
    /// </summary>
    internal class UserFbLibTreeItemModel
    {
        public UserFbLibrary UserFbLibrary { get; private set; }

        public string Header { get { return UserFbLibrary.Caption; } }

        public string Repository { get; private set; }

        public List<string> Children { get; private set; }

        public UserFbLibTreeItemModel(UserFbLibrary userFbLibrary, string repository)
        {
            UserFbLibrary = userFbLibrary;
            Repository = repository;
            Children = userFbLibrary.UserFbs != null ? userFbLibrary.UserFbs.Select(u => u.Name).OrderBy(n => n).ToList() : new List<string>();
        }

        public override string ToString()
        {
            return Header;
        }
    }
}
