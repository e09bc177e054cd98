using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace Helper
{
    /// <summary>
    /// FileUtility class
    /// </summary>
    public partial class HelperMethods
    {
        /// <summary>
        /// Copy Directory to a target Directory recursively.
        /// </summary>
        /// <param name="sourceDirectory">Source directory</param>
        /// <param name="targetDirectory">Target Directory</param>
        /// <returns>bool true for success</returns>
        public static bool CopyDirectory(string sourceDirectory, string targetDirectory)
        {
            try
            {
                // Check if the source directory exist.
                if ( Directory.Exists(sourceDirectory) == false)
                {
                    return false;
                }
                DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDirectory);

                // Check if the destination directory does not exist create it
                if (!Directory.Exists(targetDirectory))
                {
                    Directory.CreateDirectory(targetDirectory);
                }
                DirectoryInfo targetDirInfo = new DirectoryInfo(targetDirectory);
                targetDirInfo.Attributes = FileAttributes.Normal;

                // copy the files that exist in the source directory to the destination directory.
                foreach (FileInfo fi in sourceDirInfo.GetFiles())
                {
                    string strTargetFileName = Path.Combine(targetDirectory, fi.Name);
                    
                    // Check the attributes of the file in the target directory. If it has readnly 
                    // file attributes then remove it.
                    if (File.Exists(strTargetFileName))
                    {
                        FileInfo targetFileInfo = new FileInfo(strTargetFileName);
                        targetFileInfo.Attributes = FileAttributes.Normal;
                    }
                    fi.CopyTo(strTargetFileName, true);
                }

                // copy recursively the subdirectory
                foreach (DirectoryInfo di in sourceDirInfo.GetDirectories())
                {
                    string strTargetDirectory = Path.Combine(targetDirectory, di.Name);
                    if (!CopyDirectory(di.FullName, strTargetDirectory))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Exception occured: " + ex.Message);
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(ex);
                return false;
            }
        }

        /// <summary>
        /// This methods set particular folder to Read Only or Read Write attribute recursively
        /// </summary>
        /// <param name="sPath">Folder Path</param>
        /// <param name="bIsReadOnly">If true sets the folder to read only; If false sets the folder to read write</param>
        /// <returns>true if success</returns>
        public static bool SetReadOnly(string sPath, bool bIsReadOnly)
        {
            try
            {
                if (Directory.Exists(sPath))
                {
                    // Set all files to the requested Read-only attribute
                    foreach (string f in Directory.GetFiles(sPath))
                        new FileInfo(f).IsReadOnly = bIsReadOnly;

                    // Recurse into sub directories to setattributes
                    foreach (string d in Directory.GetDirectories(sPath))
                        if (!SetReadOnly(d, bIsReadOnly))
                            return false;

                    // Set this directorie(s) attribute
                    new FileInfo(sPath).IsReadOnly = bIsReadOnly;
                    new DirectoryInfo(sPath).Attributes = FileAttributes.Normal;
                }
                else
                {
                    if (File.Exists(sPath))
                        new FileInfo(sPath).IsReadOnly = bIsReadOnly;
                    else
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, "Path does not exist: " + sPath);
                        return false;
                    }
                }
                
                return true;
            }
            catch (UnauthorizedAccessException uaex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Exception occured: " + uaex.Message);
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(uaex);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, "Exception occured: " + ex.Message);
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(ex);
            }
            return false;
        }

        /// <summary>
        /// Copy file from source to destination
        /// </summary>
        /// <param name="sourceFile">Source file</param>
        /// <param name="targetFile">Target file</param>
        /// <returns>true if success</returns>
        public static bool CopyFile(string sourceFile, string targetFile)
        {
            try
            {   // If the target exist is will become read-only using a copy exception.
                // So we will reset the target file attributes to normal.
                if (File.Exists(targetFile))
                {
                    File.SetAttributes(targetFile, FileAttributes.Normal);
                }
                File.Copy(sourceFile, targetFile, true);
                File.SetAttributes(targetFile, FileAttributes.Normal);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Get the CheckSum for a given Directory
        /// </summary>
        /// <param name="strDirectoryPath">Directory path</param>
        /// <param name="strFilter">FileName string pattern to match even glob characters can be used eg. *.dll</param>
        /// <returns></returns>
        public static string GetDirectoryChecksum(string strDirectoryPath, string strFilter)
        {
            DirectoryInfo Dir = new DirectoryInfo(strDirectoryPath);
            if (Dir == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(strFilter))
                strFilter = "*.*";

            System.UInt32 CRC = 0;
            CRC = CalcDirectoryCheckSum(Dir, strFilter);
            if (CRC == 0)
            {
                return string.Empty;
            }
            string hexChecksum = System.Convert.ToString(Convert.ToInt64(CRC), 16);
            if (hexChecksum.Length < 4)
            {
                hexChecksum = hexChecksum.PadLeft(4, '0');
            }
            return hexChecksum.ToUpper();
        }

        private static System.UInt32 CalcDirectoryCheckSum(DirectoryInfo Dir, string strFilter)
        {
            System.UInt32 CRC = 0;
            foreach (DirectoryInfo di in Dir.GetDirectories())
            {
                CRC += CalcDirectoryCheckSum(di, strFilter);
            }
            System.IO.FileStream fs = null;
            foreach (FileInfo fi in Dir.GetFiles(strFilter))
            {
                fs = fi.OpenRead();
                CRC = CRC + CalcFileChecksum(fs);
            }
            return CRC;
        }

        private static System.UInt32 CalcFileChecksum(System.IO.FileStream file)
        {
            System.UInt32 CRC = 0;

            if (file != null)
            {
                byte[] buffer = new byte[256];
                long i = 0;
                int readTotalByte = 0;

                while ((readTotalByte = file.Read(buffer, 0, 256)) != 0)
                {
                    i = 0;
                    while (i < readTotalByte)
                    {
                        CRC = CalcCRC(CRC, buffer[i]);
                        i++;
                    }
                }
                file.Close();
            }
            return CRC;
        }

        /// <summary>
        /// Get the CheckSum for a given FilePath
        /// </summary>
        /// <param name="strFilePath">File path</param>
        /// <returns></returns>
        public static string GetFileChecksum(string strFilePath)
        {
            System.IO.FileStream file = new FileStream(strFilePath,FileMode.Open,FileAccess.Read);
            System.UInt32 CRC = 0;
            CRC = CalcFileChecksum(file);
            if (CRC == 0)
            {
                return string.Empty;
            }
            string hexChecksum = System.Convert.ToString(Convert.ToInt64(CRC), 16);
            if (hexChecksum.Length < 4)
            {
                hexChecksum = hexChecksum.PadLeft(4, '0');
            }
            return hexChecksum.ToUpper();
        }

        // validate CRC starting from empty value
        private static System.UInt32 CalcCRC(System.UInt32 CRC, byte data)
        {
            byte dataValue = data;
            System.UInt16 mCRC = (System.UInt16)CRC;

            for (byte count = 8; count != 0; --count)
            {
                System.UInt32 polynomialMask = 0;
                byte lowBit = dataValue;
                lowBit ^= Convert.ToByte(mCRC & 0x00FF);
                lowBit &= 1;
                if (lowBit != 0)
                {
                    polynomialMask = 0xA001;
                }
                mCRC >>= 1;
                mCRC ^= Convert.ToUInt16(polynomialMask);
                dataValue >>= 1;
            }

            return mCRC;
        }
    }
}
