/*
 * Stores string settings in the current AppDomain's data slots, so code loaded into the same
 * domain can share them by key. SetValue and GetValue wrap AppDomain.SetData and GetData and
 * swallow exceptions, and GetValue returns the caller's default when a key is unset. The other
 * methods are getters and setters over fixed keys. InitAppDomain writes the language, help URL and
 * the product and subproduct folder names that ApplicationData reads. It should run before those
 * paths are resolved, or they fall back to resource defaults.
 */
using System;
using Ac.Gui.Controls;
using Ac.ProgressBar;
using Ac.Products;

namespace MideLia.Utilities.AppDomainUtils
{
    public class ConfigAppDomain
    {
        /// <summary>
        /// Key names are public static fields, not constants. Reassigning one redirects every later
        /// get or set that uses it.
        /// </summary>
        public static string DesiredLanguageDomainKey = "SmartDockDesiredLanguage";

        public static string SmartDockVendorPanelNameDomainKey= "SmartDockVendorPanelName";
        public static string SmartDockVendorDomainKey = "SmartDockVendorDomainValue";

        /// <summary>
        /// Returns an empty string when the LibraryPathFull key is unset; no setter in this class
        /// writes that key.
        /// </summary>
        public static string GetComponentLibaryPathToMetricOrImperial()
        {
            return GetValue("PelreLiaRevitBidExtentionsC9.LibraryPathFull", "").ToString();
        }
        
