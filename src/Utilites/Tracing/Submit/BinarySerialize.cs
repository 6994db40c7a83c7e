/*
 * Saves and loads one object per file with DataContractSerializer, which writes XML. Both methods
 * return quietly on an empty path. Serialize never writes over an existing file. Deserialize
 * returns default when the file is missing or cannot be parsed, and traces a warning on a parse
 * failure.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Uninstall.Utilites.Tracing.Submit
{
    class BinarySerialize
    {
        public static void Serialize<T>(T obj, string strFilePath)
        {
            if (string.IsNullOrEmpty(strFilePath))
            {
                return;
            }
            if (File.Exists(strFilePath))
            {
                return;
            }
            // Only WriteObject is guarded. Errors from opening the file, such as a missing
            // directory, are not caught here and reach the caller.
            using (FileStream fs = new FileStream(strFilePath, FileMode.Create))
            {
                DataContractSerializer formatter = new DataContractSerializer(typeof(T));
                try
                {
                    formatter.WriteObject(fs, obj);
                }
                catch (Exception exp)
                {
                    System.Diagnostics.Trace.TraceWarning("serialize tracking to path <" + strFilePath + "> failed: " + exp.Message);
                }
            }
        }

        public static T Deserialize<T>(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return default(T);
            }
            if (!File.Exists(filePath))
            {
                return default(T);
            }
            // Opened for reading and writing with shared access, so a file that another handle
            // holds open for writing can still be read.
            using (FileStream fs = new FileStream(filePath, FileMode.Open,FileAccess.ReadWrite,FileShare.ReadWrite))
            {
                DataContractSerializer formatter = new DataContractSerializer(typeof(T));
                try
                {
                    return (T)formatter.ReadObject(fs);
                }
                catch (Exception exp)
                {
                    System.Diagnostics.Trace.TraceWarning("deserialize tracking of path <" + filePath + "> failed: " + exp.Message);
                    return default(T);
                }
            }
        }
    }
}
