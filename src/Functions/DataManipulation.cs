using System.Collections.Generic;
using System.IO;
using Data_Archiver.Entities;
using Newtonsoft.Json;

namespace Data_Archiver.Functions
{
    /// <summary>
    /// Reads the table list that says which tables an archive of each data type touches.
    /// </summary>
    public static class DataManipulation
    {
        /// <summary>
        /// The tables of the JSON file, or of tables when given. With includeChildTables the whole
        /// tree comes as one flat list, each parent before its children.
        /// </summary>
        public static List<Tables> GetTableList(string jsonPath, bool includeChildTables = false, List<Tables> tables = null)
        {
            List<Tables> tableList = tables ?? JsonConvert.DeserializeObject<List<Tables>>(File.ReadAllText(jsonPath));
            if (!includeChildTables)
            {
                return tableList;
            }
            var flatList = new List<Tables>();
            foreach (Tables table in tableList)
            {
                flatList.Add(table);
                if (table.ChildTable != null)
                {
                    flatList.AddRange(GetTableList(jsonPath, true, table.ChildTable));
                }
            }
            return flatList;
        }

        /// <summary>
        /// Every table of the tree, each followed by its _posd twin where HasPosd is "1".
        /// </summary>
        public static List<string> GetTableNames(string jsonPath, List<Tables> tables = null)
        {
            var tableNames = new List<string>();
            foreach (Tables table in GetTableList(jsonPath, true, tables))
            {
                tableNames.Add(table.TableName);
                if (table.HasPosd == "1")
                {
                    tableNames.Add(table.TableName + "_posd");
                }
            }
            return tableNames;
        }
    }
}
