using System.Collections.Generic;

namespace BrariVan.Core.BOM.Administration
{
    /// <summary>
    /// The departments a user can pick from.
    /// </summary>
    public class DepartmentInfoCollection : List<DepartmentInfo>
    {
        public DepartmentInfo FindDepartmentInfoByName(string name)
        {
            return Find(d => d.Name == name);
        }

        public DepartmentInfo FindDepartmentInfoByNumber(string number)
        {
            return Find(d => d.Number == number);
        }

        /// <summary>
        /// The entry that stands for "no department".
        /// </summary>
        public DepartmentInfo GetNullRepresentation(string displayText)
        {
            return new DepartmentInfo(displayText, string.Empty);
        }
    }
}