        public static void SetComponentLibaryPath(string path)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentionsC9.LibraryPath", path);
            }
            catch
            {

            }
        }


        public static string GetComponentLibaryPath()
        {
            return GetValue("PelreLiaRevitBidExtentionsC9.LibraryPath", "").ToString();
        }

        public static void SetComponentLibaryPathDomain(string path)
        {
            try
            {
                SetValue("MideLia.Domain.LibraryPath", path);
            }
            catch
            {

            }
        }


        public static string GetComponentLibaryPathDomain()
        {
            try
            {
                return GetValue("MideLia.Domain.LibraryPath", "").ToString();
            }
            catch 
            {

            }
            return "";
        }
        public static string GetComponentDataFolderPathDomain()
        {
            try
            {
                return GetValue("Ac.Domain.DataFolderPath", "").ToString();
            }
            catch
            {

            }
            return "";
        }
        public static void SetValue(string code,string value)
        {
            try
            {
                // Data lives in the current AppDomain and stays until it is replaced or the domain
                // unloads.
                System.AppDomain.CurrentDomain.SetData(code, value);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Any non-null stored object is converted with ToString, so a non-string value still comes
        /// back as text. Null or an exception yields defaulValue.
        /// </summary>
        public static string GetValue(string code, string defaulValue)
        {
            try
            {
                var val = System.AppDomain.CurrentDomain.GetData(code);
                if (val != null)
                    return val.ToString();
                else
                    return defaulValue;
            }
            catch
            {

            }
            return defaulValue;
        }

        #region Methods
        /// <summary>
        /// All the writes share one try block. SetValue never lets an exception out, so only
        /// Progress.HideCancelButton can stop the rest, and then ActiveFunction is not reset to
        /// empty.
        /// </summary>
        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductC9, string ApplicationData_SubProductC9, string HelpURL)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentionsC9.LocalizationLanguage", LocalizationLanguage);
                SetValue("PelreLiaRevitBidExtentionsC9.HelpURL", HelpURL);
                SetValue("ApplicationData_ProductC9", ApplicationData_ProductC9);
                SetValue("ApplicationData_SubProductC9", ApplicationData_SubProductC9);

                Progress.HideCancelButton();
                SetValue("PelreLiaRevitBidExtentionsC9.ActiveFunction", "");
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Sets the display name after the base initialization, even if that initialization failed
        /// inside its own try block.
        /// </summary>
        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductC9, string ApplicationData_SubProductC9, string HelpURL, string ComponentDisplayName)
        {
            InitAppDomain(LocalizationLanguage, ApplicationData_ProductC9, ApplicationData_SubProductC9, HelpURL);
            SetComponentDisplayName(ComponentDisplayName);
        }


        public static void SetComponentDisplayName(string ComponentDisplayName)
        {
            SetValue("PelreLiaRevitBidExtentionsC9.ComponentDisplayName", ComponentDisplayName);
        }

        public static void SetComponentName(string componentName)
        {
            SetValue("PelreLiaRevitBidExtentionsC9.ComponentName", componentName);
        }

        public static string GetComponentDisplayName()
        {
            return GetValue("PelreLiaRevitBidExtentionsC9.ComponentDisplayName", "").ToString();
        }

        public static void SetActiveFunction(string value)
        {
            SetValue("PelreLiaRevitBidExtentionsC9.ActiveFunction", value);
        }

        public static string GetActiveFunction()
        {
            return GetValue("PelreLiaRevitBidExtentionsC9.ActiveFunction", "").ToString();
        }

        public static string GetComponentName()
        {
            // Falls back to "tools4revit" when no component name is set.
            return GetValue("PelreLiaRevitBidExtentionsC9.ComponentName", "tools4revit").ToString();
        }

        public static void SetDisplayVersion(string displayVersion)
        {
            SetValue("PelreLiaRevitBidExtentionsC9.DisplayVersion", displayVersion);
        }

        public static string GetDisplayVersion()
        {
            return GetValue("PelreLiaRevitBidExtentionsC9.DisplayVersion", "").ToString();
        }

        public static void SetComponentProgramDataForlder(string programDataForlder)
        {
            SetValue("PelreLiaRevitBidExtentionsC9.ProgramDataForlder", programDataForlder);
        }

        public static string GetComponentProgramDataForlder()
        {
            return GetValue("PelreLiaRevitBidExtentionsC9.ProgramDataForlder", "").ToString();
        }

        /// <summary>
        /// Opens the configured help URL through HttpLinkLauncher; any failure to open it is
        /// swallowed.
        /// </summary>
        public static void ShowHelp()
        {
            try
            {
                
                string url = GetHelpUrl();
                if (url!=null)
                {
                    HttpLinkLauncher.OpenLink(url);    
                }
                
            }
            catch (Exception)
            {
            }

        }

        public static string GetHelpUrl(string defaultValue = "")
        {
            return GetValue("PelreLiaRevitBidExtentionsC9.HelpURL", defaultValue);
        }

        public static void SetComponentLibraryUnitType(string unitType)
        {
            try
            {
                SetValue("Ac.RevitTRME.Extentions.LibraryUnitType", unitType);
            }
            catch
            {

            }
        }
        public static string GetComponentLibraryUnitType()
        {
            try
            {
                return GetValue("Ac.RevitTRME.Extentions.LibraryUnitType", "");
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Finds the component's AppGuid parameter and reads the AppDomain key formed by appending
        /// HelpUrl to its value, so AppGuid "abc" reads key "abcHelpUrl". A missing parameter, a
        /// blank value, an unset key or any exception returns an empty string.
        /// </summary>
        public static string GetHelpAdress(Component component)
        {
            try
            {
                Parameter parameter = component.Parameters.Find(x => x.Key == "AppGuid");
                if (parameter != null && !string.IsNullOrWhiteSpace(parameter.Value))
                {
                    var value = ConfigAppDomain.GetValue(parameter.Value + "HelpUrl", "");
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        return value;
                    }
                }

            }
            catch 
            {
                
            }
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// Blank or whitespace input stores "en".
        /// </summary>
        public static void SetDesiredLanguage(string twoLetterIsoLanguage)
        {
            if (string.IsNullOrWhiteSpace(twoLetterIsoLanguage))
                twoLetterIsoLanguage = "en";
            SetValue(DesiredLanguageDomainKey, twoLetterIsoLanguage);
        }

        public static string GetDesiredLanguage(string defaultValue)
        {
            return GetValue(DesiredLanguageDomainKey, defaultValue);
        }

        public static string GetDockVendorDomainValue(string defaultValue)
        {
            return GetValue(SmartDockVendorDomainKey, defaultValue);
        }

        public static string GetPanelNameBySmartDock()
        {
            // Falls back to "TOOLS 4 BIM" when no panel name is set.
            return GetValue(SmartDockVendorPanelNameDomainKey, "TOOLS 4 BIM");
        }
    }
}
