/*
 * Decides whether library items may be modified from the CHECKED_OUT column of their LIBRARY rows.
 * Get fetches many ids in one query, and Retrieve wraps it for a single id, turning an empty
 * result into ObjectNotFoundException. Callers share one instance through Instance().
 */
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.DataAccess;
using Microsoft.Data.Sqlite;

namespace BrariVan.Core.DAO.Library
{
    /// <summary>
    /// Whether library items can be modified: not while they are checked out.
    /// </summary>
    public sealed class ResourceAllocationPermissionDAO
    {
        private static readonly ResourceAllocationPermissionDAO s_instance = new ResourceAllocationPermissionDAO();

        public static ResourceAllocationPermissionDAO Instance()
        {
            return s_instance;
        }

        /// <summary>
        /// One permission for each id that has a row.
        /// </summary>
        public ResourceAllocationPermissionCollection Get(DBSession session, IdCollection ids)
        {
            ResourceAllocationPermissionCollection permissions = new ResourceAllocationPermissionCollection();
            using SqliteCommand command = session.CreateCommand(null);
            // Ids with no LIBRARY row yield nothing, so the result may hold fewer permissions than
            // ids.
            command.CommandText = "SELECT LIB_ID, CHECKED_OUT FROM LIBRARY WHERE LIB_ID IN (" +
                DBSession.AddParameterList(command, ids) + ")";
            using SqliteDataReader reader = command.ExecuteReader();
            while (reader.Read())
                permissions.Add(new ResourceAllocationPermission(reader.GetInt32(0), !reader.GetBoolean(1)));
            return permissions;
        }

        public ResourceAllocationPermission Retrieve(DBSession session, object id)
        {
            // Convert.ToInt32 lets the id arrive as text, such as "7", as well as a number.
            ResourceAllocationPermissionCollection permissions = Get(session, new IdCollection { System.Convert.ToInt32(id) });
            if (permissions.Count == 0)
                throw new ObjectNotFoundException("LIBRARY", id);
            return permissions[0];
        }
    }
}
