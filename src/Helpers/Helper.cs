using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;

namespace LansaTra.Helpers
{
    public static class Helper
    {
        /// <summary>
        /// The date this program was built: the last write time of its assembly file.
        /// </summary>
        public static DateTime BuildDate
        {
            get { return File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// The values of an answer of the web site: lines of Name=Value; other lines are skipped.
        /// </summary>
        public static NameValueCollection ReadValues(string text)
        {
            var values = new NameValueCollection();
            foreach (var line in text.Split('\n'))
            {
                var index = line.IndexOf('=');
                if (index > 0)
                    values[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
            }
            return values;
        }
    }
}
