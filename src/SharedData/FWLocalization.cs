/*
 * Switches the language of a WPF element by repointing its merged resource dictionaries, whose
 * file names share the Resx_Lang_ prefix, to another language's file. The language comes either
 * from the current UI culture or from a Windows LCID; both paths pass the default en-US name as
 * the one to replace and hand off to ReplaceResourcesFile, which finds the dictionaries to change
 * by substring matching on their Source URIs. Failures are logged and swallowed, so a failed
 * switch leaves the element with whatever dictionaries it then has.
 */
using TELBELIO.CalleRen.Core.Architecture.Logs;
using System;
using System.Linq;
using System.Windows;

namespace SharedData
{
    public static class FWLocalization
    {
        /// <summary>
        /// 多语言的文件名当中，都必须包含这个关键字。
        /// </summary>
        public const string ResxFileBaseName = "Resx_Lang_";
        /// <summary>
        /// 默认采用的语言
        /// </summary>
        public const string DefaultLanguageResource = ResxFileBaseName + "en-US";

        /// <summary>
        /// 替换指定元素中的指定多语言资源文件
        /// </summary>
        /// <param name="originalResxFileName">原始资源文件名</param>
        /// <param name="newResxFileName">替换后的多语言资源文件名</param>
        /// <param name="frameworkElement">指定元素</param>
        public static void ReplaceResourcesFile(
             string originalResxFileName, string newResxFileName, 
             string ResxFileNameKeyword, FrameworkElement frameworkElement)
        {
            // Assigning a new Source makes WPF reload that dictionary, so resources referenced
            // dynamically pick up the new language.
            try
            {
                // A merged dictionary without a Source, such as one defined inline, is skipped.
                if (frameworkElement.Resources.MergedDictionaries.Any(
                    x => x.Source?.AbsoluteUri.Contains(originalResxFileName) == true))
                {
                    // First case: some dictionary still names the original file, so the name is
                    // replaced inside the URI, e.g. .../Resx_Lang_en-US.xaml becomes
                    // .../Resx_Lang_zh-CN.xaml.
                    foreach (ResourceDictionary resDic in frameworkElement.Resources.MergedDictionaries)
                    {
                        if (resDic.Source?.AbsoluteUri.Contains(originalResxFileName) == true)
                        {
                            resDic.Source = new Uri(
                                resDic.Source.AbsoluteUri.Replace(originalResxFileName, newResxFileName));
                        }
                    }
                }
                else if (originalResxFileName.Contains(ResxFileNameKeyword))
                {
                    // Second case: no dictionary names the original, as when the element was
                    // already switched, but the original carries the keyword; each keyword-bearing
                    // URI is cut at the keyword and rebuilt, e.g. .../Resx_Lang_zh-CN.xaml with
                    // new name Resx_Lang_de becomes .../Resx_Lang_de.xaml.
                    foreach (ResourceDictionary resDic in frameworkElement.Resources.MergedDictionaries)
                    {
                        if (resDic.Source?.AbsoluteUri.Contains(ResxFileNameKeyword) == true)
                        {
                            string resxFileUri = resDic.Source.AbsoluteUri;
                            resxFileUri = resxFileUri.Substring(0, resxFileUri.IndexOf(ResxFileNameKeyword));
                            resxFileUri = resxFileUri + newResxFileName + ".xaml";
                            resDic.Source = new Uri(resxFileUri);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Covers, among others, a relative Source, whose AbsoluteUri getter throws;
                // dictionaries already reassigned before the exception keep their new Source.
                Logger.Error(
                    $"Exception on {nameof(ReplaceResourcesFile)}({originalResxFileName}, {newResxFileName}, {ResxFileNameKeyword}, {frameworkElement})" +
                    $" : {e.Message}");
            }
        }

        /// <summary>
        /// Maps the UI culture name by its first two dash-separated parts: zh-TW, zh-HK and
        /// zh-Hant-HK give zh-TW, zh-CN and zh-Hans-HK give zh-CN, and bare zh or any other
        /// language, such as de-DE, falls back to en-US.
        /// </summary>
        public static string GetCurrentUILanguageResourceName()
        {
            string[] array = System.Globalization.CultureInfo.CurrentUICulture.Name.Split('-');
            string newLanguageResource = DefaultLanguageResource;
            if (array is null || array.Length < 1)
            {
                return newLanguageResource;
            }

            switch (array[0])
            {
                case "zh":
                    if (array.Length > 1)
                    {
                        string[] ZH_TWCodes = { "TW", "Hant", "HK", "MO", "CHT" };
                        // Comparison ignores case, so a tag like hant also matches.
                        if (ZH_TWCodes.Contains(array[1], StringComparer.OrdinalIgnoreCase))
                        {
                            newLanguageResource = ResxFileBaseName + "zh-TW";
                        }
                        else
                        {
                            newLanguageResource = ResxFileBaseName + "zh-CN";
                        }
                    }
                    break;
                case "en":
                    break;
                default:
                    break;
            }
            return newLanguageResource;
        }

        /// <summary>
        /// 根据操作系统条件自动替换为相应语言的资源
        /// </summary>
        public static void ChangeToCurrentUILanguage(FrameworkElement frameworkElement)
        {
            var newLanguageResource = GetCurrentUILanguageResourceName();
            try
            {
                // The default name is always passed as the one to replace; once the element has
                // moved to another language, the keyword branch of ReplaceResourcesFile does the
                // switch.
                ReplaceResourcesFile(DefaultLanguageResource, newLanguageResource, ResxFileBaseName, frameworkElement);
            }
            catch (Exception e)
            {
                Console.WriteLine("Change language failed. " + e.Message);
            }
        }

        /// <summary>
        /// 根据LCID采用相应语言的资源
        /// </summary>
        public static void ChangeToSelectedLanguage(FrameworkElement frameworkElement, uint LCID)
        {
            string newLanguageResource;
            // Only these LCIDs have their own file name; any other value selects the en-US
            // default. 2070 maps to the file without a region suffix, Resx_Lang_pt.
            switch (LCID)
            {
                case 1028://zh-TW
                    newLanguageResource = "Resx_Lang_zh-TW";
                    break;
                case 1031://de
                    newLanguageResource = "Resx_Lang_de";
                    break;
                case 1036://fr
                    newLanguageResource = "Resx_Lang_fr";
                    break;
                case 1040://it
                    newLanguageResource = "Resx_Lang_it";
                    break;
                case 1041://ja
                    newLanguageResource = "Resx_Lang_ja";
                    break;
                case 1042://ko
                    newLanguageResource = "Resx_Lang_ko";
                    break;
                case 1043://nl
                    newLanguageResource = "Resx_Lang_nl";
                    break;
                case 1045://pl
                    newLanguageResource = "Resx_Lang_pl";
                    break;
                case 2070://pt-PT
                    newLanguageResource = "Resx_Lang_pt";
                    break;
                case 1049://ru
                    newLanguageResource = "Resx_Lang_ru";
                    break;
                case 1055://tr
                    newLanguageResource = "Resx_Lang_tr";
                    break;
                case 2052://zh-CN
                    newLanguageResource = "Resx_Lang_zh-CN";
                    break;
                case 3082://es
                    newLanguageResource = "Resx_Lang_es";
                    break;
                default:
                    newLanguageResource = DefaultLanguageResource;
                    break;
            }
            try
            {
                // Same call shape as ChangeToCurrentUILanguage, so switching between two
                // non-default languages also goes through the keyword branch.
                ReplaceResourcesFile(
                    DefaultLanguageResource, newLanguageResource, ResxFileBaseName, frameworkElement);
            }
            catch (Exception e)
            {
                Console.WriteLine("Change language failed. " + e.Message);
            }
        }
    }
}
