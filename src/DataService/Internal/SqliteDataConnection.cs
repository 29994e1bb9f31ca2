/*
 * IDataConnection over Microsoft.Data.Sqlite: one table per model with an id and a value column.
 * Values always go in as parameters; table names are model type names.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace DataService.Internal
{
    public class SqliteDataConnection : IDataConnection
    {
        string connectionString;
        SqliteConnection connection;
        SqliteTransaction transaction;

        public void Init(string path)
        {
            // Pooling is off, so disposing a connection closes the file itself instead of keeping
            // it open in a pool.
            connectionString = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString();
        }

        public void Open()
        {
            connection = new SqliteConnection(connectionString);
            connection.Open();
        }

        public void Close()
        {
            // An uncommitted transaction is disposed first, which rolls it back, before the
            // connection goes.
            if (transaction != null)
            {
                transaction.Dispose();
                transaction = null;
            }
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        public void BeginTransaction()
        {
            // Only one transaction is kept, and Command attaches it to every command until
            // EndTransaction or Close clears it.
            transaction = connection.BeginTransaction();
        }

        public void EndTransaction()
        {
            // Commit writes the work; disposing it and clearing the field lets later commands run
            // outside any transaction.
            transaction.Commit();
            transaction.Dispose();
            transaction = null;
        }

        public void CreateTableIfNotExist(string table)
        {
            // id is the primary key, so each table holds at most one row per id.
            Command("CREATE TABLE IF NOT EXISTS " + Quote(table) + " (id TEXT PRIMARY KEY, value TEXT)").ExecuteNonQuery();
        }

        public void DropTableIfExist(string table)
        {
            Command("DROP TABLE IF EXISTS " + Quote(table)).ExecuteNonQuery();
        }

        public bool IsExist(string table, string id)
        {
            // SQLite's COUNT(*) comes back as a long, hence the cast.
            return (long)Command("SELECT COUNT(*) FROM " + Quote(table) + " WHERE id = $id", id).ExecuteScalar() > 0;
        }

        public void Insert(string table, string id, string value)
        {
            Command("INSERT INTO " + Quote(table) + " (id, value) VALUES ($id, $value)", id, value).ExecuteNonQuery();
        }

        public void Update(string table, string id, string value)
        {
            Command("UPDATE " + Quote(table) + " SET value = $value WHERE id = $id", id, value).ExecuteNonQuery();
        }

        public string Get(string table, string id)
        {
            // ExecuteScalar gives null when no row matches, so a missing id returns null.
            return Command("SELECT value FROM " + Quote(table) + " WHERE id = $id", id).ExecuteScalar() as string;
        }

        public string GetOne(string table)
        {
            return Command("SELECT value FROM " + Quote(table) + " LIMIT 1").ExecuteScalar() as string;
        }

        public Dictionary<string, string> GetAll(string table)
        {
            var rows = new Dictionary<string, string>();
            using (var reader = Command("SELECT id, value FROM " + Quote(table)).ExecuteReader())
            {
                while (reader.Read())
                {
                    // Values are read as strings, matching the TEXT columns that
                    // CreateTableIfNotExist makes.
                    rows[reader.GetString(0)] = reader.GetString(1);
                }
            }
            return rows;
        }

        public void Delete(string table, string id)
        {
            Command("DELETE FROM " + Quote(table) + " WHERE id = $id", id).ExecuteNonQuery();
        }

        public List<string> GetListTable()
        {
            var tables = new List<string>();
            // sqlite_master lists every table in the file, not only the model tables.
            using (var reader = Command("SELECT name FROM sqlite_master WHERE type = 'table'").ExecuteReader())
            {
                while (reader.Read())
                {
                    tables.Add(reader.GetString(0));
                }
            }
            return tables;
        }

        public void Key(string key)
        {
            throw new NotSupportedException("An encryption key needs a SQLCipher build of SQLite");
        }

        SqliteCommand Command(string sql, string id = null, string value = null)
        {
            var command = connection.CreateCommand();
            // Microsoft.Data.Sqlite requires a command on a connection with an open transaction to
            // carry that transaction, so it is set on each one; it is null outside a transaction.
            command.Transaction = transaction;
            command.CommandText = sql;
            // Parameters are bound only when given, so SQL without $id or $value gets none.
            if (id != null)
            {
                command.Parameters.AddWithValue("$id", id);
            }
            if (value != null)
            {
                command.Parameters.AddWithValue("$value", value);
            }
            return command;
        }

        static string Quote(string table)
        {
            // Names go in as double-quoted identifiers with inner quotes doubled: a"b becomes
            // "a""b".
            return "\"" + table.Replace("\"", "\"\"") + "\"";
        }
    }
}
