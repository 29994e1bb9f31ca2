/*
 * Contract for a store of tables, each mapping string ids to string values, so callers must
 * serialize richer data to strings themselves.
 */
using System.Collections.Generic;

namespace DataService.Internal
{
    public interface IDataConnection
    {
        void Init(string path);

        void Open();

        void Close();

        void BeginTransaction();

        void EndTransaction();

        void CreateTableIfNotExist(string table);

        void DropTableIfExist(string table);

        /// <summary>
        /// Insert and Update are separate calls, so IsExist lets a caller choose between them for
        /// an id.
        /// </summary>
        bool IsExist(string table, string id);

        void Insert(string table, string id, string value);

        void Update(string table, string id, string value);

        string Get(string table, string id);

        string GetOne(string table);

        /// <summary>
        /// Returns every id of one table together with its value.
        /// </summary>
        Dictionary<string, string> GetAll(string table);

        void Delete(string table, string id);

        List<string> GetListTable();

        void Key(string key);
    } // interface
} // namespace
