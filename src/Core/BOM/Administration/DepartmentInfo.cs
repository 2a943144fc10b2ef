/*
 * Immutable department value: equal Name and Number make two instances equal and give them the
 * same hash, nulls included, so it works with List.Contains and as a dictionary key.
 */
namespace BrariVan.Core.BOM.Administration
{
    /// <summary>
    /// A department: its name and number.
    /// </summary>
    public class DepartmentInfo
    {
        public DepartmentInfo(string name, string number)
        {
            Name = name;
            Number = number;
        }

        public string Name { get; }

        public string Number { get; }

        public override bool Equals(object obj)
        {
            return obj is DepartmentInfo other && other.Name == Name && other.Number == Number;
        }

        public override int GetHashCode()
        {
            return (Name, Number).GetHashCode();
        }
    }
}
