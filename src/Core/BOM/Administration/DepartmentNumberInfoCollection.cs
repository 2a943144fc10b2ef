using System.Collections.Generic;

namespace BrariVan.Core.BOM.Administration
{
    /// <summary>
    /// The department numbers a user can pick from.
    /// </summary>
    public class DepartmentNumberInfoCollection : List<DepartmentNumberInfo>
    {
        public DepartmentNumberInfo FindDepartmentNumberInfoByNumber(string number)
        {
            return Find(n => n.Number == number);
        }

        /// <summary>
        /// The entry that stands for "no department number".
        /// </summary>
        public DepartmentNumberInfo GetNullRepresentation(string displayText)
        {
            return new DepartmentNumberInfo(displayText);
        }
    }
}
