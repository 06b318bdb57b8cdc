/*
 * Describes one table as read from JSON: its name, key columns, HasPosd, a type and a date column,
 * all strings, each bound to the JSON key of the same name.
 */
using System;
using System.Collections.Generic;

namespace Data_Archiver.Entities
{
    public class Tables
    {
        [Newtonsoft.Json.JsonProperty("TableName")]
        public string TableName { get; set; }

        [Newtonsoft.Json.JsonProperty("ForeignKey")]
        public string ForeignKey { get; set; }

        [Newtonsoft.Json.JsonProperty("ReferenceKey")]
        public string ReferenceKey { get; set; }

        [Newtonsoft.Json.JsonProperty("HasPosd")]
        public string HasPosd { get; set; }

        [Newtonsoft.Json.JsonProperty("Type")]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty("DateColumn")]
        public string DateColumn { get; set; }

        /// <summary>
        /// Nests further entries of the same shape, so a description forms a tree.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ChildTable")]
        public List<Tables> ChildTable { get; set; }
    }
}
