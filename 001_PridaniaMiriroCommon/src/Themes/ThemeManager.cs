/*
 * Loads theme resource dictionaries from relative XAML paths and installs them on an application
 * or a content control. Installing replaces all merged dictionaries. The attached Theme property
 * lets XAML name a theme: its change callback applies the theme when the target is a
 * ContentControl and the value is not blank. Load failures are logged as warnings and give null,
 * so the Apply methods then leave the existing resources untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Pridania.Miriro.Common.Themes
{
    public static class ThemeManager
    {
        /// <summary>
        /// Default value is the empty string; every change runs OnThemeChanged.
        /// </summary>
        public static readonly DependencyProperty ThemeProperty
           = DependencyProperty.RegisterAttached(
               "Theme",
               typeof(string),
               typeof(ThemeManager),
               new FrameworkPropertyMetadata(
            string.Empty,
                new PropertyChangedCallback(OnThemeChanged)));

        public static ResourceDictionary GetThemeResourceDictionary(string theme)
        {
            try
            {
                if (theme != null)
                {
                    // The theme name becomes a relative path; for example, "Dark" loads
                    // "Themes/Dark.xaml". A file that is not a ResourceDictionary gives null
                    // through the as-cast.
                    return (Application.LoadComponent(
                             new Uri(string.Format("Themes/{0}.xaml", theme),
                                     UriKind.Relative))
                             as ResourceDictionary);
                }
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<Logging.ILogger>().LogWarning(ex);
            }

            return null;
        }
        public static void ApplyTheme(this Application app, string theme)
        {
            ResourceDictionary themeDictionary = GetThemeResourceDictionary(theme);

            if (themeDictionary != null)
            {
 
                // Clear removes every merged dictionary, not only a previous theme, so any other
                // dictionaries merged into the application's resources are dropped as well.
                app.Resources.MergedDictionaries.Clear();
                app.Resources.MergedDictionaries.Add(themeDictionary);
            }
        }

        public static void ApplyTheme(this ContentControl control, string theme)
        {
            ResourceDictionary themeDictionary = GetThemeResourceDictionary(theme);

            if (themeDictionary != null)
            {
                // Same replacement as for the application, scoped to this control's own resources.
                control.Resources.MergedDictionaries.Clear();
                control.Resources.MergedDictionaries.Add(themeDictionary);
            }
        }

        public static string GetTheme(DependencyObject d)
        {
            return (string)d.GetValue(ThemeProperty);
        }

        public static void SetTheme(DependencyObject d, string value)
        {
            d.SetValue(ThemeProperty, value);
        }

        private static void OnThemeChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            string newTheme = (e.NewValue as string);
            // A null, empty or whitespace value returns early, so clearing the property leaves the
            // current theme in place.
            if (string.IsNullOrWhiteSpace(newTheme))
            {
                return;
            }

            // Elements that are not ContentControls store the value, but no theme is applied to
            // them.
            ContentControl control = (d as ContentControl);
            if (control != null)
            {
                control.ApplyTheme(newTheme);
            }
        }
    }
}
