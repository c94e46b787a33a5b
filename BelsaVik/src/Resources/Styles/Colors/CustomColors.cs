/*
 * Provides the application's fixed colors as shared static WPF brushes, each parsed once from a
 * hex string when the class is first used.
 */
namespace BelsaVik.Resources.Styles.Colors
{
    using System.Windows.Media;

    /// <summary>
    /// These brushes are not frozen. Each one is tied to the thread that first touches this class,
    /// and a change to its Color shows wherever it is used.
    /// </summary>
    public static class CustomColors
    {
        // Background colors
        public static SolidColorBrush BackgroundPrimary { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#121F3E"));

        public static SolidColorBrush BackgroundSecondary { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#202D43"));

        public static SolidColorBrush BackgroundTertiary { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0D1326"));

        // Text colors
        public static SolidColorBrush TextPrimary { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F8FAFC"));

        public static SolidColorBrush TextSecondary { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#A7B6CB"));

        public static SolidColorBrush TextTertiary { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#64748B"));

        // Component colors
        public static SolidColorBrush BackgroundDisabled { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#425166"));

        // Main colors
        public static SolidColorBrush MainPrimary { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2B64FF"));

        public static SolidColorBrush MainSecondary { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#63A4FA"));

        /// <summary>
        /// ErrorDark is grouped with the main colors, but it is used on its own rather than as a
        /// variant of MainPrimary or MainSecondary.
        /// </summary>
        public static SolidColorBrush ErrorDark { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BE123C"));

        // Accent colors
        public static SolidColorBrush FlatRed { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F43F5E"));

        public static SolidColorBrush FlatGreen { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#14B8A6"));

        public static SolidColorBrush FlatOrange { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F59E0B"));

        /// <summary>
        /// FlatBlue has the same hex value as MainPrimary but is a separate brush instance, so
        /// changing one does not affect the other.
        /// </summary>
        public static SolidColorBrush FlatBlue { get; } = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2B64FF"));
    }
}
