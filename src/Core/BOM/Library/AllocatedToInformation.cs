using BrariVan.Core.BOM.Administration;

namespace BrariVan.Core.BOM.Library
{
    /// <summary>
    /// To what a library item is allocated: its department and department number.
    /// </summary>
    public class AllocatedToInformation
    {
        public DepartmentInfo Department { get; set; }

        public DepartmentNumberInfo DepartmentNumber { get; set; }
    }
}
