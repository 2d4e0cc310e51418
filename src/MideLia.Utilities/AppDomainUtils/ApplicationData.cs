/*
 * Resolves, creates and probes per-user storage paths under the roaming and local application-data
 * folders, and uses them to save, load, copy, rename and delete XML-serialized settings files.
 * Folder names start as resource strings and can be overridden by values stored through
 * ConfigAppDomain, so ConfigAppDomain.InitAppDomain has to run first for the overrides to apply.
 * The path builders create missing folders one level at a time and then apply a FileExistsAction
 * to an existing file: keep it, delete it, or pick a numbered name. The serialization helpers go
 * through GetFileName or GetFullPath before handing the final path to
 * SerializationUtils.Serializer. The last methods add or remove entries in Revit's library path
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MideLia.Utilities.Properties;
using Autodesk.Revit.UI;

namespace MideLia.Utilities.AppDomainUtils
{
    public class ApplicationData
    {

        /// <summary>
        /// Chooses what the path builders do when the target file already exists. The check runs
        /// only after the folder has been created, and a path to a missing file is returned
        /// unchanged for every value.
        /// </summary>
        public enum FileExistsAction
        {
            /// <summary>
            /// Returns the existing path as is, so callers can read or overwrite the file.
            /// </summary>
            None,
            Delete,
            /// <summary>
            /// Tries a delete first and falls back to a numbered name only if the delete throws.
            /// </summary>
            DeleteOrAddIndex,
            /// <summary>
            /// Never reuses the existing name: numbering starts at 1 as soon as the plain name is
            /// taken.
            /// </summary>
            AddIndex
        }


        /// <summary>
        /// True maps to Delete and false to None, so the two index options are reachable only
        /// through the FileExistsAction overload.
        /// </summary>
        public static string GetFileName(string FileName, bool DeleteIfExist)
        {
            return GetFileName(FileName, DeleteIfExist ? FileExistsAction.Delete : FileExistsAction.None);
        }

        public static string GetFileNameInToolsFolder(string FileName, bool DeleteIfExist)
        {
            return GetFileNameInToolsFolder(FileName, DeleteIfExist ? FileExistsAction.Delete : FileExistsAction.None);
        }

        /// <summary>
        /// Builds roaming AppData\product\subproduct without creating it. Each part starts as a
        /// resource string and is replaced by an AppDomain value when one is set. The subproduct is
        /// overridden twice, and ApplicationData_SubProductC9_HACK takes precedence over
        /// ApplicationData_SubProductC9 because it is read last, with the earlier result as its
        /// default.
        /// </summary>
        public static string GetApplicationDataAndToolFolder()
        {
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var productC9 = Resources.ApplicationData_ProductC9;
            var subProductC9 = Resources.ApplicationData_SubProductC9;

            var productC9New = ConfigAppDomain.GetValue("ApplicationData_ProductC9", productC9);
            var subProductC9New = ConfigAppDomain.GetValue("ApplicationData_SubProductC9", subProductC9);
            subProductC9New = ConfigAppDomain.GetValue("ApplicationData_SubProductC9_HACK", subProductC9New);
            string subProcduct = Path.Combine(productC9New, subProductC9New);
            var folder = Path.Combine(roamingAppData, subProcduct);
            return folder;
        }

        /// <summary>
        /// Appends folderName to the product/subproduct folder and by default creates it through
        /// InputOutputUtilities. Passing false returns the path even if nothing exists there.
        /// </summary>
        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExist = true)
        {
            string roamingAppData = GetApplicationDataAndToolFolder();
            roamingAppData = Path.Combine(roamingAppData, folderName);
            if (createIfNotExist && (!InputOutputUtilities.DirectoryExists(roamingAppData)))
            {
                InputOutputUtilities.CreateDirectory(roamingAppData);
            }

            return roamingAppData;
        }

        /// <summary>
        /// Uses toolName in place of the configured subproduct, giving roaming
        /// AppData\product\toolName. Unlike the folder overload above, creation is off by default.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string toolName, bool createIfNotExist = false)
        {
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var productC9 = Resources.ApplicationData_ProductC9;
            var productC9New = ConfigAppDomain.GetValue("ApplicationData_ProductC9", productC9);
            string subProcduct = toolName;
            var folder = Path.Combine(productC9New, subProcduct);
            var result = Path.Combine(roamingAppData, folder);
            if (createIfNotExist && (!InputOutputUtilities.DirectoryExists(result)))
            {
                InputOutputUtilities.CreateDirectory(result);
            }

            return result;
        }
        /// <summary>
        /// Ignores all resource and AppDomain settings and joins the two given names directly under
        /// roaming AppData. Nothing is created.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string t4rName, string toolWithVersionName)
        {
            var roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return Path.Combine(roamingAppData, t4rName, toolWithVersionName);
        }

        /// <summary>
        /// Returns only the product level, roaming AppData\product, using the same override rule
        /// and without creating it.
        /// </summary>
        public static string GetApplicationData()
        {
            var roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var productC9 = Resources.ApplicationData_ProductC9;
            var productC9New = ConfigAppDomain.GetValue("ApplicationData_ProductC9", productC9);
            string result = Path.Combine(roamingAppData, productC9New);
            return result;
        }


        /// <summary>
        /// Main resolver for files under the product/subproduct folder. FileName goes through
        /// StringUtils.PrepareFileName and may still carry subfolders. For "Logs\a.xml" the file
        /// part is a.xml and the folder becomes AppData\product\sub\Logs. Missing folders are
        /// created, then fileExistsAction is applied. With None or Delete the plain path is always
        /// returned, so callers such as DeserializeXml can test File.Exists on it afterwards.
        /// </summary>
        public static string GetFileName(string FileName, FileExistsAction fileExistsAction)
        {
            FileName = StringUtils.PrepareFileName(FileName);
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            var productC9 = Resources.ApplicationData_ProductC9;
            var subProductC9 = Resources.ApplicationData_SubProductC9;

            var productC9New = ConfigAppDomain.GetValue("ApplicationData_ProductC9", productC9);
            var subProductC9New = ConfigAppDomain.GetValue("ApplicationData_SubProductC9", subProductC9);
            subProductC9New = ConfigAppDomain.GetValue("ApplicationData_SubProductC9_HACK", subProductC9New);
            string subProcduct = Path.Combine(productC9New, subProductC9New);

            string fileName = Path.Combine(subProcduct, FileName);

            // Joining the path and splitting it again moves any directory part of FileName into
            // the folder path, leaving only the bare name in finalFileName.
            string finalFileName = Path.GetFileName(fileName);
            subProcduct = Path.GetDirectoryName(fileName);

            var folder = Path.Combine(roamingAppData, subProcduct);
            if (!Directory.Exists(folder))
            {
                // Creates each missing level in turn, starting from roaming AppData. Only
                // backslashes separate levels here.
                var subProductsArr = subProcduct.Split('\\');
                string current = roamingAppData;
                foreach (var temp in subProductsArr)
                {
                    current = Path.Combine(current, temp);
                    if (!Directory.Exists(current))
                    {
                        Directory.CreateDirectory(current);
                    }
                }
            }
            // Joined with a literal backslash rather than Path.Combine, so the returned path uses
            // Windows separators.
            string sFullFile2Save = folder + "\\" + finalFileName;
            if (File.Exists(sFullFile2Save))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.None:
                        break;
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sFullFile2Save);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        // If the delete throws, for example because the file is locked, a free
                        // numbered name is searched. For report.xml, with report1.xml also
                        // present, the loop tries report1.xml, then report2.xml, and returns the
                        // first name that does not exist.
                        try
                        {
                            File.Delete(sFullFile2Save);
                        }
                        catch (Exception)
                        {
                            int i = 1;
                            do
                            {
                                // The index goes before the extension. GetFileNameWithoutExtension
                                // strips any directory part of FileName, so the numbered file
                                // stays in folder.
                                string temp = Path.GetFileNameWithoutExtension(FileName) + i + Path.GetExtension(FileName);
                                sFullFile2Save = Path.Combine(folder, temp);
                                i++;
                            } while (File.Exists(sFullFile2Save));
                        }
                        break;
                    // Skips the delete and always returns a numbered name once the plain one
                    // exists. The counter has no upper bound and runs until a free name is found.
                    case FileExistsAction.AddIndex:
                        int j = 1;
                        do
                        {
                            string temp = Path.GetFileNameWithoutExtension(FileName) + j + Path.GetExtension(FileName);
                            sFullFile2Save = Path.Combine(folder, temp);
                            j++;
                        } while (File.Exists(sFullFile2Save));
                        break;
                    default:
                        break;
                }
            }
            return sFullFile2Save;
        }

        /// <summary>
        /// Resolves Folder\FileName under the local (non-roaming) AppData folder and creates the
        /// levels of Folder as needed. Only Delete is acted on: None, DeleteOrAddIndex and AddIndex
        /// all return the plain path even when the file exists.
        /// </summary>
        public static string GetFileNameInUserLocal(string Folder, string FileName, FileExistsAction fileExistsAction)
        {
            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var folder = Path.Combine(localAppData, Folder);
            if (!Directory.Exists(folder))
            {
                var subProductsArr = Folder.Split('\\');
                string current = localAppData;
                for (int i = 0; i <= subProductsArr.Length - 1; i++)
                {
                    // Levels of Folder are split and rejoined on backslashes only.
                    current = current + "\\" + subProductsArr[i];
                    if (!Directory.Exists(current))
                    {
                        Directory.CreateDirectory(current);
                    }
                }
            }
            string sFullFile2Save = Path.Combine(folder, FileName);

            if (File.Exists(sFullFile2Save) && fileExistsAction == FileExistsAction.Delete)
            {
                InputOutputUtilities.DeleteFile(sFullFile2Save);
            }
            return sFullFile2Save;
        }

        /// <summary>
        /// Handles an existing file the same way as GetFileName, but in a caller-given folder,
        /// which is created in one call if missing. FileName is used as given, without
        /// PrepareFileName.
        /// </summary>
        public static string GetFileNameInFolder(string FileName, string Folder, FileExistsAction fileExistsAction)
        {
            string folder = Folder;
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string sFullFile2Save = folder + "\\" + FileName;
            if (File.Exists(sFullFile2Save))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.None:
                        break;
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sFullFile2Save);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(sFullFile2Save);
                        }
                        catch (Exception)
                        {
                            int i = 1;
                            do
                            {
                                string temp = Path.GetFileNameWithoutExtension(FileName) + i + Path.GetExtension(FileName);
                                sFullFile2Save = Path.Combine(folder, temp);
                                i++;
                            } while (File.Exists(sFullFile2Save));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        int j = 1;
                        do
                        {
                            string temp = Path.GetFileNameWithoutExtension(FileName) + j + Path.GetExtension(FileName);
                            sFullFile2Save = Path.Combine(folder, temp);
                            j++;
                        } while (File.Exists(sFullFile2Save));
                        break;
                    default:
                        break;
                }
            }
            return sFullFile2Save;
        }


        /// <summary>
        /// Returns only the configured product folder name, not a full path.
        /// </summary>
        public static string GetToolNameFolderName()
        {
            var productC9 = Resources.ApplicationData_ProductC9;
            var productC9New = ConfigAppDomain.GetValue("ApplicationData_ProductC9", productC9);
            return productC9New;
        }

        /// <summary>
        /// Builds Folder\FolderName and creates each missing backslash-separated level of
        /// FolderName beneath Folder. The returned path is the same whether or not anything was
        /// created.
        /// </summary>
        public static string GetFolderNameInFolder(string FolderName, string Folder, FileExistsAction fileExistsAction = FileExistsAction.None)
        {

            string folder = Path.Combine(Folder, FolderName);

            if (!Directory.Exists(folder))
            {
                var subProductsArr = FolderName.Split('\\');
                string current = Folder;
                for (int i = 0; i <= subProductsArr.Length - 1; i++)
                {
                    current = current + "\\" + subProductsArr[i];
                    if (!Directory.Exists(current))
                    {
                        Directory.CreateDirectory(current);
                    }
                }
            }



            return folder;

        }

        /// <summary>
        /// Resolves FileName directly in roaming AppData\product, skipping the subproduct level,
        /// and applies the same existing-file rules as GetFileName. If the product setting itself
        /// contains backslashes, each level is created in turn. FileName is not passed through
        /// PrepareFileName.
        /// </summary>
        public static string GetFileNameInToolsFolder(string FileName, FileExistsAction fileExistsAction)
        {
            
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var productC9 = Resources.ApplicationData_ProductC9;
            var productC9New = ConfigAppDomain.GetValue("ApplicationData_ProductC9", productC9);


            var folder = Path.Combine(roamingAppData, productC9New);

            if (!Directory.Exists(folder))
            {
                var subProductsArr = productC9New.Split('\\');
                string current = roamingAppData;
                for (int i = 0; i <= subProductsArr.Length - 1; i++)
                {
                    current = current + "\\" + subProductsArr[i];
                    if (!Directory.Exists(current))
                    {
                        Directory.CreateDirectory(current);
                    }
                }
            }
            string sFullFile2Save = folder + "\\" + FileName;
            if (File.Exists(sFullFile2Save))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.None:
                        break;
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sFullFile2Save);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(sFullFile2Save);
                        }
                        catch (Exception)
                        {
                            int i = 1;
                            do
                            {
                                string temp = Path.GetFileNameWithoutExtension(FileName) + i + Path.GetExtension(FileName);
                                sFullFile2Save = Path.Combine(folder, temp);
                                i++;
                            } while (File.Exists(sFullFile2Save));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        int j = 1;
                        do
                        {
                            string temp = Path.GetFileNameWithoutExtension(FileName) + j + Path.GetExtension(FileName);
                            sFullFile2Save = Path.Combine(folder, temp);
                            j++;
                        } while (File.Exists(sFullFile2Save));
                        break;
                    default:
                        break;
                }
            }
            return sFullFile2Save;
        }


        /// <summary>
        /// Writes to the product/subproduct folder. Any existing file of that name is deleted
        /// first, because the boolean overload maps true to Delete.
        /// </summary>
        public static void SerializeXml(object oSerializationObject, string sFileName)
        {
            string sFullFile2Save = GetFileName(sFileName, true);
            Utilities.SerializationUtils.Serializer.SerializeXml(oSerializationObject, sFullFile2Save);
        }

        /// <summary>
        /// Saves under roaming AppData\productFolder\subProductFolder, using the caller's names
        /// instead of the configured ones. Folder levels are created first, and GetFullPath deletes
        /// any previous file so the serializer writes to a fresh path.
        /// </summary>
        public static void SerializeXml(object oSerializationObject, string sFileName, string productFolder, string subProductFolder)
        {
            string subProduct = Path.Combine(productFolder, subProductFolder);
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string folder = Path.Combine(roamingAppData, subProduct);
            if (!Directory.Exists(folder))
            {
                var subProductsArr = subProduct.Split('\\');
                string current = roamingAppData;
                for (int i = 0; i <= subProductsArr.Length - 1; i++)
                {
                    current = current + "\\" + subProductsArr[i];
                    if (!Directory.Exists(current))
                    {
                        Directory.CreateDirectory(current);
                    }
                }
            }
            string sFullFile2Save = GetFullPath(folder, sFileName, FileExistsAction.Delete);
            Utilities.SerializationUtils.Serializer.SerializeXml(oSerializationObject, sFullFile2Save);
        }

        /// <summary>
        /// Resolving with DeleteIfExist set to true removes an existing file and, as a side effect,
        /// creates any missing folders.
        /// </summary>
        public static void DeleteFile(string sFileName)
        {
            InputOutputUtilities.DeleteFile(GetFileName(sFileName, true));
        }

        /// <summary>
        /// Loads from the product/subproduct folder. A missing file yields null, while exceptions
        /// from the serializer are not caught here. Resolving with None creates missing folders but
        /// leaves files untouched.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFileName)
        {
            string sFullFile2Save = GetFileName(sFileName, false);
            if (File.Exists(sFullFile2Save))
            {
                return Utilities.SerializationUtils.Serializer.DeserializeXml(oSerializationClass, sFullFile2Save, false, false);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Reads from a caller-named folder pair. Unlike the matching save overload it creates no
        /// folders, and a missing file returns null.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFileName, string productFolder, string subProductFolder)
        {
            string subProduct = Path.Combine(productFolder, subProductFolder);
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string folder = Path.Combine(roamingAppData, subProduct);
            string sFullFile2Save = GetFullPath(folder, sFileName, FileExistsAction.None);
            if (File.Exists(sFullFile2Save))
            {
                return Utilities.SerializationUtils.Serializer.DeserializeXml(oSerializationClass, sFullFile2Save, false, false);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the path without creating folders or touching any file.
        /// </summary>
        public static string GetFilePath(string sFileName, string productFolder, string subProductFolder)
        {
            string subProduct = Path.Combine(productFolder, subProductFolder);
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string folder = Path.Combine(roamingAppData, subProduct);


            return GetFullPath(folder, sFileName, FileExistsAction.None);
        }

        /// <summary>
        /// Shared existing-file handling for a given folder; it creates no folders. The rules match
        /// GetFileName, so AddIndex with a.xml present returns a1.xml or the next free index.
        /// </summary>
        public static string GetFullPath(string folder, string FileName, FileExistsAction fileExistsAction)
        {
            string sFullFile2Save = folder + "\\" + FileName;
            if (File.Exists(sFullFile2Save))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.None:
                        break;
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sFullFile2Save);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(sFullFile2Save);
                        }
                        catch (Exception)
                        {
                            int i = 1;
                            do
                            {
                                string temp = Path.GetFileNameWithoutExtension(FileName) + i + Path.GetExtension(FileName);
                                sFullFile2Save = Path.Combine(folder, temp);
                                i++;
                            } while (File.Exists(sFullFile2Save));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        int j = 1;
                        do
                        {
                            string temp = Path.GetFileNameWithoutExtension(FileName) + j + Path.GetExtension(FileName);
                            sFullFile2Save = Path.Combine(folder, temp);
                            j++;
                        } while (File.Exists(sFullFile2Save));
                        break;
                    default:
                        break;
                }
            }
            return sFullFile2Save;
        }

        /// <summary>
        /// Probes by creating, writing and deleting test_Permissions.txt. The product/subproduct
        /// folder here comes from the resource strings alone, without the AppDomain overrides. When
        /// that folder does not exist, the probe runs directly in roaming AppData instead. Any
        /// exception while writing or deleting the test file returns false.
        /// </summary>
        public static bool CheckWritePermissionsInApplicationDataFolder()
        {
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var subProduct = Path.Combine(Resources.ApplicationData_ProductC9,
                Resources.ApplicationData_SubProductC9);

            var folder = Path.Combine(roamingAppData, subProduct);
            string fileName = folder + "\\test_Permissions.txt";
            if (Directory.Exists(folder))
            {
                try
                {
                    // FileMode.Create overwrites a test file left over from an earlier probe
                    // instead of failing.
                    using (var fs = new FileStream(fileName, FileMode.Create))
                    {
                        using (TextWriter tw = new StreamWriter(fs))
                        {
                            tw.WriteLine(("some text"));
                        }
                    }

                    File.Delete(fileName);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                fileName = roamingAppData + "\\test_Permissions.txt";
                try
                {
                    using (var fs = new FileStream(fileName, FileMode.Create))
                    {
                        using (TextWriter tw = new StreamWriter(fs))
                        {
                            tw.WriteLine(("sometext"));
                        }
                    }

                    File.Delete(fileName);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Probes the given folder the same way. A folder that does not exist is not probed, and
        /// the result is true.
        /// </summary>
        public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {
            string fileName = folder + "\\test_Permissions.txt";
            if (Directory.Exists(folder))
            {
                try
                {
                    using (var fs = new FileStream(fileName, FileMode.Create))
                    {
                        using (TextWriter tw = new StreamWriter(fs))
                        {
                            tw.WriteLine(("some text"));
                        }
                    }

                    File.Delete(fileName);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same as the two-argument DeserializeXml, except that every exception, from path
        /// resolution or from the serializer, becomes null.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFileName, bool catchExceptions)
        {
            try
            {
                string sFullFile2Save = GetFileName(sFileName, false);
                if (File.Exists(sFullFile2Save))
                {
                    return Utilities.SerializationUtils.Serializer.DeserializeXml(oSerializationClass, sFullFile2Save, false, false);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {

                return null;
            }

        }

        /// <summary>
        /// Reads from a full path with no folder logic. useCanDeserializeToCheck is passed to the
        /// serializer as its last argument.
        /// </summary>
        public static object DeserializeXmlFromPath(Type oSerializationClass, string fullPath, bool useCanDeserializeToCheck=false)
        {
            if (File.Exists(fullPath))
            {
                return Utilities.SerializationUtils.Serializer.DeserializeXml(oSerializationClass, fullPath, false, useCanDeserializeToCheck);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same as GetFileName with None: it resolves the path and creates folders but never
        /// deletes.
        /// </summary>
        public static string GetFilePath(string sFileName)
        {
            return GetFileName(sFileName, false);
        }

        /// <summary>
        /// Moves a file inside the product/subproduct folder by copying, then deleting. The
        /// destination is resolved with DeleteIfExist, so an existing target is removed before the
        /// copy. All exceptions are swallowed: if the copy fails the source is kept, and if only
        /// the delete fails both files remain.
        /// </summary>
        public static void RenameFile(string pathOld, string pathNew)
        {
            try
            {
                string old = GetFileName(pathOld, false);
                string @new = GetFileName(pathNew, true);
                File.Copy(old, @new);
                File.Delete(old);
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Writes to the exact path given, with no folder creation or existing-file handling here.
        /// </summary>
        public static void SerializeXmlWithPath(object oSerializationObject, string fullPath)
        {
            Utilities.SerializationUtils.Serializer.SerializeXml(oSerializationObject, fullPath);
        }

        /// <summary>
        /// Builds roaming AppData\productFolder\subProductFolder without creating it.
        /// </summary>
        public static string GetFolderPath(string productFolder, string subProductFolder)
        {
            string subProduct = Path.Combine(productFolder, subProductFolder);
            string roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var result = Path.Combine(roamingAppData, subProduct);
            return result;
        }

        /// <summary>
        /// Any error, including a missing file or folder, is ignored.
        /// </summary>
        public static void DeleteFileByFullPath(string fullPath)
        {
            try
            {
                File.Delete(fullPath);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies into the product/subproduct folder after deleting an existing destination.
        /// Returns the new path, or an empty string if the copy throws.
        /// </summary>
        public static string CopyFile2IsolatedStorage(string sourceFullFileName, string destinationFileName)
        {
            string sFullFile2Save = GetFileName(destinationFileName, true);
            try
            {
                File.Copy(sourceFullFileName, sFullFile2Save);
                return sFullFile2Save;
            }
            catch
            {

            }
            return string.Empty;
        }

        /// <summary>
        /// Registers libraryPath in Revit's library path list under displayName prefixed with "T4B
        /// ". Entries under the plain, "T4R " and "T4B " names are removed first, so the loop below
        /// finds a matching key only if that removal did not take effect. A matching entry with a
        /// different path is replaced, and one with the same path is left as is.
        /// </summary>
        public static void SetLibraryPaths(Autodesk.Revit.UI.UIControlledApplication application, string displayName, string libraryPath)
        {
            RemoveFromLibraryPath(application, displayName);
            #region SetLibraryPathFunctionality

            var t4rPaths = application.ControlledApplication.GetLibraryPaths();
            displayName = "T4B " + displayName;
            foreach (KeyValuePair<string, string> pair in t4rPaths)
            {
                if (pair.Key.Equals(displayName))
                {
                    if (!pair.Value.Equals(libraryPath))
                    {
                        // Returning right after changing the dictionary keeps the foreach from
                        // advancing over a modified collection, which would throw.
                        t4rPaths.Remove(pair);
                        t4rPaths.Add(displayName, libraryPath);
                        application.ControlledApplication.SetLibraryPaths(t4rPaths);
                    }
                    return;
                }
            }

            // Reached when no entry has the prefixed name. SetLibraryPaths writes the whole
            // updated dictionary back to Revit.
            t4rPaths.Add(displayName, libraryPath);

            application.ControlledApplication.SetLibraryPaths(t4rPaths);
            #endregion

        }

        public static void RemoveLibraryPath(UIControlledApplication application, string displayName, string libraryPath)
        {
        }

        /// <summary>
        /// Removes the entry under the plain name and under the "T4R " and "T4B " prefixes. It
        /// writes back to Revit only if at least one of them was present. Any exception, including
        /// one from Revit, is swallowed.
        /// </summary>
        public static void RemoveFromLibraryPath(UIControlledApplication application, string displayName)
        {
            try
            {
                #region RemoveLibraryPathFunctionality

                var t4rPaths = application.ControlledApplication.GetLibraryPaths();
                var displayNameOld = "T4R " + displayName;
                var displayNameForC9 = "T4B " + displayName;

                bool isChanged = false;
                if (t4rPaths.ContainsKey(displayName))
                {
                    t4rPaths.Remove(displayName);
                    isChanged = true;
                }
                if (t4rPaths.ContainsKey(displayNameOld))
                {
                    t4rPaths.Remove(displayNameOld);
                    isChanged = true;
                }
                if (t4rPaths.ContainsKey(displayNameForC9))
                {
                    t4rPaths.Remove(displayNameForC9);
                    isChanged = true;
                }

                if (isChanged)
                {
                    application.ControlledApplication.SetLibraryPaths(t4rPaths);
                }
                #endregion
            }
            catch
            {

            }
        }
    }
}
