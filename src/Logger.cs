using System;

namespace CreateCompany
{
    /// <summary>
    /// Writes diagnostic lines with a time stamp and level to the standard error stream.
    /// </summary>
    static class Logger
    {
        public static void LogDebug(string message)
        {
            Write("DEBUG", message);
        }

        public static void LogError(string message)
        {
            Write("ERROR", message);
        }

        private static void Write(string level, string message)
        {
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, level, message);
        }
    }
}
