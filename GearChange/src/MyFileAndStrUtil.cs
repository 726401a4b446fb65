using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace GearChange
{
    public static class MyFileAndStrUtil
    {
        /// <summary>
        /// Writes the object as indented JSON, in UTF-8 with a byte order mark so that a reader
        /// using the system code page still decodes it.
        /// </summary>
        public static void ObjectToFile(object obj, string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, Formatting.Indented), Encoding.UTF8);
        }
    }
}
