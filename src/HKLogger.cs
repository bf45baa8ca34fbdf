/*
 * Appends timestamped lines to a per-user log file, but only when the current user's registry key
 * holds a DBGLEVEL value above zero. The constructor reads that setting once and builds the file
 * path under PROGRAMDATA. WriteLog then opens, appends to and closes the file on each call.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace HKeyUI
{
    internal class HKLogger
    {
        private const string REG_HotKeyUtility    = @"Software\OEM\Hotkey Utility";
        private static  HKLogger instance = null;
        public  string strLogFileName;
        /// <summary>
        /// Stays false when the key or the DBGLEVEL value is absent, so logging is off by default.
        /// </summary>
        private bool        bLogEnabled;          
        public bool         bShowLog = true;
        public  static HKLogger GetInstance()
        {
            if (instance == null)
                instance = new HKLogger();
            return instance;
        }

        public HKLogger()
        {
            try
            {
                using (RegistryKey rkeyBase = Registry.CurrentUser.OpenSubKey(REG_HotKeyUtility, false))
                {
                    if (rkeyBase != null && rkeyBase.GetValue("DBGLEVEL") != null)
                    {
                        // A non-numeric value makes Convert.ToInt32 throw, and the catch below
                        // then leaves logging off.
                        Int32 iLogStatus = Convert.ToInt32(rkeyBase.GetValue("DBGLEVEL"));
                        bLogEnabled = (iLogStatus > 0);
                    }
                }
                if (bLogEnabled)
                {
                    strLogFileName = "";
                    String LogPath = Environment.GetEnvironmentVariable("PROGRAMDATA") + @"\OEM\Hotkey Utility\Log\";
                    if (!Directory.Exists(LogPath))
                        Directory.CreateDirectory(LogPath);
                    // Each Windows user gets a separate file: user name X gives X_HKeyUI.log.
                    strLogFileName = LogPath + Environment.UserName + @"_HKeyUI.log";

                }
            }   
            catch (Exception ex) 
            {
                Console.WriteLine("[HKLogger()]" + ex.ToString());
            }

        }

        public void WriteLog(string strLog)
        {
            try
            {
                if (!bLogEnabled)
                    return;

                DateTime dt = DateTime.Now;
                // Opening the file on each call keeps no handle open between writes. Errors are
                // caught and printed to the console.
                using (StreamWriter swLogFile = File.AppendText(strLogFileName))
                {
                    swLogFile.WriteLine(dt.ToString() + " " + strLog);
                    swLogFile.Flush();
                    swLogFile.Close();
                }
            }   
            catch (Exception ex) 
            {
                Console.WriteLine("[HKLogger()]" + ex.ToString());
            }

        }
    }

}
