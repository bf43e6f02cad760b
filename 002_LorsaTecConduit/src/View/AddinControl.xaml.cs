using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LorsaTec.Conduit.ViewModel;

namespace LorsaTec.Conduit.View
{
    /// <summary>
    /// The add-in panel that both hosts show: the current screen of its view model.
    /// </summary>
    public partial class AddinControl : UserControl
    {
        /// <summary>
        /// Shows an element only while the bound text is not empty.
        /// </summary>
        public static readonly IValueConverter TextVisible = new TextVisibleConverter();

        public AddinControl(AddinViewModel addinViewModel)
        {
            InitializeComponent();
            DataContext = addinViewModel;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            if (box.DataContext is LoginViewModel login)
            {
                login.Password = box.SecurePassword;
            }
        }

        private class TextVisibleConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
