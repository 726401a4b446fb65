using DBStat.Properties;
using dayapi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace DBStat
{
    internal static class Tools
    {
        /// Used to have an object's ToString return all properties instead of the default
        public static string ToString(object o)
        {
            // Null yields an empty string, not "{}".
            if (o == null)
            {
                return "";
            }
            Type type = o.GetType();

            StringBuilder sb = new StringBuilder();
            int i = 0;
            sb.Append("{");
            foreach (PropertyInfo info in type.GetProperties())
            {
                // An indexer, such as a string's Chars, has no value without an index.
                if (info.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                // The counter puts commas only between properties, never before the first.
                if (i != 0)
                {
                    sb.Append(",");
                }

                i++;
                // A null value appends nothing, so Name "a" and Count 3 give "{Name=a,Count=3}".
                sb.Append(info.Name).Append("=").Append(info.GetValue(o));
            }
            sb.Append("}");
            return sb.ToString();
        }
    }
}
