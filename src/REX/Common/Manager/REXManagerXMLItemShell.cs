/*
 * Describes an external program that is found through the Windows registry and can be started.
 * CreatePath walks a slash-separated key path under HKEY_LOCAL_MACHINE and reads a path value from
 * each version subkey. It keeps the versions whose program file exists and returns the highest one
 * by VersionComparator, together with its version string. The result is meant to be stored in
 * ShellPath, which also updates the inherited Path. Run and CheckProtection both depend on
 * shellPath naming an existing file.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace REX.Common.Manager
{
    /// <summary>
    /// 
    /// </summary>
    public class REXManagerXMLItemShell : REXManagerXMLItemRunnable
    {
        #region member variables
        /// <summary>
        /// Full path of the program, set through ShellPath and tested for existence before each
        /// start or check.
        /// </summary>
        string shellPath;
        string version;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public REXManagerXMLItemShell()
        {
        }

        #region REXManagerXMLItemRunnable abstract methods implements
        /// <summary>
        /// 
        /// </summary>
        public override void Run()
        {
            // A null, empty or missing path makes Run do nothing, with no error reported.
            if (!string.IsNullOrEmpty(shellPath) && System.IO.File.Exists(shellPath))
            {
                Process.Start(shellPath);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override REXManagerXMLItemStatus CheckProtection()
        {
            // The state is reset to ProtectionFailed first, so the stored ProtectionState reflects
            // this latest check and not an earlier one.
            protectionState = REXManagerXMLItemStatus.ProtectionFailed;

            if (!string.IsNullOrEmpty(shellPath) && System.IO.File.Exists(shellPath))
            {
                protectionState = REXManagerXMLItemStatus.OK;
            }
            return protectionState;
        }



        #endregion

        #region static methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="hkey"></param>
        /// <param name="key"></param>
        /// <param name="vkey"></param>
        /// <param name="val"></param>
        /// <param name="program"></param>
        /// <param name="Version"></param>
        /// <returns></returns>
        public static string CreatePath(string hkey, string key, string vkey, string val, string program, out string Version)
        {
            string ret = "";
            Version = "";
            RegistryKey rkey = Registry.LocalMachine;
            // Both branches pick HKEY_LOCAL_MACHINE, so the walk starts there whatever hkey holds.
            if (hkey == "HKEY_LOCAL_MACHINE")
            {
                rkey = Registry.LocalMachine;
            }

            // The capturing pattern keeps the separators, so "SOFTWARE/Vendor/App" splits into
            // SOFTWARE, /, Vendor, /, App, and the loop skips the / items.
            string[] keys = Split(key, @"([/])");
            string oldKey = "";

            RegistryKey tkey;
            foreach (string k in keys)
            {
                if (k != "/")
                {
                    tkey = rkey.OpenSubKey(k, false);

                    if (tkey == null)
                    {
                        // A level missing directly under SOFTWARE is retried under
                        // SOFTWARE\Wow6432Node, where 32-bit programs are registered on 64-bit
                        // Windows; any other missing level ends the search with an empty result.
                        if (oldKey == "SOFTWARE")
                        {
                            tkey = rkey.OpenSubKey("Wow6432Node", false);

                            if (tkey == null)
                            {
                                return "";
                            }

                            tkey = tkey.OpenSubKey(k);

                            if (tkey == null)
                            {
                                return "";
                            }

                        }
                        else
                        {
                            return "";
                        }
                    }
                    // Each found level replaces rkey, which is closed unless it is the hive itself.
                    if (oldKey != "")
                    {
                        rkey.Close();
                    }
                    rkey = tkey;
                    oldKey = k;
                }
            }
            // Every subkey name under the final key is treated as a candidate version string, such
            // as 2.1.
            string[] versions = rkey.GetSubKeyNames();


            if (versions.Length == 0)
            {
                REXLogger.Log(REXLogger.Level.ERROR, "No version found in registry");
                return "";
            }

            VersionComparator comparator = new VersionComparator();
            SortedList slist = new SortedList(comparator);

            foreach (string ver in versions)
            {
                // vkey names the subkey that holds the path, with {version} replaced by each
                // candidate name.
                string versionKey = vkey.Replace("{version}", ver);
                RegistryKey skey = rkey.OpenSubKey(versionKey);
                if (skey != null)
                {
                    string programPath = (string)skey.GetValue(val);
                    skey.Close();
                    // The program name is appended by plain concatenation, so the registry value
                    // must end with a separator or program must start with one; only versions
                    // whose resulting file exists are kept.
                    programPath = programPath + program;
                    if (System.IO.File.Exists(programPath))
                    {
                        // The list orders its keys with VersionComparator, so the last entry holds
                        // the highest version.
                        slist.Add(ver, programPath);
                    }
                }
            }
            rkey.Close();

            if (slist.Count > 0)
            {
                // Example: with 1.0 and 2.1 both present, the last entry is 2.1, so its path is
                // returned and Version becomes 2.1.
                ret = (string)slist.GetByIndex(slist.Count - 1);
                Version = (string)slist.GetKey(slist.Count - 1);
            }
            else
            {
                return "";
            }
            return ret;
        }

        private static string[] Split(string text, string pattern)
        {
            return new Regex(pattern).Split(text);
        }


        /// <summary>
        /// 
        /// </summary>
        public class VersionComparator : IComparer
        {

            /// <summary>
            /// 
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            protected int getMajor(string key)
            {
                // The split keeps the dots, so "2.1.3" gives 2, ., 1, ., 3; a non-numeric part
                // makes int.Parse throw FormatException.
                string[] pat = Split(key.Trim(), @"(\.)");
                return int.Parse(pat[0]);
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            protected int getMinor(string key)
            {
                string[] pat = Split(key.Trim(), @"(\.)");
                // Index 2 is the second number, because index 1 holds the dot kept by the split.
                return int.Parse(pat[2]);
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(object x, object y)
            {

                // The first two numbers decide; with those equal the whole versions are compared, so
                // "2.1.3" is below "2.1.7".
                if (getMajor((string)x) < getMajor((string)y))
                {
                    return -1;
                }
                else if (getMajor((string)x) == getMajor((string)y))
                {
                    if (getMinor((string)x) < getMinor((string)y))
                    {
                        return -1;
                    }
                    else if (getMinor((string)x) == getMinor((string)y))
                    {
                        // System.Version accepts only two to four numeric components, and other
                        // strings throw here.
                        return new System.Version((string)x).CompareTo(new System.Version((string)y));
                    }

                    return 1;
                }
                // The first number of x is greater, so x sorts after y.
                return 1;
            }

        }
        #endregion

        /// <summary>
        /// Get or set shell path
        /// </summary>
        public string ShellPath
        {
            get
            {
                return shellPath;
            }
            set
            {
                shellPath = value;
                // Setting ShellPath also sets the inherited Path, so both report the same
                // location; setting Path alone leaves shellPath unchanged.
                Path = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }
    }
}
