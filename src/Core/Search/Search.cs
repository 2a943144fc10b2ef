using System;
using System.Collections.Generic;
using System.Data;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using Microsoft.Data.Sqlite;

namespace BrariVan.Core.Search
{
    /// <summary>
    /// The search service: turns search results into the rows they stand for.
    /// </summary>
    public class Search : IDisposable
    {
        private readonly DBSession _session;

        public Search(SecurityCredentials credentials)
        {
            _session = new DBSession(credentials);
        }

        /// <summary>
        /// For each definition that has an entry in results, a table of that name holding the rows
        /// of that table or view whose key is among the entry's keys.
        /// </summary>
        public DataSet GetSearchResultsAsDataSet(SecurityCredentials credentials, Dictionary<string, TableData> results,
            TableDefinitionCollection tableDefinitions)
        {
            DataSet dataSet = new DataSet();
            foreach (TableDefinition definition in tableDefinitions)
            {
                if (!results.TryGetValue(definition.TableName, out TableData keys))
                    continue;
                using SqliteCommand command = _session.CreateCommand(null);
                command.CommandText = "SELECT * FROM " + definition.TableName + " WHERE " + definition.KeyColumn +
                    " IN (" + DBSession.AddParameterList(command, keys) + ") ORDER BY " + definition.KeyColumn;
                DataTable table = new DataTable(definition.TableName);
                using (SqliteDataReader reader = command.ExecuteReader())
                    table.Load(reader);
                dataSet.Tables.Add(table);
            }
            return dataSet;
        }

        public void Dispose()
        {
            _session.Dispose();
        }
    }
}
