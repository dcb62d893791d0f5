// Stand-in for the maker's ZP.Log library, which can't be had: appends each error to Log/Error.log.
using System;
using System.IO;

namespace ZP.Log
{
    public static class ZCLogger
    {
        public static void SaveError(Exception err)
        {
            Directory.CreateDirectory("Log");
            File.AppendAllText(Path.Combine("Log", "Error.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + err + Environment.NewLine);
        }
    }
}
