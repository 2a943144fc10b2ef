/*
 * Maps library items to rows of the LIBRARY table through parameterized commands created on the
 * caller's DBSession, using one shared instance with no state of its own. Persist inserts or
 * updates depending on Id. Retrieve and GetAll build full items through Read, while GetAllInfos
 * reads only the id and name. Lock and Unlock track ownership in the LOCKED_BY column, keyed by
 * the session's Id. Department data is stored as two text columns and rebuilt into department
 * objects on read.
 */
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.DataAccess;
using Microsoft.Data.Sqlite;

namespace BrariVan.Core.DAO.Library
{
    /// <summary>
    /// Keeps library items in the LIBRARY table.
    /// </summary>
    public sealed class ResourceAllocationDAO
    {
        /// <summary>
        /// The column order fixes the ordinals Read uses: 0 is the id, 1 to 4 the text fields, 5
        /// the department, 6 the number and 7 the checked-out flag.
        /// </summary>
        private const string SelectItems = "SELECT LIB_ID, NAME, SERIAL_NUMBER, ASSET_TAG, COMMENTS, DEPARTMENT, " +
            "DEPARTMENT_NUMBER, CHECKED_OUT FROM LIBRARY";

        private static readonly ResourceAllocationDAO s_instance = new ResourceAllocationDAO();

        public static ResourceAllocationDAO Instance()
        {
            return s_instance;
        }

        /// <summary>
        /// Inserts an item whose Id is 0 and gives it its new id; else updates its row.
        /// </summary>
        public void Persist(DBSession session, ResourceAllocation item)
        {
            // One parameter set serves both statements: the insert ignores $id, and the update
            // uses every parameter. A null Department or DepartmentNumber yields a null value for
            // its column.
            var values = new (string, object)[]
            {
                ("$id", item.Id), ("$name", item.Name), ("$serial", item.SerialNumber), ("$tag", item.AssetTag),
                ("$comments", item.Comments), ("$department", item.AllocatedToInformation.Department?.Name),
                ("$number", item.AllocatedToInformation.DepartmentNumber?.Number), ("$out", item.IsCheckedOut)
            };
            if (item.Id == 0)
            {
                using SqliteCommand insert = session.CreateCommand("INSERT INTO LIBRARY (NAME, SERIAL_NUMBER, ASSET_TAG, " +
                    "COMMENTS, DEPARTMENT, DEPARTMENT_NUMBER, CHECKED_OUT) VALUES ($name, $serial, $tag, $comments, " +
                    "$department, $number, $out) RETURNING LIB_ID", values);
                // RETURNING LIB_ID hands back the new row id as a boxed long. It has to be unboxed
                // as long before being narrowed, because a direct cast to int would throw
                // InvalidCastException.
                item.Id = (int)(long)insert.ExecuteScalar();
            }
            else
            {
                using SqliteCommand update = session.CreateCommand("UPDATE LIBRARY SET NAME = $name, SERIAL_NUMBER = $serial, " +
                    "ASSET_TAG = $tag, COMMENTS = $comments, DEPARTMENT = $department, DEPARTMENT_NUMBER = $number, " +
                    "CHECKED_OUT = $out WHERE LIB_ID = $id", values);
                // An Id with no matching row updates nothing and raises no error.
                update.ExecuteNonQuery();
            }
        }

        public void Delete(DBSession session, ResourceAllocation item)
        {
            using SqliteCommand command = session.CreateCommand("DELETE FROM LIBRARY WHERE LIB_ID = $id", ("$id", item.Id));
            command.ExecuteNonQuery();
        }

        public ResourceAllocation Retrieve(DBSession session, object id)
        {
            using SqliteCommand command = session.CreateCommand(SelectItems + " WHERE LIB_ID = $id", ("$id", id));
            ResourceAllocationCollection items = Read(command);
            if (items.Count == 0)
                throw new ObjectNotFoundException("LIBRARY", id);
            return items[0];
        }

        public ResourceAllocation Retrieve(DBSession session, object id, bool obtainLock)
        {
            ResourceAllocation item = Retrieve(session, id);
            // The item is read before the lock is taken, so a lock that could not be had still
            // returns the item. Whether the lock was taken shows only in WasLocked and
            // WasAlreadyLockedBySelf.
            if (obtainLock)
                Lock(session, item);
            return item;
        }

