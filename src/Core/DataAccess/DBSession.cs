using System;
using System.Collections;
using System.Collections.Generic;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using Microsoft.Data.Sqlite;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// A caller's connection to the database, opened with Service.config's connection string.
    /// Locks taken in the session are held under its Id.
    /// </summary>
    public sealed class DBSession : IDisposable
    {
        public DBSession(SecurityCredentials credentials)
        {
            Credentials = credentials;
            Connection = new SqliteConnection(ConfigurationManager.Default.ConnectionString);
            Connection.Open();
        }

        public SecurityCredentials Credentials { get; }

        public SqliteConnection Connection { get; }

        public string Id { get; } = Guid.NewGuid().ToString();

        /// <summary>
        /// A command on the session's connection, with the given named parameters.
        /// </summary>
        public SqliteCommand CreateCommand(string sql, params (string Name, object Value)[] parameters)
        {
            SqliteCommand command = Connection.CreateCommand();
            command.CommandText = sql;
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            return command;
        }

        /// <summary>
        /// Adds each value as a parameter and gives their names, comma-separated, for an IN list.
        /// </summary>
        public static string AddParameterList(SqliteCommand command, IEnumerable values)
        {
            List<string> names = new List<string>();
            foreach (object value in values)
            {
                string name = "$v" + names.Count;
                command.Parameters.AddWithValue(name, value);
                names.Add(name);
            }
            return string.Join(", ", names);
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
