/*
 * Immutable department number compared by Number alone. A null Number hashes to 0 and equals any
 * other null-numbered instance, so Equals and GetHashCode stay consistent.
 */
namespace BrariVan.Core.BOM.Administration
{
    /// <summary>
    /// A department number.
    /// </summary>
    public class DepartmentNumberInfo
    {
        public DepartmentNumberInfo(string number)
        {
            Number = number;
        }

        public string Number { get; }

        public override bool Equals(object obj)
        {
            return obj is DepartmentNumberInfo other && other.Number == Number;
        }

        public override int GetHashCode()
        {
            return Number == null ? 0 : Number.GetHashCode();
        }
    }
}
