/*
 * Wraps a WPF font family so that its text form is a readable family name. It prefers the zh-cn
 * name, then the en-us name, then the wrapped font's own string.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace SyncScreenV3.Controls
{
    public class FontFamilyEx : FontFamily
    {
        public new string Name { get; set; }
        public FontFamily FontFamily { get; set; }

        public FontFamilyEx(FontFamily font)
        {
            FontFamily = font;
        }

        /// <summary>
        /// Each call also stores the chosen name in Name, so Name stays unset until ToString has
        /// run at least once.
        /// </summary>
        public override string ToString()
        {
            String str = null;
            LanguageSpecificStringDictionary name = FontFamily.FamilyNames;
            if (name.ContainsKey(XmlLanguage.GetLanguage("zh-cn")))
            {
                name.TryGetValue(XmlLanguage.GetLanguage("zh-cn"), out str);
            } else if (name.ContainsKey(XmlLanguage.GetLanguage("en-us")))
            {
                name.TryGetValue(XmlLanguage.GetLanguage("en-us"), out str);
            }
            else
            {
                str = FontFamily.ToString();
            }
            Name = str;
            return str;
        }
    }
}
