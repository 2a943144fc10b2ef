/*
 * Runs a named text search configured under Searches and caches its matching keys. The
 * configuration entry named by SearchName supplies the table, key column and space-separated
 * column list, and SearchTerms is split on whitespace. The first read of Results builds and runs
 * one query; later reads reuse the cached dictionary, so changing SearchName or SearchTerms after
 * that first read does not change Results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using Microsoft.Data.Sqlite;

namespace BrariVan.Core.Search
{
    /// <summary>
    /// A named search and its terms. The search runs when Results is first read.
    /// </summary>
    public class SearchHandler
    {
        private readonly SecurityCredentials _credentials;
        private Dictionary<string, TableData> _results;

        public SearchHandler(SecurityCredentials credentials)
        {
            _credentials = credentials;
        }

        public string SearchName { get; set; }

        public string SearchTerms { get; set; }

        /// <summary>
        /// The keys of the matching rows, under the searched table's name.
        /// </summary>
        public Dictionary<string, TableData> Results
        {
            get { return _results ??= Run(); }
        }

        // A row matches when each term occurs, case-insensitively, in one of the searched columns.
        private Dictionary<string, TableData> Run()
        {
            ConfigurationSection definition = ConfigurationManager.Default.GetSection("Searches").GetParameter(SearchName);
            string table = definition.GetAttribute("Table").Value;
            string keyColumn = definition.GetAttribute("KeyColumn").Value;
            string[] columns = definition.GetAttribute("Columns").Value.Split(' ');
            // Null or blank terms give an empty array, so the query keeps only "1 = 1" and returns
            // every row's key.
            string[] terms = (SearchTerms ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            TableData keys = new TableData();
            using (DBSession session = new DBSession(_credentials))
            using (SqliteCommand command = session.CreateCommand(null))
            {
                string where = "1 = 1";
                for (int i = 0; i < terms.Length; i++)
                {
                    // Each term is lowered and bound as its own parameter; for example "Red desk"
                    // becomes $t0 = red and $t1 = desk, and a row must contain both, each in any
                    // one column.
                    command.Parameters.AddWithValue("$t" + i, terms[i].ToLowerInvariant());
                    where += " AND (" + string.Join(" OR ", columns.Select(c => "instr(lower(" + c + "), $t" + i + ") > 0")) + ")";
                }
                command.CommandText = "SELECT " + keyColumn + " FROM " + table + " WHERE " + where;
                using SqliteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                    keys.Add(reader.GetValue(0));
            }
            // The result has exactly one entry, under the configured table name.
            return new Dictionary<string, TableData> { [table] = keys };
        }
    }
}
