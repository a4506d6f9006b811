// Stand-in for the host test executive's logging: every text goes to standard output.
using System;

namespace Agilent.CalTest.Common
{
    public enum LogVerbosityEnum
    {
        MAXLOGGING
    }

    public static class LoggingUtils
    {
        public static void WriteTextBasedOnVerbosity(LogVerbosityEnum verbosity, string text)
        {
            Console.WriteLine(text);
        }
    }
}