        public ResourceAllocationCollection GetAll(DBSession session)
        {
            using SqliteCommand command = session.CreateCommand(SelectItems + " ORDER BY LIB_ID");
            return Read(command);
        }

        public ResourceAllocationInfoCollection GetAllInfos(DBSession session)
        {
            ResourceAllocationInfoCollection infos = new ResourceAllocationInfoCollection();
            using SqliteCommand command = session.CreateCommand("SELECT LIB_ID, NAME FROM LIBRARY ORDER BY LIB_ID");
            using SqliteDataReader reader = command.ExecuteReader();
            while (reader.Read())
                infos.Add(new ResourceAllocationInfo(reader.GetInt32(0), Text(reader, 1)));
            return infos;
        }

        public ResourceAllocation Convert(DBSession session, ResourceAllocationInfo info)
        {
            // Rereads the full row by the info's Id, so a row deleted since the infos were read
            // throws here.
            return Retrieve(session, info.Id);
        }

        /// <summary>
        /// Takes the item's lock for the session when nobody holds it. Returns whether the session
        /// holds the lock after the call.
        /// </summary>
        public bool Lock(DBSession session, ResourceAllocation item)
        {
            using SqliteCommand take = session.CreateCommand(
                "UPDATE LIBRARY SET LOCKED_BY = $session WHERE LIB_ID = $id AND LOCKED_BY IS NULL",
                ("$session", session.Id), ("$id", item.Id));
            // Because of the IS NULL guard, exactly one row changes only when nobody held the
            // lock. No row changes when someone holds it, this session included, or when the row
            // is gone.
            item.WasLocked = take.ExecuteNonQuery() == 1;

            using SqliteCommand holder = session.CreateCommand("SELECT LOCKED_BY FROM LIBRARY WHERE LIB_ID = $id",
                ("$id", item.Id));
            // The select runs only when the take failed, thanks to the short-circuit. It compares
            // the stored holder with this session's Id to tell a lock this session already held
            // from one held elsewhere.
            item.WasAlreadyLockedBySelf = !item.WasLocked && session.Id.Equals(holder.ExecuteScalar());
            return item.WasLocked || item.WasAlreadyLockedBySelf;
        }

        /// <summary>
        /// Releases a lock that the session holds. Returns whether it did.
        /// </summary>
        public bool Unlock(DBSession session, ResourceAllocation item)
        {
            using SqliteCommand command = session.CreateCommand(
                "UPDATE LIBRARY SET LOCKED_BY = NULL WHERE LIB_ID = $id AND LOCKED_BY = $session",
                ("$session", session.Id), ("$id", item.Id));
            // Only the holder can release: a lock held by another session, or no lock at all,
            // changes no row and returns false.
            return command.ExecuteNonQuery() == 1;
        }

        private static ResourceAllocationCollection Read(SqliteCommand command)
        {
            ResourceAllocationCollection items = new ResourceAllocationCollection();
            using SqliteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                ResourceAllocation item = new ResourceAllocation
                {
                    Id = reader.GetInt32(0),
                    Name = Text(reader, 1),
                    SerialNumber = Text(reader, 2),
                    AssetTag = Text(reader, 3),
                    Comments = Text(reader, 4),
                    IsCheckedOut = reader.GetBoolean(7)
                };
                string department = Text(reader, 5);
                string number = Text(reader, 6);
                // A null DEPARTMENT leaves Department null. Otherwise the department gets both
                // stored texts, so its Number may be null. DEPARTMENT_NUMBER is rebuilt
                // independently, so either one can be set without the other.
                item.AllocatedToInformation.Department = department == null ? null : new DepartmentInfo(department, number);
                item.AllocatedToInformation.DepartmentNumber = number == null ? null : new DepartmentNumberInfo(number);
                items.Add(item);
            }
            return items;
        }

        private static string Text(SqliteDataReader reader, int ordinal)
        {
            // Maps SQL NULL to null instead of letting GetString throw, which lets absent
            // departments read back as null.
            return reader.IsDBNull(ordinal) ? null : reader.GetString(ordinal);
        }
    }
}
