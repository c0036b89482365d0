using System;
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
    }
}
