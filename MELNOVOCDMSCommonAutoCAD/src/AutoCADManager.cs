using MELNOVO.CDMS.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using MELNOVO.CDMS.Common.AutoCAD;
using System.Windows.Forms;
using System.Reflection;

namespace MELNOVO.CDMS.Common.AutoCAD
{
    /// <summary>
    /// Picks the CAD version-specific wrapper for a drawing file and resolves that version's
    /// assemblies from a per-version folder.
    /// </summary>
    public class AutoCADManager
    {
        #region Static Members

        /// <summary>
        /// Folder name used by the assembly resolver; shared by all callers and overwritten on each
        /// CreatInstance call.
        /// </summary>
        public static string curVersion;

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="ht">The ht.</param>
        /// <param name="textLayer">The text layer.</param>
        /// <returns></returns>
        public static CDMSAutoCAD CreatInstance(Doc d, string filePath, Hashtable ht, List<string> textLayer)
        {
            // Missing or absent files yield null before any registry access.
            if (filePath == null || !System.IO.File.Exists(filePath))
            {
                return null;
            }

            // The registry's highest version, unless a marker file below names another; empty
            // when no supported version is registered.
            curVersion = GetHighestVersion();

            // Removed before being attached so only one handler stays registered across calls.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(MyResolveEventHandler);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyResolveEventHandler);

            // Marker files on the system drive override the registry, checked from 2012 down, so
            // the newest marker wins when several exist. These paths set the resolver folder to
            // the marker's version.
            if (System.IO.File.Exists(@"C:\2012.txt"))
            {
                curVersion = "AutoCAD2012";
                return new AutoCAD2012.CDMSAutoCAD2012(d, filePath, ht, textLayer);
            }
            else if (System.IO.File.Exists(@"C:\2011.txt"))
            {
                curVersion = "AutoCAD2011";
                return new AutoCAD2011.CDMSAutoCAD2011(d, filePath, ht, textLayer);
            }
            else if (System.IO.File.Exists(@"C:\2010.txt"))
            {
                curVersion = "AutoCAD2010";
                return new AutoCAD2010.CDMSAutoCAD2010(d, filePath, ht, textLayer);
            }
            else if (System.IO.File.Exists(@"C:\2009.txt"))
            {
                curVersion = "AutoCAD2009";
                return new AutoCAD2009.CDMSAutoCAD2009(d, filePath, ht, textLayer);
            }
            else if (System.IO.File.Exists(@"C:\2008.txt"))
            {
                curVersion = "AutoCAD2008";
                return new AutoCAD2008.CDMSAutoCAD2008(d, filePath, ht, textLayer);
            }
            else if (System.IO.File.Exists(@"C:\2007.txt"))
            {
                curVersion = "AutoCAD2007";
                return new AutoCAD2007.CDMSAutoCAD2007(d, filePath, ht, textLayer);
            }
            else if (System.IO.File.Exists(@"C:\2006.txt"))
            {
                curVersion = "AutoCAD2006";
                return new AutoCAD2006.CDMSAutoCAD2006(d, filePath, ht, textLayer);
            }

            // Only the version names produced by GetVersionList match; an empty string (nothing
            // installed) falls through and returns null.
            switch (curVersion)
            {
                case "AutoCAD2012":
                    {
                        return new AutoCAD2012.CDMSAutoCAD2012(d, filePath, ht, textLayer);
                    }
                case "AutoCAD2011":
                    {
                        return new AutoCAD2011.CDMSAutoCAD2011(d, filePath, ht, textLayer);
                    }
                case "AutoCAD2010":
                    {
                        return new AutoCAD2010.CDMSAutoCAD2010(d, filePath, ht, textLayer);
                    }
                case "AutoCAD2009":
                    {
                        return new AutoCAD2009.CDMSAutoCAD2009(d, filePath, ht, textLayer);
                    }
                case "AutoCAD2008":
                    {
                        return new AutoCAD2008.CDMSAutoCAD2008(d, filePath, ht, textLayer);
                    }
                case "AutoCAD2007":
                    {
                        return new AutoCAD2007.CDMSAutoCAD2007(d, filePath, ht, textLayer);
                    }
                case "AutoCAD2006":
                    {
                        return new AutoCAD2006.CDMSAutoCAD2006(d, filePath, ht, textLayer);
                    }
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public static CDMSAutoCAD CreatInstance(Doc d, string filePath)
        {
            return CreatInstance(d, filePath, null, null);
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="ht">The ht.</param>
        /// <returns></returns>
        public static CDMSAutoCAD CreatInstance(Doc d, string filePath, Hashtable ht)
        {
            return CreatInstance(d, filePath, ht, null);
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="textLayer">The text layer.</param>
        /// <returns></returns>
        public static CDMSAutoCAD CreatInstance(Doc d, string filePath, List<string> textLayer)
        {
            return CreatInstance(d, filePath, null, textLayer);
        }

        /// <summary>
        /// Gets the highest version.
        /// </summary>
        /// <returns></returns>
        private static string GetHighestVersion()
        {
            List<string> versionList = GetVersionList();
            if (versionList == null || versionList.Count == 0)
            {
                return string.Empty;
            }

            // Plain string sort works only because every name is "AutoCAD" plus a four-digit year,
            // e.g. "AutoCAD2012" sorts after "AutoCAD2009".
            versionList.Sort();
            versionList.Reverse();

            return versionList[0];
        }

        /// <summary>
        /// Gets the version list.
        /// </summary>
        /// <returns></returns>
        public static List<string> GetVersionList()
        {
            // A null result means no AutoCAD key under HKLM; callers treat null and an empty list
            // alike.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"software\autodesk\autocad");
            if (rk == null || rk.GetSubKeyNames().Count() == 0)
            {
                return null;
            }

            List<string> ret = new List<string>();
            foreach (var subKey in rk.GetSubKeyNames())
            {
                string dir = GetAutoCadPath(subKey);
                // A release key counts only when GetAutoCadPath finds an existing acad.exe for it;
                // subkeys other than the seven listed are ignored.
                if (!string.IsNullOrEmpty(dir))
                {
                    if (subKey == "R16.2")
                    {
                        ret.Add("AutoCAD2006");
                    }

                    if (subKey == "R17.0")
                    {
                        ret.Add("AutoCAD2007");
                    }

                    if (subKey == "R17.1")
                    {
                        ret.Add("AutoCAD2008");
                    }

                    if (subKey == "R17.2")
                    {
                        ret.Add("AutoCAD2009");
                    }

                    if (subKey == "R18.0")
                    {
                        ret.Add("AutoCAD2010");
                    }

                    if (subKey == "R18.1")
                    {
                        ret.Add("AutoCAD2011");
                    }

                    if (subKey == "R18.2")
                    {
                        ret.Add("AutoCAD2012");
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Resolves an assembly from the folder of the current AutoCAD version.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.ResolveEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private static System.Reflection.Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly result = null;
            // Takes the simple name before the first comma of the full assembly name and looks for
            // it in a subfolder named after curVersion, e.g. "<base>\AutoCAD2010\Foo.dll". A name
            // with no comma is used whole.
            int commaIndex = args.Name.IndexOf(",");
            string simpleName = commaIndex < 0 ? args.Name : args.Name.Substring(0, commaIndex);
            string newName = AppDomain.CurrentDomain.BaseDirectory + @"\" + curVersion + @"\" + simpleName + ".dll";
            try
            {
                result = System.Reflection.Assembly.LoadFrom(newName);
            }
            catch (Exception ex)
            {
                // Load failures are shown to the user and null is returned, so the runtime then
                // reports the original load failure.
                MessageBox.Show("加载程序集时发生异常，请检查文件路径." + "程序集名字：" + simpleName + ".dll" + "\n 异常信息：" + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Gets the auto cad path.
        /// </summary>
        /// <param name="ver">The ver.</param>
        /// <returns></returns>
        private static string GetAutoCadPath(string ver)
        {
            try
            {
                if (string.IsNullOrEmpty(ver))
                {
                    return "";
                }

                // The release must be registered under both HKCU and HKLM; CurVer comes from the
                // user hive, the install Location from the machine hive.
                RegistryKey key0 = Registry.CurrentUser.OpenSubKey(@"software\autodesk\autocad");
                RegistryKey key1 = Registry.LocalMachine.OpenSubKey(@"software\autodesk\autocad");
                if (key0 == null || key1 == null)
                {
                    return "";
                }

                RegistryKey key11 = key0.OpenSubKey(ver);
                RegistryKey key12 = key1.OpenSubKey(ver);
                string curVer = "";
                if (key11 == null || key12 == null)
                {
                    return "";
                }

                // A missing CurVer or Location value makes ToString throw; the catch below turns
                // that into an empty result.
                curVer = key11.GetValue("CurVer").ToString();

                if (string.IsNullOrEmpty(curVer))
                {
                    return "";
                }

                RegistryKey key3 = key12.OpenSubKey(curVer);

                if (key3 == null)
                {
                    return "";
                }
                string dir = key3.GetValue("Location").ToString();
                if (string.IsNullOrEmpty(dir) || !System.IO.Directory.Exists(dir))
                {
                    return "";
                }
                string path = dir + @"\acad.exe";
                if (!System.IO.File.Exists(path))
                {
                    return "";
                }

                return path;
            }
            catch (Exception)
            {
            }
            return "";
        }

        #endregion
    }
}
