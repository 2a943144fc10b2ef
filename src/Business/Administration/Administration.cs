using System;
using BrariVan.Core.BOM.Administration;

namespace BrariVan.Business.Administration
{
    /// <summary>
    /// The rules of the Administration component.
    /// </summary>
    public class Administration : IDisposable
    {
        /// <summary>
        /// A department fills in the department number when it has a number.
        /// </summary>
        public bool CanDepartmentPopulateDepartmentNumber(DepartmentInfo department,
            DepartmentNumberInfo oldDepartmentNumberInfo)
        {
            return !string.IsNullOrEmpty(department.Number);
        }

        /// <summary>
        /// A department number brings in its department when it is given.
        /// </summary>
        public bool CanDepartmentNumberPopulateDepartment(DepartmentInfo oldDepartmentInfo,
            DepartmentNumberInfo departmentNumberInfo)
        {
            return departmentNumberInfo != null && !string.IsNullOrEmpty(departmentNumberInfo.Number);
        }

        public void Dispose()
        {
        }
    }
}
